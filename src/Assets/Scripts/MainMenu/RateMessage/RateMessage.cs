/*
 * Handles the rate-the-game dialog. Ok sets the "GameRated" preference to 1, hides the dialog and
 * opens the game's store page. No only hides the dialog and leaves "GameRated" untouched. Both act
 * 0.3 seconds after the press animation and the optional click.
 */
using UnityEngine;
using System.Collections;

public class RateMessage : MonoBehaviour {
	
	public GameObject OkButton;
	public GameObject NoButton;
	public GameObject RateMessageObject;
	public GameObject ButtonClickSound;
	
	
	public void PushOkButton(){
		OkButton.animation.Play ("PushButton");
		
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play();
		}
		StartCoroutine(OkButtonCoroutine());

		
	}
	
	IEnumerator OkButtonCoroutine(){
		yield return new WaitForSeconds (0.3f);
		PlayerPrefs.SetInt("GameRated", 1);
		RateMessageObject.SetActive(false);
				Application.OpenURL("market://details?id=com.Selretor.DoublesideMahjongRome");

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
		
		RateMessageObject.SetActive(false);
	}



}
