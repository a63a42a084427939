/*
 * Makes three assigned objects pulse by giving each a new random uniform width and height between
 * 1 and 4 every tenth of a second. Depth is left as it was.
 */
using UnityEngine;

[System.Serializable]
public class DiscoEffect : MonoBehaviour {

	public GameObject sp1;
	public GameObject sp2;
	public GameObject sp3;
	
	public float rand1;
	public float rand2;
	public float rand3;
	
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	}
	
	/// <summary>
	/// Each object gets its own random value, and that value is used for both x and y, so each
	/// keeps equal width and height.
	/// </summary>
	public virtual void  Disco (){
		rand1 = Random.Range(1.0f, 4.0f);
		rand2 = Random.Range(1.0f, 4.0f);
		rand3 = Random.Range(1.0f, 4.0f);
		
		Vector3 scale1 = sp1.transform.localScale;
		scale1.x = rand1;
		scale1.y = rand1;
		sp1.transform.localScale = scale1;
		Vector3 scale2 = sp2.transform.localScale;
		scale2.x = rand2;
		scale2.y = rand2;
		sp2.transform.localScale = scale2;
		Vector3 scale3 = sp3.transform.localScale;
		scale3.x = rand3;
		scale3.y = rand3;
		sp3.transform.localScale = scale3;
		
	}
	
	/// <summary>
	/// Disco is scheduled by its name as a string, so renaming it stops the effect. The first call
	/// comes 0.1 s after Awake and then repeats every 0.1 s.
	/// </summary>
	public virtual void  Awake (){
		InvokeRepeating("Disco", 0.1f, 0.1f);
	}
}
