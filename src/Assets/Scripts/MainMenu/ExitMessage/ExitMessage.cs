/*
 * Handles the quit confirmation dialog. Ok quits the application and No hides the dialog, each
 * after the press animation and, when the "Sound" preference is 1, a click.
 */
using UnityEngine;
using System.Collections;

public class ExitMessage : MonoBehaviour {

	public GameObject OkButton;
	public GameObject NoButton;
	public GameObject ExitMessageObject;
	public GameObject ButtonClickSound;

	void OnEnable () {


	}
	

	public void PushOkButton(){
		OkButton.animation.Play ("PushButton");

		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}

		StartCoroutine(OkButtonCoroutine());

	}


	/// <summary>
	/// The 0.3 second wait lets the press animation and the click play before the application
	/// closes.
	/// </summary>
	IEnumerator OkButtonCoroutine(){
		yield return new WaitForSeconds (0.3f);
		
		Application.Quit();
	}



	public void PushNoButton(){
		NoButton.animation.Play ("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		
		StartCoroutine(NoButtonCoroutine());
	}
	
	
	IEnumerator NoButtonCoroutine(){
		yield return new WaitForSeconds (0.3f);
		
		ExitMessageObject.SetActive(false);
	}


}
