// Stand-in for the Unity engine, not Unity's code: only the members that the scripts and the example call,
// and a player loop (PlayerLoop) that the host, example/Program.cs, drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o is Component c ? (bool) c.gameObject : o != null && !o.destroyed; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject go = ((GameObject) original).Clone (null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			if (go.activeInHierarchy) go.Activate ();
			return go;
		}

		public static T FindObjectOfType<T> () {
			return PlayerLoop.Active ().Select (o => o.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}

		public static void DestroyImmediate (Object o) { ((GameObject) o).Destroy (); }

		public static void DontDestroyOnLoad (Object o) { ((GameObject) o).kept = true; }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool activeSelf = true, kept;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			PlayerLoop.objects.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (PlayerLoop.building || was == activeInHierarchy) return;
			if (value) Activate (); else Deactivate ();
		}

		public T GetComponent<T> () { return GetComponents<T> ().FirstOrDefault (); }

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			if (!PlayerLoop.building && activeInHierarchy && c is MonoBehaviour b) b.Wake ();
			return c;
		}

		public static GameObject FindGameObjectWithTag (string tag) { return PlayerLoop.Active ().FirstOrDefault (o => o.tag == tag); }

		/// <summary>
		/// A message that no behaviour handles is silently ignored here, while Unity by default
		/// logs an error for a missing receiver.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) b.Call (methodName, value);
		}

		internal void Activate () {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) {
				b.Wake ();
				if (destroyed) return;
			}
			foreach (Transform c in transform.children.ToArray ()) if (c.gameObject.activeSelf) c.gameObject.Activate ();
		}

		internal void Deactivate () {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) b.Sleep ();
			foreach (Transform c in transform.children) if (c.gameObject.activeSelf) c.gameObject.Deactivate ();
		}

		internal void Destroy () {
			if (activeInHierarchy) Deactivate ();
			destroyed = true;
			PlayerLoop.objects.Remove (this);
			foreach (Transform c in transform.children) c.gameObject.Destroy ();
		}

		internal GameObject Clone (Transform parent) {
			GameObject go = new GameObject (name + (parent == null ? "(Clone)" : "")) { tag = tag, activeSelf = activeSelf };
			go.transform.parent = parent;
			go.transform.position = transform.position;
			go.transform.rotation = transform.rotation;
			go.components = components.Select (c => c.Copy (go)).ToList ();
			foreach (Transform c in transform.children) c.gameObject.Clone (go.transform);
			return go;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public bool CompareTag (string tag) { return gameObject.tag == tag; }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		internal virtual Component Copy (GameObject to) {
			Component c = (Component) MemberwiseClone ();
			c.gameObject = to;
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set { parentTransform?.children.Remove (this); parentTransform = value; value?.children.Add (this); }
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public IEnumerator GetEnumerator () { return children.GetEnumerator (); }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started, enabled;
		List<(IEnumerator routine, double at)> coroutines = new List<(IEnumerator, double)> ();

		public void StartCoroutine (string methodName, object value = null) {
			Step ((IEnumerator) (value == null ? Call (methodName) : Call (methodName, value)));
		}

		void Step (IEnumerator routine) {
			if (routine.MoveNext ()) coroutines.Add ((routine, Time.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal void Resume () {
			foreach (var c in coroutines.ToArray ()) {
				// With Time.timeScale at 0, Time.now stops, so here even a coroutine that yielded
				// null waits until time runs again, whereas Unity resumes it on the next frame.
				if (Time.now > c.at && coroutines.Remove (c)) Step (c.routine);
			}
		}

		internal object Call (string methodName, params object[] args) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal void Wake () {
			if (!awoken) {
				awoken = true;
				Call ("Awake");
			}
			if (this && !enabled) {
				enabled = true;
				Call ("OnEnable");
			}
		}

		internal void Sleep () {
			if (!enabled) return;
			enabled = false;
			coroutines.Clear ();
			Call ("OnDisable");
		}

		internal override Component Copy (GameObject to) {
			MonoBehaviour b = (MonoBehaviour) base.Copy (to);
			b.awoken = b.started = b.enabled = false;
			b.coroutines = new List<(IEnumerator, double)> ();
			return b;
		}
	}

	public class Collider : Component { }

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) { }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return MathF.Sqrt (Dot (this, this)); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public static float Angle (Vector3 from, Vector3 to) {
			float d = from.magnitude * to.magnitude;
			return d == 0 ? 0 : MathF.Acos (Math.Clamp (Dot (from, to) / d, -1f, 1f)) * 180 / MathF.PI;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		// Unity's order: z, then x, then y (degrees).
		public static Quaternion Euler (float x, float y, float z) {
			float r = MathF.PI / 360;
			float cx = MathF.Cos (x * r), sx = MathF.Sin (x * r), cy = MathF.Cos (y * r), sy = MathF.Sin (y * r), cz = MathF.Cos (z * r), sz = MathF.Sin (z * r);
			return new Quaternion { x = cz * cy * sx + cx * sy * sz, y = cz * cx * sy - cy * sx * sz, z = cx * cy * sz - sx * sy * cz, w = cx * cy * cz + sx * sy * sz };
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
	}

	public static class Mathf {
		public static float Floor (float f) { return MathF.Floor (f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0f, 1f); }
	}

	public static class Random {
		public static float Range (float min, float max) { return min + (float) System.Random.Shared.NextDouble () * (max - min); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
		internal static double now;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		// Set by the host for the coming frame.
		public static Vector3 acceleration;
		public static KeyCode keyUp;
		public static bool GetKeyUp (KeyCode key) { return key == keyUp; }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public static class Application {
		/// <summary>
		/// Only prints the address here, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }
		public static void LoadLevel (string name) { SceneManager.LoadScene (name); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for this run, while Unity writes them to disk so they outlast
		/// the process.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue) { return prefs.GetValueOrDefault (key) is int i ? i : defaultValue; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static string GetString (string key, string defaultValue) { return prefs.GetValueOrDefault (key) as string ?? defaultValue; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Resources {
		// Filled by the host's scene builders.
		public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();
		public static Object Load (string path) { return prefabs.GetValueOrDefault (path); }
	}

	// The host's side of the engine: the scenes' builders, the objects, and one frame at a time.
	public static class PlayerLoop {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static bool building;
		internal static string pending, active;

		public static GameObject[] Active () { return objects.Where (o => o.activeInHierarchy).ToArray (); }

		public static void Run (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			if (pending != null) Load ();
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.started && Ready (b)) {
					b.started = true;
					b.Call ("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) if (b.started && Ready (b)) b.Call ("Update");
			foreach (MonoBehaviour b in Behaviours ()) if (Ready (b)) b.Resume ();
			Input.keyUp = KeyCode.None;
		}

		// Empties the scene and the saved state, as a fresh start of the game.
		public static void Reset () {
			foreach (GameObject o in objects.ToArray ()) if (o) o.Destroy ();
			PlayerPrefs.DeleteAll ();
			Time.timeScale = 1;
			AudioListener.pause = false;
			Input.acceleration = Vector3.zero;
			pending = null;
			AdColony.zones.Clear ();
			ChartboostSDK.Chartboost.rewardedVideos.Clear ();
		}

		static MonoBehaviour[] Behaviours () { return Active ().SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToArray (); }

		static bool Ready (MonoBehaviour b) { return b && b.gameObject.activeInHierarchy; }

		static void Load () {
			foreach (GameObject o in objects.ToArray ()) if (o && !o.kept && o.transform.parent == null) o.Destroy ();
			active = pending;
			pending = null;
			int first = objects.Count;
			building = true;
			scenes [active] ();
			building = false;
			foreach (GameObject o in objects.Skip (first).ToArray ()) if (o.transform.parent == null && o.activeSelf) o.Activate ();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public Color color;
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		// Completes on the next frame; the name matches ignoring case.
		public static void LoadScene (string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
			// The mode argument is ignored, so Additive also replaces the scene here, where Unity
			// keeps the loaded scene and adds the new one.
			string found = PlayerLoop.scenes.Keys.FirstOrDefault (k => string.Equals (k, sceneName, StringComparison.OrdinalIgnoreCase));
			if (found == null) Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded");
			else PlayerLoop.pending = found;
		}

		public static Scene GetActiveScene () { return new Scene { name = PlayerLoop.active }; }
	}
}
