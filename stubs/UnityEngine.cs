// Stand-in for the Unity engine (namespace UnityEngine): a plain replacement, not Unity's code, holding
// only what the game's scripts call. Host.cs runs it: scenes, frames, physics, coroutines and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		internal virtual bool Alive => true;

		// False once the object is destroyed, as Unity's objects read.
		public static implicit operator bool (Object obj) {
			return (object)obj != null && obj.Alive;
		}

		internal static GameObject Of (Object obj) {
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		// Takes effect at the end of the frame; the scripts destroy only GameObjects.
		public static void Destroy (Object obj) {
			// Passing a Component throws an invalid cast in this stub, unlike Unity, which removes
			// just that component.
			Host.destroying.Add((GameObject)obj);
		}

		public static Object Instantiate (Object original) {
			return Host.Copy(original, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// The rotation is ignored in this stub, unlike Unity, which gives the copy that
			// rotation.
			return Host.Copy(original, position);
		}

		public static Object[] FindObjectsOfType (Type type) {
			var found = Host.Live().SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
			var result = System.Array.CreateInstance(type, found.Length);
			found.CopyTo(result, 0);
			return (Object[])result;
		}

		public static void DontDestroyOnLoad (Object target) {
			Of(target).kept = true;
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws when a tag that is not
		/// defined is set.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal bool kept, destroyed;
		internal readonly List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Host.objects.Add(this);
		}

		internal override bool Alive => !destroyed;
		public Transform transform { get; }
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public Component AddComponent (Type type) {
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public Component GetComponent (string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T GetComponent<T> () where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		internal override bool Alive => gameObject;

		public Component GetComponent (Type type) {
			return gameObject.GetComponent(type);
		}

		public Component GetComponent (string type) {
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Host.StartCoroutine(this, routine);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			StartCoroutine(Repeat(methodName, time, repeatRate));
		}

		IEnumerator Repeat (string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			while (true) {
				Host.Call(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Vector3 angles;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// Read back in [0, 360), as Unity's are.
		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap (float angle) {
			return (angle % 360 + 360) % 360;
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator () {
			return children.ToList().GetEnumerator();
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3(v.x, v.y);
		}

		// Unsigned, in degrees.
		public static float Angle (Vector2 from, Vector2 to) {
			var lengths = ((Vector3)from).magnitude * ((Vector3)to).magnitude;
			if (lengths == 0) return 0;
			var cos = Math.Clamp((from.x * to.x + from.y * to.y) / lengths, -1, 1);
			return (float)(Math.Acos(cos) * 180 / Math.PI);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude == 0 ? this : this / magnitude;

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator / (Vector3 v, float f) {
			return new Vector3(v.x / f, v.y / f, v.z / f);
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf {
		public const float Epsilon = float.Epsilon;
		public const float PI = (float)Math.PI;
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling(f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt(f); }
		public static int Max (int a, int b) { return Math.Max(a, b); }
		public static float Max (float a, float b) { return Math.Max(a, b); }
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Atan (float f) { return (float)Math.Atan(f); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();

		public static float Range (float min, float max) {
			return min + (max - min) * value;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration { get; internal set; }

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains(key);
		}

		public static float GetAxis (string axisName) {
			// In this stub the value set for the axis comes back at once, without the smoothing
			// Unity applies to keyboard axes.
			return axes.GetValueOrDefault(axisName);
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static int levelCount => Host.scenes.Count;

		// The load happens at the start of the next frame.
		public static void LoadLevel (int index) {
			Host.pendingLevel = index;
		}

		public static void LoadLevel (string name) {
			LoadLevel(Host.scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)));
		}

		public static void OpenURL (string url) {
			// This stub only prints the address, where Unity opens it.
			Host.Print("OpenURL " + url);
		}

		public static void Quit () {
			Host.hasQuit = true;
			Host.Print("Quit");
		}

		public static void DontDestroyOnLoad (Object target) {
			Object.DontDestroyOnLoad(target);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt (string key, int defaultValue) {
			return values.TryGetValue(key, out var value) ? (int)value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}

		public static float GetFloat (string key, float defaultValue) {
			return values.TryGetValue(key, out var value) ? (float)value : defaultValue;
		}

		public static void SetFloat (string key, float value) {
			values[key] = value;
		}
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen {
		public static int width = 1024, height = 768;
		public static ScreenOrientation orientation;
		public static bool autorotateToPortrait = true;
		public static int sleepTimeout;
	}

	public class Camera : Component {
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		internal Vector2 force;

		// The force acts at the next physics step.
		public void AddForce (Vector2 force) {
			this.force.x += force.x;
			this.force.y += force.y;
		}
	}

	// A circle of diameter localScale.x.
	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
			Host.Print(gameObject.name + " play");
		}

		public void Pause () {
			isPlaying = false;
			Host.Print(gameObject.name + " pause");
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public static class Debug {
		public static void LogWarning (object message) {
			Host.Print(message.ToString());
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
