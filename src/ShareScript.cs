using UnityEngine;

[System.Serializable]
public class ShareScript : MonoBehaviour {

	// The service's web share page; the escaped message is added at its end.
	public string shareAddress;
	
	public virtual void PostMSG(){
		// MyScore is saved at game over, before the share buttons show.
		Application.OpenURL(shareAddress + System.Uri.EscapeDataString("I scored " + PlayerPrefs.GetInt("MyScore") + " jumping over the obstacles!"));
	}
}
