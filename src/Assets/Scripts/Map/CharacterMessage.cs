/*
 * Shows a one-time character speech bubble on the map. When enabled in a map game, it finds each
 * configured message whose OnLevel equals the saved "CompletedLevels" count and displays it,
 * unless that message's index is already flagged as shown in player preferences.
 */
using UnityEngine;
using System.Collections;

public class CharacterMessage : MonoBehaviour {

	public enum Character { 
		RomeSoilder,
		Ailyn
	}

	[System.Serializable]
	public class Message {	
		public int OnLevel;
		public Character SelectedCharacter;	
	}


	public GameObject MessageContainer;
	public GameObject RomeSoilder;
	public GameObject Ailyn;
	public GameObject NextButton;
	public GameObject MessageText;
	public string LocalisationPrefix;
	public Message[] Messages;

	private int MessageNumber;

	void OnEnable () {
		if(StaticSettingsForMap.MapGame == true | Application.loadedLevelName == "Map"){
				CheckMessageShow();
		}
	}

	public void CheckMessageShow () {
		int i = 0;
		foreach(Message Message in Messages){
			// If several messages match, each is shown in turn, and the character and text of the
			// last unshown one stay on screen.
			if(Message.OnLevel == PlayerPrefs.GetInt("CompletedLevels")){
				MessageNumber = i;
				ShowMessage();
			}
			i++;
		}
	}



	public void ShowMessage(){
		// The flag is keyed by the array index alone. For index 2 the flag is "Message2Showed" and
		// the text key is LocalisationPrefix plus "2". Setting the flag right after display means
		// the message never reappears.
		if(PlayerPrefs.GetInt ("Message" + MessageNumber + "Showed") == 0){
			MessageContainer.SetActive(true);
			if(Messages[MessageNumber].SelectedCharacter == Character.RomeSoilder){
				RomeSoilder.SetActive(true);
				Ailyn.SetActive(false);
			}
			else{
				RomeSoilder.SetActive(false);
				Ailyn.SetActive(true);
			}
			MessageText.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString(LocalisationPrefix + MessageNumber);
			PlayerPrefs.SetInt ("Message" + MessageNumber + "Showed", 1);
		}
	}
	
	
	
	public void PushButton(){
		StartCoroutine (PushButtonCoroutine ());
	}
	
	IEnumerator PushButtonCoroutine () {
	
		NextButton.animation.Play ("PushButton");
		yield return new WaitForSeconds (0.3f);

		MessageContainer.SetActive(false);
	}


}
