/*
 * Lets the player pick the game language. Each public setter, meant as a button handler, writes a
 * language name under the "TestLanguage" player preference and then reloads the main menu. The
 * stored names are plain strings, so they must match whatever reads that key.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour {


	/// <summary>
	/// Clears Localisation.LanguageLoaded before switching scenes, so the main menu opens with the
	/// language marked as not yet loaded.
	/// </summary>
	void GoToMainMenu(){

		Localisation.LanguageLoaded = false;
		Application.LoadLevel("MainMenu");
	}

	public void SetLanguageRU(){
		PlayerPrefs.SetString("TestLanguage", "Russian");
		GoToMainMenu ();
	}

	public void SetLanguageUA(){
		PlayerPrefs.SetString("TestLanguage", "Ukrainian");
		// Only this setter also assigns Localisation.CurrentLanguage directly, on top of storing
		// the preference.
		Localisation.CurrentLanguage = Languages.Ukrainian;
		GoToMainMenu ();
	}
	public void SetLanguageEN(){
		PlayerPrefs.SetString("TestLanguage", "English");
		GoToMainMenu ();
	}
	public void SetLanguageIT(){
		PlayerPrefs.SetString("TestLanguage", "Italian");
		GoToMainMenu ();
	}
	public void SetLanguageSP(){
		PlayerPrefs.SetString("TestLanguage", "Spanish");
		GoToMainMenu ();
	}
	public void SetLanguageFR(){
		PlayerPrefs.SetString("TestLanguage", "French");
		GoToMainMenu ();
	}
	public void SetLanguageDE(){
		PlayerPrefs.SetString("TestLanguage", "German");
		GoToMainMenu ();
	}
	public void SetLanguageCN(){
		PlayerPrefs.SetString("TestLanguage", "Chinese");
		GoToMainMenu ();
	}
	public void SetLanguageJP(){
		PlayerPrefs.SetString("TestLanguage", "Japanese");
		GoToMainMenu ();
	}
	public void SetLanguageKR(){
		PlayerPrefs.SetString("TestLanguage", "Korean");
		GoToMainMenu ();
	}
	public void SetLanguagePR(){
		PlayerPrefs.SetString("TestLanguage", "Portuguese");
		GoToMainMenu ();
	}





}
