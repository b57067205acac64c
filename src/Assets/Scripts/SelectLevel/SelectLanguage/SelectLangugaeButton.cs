/*
 * A hidden button that opens the language selection scene after ten taps and then resets its
 * count. The count is not saved, so it restarts whenever the scene reloads.
 */
using UnityEngine;

public class SelectLangugaeButton : MonoBehaviour {
	private int TapCount;

	public void TapHiddenButton(){
		Debug.Log ("HiddenTap");

		TapCount++;
		if(TapCount >= 10){
			TapCount = 0;
			OpenLanguageScene();
		}
	}

	void OpenLanguageScene(){
		Application.LoadLevel ("SelectLanguage");
	}
	

}
