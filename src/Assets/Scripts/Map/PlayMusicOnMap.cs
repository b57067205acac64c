/*
 * Starts the map theme at scene start, but only when the "Sound" preference is 1.
 */
using UnityEngine;

public class PlayMusicOnMap : MonoBehaviour {
public GameObject MapTheme;
	void Start () {
		if(PlayerPrefs.GetInt("Sound") == 1){
			MapTheme.audio.Play ();
		}
	}

	void Update () {
	
	}

	
	
}
