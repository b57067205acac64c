// Stand-in for Unity's runtime services (UnityEngine): time, input, raycasts, the application,
// PlayerPrefs, Resources and Debug. Nothing is drawn: the host says what the finger touches.
// Written from how the game's scripts call them; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.Now; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.Now - Engine.LevelLoadTime); } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, LeftArrow, RightArrow }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	// The host sets what is pressed for the next frame; it is cleared after that frame.
	public static class Input {
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouseDown;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// GetKey and GetKeyDown give the same answer here, and a key counts only in the frame the
		/// host pressed it, unlike Unity, where GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 can ever report a click in this stub, unlike Unity, which also reports
		/// buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static void SetTouch(TouchPhase phase, Vector2 position) {
			touches.Clear();
			touches.Add(new Touch { phase = phase, position = position });
		}
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void ClickMouse(Vector3 position) {
			mouseDown = true;
			mousePosition = position;
		}
		internal static void EndFrame() {
			touches.Clear();
			keys.Clear();
			mouseDown = false;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// What lies under the finger or the mouse: set by the host.
		public static GameObject UnderFinger;

		/// <summary>
		/// The ray is ignored: the hit is whatever object the host put in UnderFinger, unlike
		/// Unity, which casts the ray through the scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			if (UnderFinger == null || !UnderFinger.activeInHierarchy || !UnderFinger.collider.enabled) return false;
			hit.collider = UnderFinger.collider;
			return true;
		}
	}

	public static class Application {
		public static string persistentDataPath { get; set; }
		public static string loadedLevelName { get { return Engine.LoadedLevel; } }
		// Loads after the current frame.
		public static void LoadLevel(string name) { Engine.PendingLevel = name; }
		/// <summary>
		/// No browser is opened here, unlike Unity; the URL is only reported.
		/// </summary>
		public static void OpenURL(string url) { Engine.Report("open URL: " + url); }
		public static void Quit() {
			Engine.QuitRequested = true;
			Engine.Report("quit");
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		/// <summary>
		/// A plain field: setting it changes nothing, unlike Unity, where it controls whether the
		/// device dims and sleeps.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class Debug {
		public static void Log(object message) { Engine.Report("log: " + message); }
	}

	// Kept in PlayerPrefs.txt in Application.persistentDataPath, written on every change.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					values = new Dictionary<string, string>();
					loadedFrom = FilePath;
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] parts = line.Split('\t');
							values[parts[0]] = parts[1];
						}
				}
				return values;
			}
		}

		static void Set(string key, string value) {
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
		static string Get(string key) {
			string value;
			return Values.TryGetValue(key, out value) ? value : null;
		}

		public static bool HasKey(string key) { return Get(key) != null; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			int value;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) {
			float value;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
		}
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	// Reads Resources/<path>.txt (TextAsset), .prefab (a prefab: "tag: ..." lines) or .png (Texture) beside the program.
	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) {
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(Folder, path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".txt")) {
				asset = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			} else if (File.Exists(file + ".prefab")) {
				GameObject prefab = new GameObject(name, false);
				foreach (string line in File.ReadAllLines(file + ".prefab"))
					if (line.StartsWith("tag:")) prefab.tag = line.Substring(4).Trim();
				asset = prefab;
			} else if (File.Exists(file + ".png")) {
				// The image file is never read, unlike Unity, which loads its pixels; the texture
				// carries only a name.
				asset = new Texture { name = name };
			} else {
				return null;
			}
			loaded[path] = asset;
			return asset;
		}
		public static Object Load(string path, Type type) {
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
