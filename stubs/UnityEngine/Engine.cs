// Stand-in for the Unity engine: the frame loop that the start and the tests run, with time,
// input, screen, application and saved settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<KeyValuePair<GameObject, float>> pending = new List<KeyValuePair<GameObject, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		public static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const float fixedDeltaTime = 0.02f;

		public static void Log(string line) { Console.WriteLine(line); }

		internal static void Register(Component c) { components.Add(c); }

		// Takes a template out of the scene, as a prefab: its scripts never run.
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
			components.RemoveAll(c => c.gameObject == go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		// Runs one frame: Awake and Start for new scripts, Update, physics, animation and sound,
		// LateUpdate, then the destroys that fell due.
		public static void Frame(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			// Awake waits for the next Frame call, while Unity calls it as the object is created
			// or activated; this loop never calls FixedUpdate or OnEnable.
			foreach (MonoBehaviour s in Scripts().Where(s => !s.awoken).ToArray())
			{
				if (!s || !s.gameObject.active) continue;
				s.awoken = true;
				Call(s, "Awake", null);
			}
			foreach (MonoBehaviour s in Scripts().Where(s => s.awoken && !s.started).ToArray())
				if (Runs(s)) { s.started = true; Call(s, "Start", null); }
			foreach (MonoBehaviour s in Scripts().Where(s => s.started).ToArray())
				if (Runs(s)) Call(s, "Update", null);
			foreach (Component c in components.ToArray())
			{
				if (!c || !c.gameObject.active) continue;
				if (c is Rigidbody rb) rb.Step(Time.deltaTime);
				if (c is Animation a) a.Step(Time.deltaTime);
				if (c is AudioSource au) au.Step(Time.deltaTime);
			}
			foreach (MonoBehaviour s in Scripts().Where(s => s.started).ToArray())
				if (Runs(s)) Call(s, "LateUpdate", null);
			for (int i = 0; i < pending.Count; i++)
			{
				pending[i] = new KeyValuePair<GameObject, float>(pending[i].Key, pending[i].Value - Time.deltaTime);
				if (pending[i].Value > 0f) continue;
				Object.Destroy(pending[i].Key);
				pending.RemoveAt(i--);
			}
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Scripts() { return components.OfType<MonoBehaviour>(); }

		static bool Runs(MonoBehaviour s) { return s && s.enabled && s.gameObject.active; }

		// Calls the named method, private or declared in a base class, with the value if it takes one.
		internal static void Call(Component target, string name, object value)
		{
			if (!target) return;
			string key = target.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void DestroyLater(GameObject go, float t) { pending.Add(new KeyValuePair<GameObject, float>(go, t)); }

		internal static void DestroyNow(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour s && s.awoken) Call(c, "OnDestroy", null);
				c.destroyed = true;
				components.Remove(c);
			}
			if (go.transform.parent != null) go.transform.parent = null;
			go.destroyed = true;
			objects.Remove(go);
		}

		// Ends the level: every object goes, static fields stay.
		public static void Clear()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(go);
			objects.Clear();
			components.Clear();
			pending.Clear();
			Application.levelToLoad = null;
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	// Input is state that the start sets; button presses and the pointer's move are worked out
	// per frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static readonly bool[] mouseButtons = new bool[3];
		public static readonly HashSet<string> keys = new HashSet<string>();
		static readonly bool[] before = new bool[3];
		static Vector3 lastMouse;
		static float mouseX;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseButtons[button] && !before[button]; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		/// <summary>
		/// Every axis but Mouse X reads 0, and Mouse X is the raw change in pointer x since the
		/// last frame, not scaled by a sensitivity as in Unity's input settings.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse X" ? mouseX : 0f; }

		internal static void BeginFrame()
		{
			mouseX = mousePosition.x - lastMouse.x;
		}

		internal static void EndFrame()
		{
			lastMouse = mousePosition;
			Array.Copy(mouseButtons, before, before.Length);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 unless a caller sets them, where Unity reports the real window.
		/// </summary>
		public static int width = 960, height = 640;
		public static bool showCursor = true, lockCursor;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static string levelToLoad;
		public static bool isQuitting;
		public static int targetFrameRate;

		/// <summary>
		/// LoadLevel only logs and stores the name in levelToLoad, and Quit and OpenURL only log,
		/// where Unity would load, quit or open.
		/// </summary>
		public static void LoadLevel(string name) { Engine.Log("LoadLevel " + name); levelToLoad = name; }
		public static void Quit() { Engine.Log("Quit"); isQuitting = true; }
		public static void OpenURL(string url) { Engine.Log("OpenURL " + url); }
	}

	// Kept for the run.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Ints only, held in memory; Unity also writes them to disk, so they last between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("Debug.Log " + message); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum AudioRolloffMode { Logarithmic, Linear }

	/// <summary>
	/// The type is ignored here, whereas Unity adds the required component when the script is
	/// added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class SerializeField : Attribute { }
}
