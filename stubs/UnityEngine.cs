// Stand-in for the Unity 4 engine (namespace UnityEngine): the members that src/ calls, and Engine,
// the frame loop that sends the scripts' messages as Unity's player does. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { (target is Component c ? c.gameObject : (GameObject)target).kept = true; }
		/// <summary>The components of type T on active objects, in the order their objects were made.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool mActive = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { mActive = value; Engine.Sync(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Sync();
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Unlike Unity, whose GetComponentInChildren also searches the object's children, this
		/// returns only a component on the object itself.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component { return GetComponent<T>(); }
	}

	public class Component : Object
	{
		internal bool awoken, live, started;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; Engine.Sync(); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal int epoch;
		public void StartCoroutine(IEnumerator routine) { Engine.Step(new Engine.Timer { owner = this, routine = routine, epoch = epoch }); }
		public void StartCoroutine(string methodName) { Engine.Step(new Engine.Timer { owner = this, routine = (IEnumerator)Engine.Call(this, methodName), method = methodName, epoch = epoch }); }
		/// <summary>Stops this behaviour's coroutines started by that name.</summary>
		public void StopCoroutine(string methodName) { Engine.Stop(this, methodName); }
		public void StopAllCoroutines() { epoch++; }
		public void Invoke(string methodName, float time) { Engine.Later(new Engine.Timer { owner = this, method = methodName }, time); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Transform parent;
		public Vector3 position
		{
			// Unlike Unity, the world position only adds up parent offsets: rotation and scale are
			// ignored, and there is no setter.
			get
			{
				if (parent == null) return localPosition;
				Vector3 p = parent.position;
				return new Vector3(p.x + localPosition.x, p.y + localPosition.y, p.z + localPosition.z);
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color magenta { get { return new Color(1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return (x, y, width, height).GetHashCode(); }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		/// <summary>
		/// Unity's Camera.main is the first enabled camera tagged MainCamera; here it is the first
		/// camera on any active object, with no tag check.
		/// </summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

		/// <summary>Orthographic: the camera's position is the screen's centre, and orthographicSize world units are half the screen's height.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Unlike Unity, the camera's own rect plays no part here: points are measured over the
			// whole screen.
			float scale = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * scale, Screen.height / 2f + (p.y - c.y) * scale, p.z - c.z);
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(string name) { Engine.Load(Array.IndexOf(Engine.buildList, name)); }
		public static void LoadLevel(int index) { Engine.Load(index); }
		/// <summary>
		/// Prints the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
		public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play sets isPlaying for good; in Unity it turns false again when the clip ends or Stop
		/// is called.
		/// </summary>
		public void Play() { isPlaying = true; }
		/// <summary>
		/// PlayOneShot plays nothing and leaves isPlaying unchanged, unlike Unity, which plays the
		/// clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// SetTrigger is ignored here; in Unity it sets the Animator's trigger parameter.
		/// </summary>
		public void SetTrigger(string name) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// Unity's float Range can return max; this one never does, because NextDouble stays below
		/// 1.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>
	/// These attributes have no effect here, whereas Unity's RequireComponent adds the named
	/// component when the script is added.
	/// </summary>
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// What Unity's player does: holds the scenes, loads them, sends the messages, runs coroutines
	/// and Invokes in scaled time, and takes key presses. The host hands it the build list and a
	/// builder that makes a scene's objects.
	/// </summary>
	public static class Engine
	{
		public static string[] buildList = new string[0];
		public static Action<string> buildScene;
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float time;
		static int frame;
		static bool building;

		/// <summary>A coroutine (routine, and method when started by name) or an Invoke (method), due at a time and after a frame.</summary>
		internal class Timer
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public int epoch, frame;
			public float due;
		}

		/// <summary>Drops every object, kept ones too, and starts the clock again.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray()) Destroy(o);
			timers.Clear();
			down.Clear();
			quit = false;
			time = 0;
			Time.timeScale = 1;
			Screen.width = 800;
			Screen.height = 480;
		}

		public static void Press(KeyCode key) { down.Add(key); }

		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			foreach (Component c in Live()) if (c.live && !c.started) { c.started = true; Call(c, "Start"); }
			foreach (Component c in Live()) if (c.live && c.started) Call(c, "Update");
			foreach (Timer t in timers.ToArray())
			{
				if (time < t.due || frame <= t.frame) continue;
				if (!timers.Remove(t) || t.owner.destroyed) continue;
				if (t.routine == null) Call(t.owner, t.method);
				else if (t.epoch == t.owner.epoch) Step(t);
			}
			foreach (Component c in Live()) if (c.live && c.started) Call(c, "LateUpdate");
			down.Clear();
		}

		internal static void Load(int index)
		{
			foreach (GameObject o in objects.ToArray()) if (!o.kept) Destroy(o);
			Application.loadedLevel = index;
			building = true;
			buildScene(buildList[index]);
			building = false;
			Sync();
			foreach (Component c in Live()) Call(c, "OnLevelWasLoaded", index);
		}

		internal static void Destroy(Object obj)
		{
			obj.destroyed = true;
			if (!(obj is GameObject o)) return;
			foreach (Component c in o.components) { c.destroyed = true; c.live = false; }
			objects.Remove(o);
		}

		/// <summary>Sends Awake to components whose object is first active, and OnEnable to those just active and enabled.</summary>
		internal static void Sync()
		{
			if (building) return;
			foreach (GameObject o in objects.ToArray())
			{
				foreach (Component c in o.components.ToArray())
				{
					if (!c.awoken && o.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
					bool on = c.awoken && !c.destroyed && o.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
					if (on && !c.live) { c.live = true; Call(c, "OnEnable"); }
					else if (!on) c.live = false;
				}
			}
		}

		/// <summary>Runs a coroutine to its next yield, then schedules it: null for the next frame, WaitForSeconds after that much scaled time.</summary>
		internal static void Step(Timer t)
		{
			if (t.routine.MoveNext() && t.epoch == t.owner.epoch)
				Later(t, t.routine.Current is WaitForSeconds w ? w.seconds : 0);
		}

		internal static void Stop(MonoBehaviour owner, string method)
		{
			timers.RemoveAll(t => t.owner == owner && t.routine != null && t.method == method);
		}

		internal static void Later(Timer t, float seconds)
		{
			t.due = time + seconds;
			t.frame = frame;
			timers.Add(t);
		}

		internal static object Call(Component c, string name, params object[] args)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), name), out m))
				methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static List<Component> Live() { return objects.SelectMany(o => o.components).Where(c => c.live).ToList(); }
	}
}
