// Stand-in for the Unity engine: not the engine, only the members the game's scripts call, plus
// the host side that the start and the tests use (Engine: scenes, frames, the objects on screen).
// One frame is 1/60 s. Scenes are flat: objects have no parents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool gone;

		// False when null or when its scene has been unloaded.
		public static implicit operator bool (Object o) => o != null && !o.gone;
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
	}

	public class Collider : Component {}

	public class AudioClip : Object {}

	public static class AudioSource
	{
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => Console.Error.WriteLine ("PlayClipAtPoint: " + clip.name);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.Objects.Add (this);
		}

		public void SetActive (bool value)
		{
			bool waking = value && !activeSelf;
			activeSelf = value;
			if (waking && !Engine.building)
				Engine.Wake (this);
		}

		// A Transform added here (a RectTransform) takes the place of the plain one.
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			if (c is Transform t)
				transform = t;
			else
				components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : class => transform as T ?? GetComponents<T> ().FirstOrDefault ();

		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();

		// Calls the method of that name on every script of this object that has one.
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ())
				Engine.Call (b, methodName, value);
		}

		public static GameObject FindGameObjectWithTag (string tag) => Engine.Objects.FirstOrDefault (o => o.activeSelf && o.tag == tag);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public class Transform : Component
	{
		public Vector3 position, eulerAngles, localScale = new Vector3 (1, 1, 1);

		public void Rotate (Vector3 eulers) => eulerAngles = eulerAngles + eulers;

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			float flat = (float)Math.Sqrt (d.x * d.x + d.z * d.z);
			eulerAngles = new Vector3 (-(float)Math.Atan2 (d.y, flat), (float)Math.Atan2 (d.x, d.z), 0) * (float)(180 / Math.PI);
		}

		public void Translate (float x, float y, float z) => position = position + new Vector3 (x, y, z);
	}

	// Its anchored position is the x and y of its position.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition {
			get => new Vector2 (position.x, position.y);
			set => position = new Vector3 (value.x, value.y, position.z);
		}
	}

	public class Camera : Component
	{
		public int pixelWidth, pixelHeight;
		public Vector3 ScreenToViewportPoint (Vector3 p) => new Vector3 (p.x / pixelWidth, p.y / pixelHeight, p.z);
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime => Engine.FrameLength * timeScale;
	}

	public enum KeyCode { Escape }

	// The host sets the keys held, the fingers down (a finger is mouse button 0 and Fire1) and
	// the pointer's position in pixels.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static int touchCount;
		public static Vector3 mousePosition;
		internal static bool wasDown;

		public static bool GetKey (KeyCode key) => keys.Contains (key);
		public static bool GetButton (string buttonName) => buttonName == "Fire1" && touchCount > 0;
		public static bool GetMouseButtonDown (int button) => touchCount > 0 && !wasDown;
		public static bool GetMouseButtonUp (int button) => touchCount == 0 && wasDown;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> Saved = new SortedDictionary<string, int> ();

		public static int GetInt (string key) => Saved.TryGetValue (key, out int v) ? v : 0;
		public static void SetInt (string key, int value) => Saved [key] = value;
	}

	public static class Application
	{
		public static int loadedLevel => Engine.Loaded;
		public static void LoadLevel (int index) => Engine.pending = index;
		public static void LoadLevel (string name) => Engine.pending = Engine.Scenes.FindIndex (s => s.name == name);
		public static void OpenURL (string url) => Console.Error.WriteLine ("OpenURL: " + url);

		public static void Quit ()
		{
			Console.Error.WriteLine ("Application.Quit");
			Engine.Quitting = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.Error.WriteLine (message);
	}

	public static class Mathf
	{
		public static float Floor (float f) => (float)Math.Floor (f);
		public static float Clamp (float value, float min, float max) => Math.Max (min, Math.Min (max, value));
	}

	// The host side: the scenes in build order, the loaded scene's objects, and the frame loop.
	public static class Engine
	{
		public const float FrameLength = 1f / 60f;
		public static readonly List<(string name, Action build)> Scenes = new List<(string name, Action build)> ();
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static int Loaded;
		public static bool Quitting;
		internal static int pending = -1;
		internal static bool building;

		// The old scene's objects go, the new one is built, then its active objects wake.
		public static void Load (int index)
		{
			foreach (GameObject o in Objects) {
				o.gone = true;
				foreach (Component c in o.GetComponents<Component> ())
					c.gone = true;
			}
			Objects.Clear ();
			Loaded = index;
			pending = -1;
			building = true;
			Scenes [index].build ();
			building = false;
			foreach (GameObject o in Objects.ToList ())
				if (o.activeSelf)
					Wake (o);
		}

		// Start for the scripts that have not started, Update for all active ones, then a load
		// asked for during the frame.
		public static void Frame ()
		{
			MonoBehaviour[] live = Objects.Where (o => o.activeSelf).SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour b in live)
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
			foreach (MonoBehaviour b in live)
				if (b.gameObject.activeSelf)
					Call (b, "Update");
			Input.wasDown = Input.touchCount > 0;
			if (pending >= 0)
				Load (pending);
		}

		internal static void Wake (GameObject o)
		{
			foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour> ())
				if (!b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
		}

		// As in the engine, a script's exception is logged and the frame goes on.
		internal static void Call (MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke (b, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (b.GetType ().Name + "." + method + ": " + e.InnerException.Message);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData {}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}
}
