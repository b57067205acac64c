/*
 * Loss dialog that keeps TransparentLock shown while enabled. Both buttons play the press
 * animation and, when the Sound preference is 1, the click sound, then wait 0.3 seconds before
 * loading a scene: OK loads Game again, No returns to Map or SelectLevel according to
 * StaticSettingsForMap.MapGame.
 */
using UnityEngine;
using System.Collections;

public class LooseMessage : MonoBehaviour {

    public GameObject OkButton;
    public GameObject NoButton;
    public GameObject LooseMessageObject;
    public GameObject ButtonClickSound;
    public GameObject TransparentLock;

    void OnEnable()
    {
        TransparentLock.SetActive(true);
    }

    void OnDisable()
    {
        // OnDisable also runs during scene unload, when the lock may already be destroyed; the
        // null check skips it then.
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
}
