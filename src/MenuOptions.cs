using UnityEngine;

[System.Serializable]
public class MenuOptions : MonoBehaviour {

	public Transform playCube;
	public bool moveMe;
	
	public bool goUp;
	public bool goDown;
	public float speed;
	
	// Use this for initialization
	public virtual void  Start (){
		Vector3 startPos = transform.position;
		startPos.y = 0;
		transform.position = startPos;
		PlayerPrefs.SetInt("Started", 0);
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// The flags stay set after the key is released, so one press carries the object all the
		// way to its target.
		if (Input.GetKey("i")){
			goUp = true;
			goDown = false;
		}
		if(Input.GetKey("k")) {
			goUp = false;
			goDown = true;
		}
		
		var step = speed * Time.deltaTime;
		if(goUp)
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, 10, -10), step);
		if(goDown)
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, 0, -10), step);
		
		
		if(moveMe){
		Vector3 cubePos = playCube.position;
		// The cube moves a fixed 0.5 per frame rather than per second, so the time it takes to
		// reach x 10 follows the frame rate.
		cubePos.x = playCube.position.x + 0.5f;
		playCube.position = cubePos;
		if (playCube.position.x > 10)
		Application.LoadLevel("game");
		}
	
		// On release of the left button, a ray is cast up to 100 units from the cursor, and only a
		// hit on an object named playCube starts the move.
		if(Input.GetMouseButtonUp(0)){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast (ray, out hit, 100))
			if(hit.collider.gameObject.name == "playCube"){
				moveMe = true;
			}
		}
	}
	
	public virtual void  Main (){
	}
}
