// The host: it does the Unity engine's part. It builds the objects of the levels "menu" and "game"
// (no scene files, no art), runs the frames and feeds the input that it reads from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Turns text commands into engine input: Start registers both level builders and loads the menu,
/// then Run feeds each line to Command, which sets one-frame input, calls contact methods or steps
/// frames.
/// </summary>
public static class Host {
	public static void Main() {
		Start();
		Run(Console.In);
	}

	/// <summary>
	/// The builders must be in Application.levels before Engine.Load looks the level up, and before
	/// any later LoadLevel names one.
	/// </summary>
	public static void Start() {
		Application.levels["menu"] = Menu;
		Application.levels["game"] = Game;
		Engine.Load("menu");
	}

	// One command a line: down NAME, up NAME, key K, wait SECONDS, touch A B, leave A B, move NAME X Y, show NAME.
	public static void Run(TextReader input) {
		// ReadLine gives null at the end of the input; a failing line is printed and the loop goes
		// on to the next line.
		for (string line; (line = input.ReadLine()) != null;) {
			try {
				// Runs of spaces give no empty words; a missing word throws
				// IndexOutOfRangeException and a bad number FormatException, and both are caught
				// below.
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) {
				Console.WriteLine($"cannot do \"{line}\": {e.Message}");
			}
		}
	}

	static void Command(string[] words) {
		// A blank line has no words, so it lands in default and is reported as an unknown command.
		switch (words.Length == 0 ? "" : words[0]) {
		// The button flags and the key last one frame, because Engine.Step clears them at its end.
		case "down": Point(words[1]); Input.buttonDown = true; Engine.Step(); break;
		case "up": Point(words[1]); Input.buttonUp = true; Engine.Step(); break;
		case "key": Input.key = words[1]; Engine.Step(); break;
		// Seconds become a rounded count of 0.02 s frames: wait 2.5 runs 125 frames, wait 0.98
		// runs 49, and zero or less runs none.
		case "wait": for (int n = (int)MathF.Round(Number(words[1]) / Time.deltaTime); n > 0; n--) Engine.Step(); break;
		case "touch": Contact(Get(words[1]), Get(words[2]), true); break;
		case "leave": Contact(Get(words[1]), Get(words[2]), false); break;
		case "move":
			Transform t = Get(words[1]).transform;
			// Only x and y change; the kept z is the depth by which Raycast sorts colliders.
			t.position = new Vector3(Number(words[2]), Number(words[3]), t.position.z);
			break;
		case "show":
			// Called only for its throw, since clones can share a name and every match is printed.
			Get(words[1]);
			foreach (var o in Engine.objects.FindAll(o => o.name == words[1])) {
				var body = o.GetComponent<Rigidbody>();
				Console.WriteLine($"{o.name} at {o.transform.position} scale {o.transform.localScale}" + (body == null ? "" : $" mass {body.mass} velocity {body.velocity}"));
			}
			break;
		default: throw new ArgumentException("unknown command");
		}
	}

	/// <summary>
	/// Invariant culture, so 2.5 parses with a decimal point on any locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static GameObject Get(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);

	// The mouse goes over the object, as seen from the main camera.
	static void Point(string name) => Input.mousePosition = Get(name).transform.position - UnityEngine.Camera.main.transform.position;

	// What the engine's physics would report between the two, to each of them, then one frame.
	static void Contact(GameObject a, GameObject b, bool touch) {
		// Both objects get each call, with the other as partner. On leave, OnTriggerExit also goes
		// out, but only when the partner has a Collider: leaving obstacle(Clone) CompleteOne sends
		// it both ways, as each carries one.
		foreach (var (self, other) in new[] { (a, b), (b, a) }) {
			var collision = new Collision { gameObject = other };
			if (touch) {
				self.Call("OnCollisionEnter", collision);
				self.Call("OnCollisionStay", collision);
			} else {
				self.Call("OnCollisionExit", collision);
				if (other.GetComponent<Collider>() is Collider trigger) self.Call("OnTriggerExit", trigger);
			}
		}
		Engine.Step();
	}

