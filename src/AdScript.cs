/*
 * Shows an interstitial through the ad service each time DisplayAd is called.
 */
using UnityEngine;

[System.Serializable]
public class AdScript : MonoBehaviour {

	public virtual void DisplayAd(){
		AdService.ShowInterstitial();
	}
}
