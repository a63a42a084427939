/*
 * Spawns the obs prefab at x 17, starting one second after Awake and then every timedelay seconds.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleSpawner : MonoBehaviour {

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
	
	// For the first 10 seconds every copy appears at lowheight. After that the height is random
	// from lowheight up to highheight minus one, which is 10 to 19 with the defaults.
	if(Time.timeSinceLevelLoad > 10)
	height = Random.Range(lowheight, highheight);
	else
	height = lowheight;
	
	Instantiate(obs, new Vector3(17, height, 0), Quaternion.identity);
	
	}
	
	public virtual void  Awake (){
		InvokeRepeating("Spawner", 1, timedelay);
	}
}
