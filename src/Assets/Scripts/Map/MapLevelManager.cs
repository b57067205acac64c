/*
 * Sets up the map at Start. It restores the saved scroll, numbers every level node, and copies
 * each node's name, skin, type and size into StaticSettingsForMap.MapLevelsArr. It then marks
 * completed nodes and opens the next one. The size lookups need GameSettings.CurrentState.levels
 * already filled, as InitLevelsForMap does in Awake.
 */
using UnityEngine;

public class MapLevelManager : MonoBehaviour {

	public GameObject[] MapLevels;

	void Start () {

		// A stored 0 counts as no saved position, so the layout default is kept. The x coordinate
		// is fixed at -3.
		if(PlayerPrefs.GetFloat ("MapPosition") != 0){	
			GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, PlayerPrefs.GetFloat ("MapPosition"));
		}

		int CompletedLevels = PlayerPrefs.GetInt("CompletedLevels");
		StaticSettingsForMap.MapLevelsArr = new MapLevelsArr[MapLevels.Length];
		for(int i=0; i<MapLevels.Length; i++){
			MapLevels[i].GetComponent<Level>().Text.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
			MapLevels[i].GetComponent<Level>().LevelNumber = i+1;
			StaticSettingsForMap.MapLevelsArr[i] = new MapLevelsArr();
			StaticSettingsForMap.MapLevelsArr[i].LevelName = MapLevels[i].GetComponent<Level>().LevelName;
			StaticSettingsForMap.MapLevelsArr[i].Skin = MapLevels[i].GetComponent<Level>().MapSkin;
			StaticSettingsForMap.MapLevelsArr[i].Type = MapLevels[i].GetComponent<Level>().LevelType;

			if(StaticSettingsForMap.MapLevelsArr[i].Type == LevelTypes.Dualside){
				StaticSettingsForMap.MapLevelsArr[i].size = GameSettings.CurrentState.levels.DualLevels [StaticSettingsForMap.MapLevelsArr[i].LevelName - 1].size;
			}
			
			if(StaticSettingsForMap.MapLevelsArr[i].Type == LevelTypes.Singleside){
				StaticSettingsForMap.MapLevelsArr[i].size = GameSettings.CurrentState.levels.SingleLevels [StaticSettingsForMap.MapLevelsArr[i].LevelName - 1].size;
			}
		}
		// With 10 nodes and 3 completed, nodes 0 to 2 are marked complete and node 3 is opened.
		// CompletedLevels must not exceed the node count; when it equals the count, no node is
		// opened.
		if(CompletedLevels > 0){
			for(int i=0; i<CompletedLevels; i++){
				MapLevels[i].GetComponent<Level>().CompleteLevel();
			}
		}
		if(CompletedLevels < MapLevels.Length){
			MapLevels[CompletedLevels].GetComponent<Level>().OpenLevel();
			MapLevels[CompletedLevels].transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		}

	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){

			Application.LoadLevel ("mainmenu");
		}
	}





}
