// The six scenes as short lists of the objects their scripts find by name or reach through their fields,
// with the values the Unity inspector held. No layout, no art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace MahjongHost {
	/// <summary>
	/// Each builder runs inside Engine.LoadScene while Engine.Live is false, so SetActive and
	/// AddComponent send no Awake or OnEnable here; LoadScene sends them once the builder returns,
	/// to every active root and its active children.
	/// </summary>
	public static class Scenes {
		/// <summary>Scene buttons that show a dialog, by the button's name.</summary>
		public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

		/// <summary>
		/// Each load calls the builder again, so a scene is rebuilt from fresh objects every time
		/// it is entered.
		/// </summary>
		public static void Register() {
			Engine.Scenes["Splash"] = Splash;
			Engine.Scenes["MainMenu"] = MainMenu;
			Engine.Scenes["SelectLanguage"] = SelectLanguage;
			Engine.Scenes["SelectLevel"] = SelectLevel;
			Engine.Scenes["Map"] = Map;
			Engine.Scenes["Game"] = Game;
		}

		static void Splash() {
			AddCamera();
			GameObject splash = Obj("Splash", null, true, typeof(Splash));
			// Both logos start hidden under Splash; Wire hands them to any Splash field of the
			// same name.
			Obj("LogoEN", splash, false);
			Obj("LogoRU", splash, false);
			Wire();
		}

		static void MainMenu() {
			AddCamera();
			Obj("MainMenu", null, true, typeof(MainMenu));
			Obj("ButtonClickSound", null, true);
			Obj("LogoEN", null, true);
			Obj("LogoRU", null, true);
			// HelpCloseButton is marked active, but stays out of the hierarchy until its parent
			// HelpScreen is shown.
			Obj("HelpCloseButton", Obj("HelpScreen", null, false), true);
			Obj("LoadingScreen", null, false);
			Obj("ExitMessage", null, false, typeof(ExitMessage));
			GameObject rate = Obj("RateMessage", null, false, typeof(RateMessage));
			Obj("RateButton", null, true);
			// The lambda keeps this load's RateMessage object.
			Buttons["RateButton"] = () => rate.SetActive(true);
			Obj("OtherJongs", null, true, typeof(OtherJongs));
			Obj("SelectLanguageButton", null, true, typeof(SelectLangugaeButton));
			Wire();
		}

		static void SelectLanguage() {
			AddCamera();
			Obj("ChangeLanguage", null, true, typeof(ChangeLanguage));
			Wire();
		}

		static void SelectLevel() {
			AddCamera();
			GameObject scripts = Obj("Scripts", null, true, typeof(TouchControl), typeof(StarsShow), typeof(LevelSelect), typeof(CreateNewGame));
			LevelSelect levelSelect = scripts.GetComponent<LevelSelect>();
			// Wire skips these: it fills only null fields, and a Vector3 field is never null.
			levelSelect.LeftPlusContainerPosition = new Vector3(-8, 0, 0);
			levelSelect.LeftContainerPosition = new Vector3(-4, 0, 0);
			levelSelect.CentralContainerPosition = new Vector3(0, 0, 0);
			levelSelect.RightContainerPosition = new Vector3(4, 0, 0);
			levelSelect.RightPlusContainerPosition = new Vector3(8, 0, 0);
			Obj("ButtonClickSound", null, true);
			Obj("content", null, true);
			Obj("gui_arrow_left", null, true);
			Obj("gui_arrow_right", null, true);
			Obj("TouchZone", null, true);
			// The stub's GetComponent creates the missing Text on first use, so the label can be
			// set straight away.
			Obj("GameTypeName", null, true).GetComponent<Text>().text = "Two-sided";
			Obj("GameSceneName", null, true).GetComponent<Text>().text = "Forum";
			Obj("LoadingScreen", null, false);
			Obj("Particles", null, true, typeof(SortingForParticles));
			Wire();
		}

		static void Map() {
			AddCamera();
			Obj("InitLevelsForMap", null, true, typeof(InitLevelsForMap));
			GameObject map = Obj("Map", null, true, typeof(MapLevelManager));
			// Level file number, kind and skin of each map level.
			object[][] levels = {
				new object[] { 1, LevelTypes.Dualside, MapSkins.Scene1 },
				new object[] { 2, LevelTypes.Singleside, MapSkins.Scene2 },
				new object[] { 2, LevelTypes.Dualside, MapSkins.Scene3 },
				new object[] { 1, LevelTypes.Singleside, MapSkins.Scene1 },
			};
			// One map object per table row; Level1 to Level4 take rows 0 to 3, so Level3 uses file
			// 2 as a Dualside level with skin Scene3.
			GameObject[] mapLevels = new GameObject[levels.Length];
			for (int i = 0; i < levels.Length; i++) {
				mapLevels[i] = Obj("Level" + (i + 1), map, true, typeof(Level));
				Level level = mapLevels[i].GetComponent<Level>();
				level.LevelName = (int)levels[i][0];
				level.LevelType = (LevelTypes)levels[i][1];
				level.MapSkin = (MapSkins)levels[i][2];
				// Only LevelClosed shows at first; the other two state children start hidden.
				Obj("LevelClosed", mapLevels[i], true);
				Obj("LevelCompleted", mapLevels[i], false);
				Obj("LevelOpened", mapLevels[i], false);
				Obj("Text", mapLevels[i], true);
			}
			// Wire fills only Camera, Material and GameObject fields, so this array has to be set
			// here.
			map.GetComponent<MapLevelManager>().MapLevels = mapLevels;
			Obj("ButtonClickSound", null, true);
			Obj("LoadingScreen", null, false);
			Obj("Music", null, true, typeof(PlayMusicOnMap));
			Obj("MapBackButton", null, true, typeof(MapBackButton));
			GameObject messages = Obj("CharacterMessage", null, true, typeof(CharacterMessage));
			CharacterMessage characterMessage = messages.GetComponent<CharacterMessage>();
			characterMessage.LocalisationPrefix = "MapMessage";
			characterMessage.Messages = new[] {
				new CharacterMessage.Message { OnLevel = 0, SelectedCharacter = CharacterMessage.Character.RomeSoilder },
				new CharacterMessage.Message { OnLevel = 2, SelectedCharacter = CharacterMessage.Character.Ailyn },
			};
			// MessageContainer starts hidden; Wire's search under the script's own object reaches
			// these grandchildren for any CharacterMessage field of the same name.
			GameObject container = Obj("MessageContainer", messages, false);
			foreach (string name in new[] { "RomeSoilder", "Ailyn", "MessageText", "NextButton" })
				Obj(name, container, true);
			Wire();
		}

		static void Game() {
			AddCamera();
			Obj("Scripts", null, true, typeof(TouchControl), typeof(levelBuild));
			Obj("pyramid", Obj("LevelContainer", null, true), true);
			foreach (string name in new[] { "ButtonClickSound", "skyBox", "Directional light", "Point light", "shuffle_button", "help_button" })
				Obj(name, null, true);
			Obj("Gestures", null, false, typeof(GestureShow));
			// Host.Locked treats the screen as covered only while this object is active.
			Obj("TransparentLock", null, false);
			Obj("shuffleIcon", null, false);
			Obj("YouWinMessage", null, false, typeof(WinMessage));
			Obj("YouWinOnMapMessage", null, false, typeof(WinOnMapMessage));
			Obj("YouLooseMessage", null, false, typeof(LooseMessage));
			Obj("LevelExitMessage", null, false, typeof(LevelExitMessage));
			// Each dialog gets its own InformationMessage, and Wire points any field ending in
			// MessageObject at that dialog's own object.
			foreach (string name in new[] { "NotEnoughHelpMessage", "FreePairEndedMessage", "NoMoreShufflesMessage", "NoMoreUndoMessage", "NoUndoStepsMessage" })
				Obj(name, null, false, typeof(InformationMessage));
			Obj("BlockButtonValueInMessage", Obj("HowBlocksMessage", null, false, typeof(InformationMessage)), true);
			Obj("PairButtonValueInMessage", Obj("HowPairMessage", null, false, typeof(InformationMessage)), true);
			Wire();
		}

		static void AddCamera() {
			// Added as a component: the stub's GetComponent creates missing engine components but
			// never a Camera.
			Obj("Main Camera", null, true, typeof(Camera));
		}

		/// <summary>
		/// The constructor puts the object in Engine's list; a null parent makes it a root, which
		/// LoadScene activates afterwards if it is active.
		/// </summary>
		static GameObject Obj(string name, GameObject parent, bool active, params Type[] scripts) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			foreach (Type script in scripts) go.AddComponent(script);
			go.SetActive(active);
			return go;
		}

		// What the inspector wired: an empty GameObject field gets the object of the field's name (in the script's
		// own object first, then in the scene, else a new child); a dialog's own-object field the dialog itself;
		// Camera fields the scene's camera; Material fields a material named after the field.
		static void Wire() {
			// A copy of the list: Obj below adds new children to Engine's list while these loops
			// run, and those added objects are not wired themselves.
			List<GameObject> declared = Engine.SceneObjects.ToList();
			// The first Camera in scene order; every builder calls AddCamera first, so it is the
			// Main Camera.
			Camera camera = (Camera)declared.SelectMany(go => go.GetComponents(typeof(Camera))).FirstOrDefault();
			foreach (GameObject go in declared)
				foreach (Component script in go.GetComponents(typeof(MonoBehaviour)))
					foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
						// Values set by a builder before Wire stay; value-type fields are never
						// null and are skipped here.
						if (field.GetValue(script) != null) continue;
						if (field.FieldType == typeof(Camera)) field.SetValue(script, camera);
						if (field.FieldType == typeof(Material)) field.SetValue(script, new Material(field.Name));
						if (field.FieldType != typeof(GameObject)) continue;
						// Example, field NextButton on CharacterMessage: first a descendant of its
						// object named NextButton in any case, then the first scene object so
						// named, active or not, else a new active child of the script's object.
						GameObject value = field.Name.EndsWith("MessageObject") ? go
							: Named(go, field.Name) ?? declared.FirstOrDefault(o => Same(o.name, field.Name)) ?? Obj(field.Name, go, true);
						field.SetValue(script, value);
					}
		}

		/// <summary>
		/// Depth-first in child order, so a match inside an earlier child's subtree beats a later
		/// sibling; the root itself is never compared.
		/// </summary>
		static GameObject Named(GameObject root, string name) {
			for (int i = 0; i < root.transform.childCount; i++) {
				GameObject child = root.transform.GetChild(i).gameObject;
				GameObject found = Same(child.name, name) ? child : Named(child, name);
				if (found != null) return found;
			}
			return null;
		}

		static bool Same(string a, string b) {
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
