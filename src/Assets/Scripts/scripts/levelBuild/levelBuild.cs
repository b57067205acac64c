/*
 * Runs one level of a tile-matching puzzle: it builds a grid of blocks, lets the player tap two
 * free blocks with the same ID to remove them, and ends the game in a win or a loss. Start loads
 * the scene look, the settings and the level, rebuilds the level until at least one free pair
 * exists, and fills the counters. Each frame, Update polls state flags, touch input and swipes,
 * while the UI buttons call the public Push methods. Removals are pushed onto an undo stack.
 * Setting calcFreePair makes the next frame recount pairs and blocks, refresh the labels and test
 * for game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// MonoBehaviour driving a single level. Most game-over tests read the Text labels rather than the
/// counters, so each label has to be refreshed before isGameOver runs.
/// </summary>
public class levelBuild : MonoBehaviour {

public static levelBuild Instance { get; private set; }

    public GameObject AdMobInterstitital;
    [Space(5)]
    [Header("Buttons")]
    public GameObject BlocksButton;
    public GameObject PairButton;
	public GameObject ShuffleButton;
    public GameObject UndoButton;
    public GameObject HelpButton;
	public GameObject MenuButton;
	
    [Header("Game Messages")]
    [Space(5)]
	public GameObject YouWinMessage;
    public GameObject YouWinOnMapMessage;
	public GameObject YouLooseMessage;
	public GameObject LevelExitMessage;
    public GameObject NotEnoughHelpMessage;
    public GameObject FreePairEndedMessage;
    public GameObject NoMoreShufflesMessage;
    public GameObject NoMoreUndoMessage;
    public GameObject NoUndoStepsMessage;
    public GameObject HowBlocksMessage;
    public GameObject HowPairMessage;
	public GameObject transparentLock;
    public GameObject shuffleIcon;

    [Space(5)]
    [Header("Text Objects")]
    public GameObject TimeText;
    public GameObject PairButtonValue;
    public GameObject PairButtonValueInMessage;
    public GameObject BlockButtonValue;
    public GameObject BlockButtonValueInMessage;
    public GameObject ShuffleButtonValue;
    public GameObject HelpButtonValue;
    public GameObject UndoButtonValue;

    [Space(5)]
    [Header("Game Objects")]
    public Camera CameraFor3D;
    public GameObject Scripts;
    public GameObject LevelContainer;
    public GameObject Pyramid;
    public GameObject SelectFrameForBlock;
    public GameObject Gestures;
    public GameObject DirectLight;
    public GameObject Boom;

    [Header("Sounds")]
    [Space(5)]
    public GameObject ButtonClickSound;
    public GameObject BlockSelectSound;
    public GameObject RotateSound;
    public GameObject RemoveSound;

    [Header("Materials")]
    [Space(5)]
    public Material LightMaterial;
    public Material DarkMaterial;

    [Header("Game Params")]
    [Space(5)]
    public int ShuffleCount = 5;
    public int HelpCount = 5;
    public int UndoCount = 5;

    [HideInInspector]
	public killBlock KillBlock;
    [HideInInspector]
    public bool calcFreePair;

    
    /// <summary>
    /// Indexes into LoadedLevel.blocksOnLevel for the first and second selected block.
    /// </summary>
    int[] selectedBlocksNumbers = new int[2];
    /// <summary>
    /// Block IDs of the selection. Two blocks match only when these are equal.
    /// </summary>
    int[] selectedBlocksIDs = new int[2];
    /// <summary>
    /// Grid coordinates {x, y, z} of each selected block, passed to removeBlock and saved for undo.
    /// </summary>
    int[][] selectedBlocksCoords = new int[2][];
	currentLevel LoadedLevel;
	/// <summary>
	/// Selection state: 0 means nothing is selected, 1 means one block is highlighted, and 2 means
	/// a matched pair is ready for removal in the same tap.
	/// </summary>
	int countOfSelection = 0;
    /// <summary>
    /// Stack of removed pairs. tapBlock appends to it, undo pops the last entry, and a shuffle
    /// clears it.
    /// </summary>
    List<UndoPair> UndoPool;
    /// <summary>
    /// Keeps the no-free-pair message to one showing. Shuffle and undo reset it.
    /// </summary>
    bool NoPairMessageShowed = false;
	/// <summary>
	/// True while the LevelContainer animation plays. Block taps and raycast shuffles are ignored
	/// meanwhile.
	/// </summary>
	bool PyramidRotation;
	/// <summary>
	/// Raised while a hint coroutine runs, so block taps and shuffles are blocked until it
	/// finishes.
	/// </summary>
	bool PyramidLockedForSelection;
	bool shuffling;
	bool LooseMessageShowed;
	bool WinMessageShowed;
	bool levelExitMessageShowed;
	bool gameIsOver;
	bool GameWin;
	bool GameLoose;
    /// <summary>
    /// Level scale, left at 1 when the game type matches neither branch of DefineLevelSize. It is
    /// also applied to selection frames.
    /// </summary>
    float localSize = 1;

    Texture Texture1;
    Texture Texture2;
    Texture Texture3;

	int BlocksInGame;
	int FreePairInGame;
	int iteration;
    FreeBlock[] currentPair = new FreeBlock[2];
    
    /// <summary>
    /// Two free blocks offered as a hint by showFreePair.
    /// </summary>
    struct FreePair {
        public FreeBlock Block1;
        public FreeBlock Block2;
    }

	// Use this for initialization

	void Start () {
		StarsCount.BlocksInCurrentLevel = 0;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        CreateUndoPool();
        SetEnviromentAndTexture();
        InititateGameSettings();
		DefineLevelSize();
		LoadLevel();
		RebuildLevelWithoutNull();
		InitiateFirstValues();
	}
	
	// Update is called once per frame
	void Update () {
		CheckPyramidRotation();
		CheckWinState();
		CheckLooseState();
		RenewGameTime();
		CalcFreePairIfNeed();
		UnityEditorScreenButtonControl();
		PhisicalButtonControl();
		GestureControl();
		GestureControlForDulaSideLevel();
        CheckFreePairMessageShow();
	}

    void CreateUndoPool () {
        UndoPool = new List<UndoPair>();
    }

    /// <summary>
    /// Loads the sky texture and rotation for the selected scene. Scene2 also retints the
    /// directional light and the point light, and Scene1 and Scene3 both store their texture in
    /// Texture1.
    /// </summary>
    void SetEnviromentAndTexture () {

        if (GameSettings.CurrentState.GameSceneSwitcher == GameSceneSwitcherPositions.Scene1) {
            Texture1 = Resources.Load<Texture>("textures/texture");
            GameObject.Find("skyBox").renderer.material.SetTexture("_MainTex", Texture1);
            GameObject.Find("skyBox").transform.localEulerAngles = new Vector3(0f, 0f, 284f);
        }

         if (GameSettings.CurrentState.GameSceneSwitcher == GameSceneSwitcherPositions.Scene2) {
            Texture2 = Resources.Load<Texture>("textures/texture2");
            GameObject.Find("skyBox").renderer.material.SetTexture("_MainTex", Texture2);
            GameObject.Find("skyBox").transform.localEulerAngles = new Vector3(0f, 0f, 67f);
            GameObject.Find("Directional light").light.intensity = 0.62f;
            GameObject.Find("Directional light").light.color = new Vector4 (0.87f, 0.72f, 0.25f, 1f);
            GameObject.Find("Point light").light.intensity = 0.94f;
            GameObject.Find("Point light").light.color = new Vector4 (0.3098f, 0.3921f, 0.9176f, 1f);
         }

         if (GameSettings.CurrentState.GameSceneSwitcher == GameSceneSwitcherPositions.Scene3) {
            Texture1 = Resources.Load<Texture>("textures/texture3");
            GameObject.Find("skyBox").renderer.material.SetTexture("_MainTex", Texture1);
            GameObject.Find("skyBox").transform.localEulerAngles = new Vector3(0f, 0f, 284f);
         }
    }

    void InititateGameSettings(){
        GameSettings.CurrentState.editor = new GameSettings.SettingsEditor();
        GameSettings.CurrentState.editor.LoadSettingsFromDisk();
    }

	/// <summary>
	/// Picks the level scale. Map games use StaticSettingsForMap.size. Otherwise the scale comes
	/// from the selected dual-side or single-side level entry. Dual-side levels also enable the
	/// Gestures object.
	/// </summary>
	void DefineLevelSize () {
		if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			Gestures.SetActive(true);
            int i = GameSettings.CurrentState.SelectedDualLevelNumber;
			if (!StaticSettingsForMap.MapGame){
				localSize = GameSettings.CurrentState.levels.DualLevels[i].size;
			}

			if (StaticSettingsForMap.MapGame){
				localSize = StaticSettingsForMap.size;
			}
		}
		
		if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.SingleSide){
            int i = GameSettings.CurrentState.SelectedSingleLevelNumber;
			if (!StaticSettingsForMap.MapGame){
				localSize = GameSettings.CurrentState.levels.SingleLevels[i].size;
			}

			if (StaticSettingsForMap.MapGame){
				localSize = StaticSettingsForMap.size;
			}
			
		}
	}

	/// <summary>
	/// The materials are assigned after reading and before the first build in
	/// RebuildLevelWithoutNull.
	/// </summary>
	void LoadLevel () {
		LoadedLevel = new currentLevel();
		LoadedLevel.localSize = localSize;
		LoadedLevel.readLevelFromAssets();
        LoadedLevel.DarkMaterial = DarkMaterial;
        LoadedLevel.LightMaterial = LightMaterial;
	}
	
	/// <summary>
	/// Fills every counter label from the built level and the inspector stocks.
	/// </summary>
	void InitiateFirstValues () {
		FreePairInGame = LoadedLevel.countFreePair();
        BlocksInGame = LoadedLevel.blocksCount;
        PairButtonValue.GetComponent<Text>().text = FreePairInGame.ToString();
        PairButtonValueInMessage.GetComponent<Text>().text = FreePairInGame.ToString();
        BlockButtonValue.GetComponent<Text>().text = BlocksInGame.ToString();
        BlockButtonValueInMessage.GetComponent<Text>().text = BlocksInGame.ToString();
        ShuffleButtonValue.GetComponent<Text>().text = ShuffleCount.ToString();
        HelpButtonValue.GetComponent<Text>().text = HelpCount.ToString();
        UndoButtonValue.GetComponent<Text>().text = UndoCount.ToString();

	}
	
	/// <summary>
	/// Special case: with exactly 2 blocks left and 0 free pairs, the game is lost.
	/// </summary>
	void CheckGameExceptions () {
		if (BlocksInGame == 2 & FreePairInGame == 0){
			GameLoose = true;
			gameIsOver = true;
		}
	}
	
	void CheckPyramidRotation () {
		PyramidRotation = LevelContainer.animation.isPlaying;
	}
	
	void CheckWinState () {
		if (GameWin & WinMessageShowed == false) {
			showWinMessage();
			WinMessageShowed = true;
		}
	}
	
	void CheckLooseState () {
		if (GameLoose & LooseMessageShowed == false) {
            showLooseMessage();
			LooseMessageShowed = true;
		}
	}
	
	/// <summary>
	/// Splits the seconds since level load into hh:mm:ss. For example, 3725 s gives hours = 1,
	/// minutes = floor(62.08) − 60 = 2 and seconds = 3725 − 3600 − 120 = 5, so the label shows
	/// 01:02:05. Updates stop once gameIsOver is set, which freezes the shown time and
	/// StarsCount.SecondPassed.
	/// </summary>
	void RenewGameTime () {

		if (gameIsOver == false) {
			float hours, minutes, seconds;
			hours = Mathf.Floor(Time.timeSinceLevelLoad / 3600);
			minutes = Mathf.Floor(Time.timeSinceLevelLoad /  60) - (hours * 60);
			seconds = Mathf.Floor(Time.timeSinceLevelLoad) - (hours * 3600) - (minutes * 60);
			StarsCount.SecondPassed = (int)Mathf.Floor(Time.timeSinceLevelLoad);
			TimeText.GetComponent<Text>().text = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
		}
	}

	/// <summary>
	/// Labels are rewritten before isGameOver because isGameOver compares their text. Clearing the
	/// flag afterwards limits this to one pass per request.
	/// </summary>
	void CalcFreePairIfNeed () {
		if (calcFreePair == true) {
			FreePairInGame = LoadedLevel.countFreePair();
			BlocksInGame = LoadedLevel.blocksCount;
			PairButtonValue.GetComponent<Text>().text = FreePairInGame.ToString();
			PairButtonValueInMessage.GetComponent<Text>().text = FreePairInGame.ToString();
			BlockButtonValue.GetComponent<Text>().text = BlocksInGame.ToString();
			BlockButtonValueInMessage.GetComponent<Text>().text = BlocksInGame.ToString();
			isGameOver();
			calcFreePair = false;
		}
	}

	#region Controls

	void UnityEditorScreenButtonControl () {

	}

	void PhisicalButtonControl ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PushMenuButton();
		}
	}
	
	/// <summary>
	/// On a tap, raycasts from the 3D camera at the first touch and dispatches on the hit object's
	/// name or tag. Several branches can act on the same hit.
	/// </summary>
	void GestureControl () {
		if (Scripts.GetComponent<TouchControl>().touchDetected() ==  "tap"){
			Ray ray = CameraFor3D.ScreenPointToRay (Input.GetTouch(0).position);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				
				if ( hit.collider.gameObject.name == "Gestures") {
					Gestures.SetActive(false);
				}
				
				// Block taps are refused while the pyramid rotates or a hint is running.
				if (hit.collider.gameObject.tag == "block" && PyramidRotation == false && PyramidLockedForSelection == false) {
					tapBlock(hit.collider.gameObject);
					// Refreshes the pair count right away, while calcFreePair makes the next frame
					// refresh it again along with the block count and the game-over test.
					FreePairInGame = LoadedLevel.countFreePair();
					PairButtonValue.GetComponent<Text>().text = FreePairInGame.ToString();
					PairButtonValueInMessage.GetComponent<Text>().text = FreePairInGame.ToString();
				}
				 
				if (PyramidRotation == false && PyramidLockedForSelection == false && hit.collider.gameObject.name == "shuffle_button") {
					if (PlayerPrefs.GetInt("Sound") == 1) {
						ButtonClickSound.audio.Play();
					}
					StartCoroutine(SuperShuffle());
				}
				
				if (hit.collider.gameObject.name == "help_button") {
					if (PlayerPrefs.GetInt("Sound") == 1) {
						ButtonClickSound.audio.Play();
					}

					// Unlike PushHelpButton, this path leaves HelpCount unchanged. It only needs
					// the pair label to be non-zero.
					if (PairButtonValue.GetComponent<Text>().text != "0"){
						showFreePair();
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Swipes flip the level between its front and back faces. The animation played depends on the
	/// swipe direction and the current side, and currentSide is toggled at once, before the
	/// animation finishes.
	/// </summary>
	void GestureControlForDulaSideLevel () {
		if (GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide) {
			if(Scripts.GetComponent<TouchControl>().touchDetected() ==  "left") {
				if (LoadedLevel.currentSide == "front"){
					LevelContainer.animation.Play("rotateToBackLeft");
					if (PlayerPrefs.GetInt("Sound") == 1) {
						RotateSound.audio.Play();
					}
					LoadedLevel.currentSide = "back";
				}
				else {
					LevelContainer.animation.Play("rotateToFrontLeft");
					if (PlayerPrefs.GetInt("Sound") == 1) {
						RotateSound.audio.Play();
					}
					LoadedLevel.currentSide = "front";
				}
			}
			
			if(Scripts.GetComponent<TouchControl>().touchDetected() ==  "right") {
				if (LoadedLevel.currentSide == "front"){
					LevelContainer.animation.Play("rotateToBackRight");
					if (PlayerPrefs.GetInt("Sound") == 1) {
						RotateSound.audio.Play();
					}
					LoadedLevel.currentSide = "back";
				}
				else {
					LevelContainer.animation.Play("rotateToFrontRight");
					if (PlayerPrefs.GetInt("Sound") == 1) {
						RotateSound.audio.Play();
					}
					LoadedLevel.currentSide = "front";
				}
			}
		}
	}
    #endregion

    /// <summary>
    /// Shows the no-pair message once when no pairs remain, the game is still running and more than
    /// 2 blocks are left. The 2-block case is handled as a loss in CheckGameExceptions.
    /// </summary>
    void CheckFreePairMessageShow () {
        if (FreePairInGame == 0 & NoPairMessageShowed == false & gameIsOver == false & GameLoose == false & BlocksInGame > 2) {
            FreePairEndedMessage.SetActive(true);
            NoPairMessageShowed = true;
        }
    }

	/// <summary>
	/// Only the first selection slot carries a frame, so only that one is undrawn.
	/// </summary>
	void ClearSelection () {
		countOfSelection = 0;
		undrawSelection(selectedBlocksNumbers[0]);
	}
	
	bool UndoPossible(){
		bool possible = false;
		if (UndoPool.Count > 1 & UndoButtonValue.GetComponent<Text>().text != "0") {
			possible = true;
		}
		return possible;
	}

	/// <summary>
	/// Runs only until the game ends, and the first result wins. Win: the block label reads "0".
	/// Loss: the pair label reads "0" and either availableBlocksCount is at most 1 or the shuffle
	/// label reads "0", with blocks left and no shuffle in progress.
	/// </summary>
	public void isGameOver () {
        if (gameIsOver == false){
            if (BlockButtonValue.GetComponent<Text>().text == "0") {
                GameWin = true;
                gameIsOver = true;
            }
            
            if (PairButtonValue.GetComponent<Text>().text == "0" && LoadedLevel.availableBlocksCount <= 1 && BlockButtonValue.GetComponent<Text>().text != "0" && shuffling == false) {
                GameLoose = true;
                gameIsOver = true;
            }

                if (PairButtonValue.GetComponent<Text>().text == "0" && ShuffleButtonValue.GetComponent<Text>().text == "0" && BlockButtonValue.GetComponent<Text>().text != "0" && shuffling == false) {
            
                GameLoose = true;
				gameIsOver = true;
			}
            CheckGameExceptions();
		}
	}

	/// <summary>
	/// Walks LoadedLevel.FreeBlocks. Whenever entry i is free, it pairs entry i with entry i+1 and
	/// skips i+1, so free blocks are taken two at a time. Then it starts the highlight for one pair
	/// chosen at random. Callers only reach this when the pair label is not "0".
	/// </summary>
	void showFreePair () {
        int blockCount = LoadedLevel.FreeBlocks.Count;
        List<FreePair> FreePairHelper = new List<FreePair>();

        for (int i = 0; i < blockCount; i++)
        {
            Debug.Log("Смотрим блок номер " + i.ToString());
            if (LoadedLevel.FreeBlocks[i].free)
            {
                FreePair Pair;
                Pair.Block1 = LoadedLevel.FreeBlocks[i];
                Pair.Block2 = LoadedLevel.FreeBlocks[i+1];
                
                FreePairHelper.Add(Pair);
                i++;
            }
        }

        // Random.Range with int bounds excludes the upper bound, so the result is a valid index
        // from 0 to Count−1.
        int count = UnityEngine.Random.Range(0, FreePairHelper.Count);

        StartCoroutine(showFreePairCoroutine(FreePairHelper[count]));
		
	}

    /// <summary>
    /// Highlights a hint pair by adding showPair to each block while the help button and block
    /// selection are locked. The 1-second waits give each rotation animation time to finish before
    /// a block on the newly facing side is marked.
    /// </summary>
    IEnumerator showFreePairCoroutine(FreePair FreePair) {

        HelpButton.GetComponent<Button>().interactable = false;
        PyramidLockedForSelection = true;

        // checkRemoveFromFront decides which face each block is removable from. The answer is
        // stored in position for the branching below.
        if(LoadedLevel.checkRemoveFromFront(FreePair.Block1.x, FreePair.Block1.y, FreePair.Block1.z)){
            FreePair.Block1.position = "front";
        }
        else {
            FreePair.Block1.position = "back";
        }

        if(LoadedLevel.checkRemoveFromFront(FreePair.Block2.x, FreePair.Block2.y, FreePair.Block2.z)){
            FreePair.Block2.position = "front";
        }
        else {
            FreePair.Block2.position = "back";
        }


        // Both blocks are on one face: rotate to that face if needed, then mark both.
        if (FreePair.Block1.position == "front" && FreePair.Block2.position == "front"){
            if (LoadedLevel.currentSide == "back") {
                LevelContainer.animation.Play("rotateToFrontRight");
                LoadedLevel.currentSide = "front";
                yield return new WaitForSeconds(1);
                FreePair.Block1.block.AddComponent("showPair");
                FreePair.Block2.block.AddComponent("showPair");
            }
            else {
                FreePair.Block1.block.AddComponent("showPair");
                FreePair.Block2.block.AddComponent("showPair");
            }
        }

        if (FreePair.Block1.position == "back" && FreePair.Block2.position == "back"){
            if (LoadedLevel.currentSide == "front") {
                LevelContainer.animation.Play("rotateToBackRight");
                LoadedLevel.currentSide = "back";
                yield return new WaitForSeconds(1);
                FreePair.Block1.block.AddComponent("showPair");
                FreePair.Block2.block.AddComponent("showPair");
            }
            else {
                FreePair.Block1.block.AddComponent("showPair");
                FreePair.Block2.block.AddComponent("showPair");
            }
        }

        // The blocks are on different faces. The one on the face shown now is marked first, the
        // level rotates, and then the other is marked.
        if ((FreePair.Block1.position == "front" && FreePair.Block2.position == "back")|(FreePair.Block1.position == "back" && FreePair.Block2.position == "front")){
            if (LoadedLevel.currentSide == FreePair.Block1.position) {
                FreePair.Block1.block.AddComponent("showPair");
                yield return new WaitForSeconds(1);
                if (LoadedLevel.currentSide == "front") {
                    LevelContainer.animation.Play("rotateToBackRight");
                    LoadedLevel.currentSide = "back";
                }
                else {
                    LevelContainer.animation.Play("rotateToFrontRight");
                    LoadedLevel.currentSide = "front";
                }
                yield return new WaitForSeconds(1);
                FreePair.Block2.block.AddComponent("showPair");
            } 
            else {
                FreePair.Block2.block.AddComponent("showPair");
                yield return new WaitForSeconds(1);
                if (LoadedLevel.currentSide == "front") {
                    LevelContainer.animation.Play("rotateToBackRight");
                    LoadedLevel.currentSide = "back";
                }
                else {
                    LevelContainer.animation.Play("rotateToFrontRight");
                    LoadedLevel.currentSide = "front";
                }
                yield return new WaitForSeconds(1);
                FreePair.Block1.block.AddComponent("showPair");
            }
        }

        // A short pause before unlocking, so a tap right after the last highlight is not taken as
        // a selection.
        yield return new WaitForSeconds(0.7f);
        PyramidLockedForSelection = false;
        HelpButton.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Only waits half a second and then ends.
    /// </summary>
    IEnumerator showFreePairOnOtherSide() {
        yield return new WaitForSeconds(0.5f);
    }

	void showWinMessage () {
		if (StaticSettingsForMap.MapGame == false){
            YouWinMessage.SetActive(true);
        }

        if (StaticSettingsForMap.MapGame == true){
            YouWinOnMapMessage.SetActive(true);
        }
	}
	
	void showLooseMessage () {
        YouLooseMessage.SetActive(true);
	}

	/// <summary>
	/// Finds the exit dialog by its lowercase scene name and destroys it, then removes the
	/// input-blocking overlay.
	/// </summary>
	public void closeLevelExitMessage () {
		Destroy(GameObject.Find("levelExitMessage"));
		transparentLock.SetActive(false);
		levelExitMessageShowed = false;
	}

    /// <summary>
    /// Block names hold their data in underscore-separated fields. Field 5 is X, 1 is Y, 3 is Z, 6
    /// is the block ID and 7 is the index into blocksOnLevel. For example, the name
    /// a_2_b_3_c_4_7_12 gives X=4, Y=2, Z=3, ID=7 and index 12. UndoDeletePair restores these
    /// names, so restored blocks parse the same way.
    /// </summary>
    void tapBlock( GameObject tapedBlock )
	{
		
		string[] split_label = tapedBlock.name.Split("_"[0]);
		int coordX = System.Int32.Parse(split_label[5]);
		int coordY = System.Int32.Parse(split_label[1]);
		int coordZ = System.Int32.Parse(split_label[3]);
		int blockID = System.Int32.Parse(split_label[6]);
		int coordNum = System.Int32.Parse(split_label[7]);
		
		// Taps on blocks that checkRemovePossibility rejects are ignored entirely.
		if (LoadedLevel.checkRemovePossibility(coordX, coordY, coordZ)) {
				if(countOfSelection == 0){
                if (PlayerPrefs.GetInt("Sound") == 1) {
                    BlockSelectSound.audio.Play();
                }
					selectedBlocksNumbers[0] = coordNum;
					selectedBlocksIDs[0] = blockID;
					selectedBlocksCoords[0] = new int[]{coordX,coordY,coordZ};
					countOfSelection = 1;
					drawSelection(coordNum);
				}
				else if (countOfSelection == 1){
					// A block with a different ID moves the single selection to it. Because
					// selectedBlocksNumbers[0] becomes this block, the match test below cannot
					// fire on the same tap.
					if(blockID != selectedBlocksIDs[0]){
                        if (PlayerPrefs.GetInt("Sound") == 1) {
                            BlockSelectSound.audio.Play();
                        }
						undrawSelection(selectedBlocksNumbers[0]);
						selectedBlocksNumbers[0] = coordNum;
						selectedBlocksIDs[0] = blockID;
						drawSelection(coordNum);
						selectedBlocksCoords[0] = new int[]{coordX,coordY,coordZ};
					}
					// Same ID on a different block completes the pair. Tapping the selected block
					// again matches neither branch, so nothing happens.
					if (blockID == selectedBlocksIDs[0] & coordNum != selectedBlocksNumbers[0]){
                        if (PlayerPrefs.GetInt("Sound") == 1) {
                            BlockSelectSound.audio.Play();
                        }
						countOfSelection = 2;
						selectedBlocksNumbers[1] = coordNum;
						selectedBlocksIDs[1] = blockID;
						selectedBlocksCoords[1] = new int[]{coordX,coordY,coordZ};
					}
				}

				// The pair is removed in the same tap that completed it. The undo record is saved
				// before the grid and block list are changed.
				if (countOfSelection == 2){
                    if (PlayerPrefs.GetInt("Sound") == 1) {
                        RemoveSound.audio.Play();
                    }

                    calcFreePair = true;

                    GameObject Block0 = LoadedLevel.blocksOnLevel[selectedBlocksNumbers[0]];
                    GameObject Block1 = LoadedLevel.blocksOnLevel[selectedBlocksNumbers[1]];


                    // Stores everything needed to rebuild both blocks: name, local transform, list
                    // index, ID and grid coordinates.
                    UndoPair StashPair = new UndoPair();

                    StashPair.Block1Name = Block0.name;
                    StashPair.Block2Name = Block1.name;
                    StashPair.Block1LocalPosition = Block0.transform.localPosition;
                    StashPair.Block2LocalPosition = Block1.transform.localPosition;
                    StashPair.Block1LocalScale = Block0.transform.localScale;
                    StashPair.Block2LocalScale = Block1.transform.localScale;
                    StashPair.Block1Number = selectedBlocksNumbers[0];
                    StashPair.Block2Number = selectedBlocksNumbers[1];
                    StashPair.Block1Id = selectedBlocksIDs[0];
                    StashPair.Block2Id = selectedBlocksIDs[1];
                    StashPair.Block1InGameMatrix = new Vector3 (selectedBlocksCoords[0][0], selectedBlocksCoords[0][1], selectedBlocksCoords[0][2] );
                    StashPair.Block2InGameMatrix = new Vector3 (selectedBlocksCoords[1][0], selectedBlocksCoords[1][1], selectedBlocksCoords[1][2] );

                    UndoPool.Add(StashPair);

                    // The list entries are nulled and the grid cells cleared right away. The
                    // GameObjects live on for 0.5 s to play their effects.
                    LoadedLevel.blocksOnLevel[selectedBlocksNumbers[0]] = null;
                    LoadedLevel.blocksOnLevel[selectedBlocksNumbers[1]] = null;

                    LoadedLevel.removeBlock(selectedBlocksCoords[0][0],selectedBlocksCoords[0][1],selectedBlocksCoords[0][2]);
                    LoadedLevel.removeBlock(selectedBlocksCoords[1][0],selectedBlocksCoords[1][1],selectedBlocksCoords[1][2]);  
                    
                   

                    //Kill blocks on scene
                    Destroy(Block0, 0.5f); 
                    Destroy(Block1, 0.5f);
                    // Colliders are turned off so the dying blocks cannot be raycast during the
                    // 0.5 s delay.
                    Block0.transform.collider.enabled = false;
                    Block1.transform.collider.enabled = false;
                    Block0.AddComponent("killBlock");
			        Block1.AddComponent("killBlock");

                    // One effect is spawned at each removed block's position and destroyed after 1
                    // s.
                    GameObject boom0 =  Instantiate(Boom) as GameObject;
                    GameObject boom1 =  Instantiate(Boom) as GameObject;

                    boom0.transform.position = Block0.transform.position;
                    boom1.transform.position = Block1.transform.position;

                    Destroy(boom0, 1);
                    Destroy(boom1, 1);


                    countOfSelection = 0;
				}	
		}
	}
    
    IEnumerator calcFreePairDelay () {
		yield return new WaitForSeconds(0.5f);
		calcFreePair = true;
	}    
    
	/// <summary>
	/// Spawns a frame at the block, scales it by localSize and parents it to the block. It is named
	/// "select" so undrawSelection can find it. Destroying the block destroys the frame too.
	/// </summary>
	void drawSelection(int blockNumber){
		Transform selectedTransform = LoadedLevel.blocksOnLevel[blockNumber].transform;
		GameObject SelectFrame =  Instantiate(SelectFrameForBlock, selectedTransform.position, selectedTransform.rotation) as GameObject; 
		SelectFrame.transform.localScale = new Vector3 ( SelectFrame.transform.localScale.x * localSize, SelectFrame.transform.localScale.y * localSize, SelectFrame.transform.localScale.z * localSize ); 
		SelectFrame.transform.parent = selectedTransform.transform;
		SelectFrame.name = "select";
	
	}

	/// <summary>
	/// Removes the "select" child if one exists. A block without a frame is left as it is.
	/// </summary>
	void undrawSelection (int blockNumber){
		Transform selectedTransform = LoadedLevel.blocksOnLevel[blockNumber].transform;
		if (selectedTransform.transform.FindChild("select") != null) {
			Destroy(selectedTransform.transform.FindChild("select").gameObject);
		}
	}

    void Shuffle(){
        if (ShuffleCount > 0)
        {
            GameObject.Find("pyramid").transform.localScale = new Vector3(1, 1, 1);
            RebuildLevelWithoutNull();
            FreePairInGame = LoadedLevel.countFreePair();
            PairButtonValue.GetComponent<Text>().text = FreePairInGame.ToString();
            PairButtonValueInMessage.GetComponent<Text>().text = FreePairInGame.ToString();
            shuffling = true;
            ShuffleCount--;
            ShuffleButtonValue.GetComponent<Text>().text = ShuffleCount.ToString();
            shuffling = false;
        }
    }

    /// <summary>
    /// Rebuilds the layout into a fresh arrangement that has at least one free pair, spending one
    /// shuffle. The undo stack is cleared because its saved positions describe the old layout. The
    /// 0.1 s wait lets the shuffle icon and the overlay appear before the rebuild runs.
    /// </summary>
    IEnumerator SuperShuffle(){
        if (ShuffleCount > 0)
        {
            UndoPool.Clear();
            shuffleIcon.SetActive(true);
			transparentLock.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            GameObject.Find("pyramid").transform.localScale = new Vector3(1, 1, 1);
            RebuildLevelWithoutNull();
            FreePairInGame = LoadedLevel.countFreePair();
            PairButtonValue.GetComponent<Text>().text = FreePairInGame.ToString();
            PairButtonValueInMessage.GetComponent<Text>().text = FreePairInGame.ToString();
            shuffling = true;
            ShuffleCount--;
            ShuffleButtonValue.GetComponent<Text>().text = ShuffleCount.ToString();
            shuffling = false;
			transparentLock.SetActive(false);
            shuffleIcon.SetActive(false);
            // Lets the no-pair message show again after the new layout.
            NoPairMessageShowed = false;
        }
    }

    /// <summary>
    /// Resets the pyramid scale and the selection, clears the scene blocks, builds the level again,
    /// and returns the free pair count of the new layout.
    /// </summary>
    int ServiceShuffle(){
        GameObject.Find("pyramid").transform.localScale = new Vector3(1, 1, 1);
        countOfSelection = 0;
        selectedBlocksNumbers[0] = 0;
        selectedBlocksNumbers[1] = 0;
        selectedBlocksIDs[0] = 0;
        selectedBlocksIDs[1] = 0;
        LoadedLevel.clearBlocksOnScene();
        LoadedLevel.buildLevel();
        return(LoadedLevel.countFreePair());
    }

    /// <summary>
    /// Rebuilds over and over until a layout with at least one free pair comes up.
    /// </summary>
    void RebuildLevelWithoutNull(){
		while (ServiceShuffle() == 0)
		{
			Debug.Log( "РЕБИЛД" );
		}
	}

	void rotateDirectLight () {
		float lightRotateSpeed = 0.2f;
		float lightY = DirectLight.transform.eulerAngles.y;
		DirectLight.transform.eulerAngles = new Vector3(42, lightY + lightRotateSpeed, 5);
	}

	/// <summary>
	/// Shuffles only while the pyramid is still and no hint is running. With no shuffles left it
	/// shows a message instead. The button animation and click sound play in every case.
	/// </summary>
	public void PushShuffleButton () {
        ShuffleButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1) {
            ButtonClickSound.audio.Play();
        }
        
        if (ShuffleCount > 0) {
            if (PyramidRotation == false && PyramidLockedForSelection == false) {
				StartCoroutine(SuperShuffle());
			}
        }
        else {
            NoMoreShufflesMessage.SetActive(true);
        }
	}

    /// <summary>
    /// Spends one help only when the pair label is not "0". With no pairs and more than 2 blocks it
    /// shows the no-pair message, and with no help left it shows the out-of-help message.
    /// </summary>
    public void PushHelpButton () {
        HelpButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1) {
            ButtonClickSound.audio.Play();
        }
        if (HelpCount > 0) {

            if (PairButtonValue.GetComponent<Text>().text != "0"){
                HelpCount--;
                HelpButtonValue.GetComponent<Text>().text = HelpCount.ToString();
                showFreePair();
            }
            else if (BlocksInGame > 2) {
                FreePairEndedMessage.SetActive(true);
            }
        }
        else {
            NotEnoughHelpMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the most recent removed pair and spends one undo. Separate messages cover an empty
    /// undo stack and an exhausted undo stock.
    /// </summary>
    public void PushUndoButton () {
        UndoButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1) {
            ButtonClickSound.audio.Play();
        }
        if (UndoCount > 0) {
            if (UndoPool.Count > 0) {
                UndoDeletePair();
                UndoCount--;
                // Runs after the restore. That way, if the first selection slot still points at a
                // block just removed, the restored object is back in blocksOnLevel when the frame
                // lookup happens.
                ClearSelection();
                UndoButtonValue.GetComponent<Text>().text = UndoCount.ToString();
                NoPairMessageShowed = false;
            }
            else {
                NoUndoStepsMessage.SetActive(true);
            }
        }
        else {
            NoMoreUndoMessage.SetActive(true);
        }
	}

    public void PushPairButton () {
        PairButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1) {
            ButtonClickSound.audio.Play();
        }
        HowPairMessage.SetActive(true);
	}

    public void PushBlocksButton () {
        BlocksButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1) {
            ButtonClickSound.audio.Play();
        }
        HowBlocksMessage.SetActive(true);
    }

	public void PushMenuButton () {
		MenuButton.animation.Play("PushButton");
        if (PlayerPrefs.GetInt("Sound") == 1) {
            ButtonClickSound.audio.Play();
        }
        levelExitMessageShowed = true;
		LevelExitMessage.SetActive(true);
	}

    #region Undo&Back
    /// <summary>
    /// Reverses one removal from tapBlock. It instantiates each block from its ID prefab under
    /// Pyramid, puts back the saved name and transform, pops the stack entry, writes the cells back
    /// into the grid and the objects into their old blocksOnLevel slots, and then asks for a
    /// recount.
    /// </summary>
    void UndoDeletePair ()
    {
        UndoPair LastPair = UndoPool.Last();
        // Prefabs are loaded by block ID from the blocks resources folder.
        GameObject blockPrefab1 = Resources.Load<GameObject>("blocks/" + LastPair.Block1Id);
        GameObject blockPrefab2 = Resources.Load<GameObject>("blocks/" + LastPair.Block2Id);
        GameObject addedBlock1 = Instantiate(blockPrefab1) as GameObject; 
        GameObject addedBlock2 = Instantiate(blockPrefab2) as GameObject; 
        addedBlock1.transform.parent = Pyramid.transform;
        addedBlock2.transform.parent = Pyramid.transform;
        // Restoring the name keeps the coordinate, ID and index fields that tapBlock parses.
        addedBlock1.name = LastPair.Block1Name;
        addedBlock2.name = LastPair.Block2Name;
        addedBlock1.transform.localPosition = LastPair.Block1LocalPosition;
        addedBlock2.transform.localPosition = LastPair.Block2LocalPosition;
        addedBlock1.transform.localScale = LastPair.Block1LocalScale;
        addedBlock2.transform.localScale = LastPair.Block2LocalScale;
        // The rotation is copied from LevelContainer so the restored blocks match the face the
        // level is turned to now.
        addedBlock1.transform.rotation = LevelContainer.transform.rotation;
        addedBlock2.transform.rotation = LevelContainer.transform.rotation; 
        // Drops the entry just restored, after its data has been copied out.
        UndoPool.RemoveAt(UndoPool.IndexOf(UndoPool.Last()));        
        
        LoadedLevel.addBlock((int)LastPair.Block1InGameMatrix.x,(int)LastPair.Block1InGameMatrix.y,(int)LastPair.Block1InGameMatrix.z);
        LoadedLevel.addBlock((int)LastPair.Block2InGameMatrix.x,(int)LastPair.Block2InGameMatrix.y,(int)LastPair.Block2InGameMatrix.z);

        LoadedLevel.blocksOnLevel[LastPair.Block1Number] = addedBlock1;
        LoadedLevel.blocksOnLevel[LastPair.Block2Number] = addedBlock2;
        
        //Перерасчитать свободные
        calcFreePair = true;
    }
    #endregion

}
