/*
 * Sends a gameOver event to the analytics service each time Analytics is called.
 */
using UnityEngine;

[System.Serializable]
public class AnalyticsScript : MonoBehaviour {

	public virtual void Analytics(){
		AnalyticsService.SendEvent("gameOver");
	}
}
