/*
 * Modal message that keeps TransparentLock shown while enabled. OK plays the press animation and,
 * when the Sound preference is 1, the click sound, then hides MessageObject.
 */
using UnityEngine;
using System.Collections;

public class InformationMessage : MonoBehaviour {


    public GameObject OkButton;
    public GameObject MessageObject;
    public GameObject ButtonClickSound;
    public GameObject TransparentLock;





    void OnEnable()
    {
        TransparentLock.SetActive(true);
    }

    void OnDisable()
    {
        // OnDisable also runs while a scene unloads, when the lock may already be destroyed; the
        // null check skips it then.
        if (TransparentLock!=null)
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
        // The 0.3 second wait lets the press animation and click play before the message vanishes.
        yield return new WaitForSeconds(0.3f);

        MessageObject.SetActive(false);
        
    }
}
