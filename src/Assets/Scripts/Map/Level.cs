/*
 * Represents one level node on the map. MapLevelManager numbers it and calls OpenLevel or
 * CompleteLevel to set its look. StartLevel saves the map scroll position, fills the shared
 * StaticSettingsForMap and GameSettings state from the node's skin and type, and loads the game
 * scene.
 */
using UnityEngine;

public class Level : MonoBehaviour {



	public int LevelNumber;
	public int LevelName;
	public LevelTypes LevelType;
	public MapSkins MapSkin;
	public GameObject LoadingScreen;

	public GameObject Map;
	public GameObject LevelClosed;
	public GameObject LevelCompleted;
	public GameObject LevelOpened;
	public GameObject Text;



	public void OpenLevel () {
		LevelClosed.SetActive (false);
		LevelOpened.SetActive (true);
		// The opened marker is scaled to 1.5, and MapLevelManager shrinks the whole node to 0.7,
		// so the marker ends up about 1.05 of its authored size.
		LevelOpened.GetComponent<RectTransform>().localScale = new Vector3 (1.5f, 1.5f, 1.5f);
	}

	public void CompleteLevel () {
		LevelClosed.SetActive (false);
		LevelCompleted.SetActive (true);
	}

	public void StartLevel () {
		if(PlayerPrefs.GetInt("Sound") == 1){
			GameObject.Find ("ButtonClickSound").audio.Play ();
		}

		// Stores the map's vertical scroll, so MapLevelManager can restore it when the player
		// comes back.
		PlayerPrefs.SetFloat ("MapPosition", Map.GetComponent<RectTransform>().anchoredPosition.y);

		LoadingScreen.SetActive (true);
		StaticSettingsForMap.MapGame = true;
		StaticSettingsForMap.CurrentLevelNumber = LevelNumber;

		if(MapSkin == MapSkins.Scene1){
			GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPositions.Scene1;
		}

		if(MapSkin == MapSkins.Scene2){
			GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPositions.Scene2;
		}

		if(MapSkin == MapSkins.Scene3){
			GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPositions.Scene3;
		}

		if(LevelType == LevelTypes.Dualside){
			GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.DualSide;
			// LevelName is 1-based and must lie within the level list. For LevelName 7 the file is
			// "d7" and the size comes from DualLevels[6].
			StaticSettingsForMap.SelectedDualLevelFile = "d" + LevelName;
			StaticSettingsForMap.size = GameSettings.CurrentState.levels.DualLevels [LevelName - 1].size;
			GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.DualSide;
		}
	
		if (LevelType == LevelTypes.Singleside) {
			GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.SingleSide;
			StaticSettingsForMap.SelectedSingleLevelFile = "s" + LevelName;
			StaticSettingsForMap.size = GameSettings.CurrentState.levels.SingleLevels [LevelName - 1].size;
			GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.SingleSide;
				}

		Application.LoadLevel("Game");

	}

}
