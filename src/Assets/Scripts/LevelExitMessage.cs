/*
 * Exit confirmation dialog that keeps TransparentLock shown while enabled. Each button plays its
 * press animation and, if the Sound preference is 1, the click sound, then waits 0.3 seconds. OK
 * leaves the level for the Map or SelectLevel scene; No only hides ExitMessageObject.
 */
using UnityEngine;
using System.Collections;

public class LevelExitMessage : MonoBehaviour {

    public GameObject OkButton;
    public GameObject NoButton;

    public GameObject ExitMessageObject;
    public GameObject ButtonClickSound;
    public GameObject TransparentLock;




    void OnEnable()
    {
       TransparentLock.SetActive(true);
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
        yield return new WaitForSeconds(0.3f);

        // MapGame picks the return scene: true goes back to Map, false to SelectLevel; exactly one
        // branch runs.
        if (StaticSettingsForMap.MapGame)
            Application.LoadLevel("Map");
        if (!StaticSettingsForMap.MapGame)
            Application.LoadLevel("SelectLevel");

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

        ExitMessageObject.SetActive(false);
        
    }





}
