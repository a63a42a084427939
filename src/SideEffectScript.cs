/*
 * Sweeps this object right toward x 14 at speed units per second each time StartJalwa is called,
 * then snaps it back to x -18 for the next call.
 */
using UnityEngine;

[System.Serializable]
public class SideEffectScript : MonoBehaviour {

	public bool jalwa;
	public float speed;
	
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		var step = speed * Time.deltaTime;
		
		if(jalwa){
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(14, -3.5f, -6), step);
		// The exact comparison holds because MoveTowards lands exactly on the target. After the
		// reset, y and z stay at -3.5 and -6.
		if(transform.position.x == 14){
		jalwa = false;
		Vector3 resetPos = transform.position;
		resetPos.x = -18;
		transform.position = resetPos;
		}
		
		}
	}
	
	/// <summary>
	/// A call made during a sweep only keeps the flag set, so the sweep in progress continues
	/// unchanged.
	/// </summary>
	public virtual void  StartJalwa (){
		jalwa = true;
	}
	
	public virtual void  Main (){
	}
}
