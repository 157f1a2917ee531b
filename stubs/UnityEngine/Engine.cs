// Stands in for the Unity engine: scene loading, the frame loop and its messages, time, input and the log.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The running scene: its objects and components in the order they were made, its coroutines, and the loop.</summary>
	static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static bool loading, inFrame;
		internal static string pending;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out var found)) {
				for (var t = type; t != null && found == null; t = t.BaseType) {
					foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (m.Name == name && m.GetParameters().Length <= 1) found = m;
					}
				}
				methods[(type, name)] = found;
			}
			return found;
		}

		/// <summary>Calls the named message on a behaviour, private or not; an IEnumerator it returns runs as a coroutine.</summary>
		internal static bool Invoke(MonoBehaviour target, string name, object arg) {
			var m = Method(target.GetType(), name);
			if (m == null) return false;
			try {
				var result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		internal static void Report(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }

		internal static bool SendTo(GameObject go, string name, object arg) {
			bool received = false;
			foreach (var c in go.components.ToArray()) {
				if (c is MonoBehaviour mb) received |= Invoke(mb, name, arg);
			}
			return received;
		}

		/// <summary>As Unity's serializer does, gives each serialized field of a serializable class or list type that is null a new instance.</summary>
		internal static void FillSerialized(Component c) {
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					var type = f.FieldType;
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && type.IsClass && type.IsSerializable
						&& type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
						&& f.GetValue(c) == null) {
						f.SetValue(c, Activator.CreateInstance(type));
					}
				}
			}
		}

		internal static void Awake(Component c) {
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour mb) Invoke(mb, "Awake", null);
		}

		/// <summary>Wakes every component that is active now and was not yet, in the order they were added.</summary>
		internal static void AwakeActive() {
			foreach (var c in components.ToArray()) {
				if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
			}
		}

		static void Send(string name) {
			foreach (var c in components.ToArray()) {
				if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.isActiveAndEnabled) Invoke(mb, name, null);
			}
		}

		internal static void Load(string name) {
			foreach (var g in objects) g.destroyed = true;
			foreach (var c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			Physics2D.touching.Clear();
			Application.loadedLevelName = name;
			loading = true;
			try {
				levels[name]();
			} finally {
				loading = false;
			}
			AwakeActive();
		}

		/// <summary>One frame: Start for new behaviours, fixed steps with physics, Update, coroutines, LateUpdate, then a pending level load.</summary>
		internal static void Frame() {
			inFrame = true;
			Time.frameCount++;
			Time.real += 1 / 60.0;
			Time.now += Time.timeScale / 60.0;
			foreach (var c in components.ToArray()) {
				if (c is MonoBehaviour mb && mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled) {
					mb.started = true;
					Invoke(mb, "Start", null);
				}
			}
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6) {
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixed = true;
				Send("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Send("Update");
			foreach (var c in coroutines.ToArray()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(c);
				} else if (c.frame != Time.frameCount && Time.now >= c.resumeAt && !c.Step()) {
					coroutines.Remove(c);
				}
			}
			Send("LateUpdate");
			Input.EndFrame();
			inFrame = false;
			if (pending != null) {
				string level = pending;
				pending = null;
				Load(level);
			}
		}
	}

	public static class Application {
		public static int targetFrameRate;
		public static string loadedLevelName;

		/// <summary>For the host: the setup that builds the named scene when it loads.</summary>
		public static void AddLevel(string name, Action setup) { Engine.levels[name] = setup; }

		/// <summary>For the host: a fresh run, with the clock at zero and nothing held.</summary>
		public static void StartFresh() {
			Time.now = Time.fixedNow = Time.real = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.ResetInputAxes();
		}

		/// <summary>For the host: runs one frame of the loaded scene.</summary>
		public static void RunFrame() { Engine.Frame(); }

		/// <summary>Prints "load name"; the old scene goes and the new one is set up at the end of the frame (at once outside a frame).</summary>
		public static void LoadLevel(string name) {
			if (!Engine.levels.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			Console.WriteLine("load " + name);
			if (Engine.inFrame) Engine.pending = name;
			else Engine.Load(name);
		}
	}

	/// <summary>Frames are 1/60 s of real time; nothing reads a clock.</summary>
	public static class Time {
		internal static double now, fixedNow, real;
		internal static bool inFixed;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float time { get { return (float)now; } }
		public static float fixedTime { get { return (float)fixedNow; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : timeScale / 60f; } }
		public static float unscaledDeltaTime { get { return 1 / 60f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float maximumDeltaTime { get { return 1 / 3f; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
	}

	public enum KeyCode {
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return, Escape, LeftShift, Mouse0, Mouse1, Mouse2
	}

	/// <summary>A state the host sets between frames; Down and Up hold for the one frame after a change.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		/// <summary>For the host: presses or releases a key or mouse button.</summary>
		public static void SetKey(KeyCode key, bool down) {
			if (down) held.Add(key);
			else held.Remove(key);
		}

		public static void ResetInputAxes() {
			held.Clear();
			before.Clear();
			mouseScrollDelta = Vector2.zero;
		}

		internal static void EndFrame() {
			before.Clear();
			before.UnionWith(held);
			mouseScrollDelta = Vector2.zero;
		}
	}

	public struct Touch {
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>Prints each message on one line of standard output; nothing is drawn.</summary>
	public static class Debug {
		public static void Log(object message) { Console.WriteLine("log: " + message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
		public static void LogError(object message, Object context) {
			Console.WriteLine("error: " + message + ((object)context == null ? "" : " (" + context.name + ")"));
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
