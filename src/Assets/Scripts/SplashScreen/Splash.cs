/*
 * Splash screen that shows the logo for the current language and loads the main menu after two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class Splash : MonoBehaviour {

	public GameObject LogoEN;
	public GameObject LogoRU;

	void Start () {
		StartCoroutine(GoToMainMenu());
		// Tells Mono's binary serializer to use reflection instead of generated code. It is set at
		// startup so it is in place before any later serialization.
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

		if (Localisation.GetCurrentLanguage() == Languages.Russian) {
			LogoRU.SetActive (true);
		} else {
			// Only the matching logo is activated; the other keeps its state from the scene.
			LogoEN.SetActive (true);
		}
		
	}



	IEnumerator GoToMainMenu(){
		yield return new WaitForSeconds (2);
		Application.LoadLevel ("MainMenu");
	}

}
