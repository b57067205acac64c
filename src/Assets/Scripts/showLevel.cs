/*
 * Loads a layered tile layout from a text resource and builds it in the scene as block objects
 * under one container. The constructor creates the container, readLevelFromAssets parses the file
 * into per-layer matrices, sizes and the block count, and buildLevel then uses those fields to
 * place, scale and rotate the blocks, so the calls must come in that order. Symbols are dealt in
 * pairs and shuffled before placement. The level's size factor and the game type come from
 * GameSettings.CurrentState.
 */
using UnityEngine;
using System.Collections.Generic;

public class showLevel {
	public GameObject LevelContainer;
	public GameObject TargetContainer;
	/// <summary>
	/// Block dimensions and the gaps between neighbouring blocks, in world units; Y is height per
	/// layer, Z runs along matrix rows and X along matrix columns.
	/// </summary>
	public float ySize = 0.306f;
	public float zSize = 0.937f;
	public float xSize = 0.669f;
	public float ySpace = 0.001f;
	public float zSpace = 0.001f;
	public float xSpace = 0.001f;
	//Can use in CreateNewGame class
	public float LevelSizeY;
	/// <summary>
	/// These, with LevelSizeY, hold half the total extent on each axis, so positions can be centred
	/// on the container's origin.
	/// </summary>
	public float LevelSizeZ;
	public float LevelSizeX;
	public int blocksCount; //count of "1" symbols on matrix (block count in level)
	public string LevelName;
	public int LayerCount = 0;
	/// <summary>
	/// Per-layer values read from the file: the row count (LayerZ), the column count (LayerX) and a
	/// shift code that calcShift turns into an offset.
	/// </summary>
	public int[] LayerShift;
	public int[] LayerZ;
	public int[] LayerX;
	public int MaxLayerZ = 0;
	public int MaxLayerX = 0;
	/// <summary>
	/// Indexed as [layer][row, column]; a cell equal to 1 gets a block.
	/// </summary>
	public int[][,] LevelMatrix;
	/// <summary>
	/// Filled in placement order; each block's name ends with its index here.
	/// </summary>
	public GameObject[] blocksOnLevel;
	public string currentSide = "front";
	float localSize;
	
	public Dictionary<int, int> freePair = new Dictionary<int, int>();
	
	
	/// CODE START HERE ///

	//Constructor
	public showLevel(GameObject container){
		// Create Level container
		LevelContainer = new GameObject("LevelContainer");
		//set target Container for show level (level container will be childrens for this)
		TargetContainer = container;
	}

