/*
 * Spawns copies of the obs prefab on the menu, starting one second after Awake and then every
 * timedelay seconds, each at a random x and height.
 */
using UnityEngine;

[System.Serializable]
public class MenuObstacles : MonoBehaviour {

	public GameObject obs;
	public int height;
	public int timedelay;
	public int lowheight = 10;
	public int highheight = 20;
	
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	}
	
	public virtual void Spawner(){
	// The int overload of Random.Range excludes its upper bound, so the defaults give heights 10
	// to 19 and x from -8 to 7.
	height = Random.Range(lowheight, highheight);
	Instantiate(obs, new Vector3(Random.Range(-8, 8), height, 0), Quaternion.identity);
	}
	
	public virtual void  Awake (){
		InvokeRepeating("Spawner", 1, timedelay);
	}
}
