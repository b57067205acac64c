// Stand-in for Unity's player loop (not a Unity API): the host loads scenes and runs frames through it.
// Messages, coroutines, timed destroys and level loads follow Unity's order within a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Every frame advances Now by exactly 0.02 seconds, a fixed step, unlike Unity, where
		/// frame time varies.
		/// </summary>
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Object>> destroyQueue = new List<KeyValuePair<double, Object>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static double LevelLoadTime;
		internal static string PendingLevel;

		/// <summary>The scenes the host can build, by name (matched without regard to case).</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		/// <summary>Scene loads, opened URLs, Quit, Debug.Log and script errors, in order.</summary>
		public static readonly List<string> Events = new List<string>();
		public static Action<string> Output;
		public static bool Live { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static double Now { get; private set; }
		public static int FrameCount { get; private set; }
		public static string LoadedLevel { get; private set; }
		public static IList<GameObject> SceneObjects { get { return Objects.AsReadOnly(); } }
		/// <summary>Whether live scripts wait for their Start (in a scene loaded at the end of the last frame).</summary>
		public static bool StartsPending {
			get { return Objects.Any(go => go.components.Any(c => c is MonoBehaviour && Alive((MonoBehaviour)c) && !((MonoBehaviour)c).started)); }
		}

		public static void Report(string line) {
			Events.Add(line);
			if (Output != null) Output(line);
		}

		public static void Reset() {
			Objects.Clear();
			Coroutines.Clear();
			destroyQueue.Clear();
			Events.Clear();
			Live = QuitRequested = false;
			Now = LevelLoadTime = 0;
			FrameCount = 0;
			PendingLevel = LoadedLevel = null;
		}

		public static void LoadScene(string name) {
			// An unknown scene name throws here from First, unlike Unity, which logs an error and
			// loads nothing.
			string scene = Scenes.Keys.First(key => string.Equals(key, name, StringComparison.OrdinalIgnoreCase));
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			Live = false;
			Objects.Clear();
			Coroutines.Clear();
			destroyQueue.Clear();
			LoadedLevel = scene;
			LevelLoadTime = Now;
			Report("scene: " + scene);
			Scenes[scene]();
			Live = true;
			foreach (GameObject go in Objects.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) ActiveChanged(go, true);
		}

		public static void Frame() {
			Now += FrameTime;
			FrameCount++;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && Alive((MonoBehaviour)c)) scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour script in scripts)
				if (!script.started && Alive(script)) {
					script.started = true;
					Send(script, "Start");
				}
			foreach (MonoBehaviour script in scripts)
				if (Alive(script)) Send(script, "Update");
			foreach (Coroutine co in Coroutines.ToArray())
				if (Coroutines.Contains(co) && FrameCount >= co.resumeFrame && Now + 1e-6 >= co.resumeAt) Step(co);
			foreach (KeyValuePair<double, Object> due in destroyQueue.ToArray())
				if (due.Key <= Now + 1e-6) {
					destroyQueue.Remove(due);
					DestroyNow(due.Value);
				}
			Input.EndFrame();
			if (PendingLevel != null) {
				string level = PendingLevel;
				PendingLevel = null;
				LoadScene(level);
			}
		}

		static bool Alive(MonoBehaviour script) {
			return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
		}

		internal static void ActiveChanged(GameObject go, bool active) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour script = c as MonoBehaviour;
				if (script == null) continue;
				if (active) {
					Enable(script);
				} else {
					if (script.enabled) Send(script, "OnDisable");
					Coroutines.RemoveAll(co => co.owner == script);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void Enable(MonoBehaviour script) {
			if (!script.awoken) {
				script.awoken = true;
				Send(script, "Awake");
			}
			if (script.enabled) Send(script, "OnEnable");
		}

		static void Send(MonoBehaviour script, string message) {
			Type type = script.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(script, null);
			} catch (TargetInvocationException e) {
				Report("error: " + e.InnerException);
			}
		}

		internal static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Report("error: " + e);
				more = false;
			}
			if (!more) {
				Coroutines.Remove(co);
				return;
			}
			// Only WaitForSeconds delays a coroutine; any other yielded value, a nested Coroutine
			// included, resumes it next frame, unlike Unity, which waits for a yielded Coroutine
			// to finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = FrameCount + 1;
			co.resumeAt = wait == null ? 0 : Now + wait.seconds;
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			destroyQueue.Add(new KeyValuePair<double, Object>(Now + delay, obj));
		}

		/// <summary>
		/// No OnDestroy message is sent for destroyed scripts or objects, unlike Unity.
		/// </summary>
		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (Live && go.activeInHierarchy) ActiveChanged(go, false);
				go.transform.parent = null;
				MarkDestroyed(go);
				return;
			}
			Component c = (Component)obj;
			MonoBehaviour script = c as MonoBehaviour;
			if (script != null && Alive(script)) Send(script, "OnDisable");
			Coroutines.RemoveAll(co => co.owner == c);
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			Objects.Remove(go);
			Coroutines.RemoveAll(co => co.owner.gameObject == go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}
}
