/*
 * Builds the shared GameSettings state in Awake. It creates a settings editor that loads saved
 * settings, then builds the level list, and after that loads the saved settings again.
 */
using UnityEngine;

public class InitLevelsForMap : MonoBehaviour {

	void Awake () {
		InititateGameSettings();
		GameSettings.CurrentState.levels = new levels.MahjongLevels();
		GameSettings.CurrentState.levels.initializeLevels();
		GameSettings.CurrentState.editor.LoadSettingsFromDisk();
	}

	void InititateGameSettings(){
		GameSettings.CurrentState.editor = new GameSettings.SettingsEditor();
		
		GameSettings.CurrentState.editor.LoadSettingsFromDisk();
	}
	
	
	
}