	static GameObject Make(string name, float x, float y, float z = 0, string tag = "Untagged") {
		var o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static GameObject Button(string name, float x, float y) {
		// z -1 puts buttons in front of objects at z 0, and Raycast picks the collider with the
		// lowest z.
		var o = Make(name, x, y, -1);
		o.AddComponent<Collider>();
		return o;
	}

	static Transform Text(string name, float x, float y) {
		var o = Make(name, x, y);
		o.AddComponent<TextMesh>();
		return o.transform;
	}

	static GameObject Camera() {
		// Camera.main finds it by this tag; at z -10 every built object lies ahead of the rays
		// cast from it.
		var o = Make("MainCamera", 0, 0, -10, "MainCamera");
		o.AddComponent<UnityEngine.Camera>();
		return o;
	}

	static void Menu() {
		var options = Camera().AddComponent<MenuOptions>();
		options.playCube = Button("playCube", 0, -2).transform;
		options.speed = 5;
		// An asset, kept out of Engine.objects and its frames; the menuObstacle(Clone) objects in
		// play are copies of it.
		var obstacle = new GameObject("menuObstacle", true);
		obstacle.AddComponent<Obstacle2D>();
		var spawner = Make("menuSpawner", 0, 0).AddComponent<MenuObstacles>();
		spawner.obs = obstacle;
		spawner.timedelay = 1;
		var disco = Make("disco", 0, 0).AddComponent<DiscoEffect>();
		disco.sp1 = Make("disco1", -6, 4, 5);
		disco.sp2 = Make("disco2", 0, 4, 5);
		disco.sp3 = Make("disco3", 6, 4, 5);
	}

	static void Game() {
		Camera().AddComponent<AnalyticsScript>();
		var player = Make("player", -5, 0, 0, "Player");
		player.AddComponent<Rigidbody>();
		var control = player.AddComponent<PlayerControl>();
		control.impulseJump = new Vector3(0, 8, 0);
		control.textobj = Text("scoreText", 0, 4);
		control.scoreobj = Text("scoreOver", -30, 1);
		control.highobj = Text("highOver", -30, 0);
		control.quoteText = Text("quoteText", 0, 3);
		control.quotes = new[] { "Jump before it reaches you.", "Every obstacle passed is a point.", "Stay on the ground until you need the air." };
		control.reachSound = Make("reachSound", 0, 0).AddComponent<AudioSource>();
		control.jumpSound = Make("jumpSound", 0, 0).AddComponent<AudioSource>();
		control.ssOpt = Make("ssOpt", -30, -3);
		control.ssOpt.AddComponent<Animation>();
		Button("jumpCube", 6, -3).transform.localScale = new Vector3(3, 3, 1);
		// These buttons sit near x -30, off the starting view, where the tests see the camera go
		// after game over; backCube at y -23 is near the credits view at y -20.
		Button("facebookShare", -33, -3);
		Button("tweetShare", -31.5f, -3);
		Button("retryCube", -28.5f, -3);
		Button("credits", -27, -3);
		Button("backCube", -30, -23);
		control.getext = Make("gameOverText", 0, 10);
		control.gespeed = 10;
		control.camSpeed = 10;
		control.sideEffect = Make("sideEffect", -18, -3.5f, -6);
		control.sideEffect.AddComponent<SideEffectScript>().speed = 20;
		control.tutorial = Make("tutorial", 0, 8);
		var tutorial = control.tutorial.AddComponent<Tutorial>();
		tutorial.speed = 5;
		tutorial.overspeed = 20;
		tutorial.pt = Make("pointer", 2, -8);
		control.controllerFacebook = Make("controllerFacebook", 0, 0);
		control.controllerFacebook.AddComponent<ShareScript>().shareAddress = "https://www.facebook.com/sharer/sharer.php?quote=";
		control.controllerTwitter = Make("controllerTwitter", 0, 0);
		control.controllerTwitter.AddComponent<ShareScript>().shareAddress = "https://twitter.com/intent/tweet?text=";
		control.ad = Make("ad", 0, 0);
		control.ad.AddComponent<AdScript>();
		// Without a Collider the ground is never hit by Raycast; the player meets it only through
		// touch and leave.
		Make("ground", 0, -2, 0, "ground").transform.localScale = new Vector3(40, 1, 1);
		Make("CompleteOne", -10, 0).AddComponent<Collider>();
		var obstacle = new GameObject("obstacle", true);
		obstacle.AddComponent<ObstacleRandomizer>();
		obstacle.AddComponent<Rigidbody>();
		obstacle.AddComponent<Collider>();
		var spawner = Make("spawner", 17, 0).AddComponent<ObstacleSpawner>();
		spawner.obs = obstacle;
		spawner.timedelay = 2;
		spawner.lowheight = 0;
		spawner.highheight = 4;
	}
}
