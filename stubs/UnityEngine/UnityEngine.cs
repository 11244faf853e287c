// A stand-in for the Unity engine (Unity 4 API), so that the scripts in src/ build and run here. It
// draws, simulates and plays nothing: it keeps a scene of objects, sends Unity's messages to their
// scripts, and keeps time, coroutines, PlayerPrefs and level loads for a host (example/) to drive.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public static void Destroy (Object obj) {
			Engine.doomed.Add ((GameObject)obj);
		}

		/// <summary>Puts a copy of the prefab into the scene: name, tag, half width and scripts with their fields.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			var copy = new GameObject (prefab.name) { tag = prefab.tag };
			copy.transform.position = position;
			copy.renderer.bounds = prefab.renderer.bounds;
			foreach (var script in prefab.components) {
				var clone = (Component)script.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool started;
		public Transform transform = new Transform ();
		public Renderer renderer = new Renderer ();
		public AudioSource audio = new AudioSource ();
		public readonly List<Component> components = new List<Component> ();

		/// <summary>A new object joins the scene.</summary>
		public GameObject (string name) {
			this.name = name;
			Engine.scene.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			var script = new T { gameObject = this };
			components.Add (script);
			return script;
		}

		/// <summary>Calls the method of that name, private or not, on each script that has one.</summary>
		internal void Send (string message, params object[] args) {
			foreach (var script in components.ToArray ()) {
				var method = script.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke (script, args);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class MonoBehaviour : Component {
		/// <summary>Runs the routine to its first yield at once.</summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (new Engine.Routine { owner = gameObject, steps = routine });
		}
	}

	public class Transform {
		public Vector3 position;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Bounds {
		public Vector3 extents;
	}

	public class Renderer {
		public Bounds bounds;
	}

	public class Collider2D : Component {
	}

	public class AudioSource {
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	/// <summary>An orthographic camera of half height 5 at the origin.</summary>
	public class Camera : Component {
		public static Camera main;

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return new Vector3 ((2 * position.x - Screen.width) * 5f / Screen.height, (2 * position.y - Screen.height) * 5f / Screen.height, position.z);
		}
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key) {
			return values.TryGetValue (key, out var value) && value is int number ? number : 0;
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
		}

		public static string GetString (string key) {
			return values.TryGetValue (key, out var value) && value is string text ? text : "";
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}
	}

	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel (int index) {
			loadedLevel = index;
			Engine.loadPending = true;
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static KeyCode down;

		public static bool GetKeyDown (KeyCode key) {
			return key == down;
		}
	}

	public static class Time {
		public static float timeScale = 1;
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host's side: the scene, its frames, key presses, touches and taps. Destroyed objects
	/// leave at the end of each frame or call; after a level load the whole scene does, and the
	/// host builds the loaded level.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject> ();
		public static bool loadPending, quit;
		internal static readonly List<GameObject> doomed = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static float time;

		internal class Routine {
			public GameObject owner;
			public IEnumerator steps;
			public float until;
		}

		internal static void Step (Routine routine) {
			routines.Remove (routine);
			if (!routine.steps.MoveNext ())
				return;
			var wait = routine.steps.Current as WaitForSeconds;
			routine.until = time + (wait == null ? 0 : wait.seconds);
			routines.Add (routine);
		}

		/// <summary>An empty scene, no PlayerPrefs, time running, level 0.</summary>
		public static void Reset () {
			scene.Clear ();
			doomed.Clear ();
			routines.Clear ();
			PlayerPrefs.values.Clear ();
			Time.timeScale = 1;
			time = 0;
			loadPending = quit = false;
			Application.loadedLevel = 0;
		}

		/// <summary>One frame: Awake and Start for new objects, Update, FixedUpdate, then the coroutines due in scaled time.</summary>
		public static void Frame (float seconds, KeyCode key = KeyCode.None) {
			Input.down = key;
			time += seconds * Time.timeScale;
			foreach (var obj in Active ()) {
				if (!obj.started) {
					obj.started = true;
					obj.Send ("Awake");
					obj.Send ("Start");
				}
			}
			foreach (var obj in Active ())
				obj.Send ("Update");
			foreach (var obj in Active ())
				obj.Send ("FixedUpdate");
			foreach (var routine in routines.ToArray ()) {
				if (time >= routine.until)
					Step (routine);
			}
			Input.down = KeyCode.None;
			End ();
		}

		static GameObject[] Active () {
			return scene.Where (obj => obj.activeSelf).ToArray ();
		}

		/// <summary>Each object's scripts get OnTriggerEnter2D with the other's collider.</summary>
		public static void Touch (GameObject a, GameObject b) {
			a.Send ("OnTriggerEnter2D", new Collider2D { gameObject = b });
			b.Send ("OnTriggerEnter2D", new Collider2D { gameObject = a });
			End ();
		}

		public static void Tap (GameObject obj) {
			obj.Send ("OnMouseDown");
			End ();
		}

		/// <summary>The end of a frame or call: destroyed objects leave, or all do after a level load; their coroutines stop.</summary>
		public static void End () {
			scene.RemoveAll (obj => loadPending || doomed.Contains (obj));
			doomed.Clear ();
			routines.RemoveAll (routine => !scene.Contains (routine.owner));
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}
