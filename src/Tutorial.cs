/*
 * Shows the tutorial. For about 4 seconds this object and pt move toward (0, 2, 0) and (2, -3.5,
 * 0), and then both move off to x 20. MakeTrue, sent on game over, stops the entry move and sends
 * this object to x 20 at overspeed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial : MonoBehaviour {

	public float speed;
	
	public bool first;
	public bool second;
	
	public GameObject pt;
	
	public bool once;
	
	public float overspeed;
	public bool over;
	
	// Use this for initialization
	public virtual void  Start (){
	first = true;
	}
	
	/// <summary>
	/// SecondProceed keeps running if it has already started, so second can still turn on later and
	/// move pt away after this call.
	/// </summary>
	public virtual void MakeTrue(){
	first = false;
	over = true;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
		var step = speed * Time.deltaTime;
		var step2 = overspeed * Time.deltaTime;
		
		if(first){
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, 2, 0), step);
		pt.transform.position = Vector3.MoveTowards(pt.transform.position, new Vector3(2, -3.5f, 0), step);
		// once keeps the 4-second timer from restarting each frame while first stays true.
		if(!once)
		{
		once = true;
		StartCoroutine(SecondProceed());
		}
		}
		if(second){
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(20, 2, 0), step);
		pt.transform.position = Vector3.MoveTowards(pt.transform.position, new Vector3(20, -3.5f, 0), step);
		}
		// over and second can both be set, in which case this object moves both step and step2
		// toward the same point each frame.
		if(over){
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(20, 2, 0), step2);
		}
	}
	
	public virtual IEnumerator SecondProceed(){
	yield return new WaitForSeconds (4);
	first = false;
	second = true;
	}
	
	public virtual void  Main (){
	}
}
