// Stand-in for the Unity engine, which is not rebuilt: only the members that the scripts in src/ call,
// and the few that the host needs to build the levels and run the frames. There is no physics,
// rendering or audio: contacts come from the host, and the screen and the speaker are printed lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
		Vector3 d = target - current;
		float length = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		return length <= maxDistanceDelta || length == 0 ? target : current + d * (maxDistanceDelta / length);
	}
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Quaternion {
	public static Quaternion identity => new Quaternion();
}

public static class Random {
	static readonly System.Random random = new System.Random();
	public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time {
	/// <summary>
	/// Fixed at 0.02 s for every frame, unlike Unity, which measures each frame; the frame counts
	/// in the host and tests rely on this.
	/// </summary>
	public static readonly float deltaTime = 0.02f;
	public static float timeSinceLevelLoad { get; internal set; }
}

// The host sets these for one frame.
public static class Input {
	public static Vector3 mousePosition;
	public static bool buttonDown, buttonUp;
	public static string key;
	/// <summary>
	/// True only on the single frame the host set the key, whereas Unity's GetKey stays true for as
	/// long as the key is held.
	/// </summary>
	public static bool GetKey(string name) => key == name;
	public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
	public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
}

public static class PlayerPrefs {
	/// <summary>
	/// Held in memory for the process only; Unity saves PlayerPrefs to disk, so there they outlive
	/// the run.
	/// </summary>
	static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
	public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Application {
	// The host registers the builder of each level here.
	public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
	public static string loadedLevelName { get; internal set; }
	internal static string next;
	public static void LoadLevel(string name) => next = name;
	// There is no browser here: the address is printed.
	public static void OpenURL(string url) => Console.WriteLine("open " + url);
}

public class Object {
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
		var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
		clone.components.Clear();
		foreach (var component in original.components) {
			var copy = (Component)component.MemberwiseClone();
			copy.gameObject = clone;
			clone.components.Add(copy);
		}
		clone.transform.position = position;
		clone.Call("Awake");
		return clone;
	}
	/// <summary>
	/// Takes only GameObjects, so a Component passed here fails the cast, where Unity's Destroy
	/// removes just that component.
	/// </summary>
	public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);
}

public class GameObject : Object {
	public string name;
	public string tag = "Untagged";
	internal readonly List<Component> components = new List<Component>();
	// An asset, such as a prefab, stays out of the level and its frames.
	public GameObject(string name, bool asset = false) {
		this.name = name;
		AddComponent<Transform>();
		if (!asset) Engine.objects.Add(this);
	}
	public Transform transform => GetComponent<Transform>();
	public Animation animation => GetComponent<Animation>();
	public T AddComponent<T>() where T : Component, new() {
		var component = new T { gameObject = this };
		components.Add(component);
		return component;
	}
	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
	public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
	public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
	public void SendMessage(string methodName) {
		if (!Call(methodName)) Console.WriteLine($"SendMessage {methodName} has no receiver! ({name})");
	}
	// Calls the method on each script of this object that has it; false when none has.
	public bool Call(string method, object argument = null) =>
		components.OfType<MonoBehaviour>().ToList().Count(b => b.Receive(method, argument)) > 0;
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	public Component GetComponent(string type) => gameObject.GetComponent(type);
	public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
}

public class Transform : Component {
	public Vector3 position;
	public Vector3 localScale = new Vector3(1, 1, 1);
}

public class MonoBehaviour : Component {
	internal bool started;
	internal bool Receive(string method, object argument = null) {
		// GetMethod without binding flags finds only public methods, while Unity also calls
		// private Start, Update and collision methods.
		var m = GetType().GetMethod(method);
		if (m == null) return false;
		var arguments = m.GetParameters().Length == 0 ? null : new[] { argument };
		if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine) StartCoroutine(routine);
		return true;
	}
	public void StartCoroutine(IEnumerator routine) {
		if (!routine.MoveNext()) return;
		// Resumes on the frame nearest the wait's end, and on the next frame at the earliest.
		float wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
		Engine.routines.Add((this, routine, Engine.frame + Math.Max(1, (int)MathF.Round(wait / Time.deltaTime))));
	}
	public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));
	IEnumerator Repeat(string method, float time, float repeatRate) {
		yield return new WaitForSeconds(time);
		while (true) {
			Receive(method);
			yield return new WaitForSeconds(repeatRate);
		}
	}
}

public class WaitForSeconds {
	public readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Camera : Component {
	public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	public static Camera mainCamera => main;
	// The camera looks along +z; a screen point is in world units from its centre.
	public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position + new Vector3(position.x, position.y, 0) };
}

public struct Ray {
	public Vector3 origin;
}

public struct RaycastHit {
	public Collider collider;
}

public class Collider : Component { }

public class Collision {
	public GameObject gameObject;
}

public static class Physics {
	// Hits the nearest object with a Collider whose box, position ± localScale / 2, is under the ray.
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = new RaycastHit { collider = Engine.objects.Select(o => o.GetComponent<Collider>())
			.Where(c => c != null && Under(c.transform, ray.origin, maxDistance)).OrderBy(c => c.transform.position.z).FirstOrDefault() };
		return hitInfo.collider != null;
	}
	static bool Under(Transform box, Vector3 origin, float maxDistance) {
		Vector3 p = box.position, half = box.localScale * 0.5f;
		return MathF.Abs(p.x - origin.x) <= half.x && MathF.Abs(p.y - origin.y) <= half.y && p.z >= origin.z && p.z - origin.z <= maxDistance;
	}
}

public enum ForceMode { Force, Impulse }

public class Rigidbody : Component {
	public float mass = 1;
	public Vector3 velocity;
	// Nothing integrates the velocity: the host moves objects where physics would have.
	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
		velocity = velocity + force * ((mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass);
}

public class TextMesh : Component {
	string shown;
	public string text {
		get => shown;
		set { shown = value; Console.WriteLine($"{gameObject.name} shows: {value}"); }
	}
}

public class AudioSource : Component {
	public void Play() => Console.WriteLine(gameObject.name + " plays");
}

public class Animation : Component {
	public void Play() => Console.WriteLine(gameObject.name + " animation plays");
}

// The frame loop, which the host and the tests drive.
public static class Engine {
	public static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<GameObject> destroyed = new List<GameObject>();
	internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
	internal static int frame;

	public static void Load(string level) {
		objects.Clear();
		routines.Clear();
		frame = 0;
		Time.timeSinceLevelLoad = 0;
		Application.loadedLevelName = level;
		Application.levels[level]();
		Console.WriteLine("level " + level + " loaded");
		foreach (var o in objects.ToList()) o.Call("Awake");
	}

	public static void Step() {
		Time.timeSinceLevelLoad = ++frame * Time.deltaTime;
		var scripts = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		foreach (var b in scripts.Where(b => !b.started)) {
			b.started = true;
			b.Receive("Start");
		}
		foreach (var b in scripts) b.Receive("Update");
		foreach (var r in routines.Where(r => r.frame <= frame).ToList()) {
			routines.Remove(r);
			if (objects.Contains(r.owner.gameObject)) r.owner.StartCoroutine(r.routine);
		}
		objects.RemoveAll(destroyed.Contains);
		destroyed.Clear();
		Input.buttonDown = Input.buttonUp = false;
		Input.key = null;
		if (Application.next != null) {
			string level = Application.next;
			Application.next = null;
			Load(level);
		}
	}
}
}
