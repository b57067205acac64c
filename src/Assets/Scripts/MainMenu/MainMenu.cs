/*
 * Drives the main menu scene. At Start it localises the logo and restores the sound toggle, and
 * each frame it polls the back key to open or close the exit, rate and help overlays. Most button
 * handlers play the "PushButton" animation, play a click only when the "Sound" preference is 1,
 * and then run a coroutine that acts after 0.2 or 0.3 seconds. The "Sound" preference, 1 for on
 * and 0 for off, is shared with the other scenes, which check it before playing audio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;


public class MainMenu : MonoBehaviour 
{

	private Camera myCamera;
	
	public GameObject PlayMapButton; 
	public GameObject FreePlayButton; 
	public GameObject SoundButton;
	public GameObject SoundButtonDisabled; 
	public GameObject HelpButton; 
	public GameObject HelpCloseButton; 
	public GameObject MoreGamesButton; 
	public GameObject HelpScreen; 
	public GameObject LoadingScreen; 
	public GameObject ExitMessage;
	public GameObject RateMessage;
	public GameObject LogoEN;
	public GameObject LogoRU;


	public GameObject ButtonClickSound;
	public GameObject MainMenuThemeSound;
	
	
	private bool gameExitMessageShowed;
	private bool gameRateMessageShowed;
	private bool soundDisabled;
	
	
	void Start () 
	{
		// Keeps the device screen awake while the menu is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		LocaliseLogo ();
		DefineSoundState();

	}

	void Update(){
		BackButtonEvents ();
	}

	/// <summary>
	/// Escape closes an open exit dialog. Otherwise it opens the exit dialog only when neither the
	/// help nor the rate overlay is showing, and closes whichever of those two is open. Because the
	/// exit dialog opens only when both are hidden, one press never opens it and closes another
	/// overlay at the same time.
	/// </summary>
	void BackButtonEvents () {

		if(Input.GetKeyDown(KeyCode.Escape)){
			if(ExitMessage.activeInHierarchy){
				ExitMessage.SetActive(false);
			}
			else if(!HelpScreen.activeInHierarchy & !RateMessage.activeInHierarchy){
				ExitMessage.SetActive(true);
			}
			if(RateMessage.activeInHierarchy){
				RateMessage.SetActive(false);
			}
			if(HelpScreen.activeInHierarchy){
				HelpScreen.SetActive(false);
			}
		}
	}

	public void PushPlayMapButton(){
		PlayMapButton.animation.Play("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		
		StartCoroutine(PlayMapButtonCoroutine());
		
	}
	
	public IEnumerator PlayMapButtonCoroutine(){
		yield return new WaitForSeconds (0.3f);
		// Shows the loading screen first, so it is displayed while the map scene loads.
		LoadingScreen.SetActive (true);
		Application.LoadLevel ("Map");
	}




	public void PushFreePlayButton(){
		FreePlayButton.animation.Play("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		
		StartCoroutine(FreePlayButtonCoroutine());
		
	}
	
	public IEnumerator FreePlayButtonCoroutine(){
		yield return new WaitForSeconds (0.3f);
		LoadingScreen.SetActive (true);
		Application.LoadLevel ("SelectLevel");
	}


	/// <summary>
	/// Turning sound off skips the click, writes 0 to "Sound" and stops the theme.
	/// PushSoundButtonDisabled mirrors this and plays the click unconditionally, because sound is
	/// being switched on.
	/// </summary>
	public void PushSoundButton () {
		
		SoundButton.SetActive(false);
		SoundButtonDisabled.SetActive(true);
		SoundButtonDisabled.animation.Play ("PushButton");
		soundDisabled = true;
		PlayerPrefs.SetInt ("Sound", 0);
		MainMenuThemeSound.audio.Stop ();
		
	}
	
	public void PushSoundButtonDisabled () {
		
		SoundButtonDisabled.SetActive(false);
		SoundButton.SetActive(true);
		ButtonClickSound.audio.Play ();
		SoundButton.animation.Play ("PushButton");
		soundDisabled = false;
		PlayerPrefs.SetInt ("Sound", 1);
		MainMenuThemeSound.audio.Play ();
		
	}
	
	public void PushMoreGamesButton () {

		MoreGamesButton.animation.Play ("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		
		StartCoroutine(MoreGamesButtonCoroutine());

	}

	public IEnumerator MoreGamesButtonCoroutine(){
		yield return new WaitForSeconds (0.2f);
		Application.OpenURL ("market://search?q=pub:SYLADEX");
	}
	
	public void PushHelpButton () {
HelpButton.animation.Play ("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		
		StartCoroutine(PushHelpButtonCoroutine());
		
	}

	public IEnumerator PushHelpButtonCoroutine(){
		yield return new WaitForSeconds (0.2f);
		
		HelpScreen.SetActive (true);
	}
	
	public void PushCloseHelpButton () {		
		HelpCloseButton.animation.Play ("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		
		StartCoroutine(PushHelpCloseButtonCoroutine());

	}

	public IEnumerator PushHelpCloseButtonCoroutine(){
		yield return new WaitForSeconds (0.3f);
		
		HelpScreen.SetActive (false);
	}

	void LocaliseLogo(){
		if (Localisation.GetCurrentLanguage() == Languages.Russian) {
			LogoRU.SetActive(true);
			LogoEN.SetActive(false);
		}
		else{
			LogoEN.SetActive(true);
			LogoRU.SetActive(false);
		}
	}
	
	/// <summary>
	/// A missing "Sound" key is first written as 1, so sound defaults to on. A stored 0 shows the
	/// disabled button; any other value shows the enabled button and starts the theme.
	/// </summary>
	void DefineSoundState(){
		if(!PlayerPrefs.HasKey("Sound")){
			PlayerPrefs.SetInt("Sound", 1);
		}
		if(PlayerPrefs.GetInt("Sound") == 0){
			soundDisabled = true;
			SoundButton.SetActive(false);
			SoundButtonDisabled.SetActive(true);
		}
		if(!soundDisabled){
			SoundButton.SetActive(true);
			SoundButtonDisabled.SetActive(false);
			MainMenuThemeSound.audio.Play();
		}
	}
	
}