	// Show status about this level
	public void levelPositionDebug(){
		Debug.Log("Level Size Y: "+LevelSizeY);
		Debug.Log("Level Size Z: "+LevelSizeZ);
		Debug.Log("Level Size X: "+LevelSizeX);
		Debug.Log("Block Y Size: "+ySize);
		Debug.Log("Block Z Size: "+zSize);
		Debug.Log("Block X Size: "+xSize);
		Debug.Log("Block Y Space: "+ySpace);
		Debug.Log("Block Z Space: "+zSpace);
		Debug.Log("Block X Space: "+xSpace);
		Debug.Log("Max Layer Z: "+MaxLayerZ);
		Debug.Log("Max Layer X: "+MaxLayerX);
	}
	//PARSE LEVEL FILE (TXT)
	public void readLevelFromAssets(string filename) {
		// Expected line layout: name, layer count, then for each layer its row count, column count
		// and shift code, followed by one line of digits per row.
		TextAsset textAsset  = Resources.Load("Levels/"+filename) as TextAsset;
		char[] delimiterChars = {'\n'};
		string[] tempString = textAsset.text.Split(delimiterChars);
		LevelName = tempString[0];
		LayerCount = int.Parse(tempString[1]);
		//slay level Y center
		LevelSizeY = (((ySize+ySpace)*LayerCount)-ySpace)/2;
		LayerZ = new int[LayerCount];
		LayerX = new int[LayerCount];
		LayerShift = new int[LayerCount];
		int tempCounter = 2;
		LevelMatrix = new int[LayerCount][,];
		for (int i=0; i<LayerCount; i++) {
			
			LayerZ[i] = int.Parse(tempString[tempCounter]);
			if(MaxLayerZ < LayerZ[i]){
				MaxLayerZ = LayerZ[i];
			}
			tempCounter++;
			LayerX[i] = int.Parse(tempString[tempCounter]);
			if(MaxLayerX < LayerX[i]){
				MaxLayerX = LayerX[i];
			}
			tempCounter++;
			LayerShift[i] = int.Parse(tempString[tempCounter]);
			tempCounter++;
			LevelMatrix[i] = new int[LayerZ[i],LayerX[i]];
			for (int j=0;j<LayerZ[i];j++){
				for(int k=0;k<LayerX[i];k++){
					// Each character of a row line is one cell digit, so the line needs at least
					// LayerX characters.
					LevelMatrix[i][j,k] = int.Parse(tempString[tempCounter].Substring(k,1));
					if(LevelMatrix[i][j,k] == 1){
						blocksCount++;
					}
				}
				tempCounter++;
			}
		}
		//create block array
		blocksOnLevel = new GameObject[blocksCount];
		//set slay Z and X center
		LevelSizeZ = (((zSize+zSpace)*MaxLayerZ)-zSpace)/2;
		LevelSizeX = (((xSize+xSpace)*MaxLayerX)-xSpace)/2;
	}
	//Build level (clone from prefab sample and set parent (show)
	public void buildLevel(int LevelNumber, string LevelType){
		// The container stays inactive while blocks are created, positioned, scaled and rotated,
		// and is activated at the end.
		LevelContainer.SetActive(false);
		// Example: with 4 columns LevelSizeX is (0.670*4-0.001)/2 = 1.3395, so block centres fall
		// at -1.005, -0.335, 0.335 and 1.005.
		float bX0point = -LevelSizeX+(xSize/2);
		float bY0point = -LevelSizeY+(ySize/2);
		// Z starts at the positive edge and is decreased for each row, so row 0 of the matrix lies
		// at the far side.
		float bZ0point = (LevelSizeZ)-(zSize/2);
		float shiftX=0;
		float shiftZ=0;
		float shiftY=0;
		float bX=0;
		float bY=0;
		float bZ=0;
		
		GameObject[] blockSymbol = new GameObject[40];
		
		int[] blocksPermutation=new int[blocksCount];
		
		// Each drawn symbol is written to two neighbouring slots, so every symbol appears in pairs
		// before the shuffle.
		for (int i = 0; i < blocksCount; i+=2){
			// The integer overload excludes the upper bound, giving 1 to 39, which matches the
			// prefabs loaded into blockSymbol[1..39].
			int BlockNumber = UnityEngine.Random.Range(1, 40);
			blocksPermutation[i] = BlockNumber;
			blocksPermutation[i+1] = BlockNumber;
		}
		
		RandomizeArray(blocksPermutation);
		
		blockSymbol[1] = (GameObject)Resources.Load("blocks/1", typeof(GameObject));
		blockSymbol[2] = (GameObject)Resources.Load("blocks/2", typeof(GameObject));
		blockSymbol[3] = (GameObject)Resources.Load("blocks/3", typeof(GameObject));
		blockSymbol[4] = (GameObject)Resources.Load("blocks/4", typeof(GameObject));
		blockSymbol[5] = (GameObject)Resources.Load("blocks/5", typeof(GameObject));
		blockSymbol[6] = (GameObject)Resources.Load("blocks/6", typeof(GameObject));
		blockSymbol[7] = (GameObject)Resources.Load("blocks/7", typeof(GameObject));
		blockSymbol[8] = (GameObject)Resources.Load("blocks/8", typeof(GameObject));
		blockSymbol[9] = (GameObject)Resources.Load("blocks/9", typeof(GameObject));
		blockSymbol[10] = (GameObject)Resources.Load("blocks/10", typeof(GameObject));
		blockSymbol[11] = (GameObject)Resources.Load("blocks/11", typeof(GameObject));
		blockSymbol[12] = (GameObject)Resources.Load("blocks/12", typeof(GameObject));
		blockSymbol[13] = (GameObject)Resources.Load("blocks/13", typeof(GameObject));
		blockSymbol[14] = (GameObject)Resources.Load("blocks/14", typeof(GameObject));
		blockSymbol[15] = (GameObject)Resources.Load("blocks/15", typeof(GameObject));
		blockSymbol[16] = (GameObject)Resources.Load("blocks/16", typeof(GameObject));
		blockSymbol[17] = (GameObject)Resources.Load("blocks/17", typeof(GameObject));
		blockSymbol[18] = (GameObject)Resources.Load("blocks/18", typeof(GameObject));
		blockSymbol[19] = (GameObject)Resources.Load("blocks/19", typeof(GameObject));
		blockSymbol[20] = (GameObject)Resources.Load("blocks/20", typeof(GameObject));
		blockSymbol[21] = (GameObject)Resources.Load("blocks/21", typeof(GameObject));
		blockSymbol[22] = (GameObject)Resources.Load("blocks/22", typeof(GameObject));
		blockSymbol[23] = (GameObject)Resources.Load("blocks/23", typeof(GameObject));
		blockSymbol[24] = (GameObject)Resources.Load("blocks/24", typeof(GameObject));
		blockSymbol[25] = (GameObject)Resources.Load("blocks/25", typeof(GameObject));
		blockSymbol[26] = (GameObject)Resources.Load("blocks/26", typeof(GameObject));
		blockSymbol[27] = (GameObject)Resources.Load("blocks/27", typeof(GameObject));
		blockSymbol[28] = (GameObject)Resources.Load("blocks/28", typeof(GameObject));
		blockSymbol[29] = (GameObject)Resources.Load("blocks/29", typeof(GameObject));
		blockSymbol[30] = (GameObject)Resources.Load("blocks/30", typeof(GameObject));
		blockSymbol[31] = (GameObject)Resources.Load("blocks/31", typeof(GameObject));
		blockSymbol[32] = (GameObject)Resources.Load("blocks/32", typeof(GameObject));
		blockSymbol[33] = (GameObject)Resources.Load("blocks/33", typeof(GameObject));
		blockSymbol[34] = (GameObject)Resources.Load("blocks/34", typeof(GameObject));
		blockSymbol[35] = (GameObject)Resources.Load("blocks/35", typeof(GameObject));
		blockSymbol[36] = (GameObject)Resources.Load("blocks/36", typeof(GameObject));
		blockSymbol[37] = (GameObject)Resources.Load("blocks/37", typeof(GameObject));
		blockSymbol[38] = (GameObject)Resources.Load("blocks/38", typeof(GameObject));
		blockSymbol[39] = (GameObject)Resources.Load("blocks/39", typeof(GameObject));

		// Advances only when a block is placed, so it indexes both blocksPermutation and
		// blocksOnLevel.
		int blockCounter = 0;
		//start
		bY=bY0point + shiftZ;
		for (int i=0; i<LayerCount; i++) {
			//calc shift
			shiftX += calcShift(LayerShift[i])[0];
			shiftY += calcShift(LayerShift[i])[1];
			bZ = bZ0point+shiftY;
			for(int j=0; j<LayerZ[i];j++){
				bX = bX0point + shiftX;
				for(int k=0; k<LayerX[i];k++){
					if(LevelMatrix[i][j,k] == 1){
						blocksOnLevel[blockCounter] = Object.Instantiate(blockSymbol[blocksPermutation[blockCounter]],
						                                          new Vector3(bX,bY,bZ), 
						                                          Quaternion.identity) as GameObject;
						
						blocksOnLevel[blockCounter].transform.parent = LevelContainer.transform;
						
						// Encodes layer, row, column, symbol number and placement index.
						blocksOnLevel[blockCounter].name = "y_"+i+"_"+"z_"+j+"_"+"x_"+k+"_"+blocksPermutation[blockCounter]+"_"+blockCounter;
						
						blockCounter++;
					}
					// Advances even for empty cells, so each block keeps the position of its grid
					// column.
					bX+=xSpace+xSize;
				}
				bZ-=zSpace+zSize;
			}
			bY+=ySpace+ySize;
			shiftX = 0;
			shiftY = 0;
		}
		
		// The container has no parent yet, so this sets its world position; the following parent
		// assignment keeps that world position.
		LevelContainer.transform.localPosition = TargetContainer.transform.position;
		LevelContainer.transform.parent = TargetContainer.transform;
		
		//SCALE
		if(LevelType == "dual"){
			// The level number indexes the list matching LevelType; any other LevelType leaves
			// localSize at its previous value.
			localSize = GameSettings.CurrentState.levels.DualLevels[LevelNumber].size;
		}
		if(LevelType == "single"){
			localSize = GameSettings.CurrentState.levels.SingleLevels[LevelNumber].size;
		}
		
		// Example: a size of 1 gives a uniform scale of 0.7.
		LevelContainer.transform.localScale = new Vector3(0.7f*localSize,0.7f*localSize,0.7f*localSize);
		//Повернуть в отрисовке согласно выбранной игровой фишке
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.OneSide){
			LevelContainer.transform.eulerAngles = new Vector3(-70,20,0);
		}
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			LevelContainer.transform.eulerAngles = new Vector3(-90,0,0);
		}
		LevelContainer.SetActive(true);
	}
	//Calculate next step shift
	public float[] calcShift(int ShiftType){
		// Returned for codes other than 1 to 4, meaning no shift.
		float[] shiftArray=new float[2];
		switch(ShiftType){
		// Code 1 moves half a block plus half a gap: 0.335 in X and -0.469 in Z; codes 2 and 3
		// apply only one of these.
		case 1: return new float[] {xSize/2+xSpace/2,((zSize/2)+(zSpace/2))*(-1)};
		case 2: return new float[] {0,((zSize/2)+(zSpace/2))*(-1)};
		case 3: return new float[] {xSize/2+xSpace/2,0};
		case 4: return new float[] {0,0};
		default: return shiftArray;
		}
	}
	// -----//СЛУЧАЙНЫЙ ПОРЯДОК МАССИВА//----- //------//Permutations :)//------//
	private static void RandomizeArray(int[] arr) 
	{
		// Fisher–Yates shuffle: each slot from the end swaps with a random index in [0, i], so
		// each ordering is equally likely.
		for (int i = arr.Length - 1; i > 0; i--) 
		{
			// Для каждого элемента массива, начиная с последнего
			// выбираем случайный индекс [0, i] ...
			int r = UnityEngine.Random.Range(0, i + 1);
			int tmp = arr[i];
			// ... и меняем их местами
			arr[i] = arr[r];
			arr[r] = tmp;
		}
	}
}
