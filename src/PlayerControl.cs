/*
 * Runs the player and the in-game interface. Obstacles send ScoreBadhao to add points and GameOver
 * on contact, and falling below y -3 also starts GameOver. GameOver saves the score, then lets the
 * camera glide to the panel at x -30 and plays the share options. Mouse clicks on named objects
 * jump, share, retry or pan the camera between that panel and the credits below it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerControl : MonoBehaviour {

	public Vector3 forceJump;
	public Vector3 impulseJump;
	public Transform textobj;
	public TextMesh t;
	public Transform scoreobj;
	public TextMesh s;
	public Transform highobj;
	public TextMesh h;
	
	public int score;
	public int highscore;
	public bool gameOver;
	public GameObject sideEffect;
	public float camSpeed;
	
	public GameObject getext;
	public bool moveCamera;
	public float gespeed;
	
	public string[] quotes;
	public Transform quoteText ;
	public TextMesh q;
	
	public AudioSource reachSound;
	public AudioSource jumpSound;
	
	/// <summary>
	/// True while touching a ground-tagged collider. OnCollisionStay sets it and OnCollisionExit
	/// clears it, and it gates the jump impulse.
	/// </summary>
	public bool canJump;
	
	public bool moveToCredits;
	public bool backToOver;
	
	/// <summary>
	/// Keeps the fall check from starting another GameOver coroutine on every later frame.
	/// </summary>
	public bool onlyOnce;
	
	public int previousScore;
	
	public GameObject controllerFacebook;
	public GameObject controllerTwitter;
	
	public GameObject ssOpt;
	
	public GameObject ad;
	
	public int connect;
	public GameObject tutorial;
	
	/// <summary>
	/// Set on the first GameOver so the ad and analytics messages go out at most once while this
	/// object lives.
	/// </summary>
	public bool an;
	
	// Use this for initialization
	public virtual void  Start (){
		Camera.mainCamera.transform.position = new Vector3(0, 0, -10);
		score = 0;
		// Reads back the score saved by the previous GameOver before this run changes anything.
		previousScore = PlayerPrefs.GetInt("MyScore");
		highscore = PlayerPrefs.GetInt("High");
		t = (TextMesh)textobj.GetComponent("TextMesh");
		t.text = score.ToString();
		q = (TextMesh)quoteText.GetComponent("TextMesh");
		s = (TextMesh)scoreobj.GetComponent("TextMesh");
		h = (TextMesh)highobj.GetComponent("TextMesh");
		
		// The int range excludes quotes.Length, so any quote can be picked. An empty array throws
		// here.
		q.text = quotes[Random.Range(0, quotes.Length)];
	}
	
	/// <summary>
	/// Restores the jump button's height to 3 after 0.4 s, so the pressed look ends even if the
	/// release lands off the button.
	/// </summary>
	public virtual IEnumerator  ResetButtonSize (){
		yield return new WaitForSeconds (0.4f);
		GameObject jumpCube = GameObject.Find("jumpCube");
		Vector3 jumpCubeScale = jumpCube.transform.localScale;
		jumpCubeScale.y = 3;
		jumpCube.transform.localScale = jumpCubeScale;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// Without onlyOnce, a new GameOver coroutine would start every frame while the player
		// stays below -3.
		if(!onlyOnce)
		if(transform.position.y < -3){
		onlyOnce = true;
		StartCoroutine(GameOver());
		}
		
		var step = gespeed * Time.deltaTime;
		// The credits pan stops at y -20 exactly, which works because MoveTowards returns the
		// exact target once within one step.
		if(moveToCredits)
		if(Camera.mainCamera.transform.position.y != -20)
		Camera.mainCamera.transform.position = Vector3.MoveTowards(Camera.mainCamera.transform.position, new Vector3(-30, -20, -10), step);
		if(backToOver)
		Camera.mainCamera.transform.position = Vector3.MoveTowards(Camera.mainCamera.transform.position, new Vector3(-30, 0, -10), step);
		
		// On press, the jump impulse fires only when grounded, but the button is squashed to 2.5
		// either way. The share buttons shrink to 0.8.
		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast (ray, out hit, 100)){
				if(hit.collider.gameObject.name == "jumpCube"){
				if(canJump){
				GetComponent<Rigidbody>().AddForce(impulseJump, ForceMode.Impulse);
				jumpSound.Play();
				}
				
				StartCoroutine(ResetButtonSize());
				GameObject jumpCube = GameObject.Find("jumpCube");
				Vector3 jumpCubeScale = jumpCube.transform.localScale;
				jumpCubeScale.y = 2.5f;
				jumpCube.transform.localScale = jumpCubeScale;
				
				
				}
				if(hit.collider.gameObject.name == "facebookShare"){
				GameObject facebookShare = GameObject.Find("facebookShare");
				Vector3 facebookShareScale = facebookShare.transform.localScale;
				facebookShareScale.x = 0.8f;
				facebookShareScale.y = 0.8f;
				facebookShare.transform.localScale = facebookShareScale;
				
				}
				if(hit.collider.gameObject.name == "tweetShare"){
				GameObject tweetShare = GameObject.Find("tweetShare");
				Vector3 tweetShareScale = tweetShare.transform.localScale;
				tweetShareScale.x = 0.8f;
				tweetShareScale.y = 0.8f;
				tweetShare.transform.localScale = tweetShareScale;
				}
				
				}
				}
				
			// On release over the same button, the sizes are restored and the share controller
			// gets PostMSG. A press that ends elsewhere shares nothing.
			if(Input.GetMouseButtonUp(0)){
			Ray ray2 = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit2;
			
			if(Physics.Raycast(ray2, out hit2, 100)){
				if(hit2.collider.gameObject.name == "jumpCube"){
				GameObject jumpCube = GameObject.Find("jumpCube");
				Vector3 jumpCubeScale = jumpCube.transform.localScale;
				jumpCubeScale.y = 3;
				jumpCube.transform.localScale = jumpCubeScale;
				}
				if(hit2.collider.gameObject.name == "facebookShare"){
				GameObject facebookShare = GameObject.Find("facebookShare");
				Vector3 facebookShareScale = facebookShare.transform.localScale;
				facebookShareScale.x = 1;
				facebookShareScale.y = 1;
				facebookShare.transform.localScale = facebookShareScale;
				controllerFacebook.SendMessage("PostMSG");
				}
				if(hit2.collider.gameObject.name == "tweetShare"){
				GameObject tweetShare = GameObject.Find("tweetShare");
				Vector3 tweetShareScale = tweetShare.transform.localScale;
				tweetShareScale.x = 1;
				tweetShareScale.y = 1;
				tweetShare.transform.localScale = tweetShareScale;
				controllerTwitter.SendMessage("PostMSG");
				}
				
			// Reloading the current scene starts a fresh run with every field back to its scene
			// value.
			if(hit2.collider.gameObject.name == "retryCube")
			Application.LoadLevel(Application.loadedLevelName);
			
			// credits and backCube set opposite flags, so only one of the two camera pans runs at
			// a time.
			if(hit2.collider.gameObject.name == "credits"){
			moveToCredits = true;
			backToOver = false;
			}
			
			if(hit2.collider.gameObject.name == "backCube"){
			moveToCredits = false;
			backToOver = true;
			}
			
			}
			
			}
		// After game over, and only while the credits pan is off, getext slides to (0, 2, 0) at
		// gespeed. Once moveCamera is set, the camera also heads to x -30 at camSpeed.
		if(gameOver)
		if(!moveToCredits)
		{
		var step2 = camSpeed * Time.deltaTime;
		if(moveCamera)
		Camera.mainCamera.transform.position = Vector3.MoveTowards(Camera.mainCamera.transform.position, new Vector3(-30, 0, -10), step2);
		
		getext.transform.position = Vector3.MoveTowards(getext.transform.position, new Vector3(0, 2, 0), step);
		}
		}
	
	/// <summary>
	/// gameOver is set before the waits, so ScoreBadhao stops counting at once, while the camera
	/// move and animation follow 2 and then 1 more second later. MyScore is always saved, but High
	/// only when beaten: score 7 over 5 stores 7, and score 3 leaves 5.
	/// </summary>
	public virtual IEnumerator  GameOver (){
		tutorial.SendMessage("MakeTrue");
		if(!an){
		an = true;
		ad.SendMessage("DisplayAd");
		Camera.mainCamera.SendMessage("Analytics");
		}
		PlayerPrefs.SetInt("MyScore", score);
		if(score > highscore){
		highscore = score;
		PlayerPrefs.SetInt("High", highscore);
		}
		s.text = "Score: " + score;
		h.text = "High Score: " + highscore;
		
		gameOver = true;
		yield return new WaitForSeconds (2);
		moveCamera = true;
		yield return new WaitForSeconds (1);
		ssOpt.animation.Play();
	}
	
	/// <summary>
	/// Sent by obstacles through SendMessage. After gameOver it does nothing, so obstacles passing
	/// late add no points, sound or side effect.
	/// </summary>
	public virtual void  ScoreBadhao (){
	if(gameOver == false){
	reachSound.Play();
	sideEffect.SendMessage("StartJalwa");
	score++;
	t.text = score.ToString();
	}
	}
	
	public virtual void  OnCollisionStay ( Collision col  ){
		if(col.gameObject.tag == "ground")
		canJump = true;
	}
	
	public virtual void  OnCollisionExit ( Collision col  ){
			if(col.gameObject.tag == "ground")
		canJump = false;
	}
	
	public virtual void  OnGUI (){
	}
	
	public virtual void  Main (){
	}
}
