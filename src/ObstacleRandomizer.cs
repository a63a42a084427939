/*
 * Sets up one obstacle. On Start it finds the Player-tagged object, gets a random mass and a
 * leftward push, and picks a uniform size whose range widens once the level has run over 10
 * seconds. Leaving the trigger named CompleteOne scores a point and destroys it, and hitting the
 * player sends GameOver.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleRandomizer : MonoBehaviour {

	public int massrandom;
	public float scalerandom;
	public int lowrange = 10;
	public int highrange = 30;
	
	
	public bool maxRandomRangeActivator;
	
	public GameObject playah;
	
	public Vector2 littleForce;
	
	// Use this for initialization
	public virtual void  Start (){
	playah = GameObject.FindGameObjectWithTag("Player");
	
	if(Time.timeSinceLevelLoad > 10)
	maxRandomRangeActivator = true;
	
	massrandom = Random.Range(lowrange, highrange);
	GetComponent<Rigidbody>().mass = massrandom;
	
	// x is an int from -3000 to -1001, applied once in the default force mode, so heavier
	// obstacles start slower.
	littleForce = new Vector2(Random.Range(-3000, -1000), 0);
	GetComponent<Rigidbody>().AddForce(littleForce);
	
	
	if(!maxRandomRangeActivator)
	scalerandom = Random.Range(1.0f, 3.0f);
	else
	scalerandom = Random.Range(1.0f, 4.5f);
	
	Vector3 scale = transform.localScale;
	scale.x = scalerandom;
	scale.y = scalerandom;
	scale.z = scalerandom;
	transform.localScale = scale;
	}
	
	/// <summary>
	/// playah is found once in Start, so a missing Player-tagged object fails here at the send.
	/// </summary>
	public virtual void OnTriggerExit(Collider col){
	if(col.gameObject.name == "CompleteOne"){
	playah.SendMessage("ScoreBadhao");
	Destroy(gameObject);
	}
	}
	
	public virtual void OnCollisionEnter(Collision col){
	if(col.gameObject.tag == "Player"){
	playah.SendMessage("GameOver");
	}
	}
	
	public virtual void  Main (){
	}
}
