/*
 * Runs the level selection screen. It has a three-position scene switcher and a two-position
 * single- or dual-sided type switcher; their positions live in GameSettings.CurrentState and are
 * saved to disk on each change. Start marks the session as free play, starts the theme, reads both
 * positions and places the knobs. The scene switcher then cycles in place, while a type change
 * reloads this scene so the level list is rebuilt. Play saves the settings and loads the game
 * scene.
 */
using UnityEngine;
using System.Collections;

namespace levels
{
	/// <summary>
	/// Serializable per-level record holding whether the level is solved, its solve time, its
	/// display and file names, and its size.
	/// </summary>
	[System.Serializable]
	public class DualLevel {
		public bool solved;
		public float solveTime;
		public string levelName = "";
		public string fileName = "";
		public float size;
	}
}

public class CreateNewGame : MonoBehaviour {
	
	public GameObject LoadingScreen;


	public GameObject ButtonClickSound;
	public GameObject SelectLevelTheme;
	
	public GameObject GameTypeName;
	public GameObject GameSceneName;
	
	public GameObject BackButton;
	public GameObject PlayButton;
	
	public GameObject GameSceneSwitcher;
	public GameObject GameTypeSwitcher;


	private GameSceneSwitcherPositions GameSceneSwitcherPosition;
	private GameTypeSwitcherPositions GameTypeSwitcherPosition;
	

	


	void Start ()
	{

		// Clearing StaticSettingsForMap.MapGame means code that checks it, such as
		// CharacterMessage, treats this session as not a map game.
		DefineGameType();
		StartThemeSound ();
		
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		
		GameTypeSwitcherPosition = GameSettings.CurrentState.GameTypeSwitcher; 
		GameSceneSwitcherPosition = GameSettings.CurrentState.GameSceneSwitcher; 
		SetSwitchers();
	}

	void Update () {
		KeyboardControl ();
	}
	
	/// <summary>
	/// Places the knobs without animation for the restored positions. Scene1 and DualSide have no
	/// branch, so they rely on the knob's starting layout. Scene3 and SingleSide share the
	/// right-hand position (39.9, 0.7).
	/// </summary>
	void SetSwitchers () {

		if(GameSceneSwitcherPosition == GameSceneSwitcherPositions.Scene2){
			GameSceneSwitcher.GetComponent<RectTransform>().localPosition = new Vector3 (2, 1, 0);
			GameSceneName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("Scene2Name");
		}
		if(GameSceneSwitcherPosition == GameSceneSwitcherPositions.Scene3){
			GameSceneSwitcher.GetComponent<RectTransform>().localPosition = new Vector3 (39.9f, 0.7f, 0);
			GameSceneName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("Scene3Name");
		}

			
		if(GameTypeSwitcherPosition == GameTypeSwitcherPositions.SingleSide){
			GameTypeSwitcher.GetComponent<RectTransform>().localPosition = new Vector3 (39.9f, 0.7f, 0);
			GameTypeName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("singleSide");
		}


	}
	
	public void PushBackButton () {
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play ();
		}
		
