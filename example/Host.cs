// Does Unity's part for the game's scripts: loads the scenes, runs the frames and plays the player's finger.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace MahjongHost {
	public class Host {
		// Frames run after each command, so that the game settles as it would while the player looks.
		public const float SettleSeconds = 1f;
		static readonly Vector2 FingerAt = new Vector2(500, 300);
		readonly Action<string> output;

		public Host(string dataFolder, Action<string> output) {
			this.output = output;
			Engine.Reset();
			Engine.Output = output;
			Application.persistentDataPath = Path.GetFullPath(dataFolder);
			Scenes.Register();
		}

		// Loads the scene and runs its first frame.
		public void Start(string scene) {
			Engine.LoadScene(scene);
			Engine.Frame();
		}

		/// <summary>Plays one command; false once the game or the player quits.</summary>
		public bool Run(string line) {
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string argument = words.Length > 1 ? words[words.Length - 1] : null;
			switch (words[0]) {
			case "press": Press(argument); break;
			case "tap": Touch(argument, FingerAt); break;
			case "swipe":
				if (words.Length < 3 || (words[1] != "left" && words[1] != "right")) {
					output("usage: swipe left|right <object>");
					return true;
				}
				// A finger's swipe drifts a few pixels off the horizontal.
				Touch(argument, new Vector2(FingerAt.x + (words[1] == "left" ? -300 : 300), FingerAt.y + 8));
				break;
			case "click":
				if (Target(argument) != null) {
					Input.ClickMouse(FingerAt);
					Engine.Frame();
				}
				break;
			case "key":
				KeyCode key;
				if (argument == null || !Enum.TryParse(argument, out key)) {
					output("keys: Escape, LeftArrow, RightArrow");
					return true;
				}
				Input.PressKey(key);
				Engine.Frame();
				break;
			case "wait":
				float seconds;
				if (argument == null || !float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
					output("usage: wait <seconds>");
					return true;
				}
				Wait(seconds);
				return !Engine.QuitRequested;
			case "show": output(Show()); return true;
			case "quit": return false;
			default:
				output("commands: press <Script or Object>.<Method> | press <SceneButton> | tap <object> | swipe left|right <object> | click <object> | key <Key> | wait <seconds> | show | quit");
				return true;
			}
			Wait(SettleSeconds);
			return !Engine.QuitRequested;
		}

		public void Wait(float seconds) {
			for (int frames = (int)Math.Round(seconds / Engine.FrameTime); frames > 0 && !Engine.QuitRequested; frames--)
				Engine.Frame();
			// Unity draws a scene after its scripts' Start, in the frame after its load.
			if (Engine.StartsPending && !Engine.QuitRequested) Engine.Frame();
		}

		GameObject Target(string name) {
			GameObject target = name == null ? null : GameObject.Find(name);
			if (target == null) output("no active object named " + name);
			Physics.UnderFinger = target;
			return target;
		}

		// A shown message's TransparentLock covers the screen: only the message takes presses and taps.
		bool Locked(GameObject target) {
			if (GameObject.Find("TransparentLock") == null) return false;
			for (Transform t = target.transform; t != null; t = t.parent)
				if (t.gameObject.name.EndsWith("Message")) return false;
			output("a message covers " + target.name);
			return true;
		}

		void Touch(string name, Vector2 endedAt) {
			if (Target(name) == null || Locked(Physics.UnderFinger)) return;
			Input.SetTouch(TouchPhase.Began, FingerAt);
			Engine.Frame();
			Input.SetTouch(TouchPhase.Ended, endedAt);
			Engine.Frame();
		}

		// A UI button: a script's public method on an active object (by the object's or the script's name),
		// or a scene button that shows a dialog.
		void Press(string target) {
			if (target == null) return;
			int dot = target.LastIndexOf('.');
			if (dot < 0) {
				Action show;
				if (GameObject.Find(target) != null && Scenes.Buttons.TryGetValue(target, out show)) show();
				else output("no scene button named " + target);
				return;
			}
			string holder = target.Substring(0, dot), method = target.Substring(dot + 1);
			foreach (GameObject go in Engine.SceneObjects)
				if (go.activeInHierarchy)
					foreach (Component script in go.GetComponents(typeof(MonoBehaviour))) {
						MethodInfo action = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
						if (action != null && (go.name == holder || script.GetType().Name == holder)) {
							// The button is the script's field named after the method (PushNextButton: NextButton).
							FieldInfo field = script.GetType().GetField(method.Replace("Push", ""));
							GameObject button = field == null ? null : field.GetValue(script) as GameObject;
							if (button != null && button.GetComponents(typeof(Button)).Any(b => !((Button)b).interactable)) {
								output(button.name + " is disabled");
								return;
							}
							if (!Locked(go)) action.Invoke(script, null);
							return;
						}
					}
			output("nothing to press: " + target);
		}

		/// <summary>The active objects, with their texts, materials, colours, disabled buttons, sounds, animations and scales.</summary>
		public static string Show() {
			StringBuilder screen = new StringBuilder("screen: " + Application.loadedLevelName + "\n");
			foreach (GameObject go in Engine.SceneObjects)
				if (go.transform.parent == null) Show(go, 1, screen);
			return screen.ToString().TrimEnd();
		}

		static void Show(GameObject go, int depth, StringBuilder screen) {
			if (!go.activeInHierarchy) return;
			screen.Append(' ', depth * 2).Append(go.name);
			foreach (Component c in go.GetComponents(typeof(Component))) {
				if (c is Text) screen.Append(" \"").Append(((Text)c).text).Append('"');
				if (c is Renderer && ((Renderer)c).HasMaterial) {
					Material material = ((Renderer)c).material;
					Texture texture = material.GetTexture("_MainTex");
					screen.Append(" [").Append(material.name).Append(texture != null ? " " + texture.name : "").Append(']');
				}
				if (c is Image) {
					Color color = ((Image)c).color;
					screen.AppendFormat(" [colour {0},{1},{2},{3}]", Math.Round(color.r * 255), Math.Round(color.g * 255), Math.Round(color.b * 255), Math.Round(color.a * 255));
				}
				if (c is Button && !((Button)c).interactable) screen.Append(" [disabled]");
				if (c is AudioSource && ((AudioSource)c).isPlaying) screen.Append(" [playing]");
				if (c is Animation && ((Animation)c).lastPlayed != null) screen.Append(" [animation ").Append(((Animation)c).lastPlayed).Append(']');
				if (c is Light) screen.Append(" [light ").Append(((Light)c).intensity).Append(']');
			}
			if (go.transform.localScale != Vector3.one) screen.Append(" [scale ").Append(go.transform.localScale).Append(']');
			screen.Append('\n');
			for (int i = 0; i < go.transform.childCount; i++)
				Show(go.transform.GetChild(i).gameObject, depth + 1, screen);
		}
	}
}
