/*
 * Each public method opens a fixed app store listing through an Android market URI.
 */
using UnityEngine;

public class OtherJongs : MonoBehaviour {

	public void MahjongKleopatra(){
		Application.OpenURL ("market://details?id=com.Selretor.DoublesideMahjongCleopatra");
	}

	public void MahjongZen(){
		Application.OpenURL ("market://details?id=com.Selretor.DoublesideMahjongZen");
	}
}
