/*
 * Loads a level text resource chosen by game mode and parses it into per-layer grids of 0/1 cells.
 * It then builds a stack of block objects under the scene object "pyramid", giving the blocks
 * randomly paired type ids. readLevelFromAssets must run before buildLevel, because it fills
 * LayerCount, LayerZ, LayerX, LayerShift, LevelMatrix, blocksCount and the half-sizes that
 * buildLevel uses. The removal checks read LevelMatrix and LayerShift: a block counts as free when
 * one of its flanks is open and the overlapping cells of the neighbouring layer are empty.
 * countFreePair reads coordinates back out of the names that buildLevel gives the blocks, colours
 * each block as free or blocked, and counts same-id pairs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine; 

/// <summary>
/// Holds one level's grid, its geometry and its spawned blocks; the sizes below are world units
/// before localSize scaling.
/// </summary>
public class currentLevel
{
	//размеры блока
	public float ySize = 0.306f, zSize = 0.937f, xSize = 0.669f;
	//дистанция между блоками
	public float ySpace = 0.001f, zSpace = 0.001f, xSpace = 0.001f;
	//объект уровня в сцене
	public GameObject LevelContainer;
	//размер уровня по Y,Z,X
	public float LevelSizeY,LevelSizeZ,LevelSizeX;
	//количество блоков на уровне
	public int blocksCount;
	/// <summary>
	/// Set by countFreePair to the number of currently removable blocks, whether paired or not.
	/// </summary>
	public int availableBlocksCount;
	//ткущее название уровня
	public string LevelName;
	//количество слоев на уровне
	public int LayerCount;
	//массив типов шифтинга 
	public int[] LayerShift;
	//массив глубины слоя по Z
	public int[] LayerZ;
	//массив длины слоя по X
	public int[] LayerX;
	//максимальное значение по Z и Х 
	public int MaxLayerZ, MaxLayerX;
	//трехмерная матрица координат блоков
	public int[][,] LevelMatrix;
	/// <summary>
	/// Assigned only when the game mode is DualSide or SingleSide.
	/// </summary>
	private TextAsset levelFile; //файл карты с диска
	public GameObject[] blocksOnLevel;
	/// <summary>
	/// Exactly "front" selects checkRemoveFromFront, and any other value selects the back check;
	/// "back" also rotates the container 180 degrees about Z in buildLevel.
	/// </summary>
	public string currentSide="front";
	//пары блоков которые можно удалить
	public List<FreeBlock> FreeBlocks;
	public System.Collections.Generic.Dictionary<int,int>freePair=new System.Collections.Generic.Dictionary<int,int>();
	/// <summary>
	/// Uniform scale applied to the container after all blocks are placed, so placement math works
	/// in unscaled units.
	/// </summary>
	public float localSize = 1f;
	/// <summary>
	/// countFreePair assigns LightMaterial to removable blocks and DarkMaterial to blocked ones.
	/// </summary>
	public Material LightMaterial,DarkMaterial;

	
	//Вывести в лог основные размеры уровня без локальной масштабировки
	public void levelPositionDebug()
	{
		Debug.Log ("Level Size Y: " + LevelSizeY);
		Debug.Log ("Level Size Z: " + LevelSizeZ);
		Debug.Log ("Level Size X: " + LevelSizeX);
		
		Debug.Log ("Block Y Size: " + ySize);
		Debug.Log ("Block Z Size: " + zSize);
		Debug.Log ("Block X Size: " + xSize);
		
		Debug.Log ("Block Y Space: " + ySpace);
		Debug.Log ("Block Z Space: " + zSpace);
		Debug.Log ("Block X Space: " + xSpace);
		
		Debug.Log ("Max Layer Z: " + MaxLayerZ);
		Debug.Log ("Max Layer X: " + MaxLayerX);
	}
	
	//Считывание карты из текстового файла на диске
	public void readLevelFromAssets()
	{
		Debug.Log("MapGame " + StaticSettingsForMap.MapGame.ToString());
		
		// In both modes, map mode takes the file name from StaticSettingsForMap and regular play
		// takes it from GameSettings.
		if(GameSettings.CurrentState.GameTypeSwitcher==GameTypeSwitcherPositions.DualSide)
		{

			//файл карты для карты, выбранной в меню
			if(StaticSettingsForMap.MapGame==true)
			{levelFile = Resources.Load("Levels/" + StaticSettingsForMap.SelectedDualLevelFile) as TextAsset;}
			//файл карты для обычный карт
			else
			{levelFile = Resources.Load("Levels/" + GameSettings.CurrentState.SelectedDualLevelFile) as TextAsset;}
		
		}
		
		
		
		if(GameSettings.CurrentState.GameTypeSwitcher==GameTypeSwitcherPositions.SingleSide)
		{
			//файл карты для режима карты
			if(StaticSettingsForMap.MapGame==true)
			{levelFile = Resources.Load("Levels/" + StaticSettingsForMap.SelectedSingleLevelFile) as TextAsset;}
			//файл карты для обычных карт
			else
			{levelFile = Resources.Load("Levels/" + GameSettings.CurrentState.SelectedSingleLevelFile) as TextAsset;}
		}
		
		char[] delimiterChars = {'\n'};

		string[] MapDataArray=levelFile.text.Split(delimiterChars);
		//читаем имя уровня
		LevelName=MapDataArray[0];
		//читаем количество слоев на уровне
		LayerCount=int.Parse(MapDataArray[1]);
		
		//вычисляем размер уровня по Y
		LevelSizeY=((ySize+ySpace)*LayerCount-ySpace)/2;
		
		//инициализируем необходимые массивы значений
		LayerZ=new int[LayerCount];
		LayerX=new int[LayerCount];
		LayerShift=new int[LayerCount];
		
		//смещение в массиве данных от начала
		int shift=2;
		
		//создаем трехмерную матрицу
		LevelMatrix = new int[LayerCount][,];
		
		// shift walks the lines in order, so any miscount in a header makes every later line be
		// read as the wrong field.
		for (int i=0;i<LayerCount;i++)
		{
			     
			// MaxLayerZ, MaxLayerX and blocksCount are accumulated onto their current field values
			// and not reset here.
			LayerZ[i]=int.Parse(MapDataArray[shift]);
         	if(MaxLayerZ<LayerZ[i])
				MaxLayerZ=LayerZ[i];
			shift++;
			LayerX[i]=int.Parse(MapDataArray[shift]);
			if (MaxLayerX<LayerX[i])
				MaxLayerX=LayerX[i];
			shift++;
			LayerShift[i]=int.Parse(MapDataArray[shift]);
			shift++;
			
			
			//инициализируем матрицу
			LevelMatrix[i]=new int[LayerZ[i],LayerX[i]];
			
			for(int j=0;j<LayerZ[i];j++)
			{
				for(int r=0;r<LayerX[i];r++) 
				{
					// Each row is read one character per column, so characters past LayerX[i] on
					// that line are ignored; only cells equal to 1 count as blocks.
					LevelMatrix[i][j,r]=int.Parse(MapDataArray[shift].Substring(r,1));
					if(LevelMatrix[i][j,r]==1) blocksCount+=1;
				}

				shift++;
				
			}
    		
		}
		
	// Half depth of the widest layer; for MaxLayerZ 3, (0.938*3-0.001)/2 = 1.4065.
	LevelSizeZ=((zSize+zSpace)*MaxLayerZ-zSpace)/2;
	LevelSizeX=((xSize+xSpace)*MaxLayerX-xSpace)/2;
		
	}
	
	//Построение карты в текущей позиции
	public void buildLevel()
	{
		
		//создаем массив объектов блоков
		blocksOnLevel=new GameObject[blocksCount];
		
		//определяем максимальный размер уровня для одно или двухстороннего режима
		if(StarsCount.BlocksInCurrentLevel<blocksCount)
		StarsCount.BlocksInCurrentLevel=blocksCount;
		// The container is found by name and moved to the origin so that block positions computed
		// around (0,0,0) centre the level.
		LevelContainer = GameObject.Find("pyramid");
         
		LevelContainer.transform.position=new Vector3(0,0,0);
		
		
		
		//расчитываем глобальную начальную позицию блока с координатами(0,0,0) 
		float BlockStartX=-LevelSizeX+xSize/2;
		// For MaxLayerX 2, LevelSizeX is 0.6695, so BlockStartX is -0.335 and the second column
		// sits at +0.335, centring X; Y starts at the bottom, and Z starts at the front edge with
		// rows stepping toward negative Z.
		float BlockStartY=-LevelSizeY+ySize/2;
		float BlockStartZ=LevelSizeZ-zSize/2;
		

		
		//переменные для хранения смещения по Х,Y,Z на слое
		float Xshift=0;
		float Yshift=0;		
		float Zshift=0;
		
		//переменные для хранения текущей позиции блока в трехмерном координатном пространстве
		float CurrentZ=0;
		float CurrentY=0;
		
		//переменные для хранения текущей позиции блока в глобальном координатном пространстве
		float PosXGlobal=0;
		
		
		
		
		//создаем массив ссылок на типы блоков
		GameObject[] blocksPrefabs = new GameObject[40]; 
		
		// Holds the type id of each block index; ids are written in equal pairs and then shuffled,
		// so each id appears an even number of times.
		int[] blocksPermutation = new int[blocksCount];
		
		//задаем пары блоков на основе случайно сгенерированных индексов 
		for (int m=0; m<blocksCount; m++,m++)
		{
			
			// Random.Range with int bounds excludes the maximum, giving ids 1 to 39 in DualSide
			// and 1 to 20 in SingleSide; 15 is used when neither mode matches.
			int id=15;
			
			if (GameSettings.CurrentState.GameTypeSwitcher==GameTypeSwitcherPositions.DualSide)
			{id=UnityEngine.Random.Range(1,40);}
			
			if(GameSettings.CurrentState.GameTypeSwitcher==GameTypeSwitcherPositions.SingleSide)
			{id=UnityEngine.Random.Range(1,21);}
			
			blocksPermutation[m]=id;
			blocksPermutation[m+1]=id;

		}
		
		// Resets rotation before spawning so that blocks are placed in the unrotated frame; the
		// back rotation is reapplied at the end.
		if(currentSide=="back")
		{LevelContainer.transform.eulerAngles= new Vector3(0,0,0);	}

		
		// Shuffling after pairing keeps every pair intact but spreads the two members of a pair
		// across random positions.
		RandomizeArray(blocksPermutation);
		

		//добавляем ссылки на префабы
		blocksPrefabs[1] = Resources.Load<GameObject>("blocks/1"); 
		blocksPrefabs[2] = Resources.Load<GameObject>("blocks/2"); 
		blocksPrefabs[3] = Resources.Load<GameObject>("blocks/3"); 
		blocksPrefabs[4] = Resources.Load<GameObject>("blocks/4"); 
		blocksPrefabs[5] = Resources.Load<GameObject>("blocks/5");
		blocksPrefabs[6] = Resources.Load<GameObject>("blocks/6");
		blocksPrefabs[7] = Resources.Load<GameObject>("blocks/7");
		blocksPrefabs[8] = Resources.Load<GameObject>("blocks/8"); 
		blocksPrefabs[9] = Resources.Load<GameObject>("blocks/9"); 
		blocksPrefabs[10] = Resources.Load<GameObject>("blocks/10"); 
		blocksPrefabs[11] = Resources.Load<GameObject>("blocks/11");
		blocksPrefabs[12] = Resources.Load<GameObject>("blocks/12");
		blocksPrefabs[13] = Resources.Load<GameObject>("blocks/13");
		blocksPrefabs[14] = Resources.Load<GameObject>("blocks/14"); 
		blocksPrefabs[15] = Resources.Load<GameObject>("blocks/15"); 
		blocksPrefabs[16] = Resources.Load<GameObject>("blocks/16"); 
		blocksPrefabs[17] = Resources.Load<GameObject>("blocks/17");
		blocksPrefabs[18] = Resources.Load<GameObject>("blocks/18");
		blocksPrefabs[19] = Resources.Load<GameObject>("blocks/19");
		blocksPrefabs[20] = Resources.Load<GameObject>("blocks/20"); 
		blocksPrefabs[21] = Resources.Load<GameObject>("blocks/21"); 
		blocksPrefabs[22] = Resources.Load<GameObject>("blocks/22"); 
		blocksPrefabs[23] = Resources.Load<GameObject>("blocks/23");
		blocksPrefabs[24] = Resources.Load<GameObject>("blocks/24");
		blocksPrefabs[25] = Resources.Load<GameObject>("blocks/25");
		blocksPrefabs[26] = Resources.Load<GameObject>("blocks/26"); 
		blocksPrefabs[27] = Resources.Load<GameObject>("blocks/27"); 
		blocksPrefabs[28] = Resources.Load<GameObject>("blocks/28"); 
		blocksPrefabs[29] = Resources.Load<GameObject>("blocks/29");
		blocksPrefabs[30] = Resources.Load<GameObject>("blocks/30");
		blocksPrefabs[31] = Resources.Load<GameObject>("blocks/31");
		blocksPrefabs[32] = Resources.Load<GameObject>("blocks/32"); 
		blocksPrefabs[33] = Resources.Load<GameObject>("blocks/33"); 
		blocksPrefabs[34] = Resources.Load<GameObject>("blocks/34"); 
		blocksPrefabs[35] = Resources.Load<GameObject>("blocks/35");
		blocksPrefabs[36] = Resources.Load<GameObject>("blocks/36");
		blocksPrefabs[37] = Resources.Load<GameObject>("blocks/37");
		blocksPrefabs[38] = Resources.Load<GameObject>("blocks/38");
		blocksPrefabs[39] = Resources.Load<GameObject>("blocks/39");
		
		//размещаем блоки на уровне
		int BlockIndex = 0;
		
		
		//смещение проекции на оси Y
		CurrentY=BlockStartY+Yshift;
		
		
		// Yshift stays 0, so the first layer sits at BlockStartY and each layer adds one block
		// height plus spacing.
		for (int i=0;i<LayerCount;i++)
		{
			// calcShift returns {X offset, Z offset}; Zshift is zeroed at the end of each layer,
			// so += here acts as assignment.
			Xshift=calcShift (LayerShift[i])[0];
			
			Zshift+=calcShift (LayerShift[i])[1];
            CurrentZ=BlockStartZ+Zshift;
            
            
           
			// Each row restarts X at the layer's start and, when finished, moves Z back by one
			// block depth plus spacing.
			for(int j=0;j<LayerZ[i];j++)
			{
				PosXGlobal=BlockStartX+Xshift;
				
				for(int r=0;r<LayerX[i];r++) 
				{
					// BlockIndex advances only on filled cells, so it runs 0 to blocksCount-1 and
					// indexes both blocksOnLevel and blocksPermutation.
					if(LevelMatrix[i][j,r]==1)
					
					{
					
					blocksOnLevel[BlockIndex] = GameObject.Instantiate(blocksPrefabs[blocksPermutation[BlockIndex]],new Vector3(PosXGlobal,CurrentY,CurrentZ),Quaternion.identity)as GameObject;
					
					blocksOnLevel[BlockIndex].transform.parent=LevelContainer.transform;
					
					// Name format y_layer_z_row_x_column_typeId_index, for example
					// "y_0_z_2_x_0_11_5"; countFreePair splits it on '_' and reads fields 1, 3, 5,
					// 6 and 7, so changing this format breaks that parsing.
					blocksOnLevel[BlockIndex].name="y_"+i+"_z_"+j+"_x_"+r + "_" + blocksPermutation[BlockIndex] + "_" +BlockIndex;
					
					BlockIndex=BlockIndex+1;
					}
					
					// X advances on empty cells too, keeping every column on a fixed grid.
					PosXGlobal+=xSpace+xSize;	
				} 

				CurrentZ=CurrentZ-zSpace-zSize;

			}
			
			CurrentY+=ySpace+ySize;
			
			Xshift=0;
			Zshift=0;	
		
		}
		
		// Because the blocks are children, scaling the container scales their positions about its
		// origin as well.
		LevelContainer.transform.localScale = new Vector3(localSize,localSize,localSize);
		
		if(currentSide=="back")
		{LevelContainer.transform.eulerAngles= new Vector3(0,0,180);	}
		
	}
	/// <summary>
	/// removeBlock and addBlock change only the grid and the count, not scene objects; arguments
	/// map as LevelMatrix[y][z,x].
	/// </summary>
	public void removeBlock(int x, int y, int z)
	{
		LevelMatrix[y][z,x]=0;	
		blocksCount--;
	}
	public void addBlock(int x, int y, int z)
	{
		LevelMatrix[y][z,x]=1;	
		blocksCount++;
	}

	public void clearBlocksOnScene(){
		// Destroys every object tagged "block", not just those in blocksOnLevel; Unity's Destroy
		// takes effect at the end of the frame.
		GameObject[] cachedBlocks = GameObject.FindGameObjectsWithTag("block");
		for (int i=0;i<cachedBlocks.Length;i++)
		{
			GameObject.Destroy(cachedBlocks[i]);	
		}

	}
	
	//расчитать сдвиг в зависимости от типа шифтинга
	public float[] calcShift(int ShiftType)
	{
	// Types 0, 4 and any unknown value give zero offsets; type 1 shifts half a block in +X and
	// toward -Z, type 2 only in Z, and type 3 only in X.
	float[] rGet=new float[2];
		switch (ShiftType)
		{
				
		case 0:
				
			break;
		case 1:
			return new float[]{xSize/2+xSpace/2,-(zSize/2+zSpace/2)};
		case 2:
			return new float[]{0,-(zSize/2+zSpace/2)};
		case 3:
			return new float[]{xSize/2+xSpace/2,0};
		case 4:
			return new float[]{0,0};
		default:
			
			break;		
			
		}
		
	 return rGet;
	}
	public bool checkRemovePossibility(int x,int y,int z)
	{		
			// An exact string comparison, so only "front" uses the upward check.
			if(currentSide=="front"){return checkRemoveFromFront(x,y,z);}else{return checkRemoveFromBack(x,y,z);}
	}
		
	/// <summary>
	/// A block is free from the front when a flank is open and the cells of the layer above that
	/// overlap it are empty; the top layer needs only the flank check.
	/// </summary>
	public bool checkRemoveFromFront(int x,int y,int z)
		{
		//проверка по сторонам
		if((LayerCount-1) > y)
		{ 
			if(checkSideRemovePossibility(x,y,z)) 
			{
				//проверка по смещению
				if(LayerShift[(y+1)]==LayerShift[y])
				{
					//проверка вверх
					if(blockAbsent(x,(y+1),z)){return true;}else{return false;}
				}
				// Example: a block x on a shift-1 layer is offset half a block in X from a shift-2
				// layer above, so it overlaps that layer's cells x and x+1, and both must be
				// empty.
				if(LayerShift[(y+1)]==2 & LayerShift[y]==1)
				{
					// Non-short-circuit & evaluates every blockAbsent call; out-of-range cells
					// count as empty.
					if(blockAbsent(x,(y+1),z) & 
					   blockAbsent((x+1),(y+1),z)){return true;}else{return false;}
				}
				if(LayerShift[(y+1)]==3 & LayerShift[y]==1)
				{
					if( blockAbsent(x,(y+1),z) & 
					   blockAbsent(x,(y+1),z+1)){return true;}else{return false;}
				}
				if(LayerShift[(y+1)]==4 & LayerShift[y]==1)
				{
					if( blockAbsent(x,(y+1),z) &
					   blockAbsent(x,(y+1),z+1) &
					   blockAbsent((x+1),(y+1),z) & 
					   blockAbsent((x+1),(y+1),z+1)){return true;}else{return false;}
				}
				
				if(LayerShift[(y+1)]==1 & LayerShift[y]==2)
				{
					if( blockAbsent(x-1,(y+1),z) & 
					   blockAbsent(x,(y+1),z)){return true;}else{return false;}
				}
				
				
				if(LayerShift[(y+1)]==3 & LayerShift[y]==2)
				{
					if(blockAbsent(x,(y+1),z) & 
					   blockAbsent(x,(y+1),z+1) & 
					   blockAbsent(x-1,(y+1),z)  & 
					   blockAbsent(x-1,(y+1),z+1)){return true;}else{return false;}
				}
				
				if(LayerShift[(y+1)]==4 & LayerShift[y]==2)
				{
					if( blockAbsent(x,(y+1),z) &
					   blockAbsent(x,(y+1),z+1)){return true;}else{return false;}
				}
				
				if(LayerShift[(y+1)]==1 & LayerShift[y]==3)
				{
					if(blockAbsent(x,(y+1),z)  & 
					   blockAbsent(x,(y+1),z-1)){return true;}else{return false;}
				}
				if(LayerShift[(y+1)]==2 & LayerShift[y]==3)
				{
					if( blockAbsent(x,(y+1),z) &
					   blockAbsent((x+1),(y+1),z)  &
					   blockAbsent(x,(y+1),z-1)  &
					   blockAbsent((x+1),(y+1),z-1)){return true;}else{return false;}
				}
				
				if(LayerShift[(y+1)]==4 & LayerShift[y]==3)
				{
					if(blockAbsent(x,(y+1),z) & 
					   blockAbsent((x+1),(y+1),z)){return true;}else{return false;}
				}
				
				if(LayerShift[(y+1)]==1 & LayerShift[y]==4)
				{
					if(blockAbsent(x,(y+1),z)  &
					   blockAbsent((x-1),(y+1),z)  & 
					   blockAbsent(x,(y+1),z-1)  & 
					   blockAbsent((x-1),(y+1),z-1)){return true;}else{return false;}
				}
				if(LayerShift[(y+1)]==2 & LayerShift[y]==4)
				{
					if(blockAbsent(x,(y+1),z)  & 
					   blockAbsent(x,(y+1),z-1)){return true;}else{return false;}
				}
				
				if(LayerShift[(y+1)]==3 & LayerShift[y]==4)
				{
					if(blockAbsent(x,(y+1),z)  &
					   blockAbsent(x-1,(y+1),z)){return true;}else{return false;}
				}
			}
			//если блок заблокирован с обеих сторон
			else{return false;}
		}else{
		
		return checkSideRemovePossibility(x,y,z);}
		// Reached when the shifts differ and the pair is not listed, which includes any pair
		// involving shift 0; the block is then reported as blocked.
		return false;
	}

		
	/// <summary>
	/// Mirrors checkRemoveFromFront but tests the layer below (y-1) with the same overlap tables;
	/// the bottom layer needs only the flank check.
	/// </summary>
	public bool checkRemoveFromBack(int x,int y,int z)
		{
		
		//проверка нижнего блока с другой стороны если текущий блок находится не на первом слое
		if(y!=0)
		{
			if(checkSideRemovePossibility(x,y,z))
			{	
				//проверка по смещению
				if(LayerShift[y-1]==LayerShift[y])
				{       //check under
					if(blockAbsent(x,y-1,z)){return true;}else{return false;}
				}
				if(LayerShift[y-1]==2 & LayerShift[y]==1)
				{       //если под текущим блоком нет ни одного из двух блоков нижнего слоя - возвращаем true
					if( blockAbsent(x,y-1,z) & blockAbsent(x+1,y-1,z)){return true;}else{return false;}
				}		
				if(LayerShift[y-1]==3 & LayerShift[y]==1)
				{
					if( blockAbsent(x,y-1,z) &blockAbsent(x,y-1,z+1)){return true;}else{return false;}
				}		
				if(LayerShift[y-1]==4 & LayerShift[y]==1)
				{
					if(blockAbsent(x,y-1,z) &blockAbsent(x,y-1,z+1) & blockAbsent(x+1,y-1,z) &  blockAbsent(x+1,y-1,z+1)){return true;}else{return false;}
				}
				
				if(LayerShift[y-1]==1 & LayerShift[y]==2)
				{
					if(blockAbsent(x-1,y-1,z) & blockAbsent(x,y-1,z)){return true;}else{return false;}
				}
				if(LayerShift[y-1]==3 & LayerShift[y]==2)
				{
					if( blockAbsent(x,y-1,z) & blockAbsent(x,y-1,z+1) & blockAbsent(x-1,y-1,z) &  blockAbsent(x-1,y-1,z+1)){return true;}else{return false;}
				}
				if(LayerShift[y-1]==4 & LayerShift[y]==2)
				{
					if(blockAbsent(x,y-1,z) &blockAbsent(x,y-1,z+1)){return true;}else{return false;}
				}
				
				if(LayerShift[y-1]==1 & LayerShift[y]==3)
				{
					if(blockAbsent(x,y-1,z) & blockAbsent(x,y-1,z-1)){return true;}else{return false;}
				}
				if(LayerShift[y-1]==2 & LayerShift[y]==3)
				{
					if(blockAbsent(x,y-1,z) & blockAbsent(x+1,y-1,z) & blockAbsent(x,y-1,z-1) & blockAbsent(x+1,y-1,z-1)){return true;}else{return false;}
				}
				if(LayerShift[y-1]==4 & LayerShift[y]==3)
				{
					if(blockAbsent(x,y-1,z) &	blockAbsent(x+1,y-1,z)){return true;}else{return false;}
				}
				
				if(LayerShift[y-1]==1 & LayerShift[y]==4)
				{
					if(blockAbsent(x,y-1,z) & blockAbsent(x-1,y-1,z) &  blockAbsent(x,y-1,z-1) & blockAbsent(x-1,y-1,z-1)){return true;}else{return false;}
				}
				if(LayerShift[y-1]==2 & LayerShift[y]==4)
				{
					if( blockAbsent(x,y-1,z) &blockAbsent(x,y-1,z-1)){return true;}else{return false;}
				}
				
				if(LayerShift[y-1]==3 & LayerShift[y]==4)
				{
					if(  blockAbsent(x,y-1,z) &blockAbsent(x-1,y-1,z)){return true;}else{return false;}
				}
			}
			//если блок заблокирован с обеих сторон, false
			else
			{return false;}
		}else{
			//false если сторона заблокирована, true если одна из сторон свободна
		return checkSideRemovePossibility(x,y,z);}
		// As in the front check, an unlisted pair of differing shifts makes the block count as
		// blocked.
		return false;
	}
	
	//проверка доступности блока (true если блока нет)
	public bool blockAbsent(int x,int y,int z)
	{
		// Coordinates outside the layer's grid return true, so a missing neighbour off the edge
		// never blocks; y itself must be a valid layer index.
		bool rGet=true;
		if(x<=LayerX[y]-1 & x>=0 & z>=0 & z<=LayerZ[y]-1)
			{
				 if(LevelMatrix[y][z,x]==1)
				{rGet=false;}else{rGet=true;}
			} 
		
		return rGet;
	}
	public bool checkSideRemovePossibility(int x,int y,int z)
	{
		//проверка флангов
		
			if(LayerX[y]-1 > x & x!= 0)
			{
				if(LevelMatrix[y][z,x-1]== 0 || LevelMatrix[y][z,x+1] == 0) {return true;} else {return false;}
				
			}else {return true;}

		//false если и слева и справа есть блок,true если одна из сторон свободна
	}
	
	/// <summary>
	/// In-place Fisher-Yates shuffle; r is drawn from 0 to i inclusive because the int upper bound
	/// is exclusive.
	/// </summary>
	static void RandomizeArray (int[] arr)
    {
        for (int i = arr.Length-1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range (0, i + 1);
            int tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }
	/// <summary>
	/// Rebuilds FreeBlocks from the spawned blocks, recolours them, and returns how many disjoint
	/// same-id pairs are removable.
	/// </summary>
	public int countFreePair() 
	{
		//массив передаваемых блоков
		GameObject[] levelBlocks = blocksOnLevel;
		
		int freePairCount=0;
		
		FreeBlocks=new List<FreeBlock>();
		
		
		//проходим по блокам на уровне
		foreach (GameObject block in levelBlocks)
		{
			
			// Destroyed Unity objects compare equal to null, so their slots are skipped as well.
			if (block!=null)
			{
				//name format: "y_0_z_2_x_0_11_5"
				
				string[] posArr= (block.name).Split ("_".ToCharArray());
				
				//position by x
				int x=int.Parse(posArr[5]);
				
				//position by y
				int y=int.Parse(posArr[1]);
				
				//position by z
				int z=int.Parse(posArr[3]);
				
				//block type id
				int blockId=int.Parse(posArr[6]);
				
				// posNumber is the BlockIndex given at build time.
				int posNumber=int.Parse(posArr[7]);
				
				
				//проверка по сторонам этого блока
				if (GameSettings.CurrentState.GameTypeSwitcher==GameTypeSwitcherPositions.DualSide)
				{
					// In DualSide a block is free if it can leave from either side; | evaluates
					// both checks.
					if(checkRemoveFromBack(x,y,z) | checkRemoveFromFront(x,y,z))
					{
						FreeBlock currentFree=new FreeBlock();
						currentFree.x=x;
						currentFree.y=y;
						currentFree.z=z;
						currentFree.id=blockId;
						currentFree.number=posNumber;
						currentFree.block=block;
						FreeBlocks.Add(currentFree) ;
						block.renderer.material=LightMaterial;
						

					}
					else
					{
						block.renderer.material=DarkMaterial;
					}
				}


				if (GameSettings.CurrentState.GameTypeSwitcher==GameTypeSwitcherPositions.SingleSide)
				{
					if(checkRemoveFromFront(x,y,z))
					{
												FreeBlock currentFree=new FreeBlock();
						currentFree.x=x;
						currentFree.y=y;
						currentFree.z=z;
						currentFree.id=blockId;
						currentFree.number=posNumber;
						currentFree.block=block;
						FreeBlocks.Add(currentFree) ;
						block.renderer.material=LightMaterial;
						

					}
					else
					{
						block.renderer.material=DarkMaterial;
					}
				}
				
			}		
			

		}//конец перебора массива блоков
		
		// Counts every free block before pairing, including ones left without a partner.
		availableBlocksCount=FreeBlocks.Count;
		
		CompFreePair<FreeBlock> s=new CompFreePair<FreeBlock>();
		
		// The descending sort places equal ids next to each other for the pairing scan.
		FreeBlocks.Sort(s);
		 
		// Greedy adjacent pairing: for ids 7,7,7,3,3 it pairs indices 0-1, skips ahead, pairs 3-4
		// and returns 2, leaving the third 7 with free still false.
		for (int i=1,n=FreeBlocks.Count;i < n; i++) 
		{
					if (FreeBlocks[i].id == FreeBlocks[i - 1].id)
						{
							FreeBlocks[i].free = true;
							FreeBlocks[i - 1].free = true;
							freePairCount++;
							i++;
						}
		}

		return freePairCount;
	}


	
}
/// <summary>
/// One removable block's coordinates, type id, build index and object; free marks membership in a
/// counted pair.
/// </summary>
public class FreeBlock
{
public int x;
public int y;
public int z;
public int id;
public int number;
public GameObject block;
public bool free;
public string position;
}	

/// <summary>
/// Orders FreeBlocks by descending id: returning 1 when x.id is smaller puts larger ids first.
/// </summary>
class CompFreePair<T> : System.Collections.Generic.IComparer<T>  where  T : FreeBlock
{   
		 public  int  Compare(T x, T y) 
		{       if (x.id<y.id) {
	            return 1;
	        }    	
		if (x.id>y.id) {
	            return -1;
	        }  
			return 0;
		} 
}
