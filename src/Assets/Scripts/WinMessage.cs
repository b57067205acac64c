/*
 * Runs the level-complete panel. When the panel is enabled, it shows an input-blocking overlay,
 * prints the solve time taken from levelBuild's timer text, marks the current level as solved and
 * saves the settings. It then reveals up to three stars one at a time. The Ok and No buttons each
 * play a press animation and, when the PlayerPrefs "Sound" value is 1, a click sound. After 0.3
 * seconds Ok reloads "Game", and No loads "Map" or "SelectLevel".
 */
using UnityEngine;
using System.Collections;

public class WinMessage : MonoBehaviour {
    
    public GameObject OkButton;
    public GameObject NoButton;

    public GameObject TimeString;
    public GameObject WinMessageObject;
    public GameObject ButtonClickSound;
    public GameObject TransparentLock;
    public GameObject Scripts;

    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;

    public GameObject Star1Sound;
    public GameObject Star2Sound;
    public GameObject Star3Sound;

    void OnEnable()
    {
        // The overlay stays up while the panel is shown. OnDisable hides it again, with a null
        // check so a missing reference does not throw.
        TransparentLock.SetActive(true);
        SetTimeValue();
        SaveLevelInfoToDisk();
        GameSettings.CurrentState.SettingAlreadyLoadedFromDisk = false;
        StartCoroutine(ShowStars());
    }

    void OnDisable()
    {
        if (TransparentLock != null)
            TransparentLock.SetActive(false);
    }

    public void PushOkButton()
    {
        OkButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            ButtonClickSound.audio.Play();
        }

        StartCoroutine(OkButtonCoroutine());

    }

    IEnumerator OkButtonCoroutine()
    {
        // The 0.3 second wait gives the press animation and click sound time to play before the
        // scene changes.
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("Game");
    }

    public void PushNoButton()
    {
        NoButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            ButtonClickSound.audio.Play();
        }
        StartCoroutine(NoButtonCoroutine());

    }


    IEnumerator NoButtonCoroutine() 
    {
        yield return new WaitForSeconds(0.3f);
        // The two conditions are opposites, so exactly one scene load runs.
        if (StaticSettingsForMap.MapGame)
            Application.LoadLevel("Map");
        if (!StaticSettingsForMap.MapGame)
            Application.LoadLevel("SelectLevel");
        
    }


    void SetTimeValue()
    {
        string CurrentTimeValue = Scripts.GetComponent<levelBuild>().TimeText.GetComponent<UnityEngine.UI.Text>().text;

        TimeString.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString("pyramidSolvedFor") + " " + CurrentTimeValue; 
    }


    void SaveLevelInfoToDisk()
    {
        // If GameTypeSwitcher is neither mode, no level is marked, but the settings are still
        // saved.
        if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide)
        {
            GameSettings.CurrentState.levels.DualLevels[GameSettings.CurrentState.SelectedDualLevelNumber].solved = true;
        }
        if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.SingleSide)
        {
            GameSettings.CurrentState.levels.SingleLevels[GameSettings.CurrentState.SelectedSingleLevelNumber].solved = true;
        }

        GameSettings.CurrentState.editor.SaveSettingsToDisk();
    }

    IEnumerator ShowStars()
    {
        Star1.SetActive(false);
        Star2.SetActive(false);
        Star3.SetActive(false);



        // The stars shown follow this count. Zero shows none, 1 shows Star1, 2 shows Star1 and
        // Star2, and 3 or more shows all three. Their timing is 0.2 seconds, then 0.4, then 0.4,
        // and then a final 0.2 before ShowBanner.
        int StarCount = StarsCount.GetResult();

        

        Debug.Log("Блоков в текущем уровне"+StarsCount.BlocksInCurrentLevel);
        Debug.Log("К-во звезд"+StarCount);

       

        // The count is saved before the first wait. Coroutines stop when the object is
        // deactivated, so closing the panel mid-reveal still keeps the score.
        SaveStarsForThisLevel(StarCount);


        yield return new WaitForSeconds(0.2f);


        if (PlayerPrefs.GetInt("Sound") == 1 && StarCount > 0)
        {
            Star1Sound.audio.Play();
        }
        if (StarCount > 0)
        {
            Star1.SetActive(true);
        }


        yield return new WaitForSeconds(0.4f);

        if (PlayerPrefs.GetInt("Sound") == 1 && StarCount > 1)
        {
            Star2Sound.audio.Play();
        }

        if (StarCount > 1)
        {
            Star2.SetActive(true);
        }

        yield return new WaitForSeconds(0.4f);

        if (PlayerPrefs.GetInt("Sound") == 1 && StarCount > 2)
        {
            Star3Sound.audio.Play();
        }

        if (StarCount > 2)
        {
            Star3.SetActive(true);
        }

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ShowBanner());
    }

    IEnumerator ShowBanner()
    {
        yield return null;
    }


    void SaveStarsForThisLevel(int StarCount)
    {


        string StarLevelName = string.Empty;

        if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide)
        {
            StarLevelName = "Dual" + GameSettings.CurrentState.SelectedDualLevelNumber;
        }
        if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.SingleSide)
        {
            StarLevelName = "Single" + GameSettings.CurrentState.SelectedSingleLevelNumber;
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so only a better result overwrites the
        // stored one. For example, a stored 2 stays 2 when the new count is 1, and becomes 3 when
        // the new count is 3.
        if (PlayerPrefs.GetInt(StarLevelName) < StarCount)
            PlayerPrefs.SetInt(StarLevelName, StarCount);


    }


    
}
