/*
 * Victory dialog shown when a level is solved. Enabling it raises TransparentLock, writes the
 * elapsed time from levelBuild's timer text into a localised line and starts ShowBanner; disabling
 * lowers the lock. Start disables Next on the last map level and, in map mode, calls
 * CheckNewLevel. OK reloads Game, No returns to Map or SelectLevel, and Next advances
 * CurrentLevelNumber and rewrites GameSettings and StaticSettingsForMap from that map entry before
 * loading Game; every button first plays its press animation and optional click, then waits 0.3
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class WinOnMapMessage : MonoBehaviour {

    public GameObject OkButton;
    public GameObject NoButton;
    public GameObject NextButton;
    public GameObject TimeString;
    public GameObject WinMessageObject;
    public GameObject ButtonClickSound;
    public GameObject TransparentLock;
    public GameObject Scripts;



    void OnEnable()
    {
        TransparentLock.SetActive(true);
        SetTimeValue();
        StartCoroutine(ShowBanner());
    }

    void OnDisable()
    {
        if (TransparentLock != null)
            TransparentLock.SetActive(false);
    }

    void Start()
    {
        // CurrentLevelNumber is 1-based, as the - 1 indexing below shows; with 10 map levels and
        // level 10 current, Next would read MapLevelsArr[10], past the end, so it is disabled.
        if (StaticSettingsForMap.CurrentLevelNumber >=StaticSettingsForMap.MapLevelsArr.Length )
        {
            NextButton.GetComponent<UnityEngine.UI.Button>().interactable = false;

        }

        if (StaticSettingsForMap.MapGame)
            StaticSettingsForMap.CheckNewLevel();





    }


    IEnumerator ShowBanner()
    {
        yield return new WaitForSeconds(0.4f);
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

        if (StaticSettingsForMap.MapGame)
            Application.LoadLevel("Map");
        if (!StaticSettingsForMap.MapGame)
            Application.LoadLevel("SelectLevel");
    }


    public void PushNextButton()
    {
        NextButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            ButtonClickSound.audio.Play();
        }

        StartCoroutine(NextButtonCoroutine());
    }

    IEnumerator NextButtonCoroutine()
    {
        yield return new WaitForSeconds(0.3f);


        // The increment comes before any lookup, so index CurrentLevelNumber - 1 addresses the
        // level just advanced to.
        StaticSettingsForMap.MapGame = true;
        StaticSettingsForMap.CurrentLevelNumber++;

        // The level's Skin selects GameSceneSwitcher; a skin other than Scene1 to Scene3 leaves
        // the previous setting in place.
        if (StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].Skin == MapSkins.Scene1)
        {
            GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPositions.Scene1;
        }
        if (StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].Skin == MapSkins.Scene2)
        {
            GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPositions.Scene2;
        }
        if (StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].Skin == MapSkins.Scene3)
        {
            GameSettings.CurrentState.GameSceneSwitcher = GameSceneSwitcherPositions.Scene3;
        }



        // Dual and single side levels store their file name in separate fields, prefixed d or s,
        // and both copy the level's size.
        if (StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].Type == LevelTypes.Dualside)
        {
            GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.DualSide;
            StaticSettingsForMap.SelectedDualLevelFile = "d"+StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].LevelName;
            StaticSettingsForMap.size = StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].size;
        }
        if (StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].Type == LevelTypes.Singleside)
        {
            GameSettings.CurrentState.GameTypeSwitcher = GameTypeSwitcherPositions.SingleSide;
            StaticSettingsForMap.SelectedSingleLevelFile = "s" + StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].LevelName;
            StaticSettingsForMap.size = StaticSettingsForMap.MapLevelsArr[StaticSettingsForMap.CurrentLevelNumber - 1].size;
        }

       


        Application.LoadLevel("Game");
    }

    void SetTimeValue()
    {
        // Copies the timer label's current text rather than a number, so the message shows exactly
        // what was on screen, placed after the localised pyramidSolvedFor string and a space.
        string CurrentTimeValue = Scripts.GetComponent<levelBuild>().TimeText.GetComponent<UnityEngine.UI.Text>().text;

        TimeString.GetComponent<UnityEngine.UI.Text>().text = Localisation.GetString("pyramidSolvedFor") + " " + CurrentTimeValue;
    }




}
