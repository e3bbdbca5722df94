// A plain stand-in for the Unity engine: the members the game calls, and Engine, the frame loop the example host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine {
	public static List<GameObject> objects = new ();
	public static Action build;
	static List<(IEnumerator routine, float wake)> routines = new ();
	static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new ();

	public static void Reload () {
		objects.ToList ().ForEach (Object.Destroy);
		routines.Clear ();
		build ();
		StartNew ();
	}

	public static List<T> Live<T> () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();

	static List<MonoBehaviour> StartNew () {
		List<MonoBehaviour> behaviours = Live<MonoBehaviour> ();
		foreach (MonoBehaviour b in behaviours.Where (b => !b.started)) {
			b.started = true;
			b.Send ("Start");
		}
		return behaviours;
	}

	public static void Step () {
		Time.time += Time.deltaTime;
		// Every live behaviour gets Update, disabled ones too, whereas Unity skips disabled
		// behaviours.
		foreach (MonoBehaviour b in StartNew ()) b.Send ("Update");
		foreach (var r in routines.Where (r => r.wake <= Time.time).ToList ()) {
			routines.Remove (r);
			Run (r.routine);
		}
		foreach (Rigidbody2D body in Live<Rigidbody2D> ()) {
			Vector3 p = body.transform.position;
			body.transform.position = new (p.x + body.velocity.x * Time.deltaTime, p.y + body.velocity.y * Time.deltaTime, p.z);
		}
		List<BoxCollider2D> colliders = Live<BoxCollider2D> ();
		HashSet<(BoxCollider2D, BoxCollider2D)> now = new ();
		for (int i = 0; i < colliders.Count; i++) for (int j = i + 1; j < colliders.Count; j++) {
			BoxCollider2D a = colliders[i], b = colliders[j];
			// Overlapping boxes trigger each other with no trigger flag or Rigidbody2D required,
			// unlike Unity, which needs a trigger collider and a Rigidbody2D on one side.
			if (!a.Overlaps (b) || !now.Add ((a, b)) || touching.Contains ((a, b))) continue;
			a.gameObject.Send ("OnTriggerEnter2D", b);
			b.gameObject.Send ("OnTriggerEnter2D", a);
		}
		touching = now;
		(Input.mouseDown, Input.keyUp) = (false, null);
	}

	internal static void Run (IEnumerator routine) {
		if (routine.MoveNext ()) routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}
}

public class Object {
	public string name;
	public static T FindObjectOfType<T> () => Engine.Live<T> ().FirstOrDefault ();

	public static void Destroy (Object obj) {
		// Removes the object at once, where Unity waits until after the current Update loop; a
		// component passed here stays, though Unity would remove it.
		if (obj is GameObject o && Engine.objects.Remove (o)) o.Send ("OnDestroy");
	}

	public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
		// The copy is always active and keeps the original name, whereas Unity keeps an inactive
		// original's state and appends (Clone).
		GameObject copy = new (original.name) { tag = original.tag };
		copy.transform.position = position;
		copy.components.AddRange (original.components.Skip (1).Select (c => (Component)c.MemberwiseClone ()));
		copy.components.ForEach (c => c.gameObject = copy);
		return copy;
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public bool active = true;
	public List<Component> components = new ();
	public Transform transform;

	public GameObject (string name) {
		this.name = name;
		transform = AddComponent<Transform> ();
		Engine.objects.Add (this);
	}

	public GameObject gameObject => this;
	public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive (bool value) => active = value;
	public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
	public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);

	public T AddComponent<T> () where T : Component, new () {
		T c = new () { gameObject = this };
		components.Add (c);
		(c as MonoBehaviour)?.Send ("Awake");
		return c;
	}

	internal void Send (string message, params object[] args) {
		foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) b.Send (message, args);
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T> () => gameObject.GetComponent<T> ();
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	public void StartCoroutine (IEnumerator routine) => Engine.Run (routine);
	public static void print (object message) => Debug.Log (message);
	internal void Send (string message, params object[] args) => GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class BoxCollider2D : Collider2D {
	public Vector2 size = new (1, 1);

	internal bool Overlaps (BoxCollider2D other) {
		Vector3 p = transform.position, q = other.transform.position;
		return Math.Abs (p.x - q.x) * 2 < size.x + other.size.x && Math.Abs (p.y - q.y) * 2 < size.y + other.size.y;
	}
}

