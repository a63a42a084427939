/*
 * Gives an obstacle a random whole-number size on all axes at start and destroys it once it falls
 * below y -5.
 */
using UnityEngine;

[System.Serializable]
public class Obstacle2D : MonoBehaviour {

	public int massrandom;
	public float scalerandom;
	public int lowrange = 10;
	public int highrange = 30;
	
	// Use this for initialization
	public virtual void  Start (){
	// The int overload is used, so scalerandom is 1, 2, 3 or 4 even though the field is a float.
	scalerandom = Random.Range(1, 5);
	
	Vector3 scale = transform.localScale;
	scale.x = scalerandom;
	scale.y = scalerandom;
	scale.z = scalerandom;
	transform.localScale = scale;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (transform.position.y < -5)
		Destroy(gameObject);
	}
	
	public virtual void  Main (){
	}
}