		// The coroutine starts before the animation, but it waits 0.3 seconds first, so the
		// animation still plays before the scene changes.
		StartCoroutine (BackButtonCoroutine ());
		BackButton.animation.Play ("PushButton");
	}
	
	IEnumerator BackButtonCoroutine () {
		yield return new WaitForSeconds (0.3f);
		LoadingScreen.SetActive(true);
		
		Application.LoadLevel("MainMenu");
	}
	
	public void PushPlayButton () {
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play ();
		}
		StartCoroutine (PlayButtonCoroutine ());
		PlayButton.animation.Play ("PushButton");

	}
	
	IEnumerator PlayButtonCoroutine () {
		yield return new WaitForSeconds (0.3f);
		LoadingScreen.SetActive(true);
		// Saves the settings so the chosen scene and type are on disk before the game scene loads.
		GameSettings.CurrentState.editor.SaveSettingsToDisk();
		Application.LoadLevel("Game");
	}
		
	
	public void PushGameSceneSwitcher () {
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play ();
		}
		StartCoroutine (GameSceneSwitcherCoroutine ());
	}
	
	/// <summary>
	/// Cycles Scene1 to Scene2 to Scene3 and back to Scene1. Each step plays the matching knob
	/// animation, updates the label and saves.
	/// </summary>
	IEnumerator GameSceneSwitcherCoroutine () {
		yield return new WaitForSeconds (0.2f);
		if(GameSceneSwitcherPosition == GameSceneSwitcherPositions.Scene1){
			GameSceneSwitcher.animation.Play ("SwitchHalfRight");
			GameSceneSwitcherPosition = GameSceneSwitcherPositions.Scene2;
			GameSceneName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("Scene2Name");
			GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPosition;
			GameSettings.CurrentState.editor.SaveSettingsToDisk();
			
		}
		else if(GameSceneSwitcherPosition == GameSceneSwitcherPositions.Scene2){
			GameSceneSwitcher.animation.Play ("SwitchRight");
			GameSceneSwitcherPosition = GameSceneSwitcherPositions.Scene3;
			GameSceneName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("Scene3Name");
			GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPosition;
			GameSettings.CurrentState.editor.SaveSettingsToDisk();
		}
		else if (GameSceneSwitcherPosition == GameSceneSwitcherPositions.Scene3){
			GameSceneSwitcher.animation.Play ("SwitchLeft");
			GameSceneSwitcherPosition = GameSceneSwitcherPositions.Scene1;
			GameSceneName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("Scene1Name");
			GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPosition;
			GameSettings.CurrentState.editor.SaveSettingsToDisk();
		}
	}
	
	public void PushGameTypeSwitcher () {
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play ();
		}
		// The loading screen is shown at once, because a type change always ends by reloading this
		// scene 0.2 seconds later.
		LoadingScreen.SetActive (true);
		if(GameTypeSwitcherPosition == GameTypeSwitcherPositions.DualSide){
			GameTypeSwitcher.animation.Play ("SwitchRight");
			GameTypeSwitcherPosition = GameTypeSwitcherPositions.SingleSide;
			GameTypeName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("singleSide");
			StartCoroutine(GameTypeSwitcherCoroutine(GameTypeSwitcherPosition));
		}
		else{
			GameTypeSwitcher.animation.Play ("SwitchLeft");
			GameTypeSwitcherPosition = GameTypeSwitcherPositions.DualSide;
			GameTypeName.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString ("doubleSide");
			StartCoroutine(GameTypeSwitcherCoroutine(GameTypeSwitcherPosition));
		}
	}
	
	
	
	
	
	/// <summary>
	/// The parameter shadows the field of the same name and carries the new position into the
	/// delayed save and reload.
	/// </summary>
	IEnumerator GameTypeSwitcherCoroutine (GameTypeSwitcherPositions GameTypeSwitcherPosition) {
		yield return new WaitForSeconds (0.2f);
		GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPosition; 
		GameSettings.CurrentState.editor.SaveSettingsToDisk();
		Application.LoadLevel ("SelectLevel");
	}

	/// <summary>
	/// Escape skips the click and the delay and returns to the main menu at once.
	/// </summary>
	void KeyboardControl(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			LoadingScreen.SetActive(true);
			Application.LoadLevel("MainMenu");
		}
	}

	public void DefineGameType() {
		StaticSettingsForMap.MapGame = false;
	}

	public void StartThemeSound(){
		if(PlayerPrefs.GetInt ("Sound") == 1)
		SelectLevelTheme.audio.Play ();
	}

	/// <summary>
	/// Builds a level preview inside the given container by reading the named level asset and
	/// laying it out with the given number and type.
	/// </summary>
	public void LevelToContainer (GameObject container, string levelName, int LevelNumber, string LevelType){
		showLevel obj;
		obj = new showLevel(container);
		obj.readLevelFromAssets(levelName);
		obj.buildLevel(LevelNumber, LevelType);
	}
}
