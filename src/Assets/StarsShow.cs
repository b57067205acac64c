/*
 * Shows 0 to 3 earned stars for a level. The level number and type form a PlayerPrefs key such as
 * "Dual3" or "Single3", and the stored integer turns the three star objects on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsShow : MonoBehaviour {
	
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	
	/// <summary>
	/// Показываем заработанные звезды
	/// </summary>
	/// <param name="CurrentLevelNumber">данный уровень.</param>
	public void ShowStarsForCurrentLevel(int CurrentLevelNumber, LevelTypes CurrentLevelType)
	{
		string StarKey = string.Empty;
		
		if(CurrentLevelType == LevelTypes.Dubleside){
			StarKey = "Dual"+CurrentLevelNumber;
		} else if(CurrentLevelType == LevelTypes.Singleside){
			StarKey = "Single"+CurrentLevelNumber;
		}
		
		// A missing key reads as 0 and hides all stars; values outside 0–3 match no case and leave
		// the stars as they were.
		int CurrentScore = PlayerPrefs.GetInt(StarKey);
		switch (CurrentScore){
		case 0:
			Star1.SetActive(false);
			Star2.SetActive(false);
			Star3.SetActive(false);
			break;
		case 1:
			Star1.SetActive(true);
			Star2.SetActive(false);
			Star3.SetActive(false);
			break;			
		case 2:
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(false);
			break;
		case 3:
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(true);
			break;
		}
	}
}
