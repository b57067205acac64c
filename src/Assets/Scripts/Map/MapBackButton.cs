/*
 * Back button on the map. It plays the click if sound is on and the press animation, then loads
 * the main menu after half a second.
 */
using UnityEngine;
using System.Collections;

public class MapBackButton : MonoBehaviour {

	public GameObject ButtonSound;

	public void GoToMainMenu () {
	
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonSound.audio.Play();		
		}
		gameObject.animation.Play ("PushButton");
		StartCoroutine (Action ());
	}
	
	IEnumerator Action () {
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel ("mainmenu");
	}
}
