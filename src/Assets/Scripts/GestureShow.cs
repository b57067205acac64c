/*
 * Plays the GesturesShow animation once at start, then hides its own object as soon as the
 * TouchControl on Scripts reports a tap, left or right gesture.
 */
using UnityEngine;

public class GestureShow : MonoBehaviour {

    public GameObject Scripts;

	// Use this for initialization
	void Start () {
        GetComponent<Animator>().Play("GesturesShow");
	}
	
	// Update is called once per frame
	void Update () {
	
        // touchDetected is queried separately for each gesture; any one of the three hides the
        // hint.
        if ( Scripts.GetComponent<TouchControl>().touchDetected() == "tap" )
        {
            gameObject.SetActive(false);
        }
        if (Scripts.GetComponent<TouchControl>().touchDetected() == "left")
        {
            gameObject.SetActive(false);
        }

        if (Scripts.GetComponent<TouchControl>().touchDetected() == "right")
        {
            gameObject.SetActive(false);
        }
	}
}
