/*
 * These static fields carry the chosen map level and its settings from the map scene into the game
 * scene, because static state outlives scene loads.
 */
using UnityEngine;

public static class StaticSettingsForMap {
	public static int CurrentLevelNumber;
	public static string SelectedDualLevelFile;
	public static string SelectedSingleLevelFile;
	public static GameTypeSwitcherPositions GameTypeOnMap;
	public static bool MapGame = false;
	public static MapLevelsArr[] MapLevelsArr;
	public static float size;

	
	public static void CheckNewLevel(){
		int SavedCompletedLevels = PlayerPrefs.GetInt ("CompletedLevels");
		Debug.Log ("CompletedLevels " + SavedCompletedLevels);
		// Progress only rises: with 5 saved, finishing level 3 leaves 5, and finishing level 6
		// stores 6.
		if(CurrentLevelNumber > SavedCompletedLevels){
			Debug.Log ("StaticSettingsForMap.CurrentLevelNumber " + CurrentLevelNumber);
			PlayerPrefs.SetInt ("CompletedLevels", CurrentLevelNumber);
		}
	}

}

public class MapLevelsArr {
public MapSkins Skin;
public LevelTypes Type;
public int LevelName;
	public float size;
}