public record struct Vector2 (float x, float y) {
	public static Vector2 operator * (Vector2 v, float d) => new (v.x * d, v.y * d);
	public static implicit operator Vector2 (Vector3 v) => new (v.x, v.y);
}

/// <summary>
/// Record equality is exact, whereas Unity's Vector3 == treats nearly equal vectors as equal.
/// </summary>
public record struct Vector3 (float x, float y, float z) {
	public static implicit operator Vector3 (Vector2 v) => new (v.x, v.y, 0);
}

public class Transform : Component { public Transform parent; public Vector3 position, localScale = new (1, 1, 1); }
public class Behaviour : Component { public bool enabled = true; }
// A 9:16 portrait screen
public class Camera : Component { public float orthographicSize = 5, aspect = 9f / 16; public static Camera main => FindObjectOfType<Camera> (); }
public class Animator : Component { public void Play (string stateName) => Debug.Log (gameObject.name + " plays " + stateName); }
public class SpriteRenderer : Component { public Sprite sprite = new (); }
// A blank placeholder for the missing art
public class Sprite { public Bounds bounds = new (new (1, 1, 0)); }
public record struct Bounds (Vector3 size);
public struct Quaternion { public static Quaternion identity; }
public class Rigidbody2D : Component { public Vector2 velocity; }
public class Collider2D : Component { }
public record WaitForSeconds (float seconds);
public static class Time { public static float time, deltaTime = 1f / 60; }
public static class Screen { public static bool fullScreen = true; public static int width = 1080; }
public static class Debug { public static void Log (object message) => Console.WriteLine (message); }
public enum KeyCode { Escape }
public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

public static class Random {
	static System.Random random = new ();
	public static void InitState (int seed) => random = new (seed);
	public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	public static int Range (int min, int max) => random.Next (min, max);
}

public static class PlayerPrefs {
	/// <summary>
	/// Held in memory only, where Unity saves prefs to disk.
	/// </summary>
	static Dictionary<string, object> prefs = new ();
	public static int GetInt (string key, int defaultValue) => (int)prefs.GetValueOrDefault (key, defaultValue);
	public static string GetString (string key, string defaultValue) => (string)prefs.GetValueOrDefault (key, defaultValue);
	public static void SetInt (string key, int value) => prefs[key] = value;
	public static void SetString (string key, string value) => prefs[key] = value;
	public static void DeleteAll () => prefs.Clear ();
}

public static class Input {
	internal static bool mouseDown;
	internal static KeyCode? keyUp;
	public static Vector3 mousePosition;
	/// <summary>
	/// Ignores the button number, unlike Unity, which reports each button separately.
	/// </summary>
	public static bool GetMouseButtonDown (int button) => mouseDown;
	public static bool GetKeyUp (KeyCode key) => keyUp == key;
}

public static class Application {
	internal static bool quit;
	public static int targetFrameRate;
	public static RuntimePlatform platform = RuntimePlatform.Android;
	public static string identifier = "com.example.placeholder";
	public static void Quit () { quit = true; Debug.Log ("Application.Quit"); }
	public static void OpenURL (string url) => Debug.Log ("Application.OpenURL " + url);
}

// A plain stand-in for the sign-in and leaderboard service
public class LocalUser { public void Authenticate (Action<bool> callback) { Debug.Log ("Social: signed in"); callback (true); } }

public static class Social {
	public static LocalUser localUser = new ();
	static Dictionary<string, long> best = new ();

	public static void ReportScore (long score, string board, Action<bool> callback) {
		best[board] = Math.Max (score, best.GetValueOrDefault (board));
		Debug.Log ("Social: score " + score + " reported to " + board);
		callback (true);
	}

	public static void ShowLeaderboardUI () => Debug.Log ("Social: best scores " + string.Join (", ", best));
}

