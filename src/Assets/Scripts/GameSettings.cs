/*
 * Holds one shared free-play settings object, CurrentState, and saves or loads it as XML in
 * GameSettings.xml under the persistent data folder. Loading swaps in a newly deserialized object;
 * LoadSettingsFromDisk reads at most once per run, guarded by a flag.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Free-play state: game kind, scene skin, selected levels and the level list, kept on disk.
/// </summary>
public class GameSettings {
	public static GameSettings CurrentState = new GameSettings();

	[XmlIgnore]
	public SettingsEditor editor;
	public levels.MahjongLevels levels;
	public GameTypeSwitcherPositions GameTypeSwitcher;
	public GameSceneSwitcherPositions GameSceneSwitcher;
	public int SelectedDualLevelNumber;
	public int SelectedSingleLevelNumber;
	public string SelectedDualLevelFile;
	public string SelectedSingleLevelFile;
	public bool SettingAlreadyLoadedFromDisk;

	public class SettingsEditor {
		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "GameSettings.xml"); }
		}

		public void SaveSettingsToDisk() {
			Directory.CreateDirectory(Application.persistentDataPath);
			using (FileStream stream = File.Create(FilePath)) {
				new XmlSerializer(typeof(GameSettings)).Serialize(stream, CurrentState);
			}
		}

		public void LoadSettingsFromDisk() {
			if (!CurrentState.SettingAlreadyLoadedFromDisk) {
				ForceLoadSettingsFromDisk();
				// Runs after the swap, so the flag lands on the loaded object; it is set even when
				// no file exists.
				CurrentState.SettingAlreadyLoadedFromDisk = true;
			}
		}

		public void ForceLoadSettingsFromDisk() {
			if (!File.Exists(FilePath)) {
				return;
			}
			GameSettings loaded;
			using (FileStream stream = File.OpenRead(FilePath)) {
				loaded = (GameSettings)new XmlSerializer(typeof(GameSettings)).Deserialize(stream);
			}
			// The editor is XmlIgnore, so a freshly deserialized object has none; the old one is
			// kept.
			loaded.editor = CurrentState.editor;
			CurrentState = loaded;
		}
	}
}
