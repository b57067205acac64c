/*
 * Shows the level list as a three-slot carousel. Start builds left, central and right containers
 * under the "content" object, rebuilds the level lists and fills each slot with a level preview
 * around the stored selection. Screen buttons, clicks on the arrow objects, arrow keys and touch
 * swipes each set one swipe flag together with LockControl. Update then calls the matching swipe
 * method every frame until the central container reaches its target. At that point the outgoing
 * container is destroyed, a new one is created and filled on the far side, and ShowCurrentLevel
 * writes the new index back into GameSettings.CurrentState.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {

	//Установки
	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject ButtonClickSound;
	//Свайп контроллер
	TouchControl TouchControl;
	//Существующие элементы
	GameObject content;
	//Генерируемые элементы
	public GameObject textPrefab;
	/// <summary>
	/// The number label gets an "n / total" counter, the title gets the 1-based number, and the
	/// icon's alpha marks whether the centred level is solved.
	/// </summary>
	public GameObject CurrentLevelNumber;
	public GameObject CurrentLevelTitle;
	public GameObject LevelCompletedIcon;
	/// <summary>
	/// These are the five anchor points of the carousel: containers rest on the three middle ones,
	/// and a container leaving the carousel slides to LeftPlus or RightPlus before it is destroyed.
	/// </summary>
	public Vector3 LeftPlusContainerPosition;
	public Vector3 LeftContainerPosition;
	public Vector3 CentralContainerPosition;
	public Vector3 RightContainerPosition;
	public Vector3 RightPlusContainerPosition;
	Camera myCamera;
	GameObject gui_arrow_left;
	GameObject gui_arrow_right;

	//Переменная скорости свайпа
	public float SwipeSpeed = 5f;

	//Действия
	bool SwipeLevelToLeftAction;
	/// <summary>
	/// Each input sets one of these flags only when LockControl is false, and sets LockControl in
	/// the same step, so at most one swipe runs at a time.
	/// </summary>
	bool SwipeLevelToRightAction;
	/// <summary>
	/// Stays true from the start of a swipe until the swipe method finishes; while set, it blocks
	/// new input and stops the dual-side rotation.
	/// </summary>
	bool LockControl;
	//Игровые элементы
	GameObject LeftContainer;
	/// <summary>
	/// After each swipe these references are found again with GameObject.Find by name, so the
	/// object names must stay in step with these fields.
	/// </summary>
	GameObject CentralContainer;
	GameObject RightContainer;
	//Внутренние переменные
	int LevelCount;
	/// <summary>
	/// Index of the level in the central slot, into DualLevels or SingleLevels depending on the
	/// game type; the swipe methods wrap it between 0 and LevelCount-1.
	/// </summary>
	int CentralContainerNumber;

	//-----РАБОЧИЙ КОД НИЖЕ ДАННОЙ СТРОКИ-----
	void Start () {
		// A new SettingsEditor is made on every Start and is used below to reload settings from
		// disk once the level lists have been rebuilt.
		GameSettings.CurrentState.editor = new GameSettings.SettingsEditor();
		//Установка свайп-контроллера
		TouchControl = GameObject.Find ("Scripts").GetComponent<TouchControl>();
		//Подгружаем существующие элементы
		content = GameObject.Find ("content");
		// The first Camera found is the one that turns mouse positions into rays in Update.
		myCamera = (Camera)FindObjectOfType(typeof(Camera));
		gui_arrow_left = GameObject.Find ("gui_arrow_left");
		gui_arrow_right = GameObject.Find ("gui_arrow_right");
		//Создаем игровые контейнеры для уровней,
		LeftContainer = new GameObject("LeftContainer");
		CentralContainer = new GameObject("CentralContainer");
		RightContainer = new GameObject("RightContainer");

		//Устанавливаем для них родительский контейнер
		LeftContainer.transform.parent = content.transform;
		CentralContainer.transform.parent = content.transform;
		RightContainer.transform.parent = content.transform;
		//Устанавливаем им нужную позицию (привязка Vector3) согласно визуалу
		LeftContainer.transform.position = LeftContainerPosition;
		CentralContainer.transform.position = CentralContainerPosition;
		RightContainer.transform.position = RightContainerPosition;
		//Создаем список уровней
		GameSettings.CurrentState.levels = new levels.MahjongLevels();
		//Заполняем (обновляем) список уровней из папки Resources/Levels
		GameSettings.CurrentState.levels.initializeLevels();
		// Update settings from disk.
		GameSettings.CurrentState.editor.ForceLoadSettingsFromDisk();
		//Определяем количество уровней нужного типа
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			// LevelCount comes from lists that initializeLevels has just rebuilt, with solved set
			// to false on each entry; settings are loaded from disk only after that.
			LevelCount = GameSettings.CurrentState.levels.DualLevels.Count;
		} else {
			LevelCount = GameSettings.CurrentState.levels.SingleLevels.Count;
		}
		//Заполняем контейнеры различными уровнями
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			// With selection 0, the left slot wraps to the last level, and CentralContainerNumber
			// keeps its default of 0.
			if(GameSettings.CurrentState.SelectedDualLevelNumber == 0){
				FillContainer ("left", LevelCount-1);
				FillContainer ("center", 0);
				FillContainer ("right", 1);
			} else {
				int currentNumber = GameSettings.CurrentState.SelectedDualLevelNumber;
				CentralContainerNumber = currentNumber;
				// Example: with 8 levels and a stored selection of 7, the left slot shows 6, the
				// centre shows 7 and the right slot wraps to 0.
				FillContainer ("left", currentNumber-1);
				FillContainer ("center", currentNumber);
				if(currentNumber==LevelCount-1){
					FillContainer ("right", 0);
				} else {
					FillContainer ("right", currentNumber+1);
				}
			}
		}
		// The one-side branch mirrors the dual-side one, using SelectedSingleLevelNumber.
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.OneSide){
			if(GameSettings.CurrentState.SelectedSingleLevelNumber == 0){
				FillContainer ("left", LevelCount-1);
				FillContainer ("center", 0);
				FillContainer ("right", 1);
			} else {
				int currentNumber = GameSettings.CurrentState.SelectedSingleLevelNumber;
				CentralContainerNumber = currentNumber;
				FillContainer ("left", currentNumber-1);
				FillContainer ("center", currentNumber);
				if(currentNumber==LevelCount-1){
					FillContainer ("right", 0);
				} else {
					FillContainer ("right", currentNumber+1);
				}
			}
		}

		//Выводим количество открытых звезд
		ShowStarsForThisLevel ();
		//Выводим инфо об уровне
		ShowCurrentLevel();
	}
	
	/// <summary>
	/// Show stars for this level
	/// </summary>
	public void ShowStarsForThisLevel(){
		// The star key comes from the stored selected number, not from CentralContainerNumber;
		// ShowCurrentLevel updates the stored number before it calls this.
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			gameObject.GetComponent<StarsShow>().ShowStarsForCurrentLevel(GameSettings.CurrentState.SelectedDualLevelNumber, LevelTypes.Dubleside);
		}
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.OneSide){
			gameObject.GetComponent<StarsShow>().ShowStarsForCurrentLevel(GameSettings.CurrentState.SelectedSingleLevelNumber, LevelTypes.Singleside);
		}
	}
	
	/// <summary>
	/// Process Left Button let the touch
	/// </summary>
	public void PushLeftButton(){
		// Sound and the press animation play even during a swipe; only the swipe itself is gated
		// by LockControl.
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play(); 
		}
		LeftButton.animation.Play("PushButton");
		if(!LockControl){
			LockControl = true;
			// The left button moves the containers rightward, which brings the previous level into
			// the centre.
			SwipeLevelToRightAction = true;
		}
	}
	
	/// <summary>
	/// Process Right Button let the touch
	/// </summary>
	public void PushRightButton(){
		if(PlayerPrefs.GetInt("Sound") == 1){
			ButtonClickSound.audio.Play(); 
		}
		RightButton.animation.Play("PushButton");
		if(!LockControl){
			LockControl = true;
			// The right button moves the containers leftward, which brings the next level into the
			// centre.
			SwipeLevelToLeftAction = true;
		}
	}
	
	//Основной код
	void Update () {
		//Нажатия на элементы управления
		if(Input.GetMouseButtonDown(0)){
			// Only objects with colliders can be hit by the ray, and the arrows are matched by
			// object name.
			Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				// The single & evaluates both operands; here it simply joins the name test and the
				// lock test.
				if(hit.collider.gameObject.name == "gui_arrow_left" & !LockControl){
					gui_arrow_right.animation.Play("swipe");
					LockControl = true;
					SwipeLevelToRightAction = true;
				}
				if(hit.collider.gameObject.name == "gui_arrow_right" & !LockControl){
					gui_arrow_left.animation.Play("swipe");
					LockControl = true;
					SwipeLevelToLeftAction = true;
				}
			}
		}
		
		// Debug control...
		if(Input.GetKey(KeyCode.RightArrow) & !LockControl){
			//Перелистываем уровень влево
			LockControl = true;
			SwipeLevelToLeftAction = true;
		}
		// Debug control...
		if(Input.GetKey(KeyCode.LeftArrow) & !LockControl){
			//Перелистываем уровень вправо
			LockControl = true;
			SwipeLevelToRightAction = true;
		}
		
		// Runs every frame until the swipe method clears its own flag at the end of the move.
		if(SwipeLevelToRightAction){
			SwipeLevelToRight();
		}
		if(SwipeLevelToLeftAction){
			SwipeLevelToLeft();
		}
		
		//вращение (если двухсторонняя фигурка)
		if(!LockControl & GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			// While idle, dual-side previews spin 1 degree per frame around Y; a swipe only stops
			// the spin and does not reset the angle.
			CentralContainer.transform.Rotate(0, 1, 0);
		}

		//Проверка всех направлений свайпа на свайпы
		if(TouchControl.touchDetected()=="left" & !LockControl & TouchControl.touchZoneName == "TouchZone"){
			// touchDetected() is called once for each check, and a swipe counts only when
			// touchZoneName is "TouchZone".
			gui_arrow_left.animation.Play("swipe");
			LockControl = true;
			SwipeLevelToLeftAction = true;
		}
		if(TouchControl.touchDetected()=="right" & !LockControl & TouchControl.touchZoneName == "TouchZone"){
			gui_arrow_right.animation.Play("swipe");
			LockControl = true;
			SwipeLevelToRightAction = true;
		}
	}
	
	/// <summary>
	/// Process swipe level to left
	/// </summary>
	void SwipeLevelToLeft(){
		// Each container moves one slot left, by Time.deltaTime*SwipeSpeed per frame: with a speed
		// of 5 at 60 frames a second, that is about 0.083 units.
		LeftContainer.transform.position = Vector3.MoveTowards(LeftContainer.transform.position, LeftPlusContainerPosition, Time.deltaTime*SwipeSpeed);
		CentralContainer.transform.position = Vector3.MoveTowards(CentralContainer.transform.position, LeftContainerPosition, Time.deltaTime*SwipeSpeed);
		RightContainer.transform.position = Vector3.MoveTowards(RightContainer.transform.position, CentralContainerPosition, Time.deltaTime*SwipeSpeed);
		//Определяем конец перемещения - устанавливаем переменную и переименовываем контейнер, зачищаем
		if(CentralContainer.transform.position == LeftContainerPosition){
			// The end of the move is judged from the central container alone. Unity's Vector3 ==
			// is approximate equality, and MoveTowards lands exactly on the target once it is
			// within one step.
			SwipeLevelToLeftAction = false;
			// Renaming first lets Find pick out the old left container by its new name for
			// destruction, and then find the shifted containers by their slot names.
			LeftContainer.name = "LeftPlusContainer";
			CentralContainer.name = "LeftContainer";
			RightContainer.name = "CentralContainer";
			Destroy(GameObject.Find("LeftPlusContainer"));
			LeftContainer = GameObject.Find ("LeftContainer");
			CentralContainer = GameObject.Find ("CentralContainer");
			//Заполняем правый (уезжающий) контейнер
			CentralContainerNumber++;
			// Example with 5 levels: centre 4 becomes 5 and wraps to 0, and the new right slot
			// shows level 1.
			if(CentralContainerNumber > LevelCount -1){
				CentralContainerNumber = 0;
			}
			int willRightContainerNumber;
			if(CentralContainerNumber == LevelCount-1){
				willRightContainerNumber = 0;
			} else {
				willRightContainerNumber = CentralContainerNumber+1;
			}
			//Пересоздаем контейнер с такими же параметрами
			RightContainer = new GameObject("RightContainer");
			RightContainer.transform.position = RightContainerPosition;
			//Обновляем контейнер
			FillContainer ("right", willRightContainerNumber);
			// Setting transform.parent keeps the world position, so parenting after the fill does
			// not move the new container.
			RightContainer.transform.parent = content.transform;
			// Called only after the indices are settled, so the labels and the stored selection
			// match the new centre.
			ShowCurrentLevel();
			//Разблокируем управление
			LockControl = false;
		}
	}
	
	/// <summary>
	/// Process swipe level to right
	/// </summary>
	void SwipeLevelToRight(){
		// Mirror of SwipeLevelToLeft: left goes to centre, centre goes to right, and right goes to
		// RightPlus.
		LeftContainer.transform.position = Vector3.MoveTowards(LeftContainer.transform.position, CentralContainerPosition, Time.deltaTime*SwipeSpeed);
		CentralContainer.transform.position = Vector3.MoveTowards(CentralContainer.transform.position, RightContainerPosition, Time.deltaTime*SwipeSpeed);
		RightContainer.transform.position = Vector3.MoveTowards(RightContainer.transform.position, RightPlusContainerPosition, Time.deltaTime*SwipeSpeed);
		//Определяем конец перемещения - устанавливаем переменную и переименовываем контейнер, зачищаем
		if(CentralContainer.transform.position == RightContainerPosition){
			SwipeLevelToRightAction = false;
			// The old right container takes the name RightPlusContainer, so the Find below
			// destroys it while the others take their new slot names.
			LeftContainer.name = "CentralContainer";
			CentralContainer.name = "RightContainer";
			RightContainer.name = "RightPlusContainer";
			Destroy(GameObject.Find("RightPlusContainer"));
			CentralContainer = GameObject.Find ("CentralContainer");
			RightContainer = GameObject.Find ("RightContainer");
			//Заполняем левый (уезжающий) контейнер
			CentralContainerNumber--;
			// Example with 5 levels: centre 0 becomes -1 and wraps to 4, and the new left slot
			// shows level 3.
			if(CentralContainerNumber < 0){
				CentralContainerNumber = LevelCount-1;
			}
			int willLeftContainerNumber;
			if(CentralContainerNumber == 0){
				willLeftContainerNumber = LevelCount-1;
			} else {
				willLeftContainerNumber = CentralContainerNumber-1;
			}
			//Пересоздаем контейнер с такими же параметрами
			LeftContainer = new GameObject("LeftContainer");
			LeftContainer.transform.position = LeftContainerPosition;
			//Обновляем контейнер
			FillContainer ("left", willLeftContainerNumber);
			LeftContainer.transform.parent = content.transform;
			ShowCurrentLevel();
			//Разблокируем управление
			LockControl = false;
		}
	}
	//Наполнение контейнеров нужными номерами уровней
	void FillContainer(string side, int levelNumber) {
		// side picks which container receives the level, and an unknown side does nothing.
		// levelNumber must be a valid index into the list for the current game type; the same
		// number is passed on with "dual" or "single".
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			switch (side) {
			case "left": GameObject.Find("Scripts").GetComponent<CreateNewGame>().LevelToContainer(LeftContainer, GameSettings.CurrentState.levels.DualLevels[levelNumber].fileName, levelNumber,"dual"); break;
			case "center": GameObject.Find("Scripts").GetComponent<CreateNewGame>().LevelToContainer(CentralContainer, GameSettings.CurrentState.levels.DualLevels[levelNumber].fileName, levelNumber, "dual"); break;
			case "right": GameObject.Find("Scripts").GetComponent<CreateNewGame>().LevelToContainer(RightContainer, GameSettings.CurrentState.levels.DualLevels[levelNumber].fileName, levelNumber, "dual"); break;
			}
		}
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.OneSide){
			switch (side) {
			case "left": GameObject.Find("Scripts").GetComponent<CreateNewGame>().LevelToContainer(LeftContainer, GameSettings.CurrentState.levels.SingleLevels[levelNumber].fileName, levelNumber,"single"); break;
			case "center": GameObject.Find("Scripts").GetComponent<CreateNewGame>().LevelToContainer(CentralContainer, GameSettings.CurrentState.levels.SingleLevels[levelNumber].fileName, levelNumber, "single"); break;
			case "right": GameObject.Find("Scripts").GetComponent<CreateNewGame>().LevelToContainer(RightContainer, GameSettings.CurrentState.levels.SingleLevels[levelNumber].fileName, levelNumber, "single"); break;
			}
		}
	}
	
	/// <summary>
	/// Show current level info (Name, Size, Number, Complete state, amount bonus for complete)
	/// </summary>
	void ShowCurrentLevel(){
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.DualSide){
			// Displayed numbers are 1-based: index 2 of 10 shows "3 / 10".
			CurrentLevelNumber.GetComponent<Text>().text = (CentralContainerNumber+1) + " / "+LevelCount;
			CurrentLevelTitle.GetComponent<Text>().text = (CentralContainerNumber+1).ToString();
			// Writing the file name and index into GameSettings makes the centred level the
			// selected one, and Start reads that index on the next visit.
			GameSettings.CurrentState.SelectedDualLevelFile = GameSettings.CurrentState.levels.DualLevels[CentralContainerNumber].fileName;
			GameSettings.CurrentState.SelectedDualLevelNumber = CentralContainerNumber;
			if(GameSettings.CurrentState.levels.DualLevels[CentralContainerNumber].solved)
			{
				// A solved level's icon gets alpha 255 and an unsolved one gets 100 of 255.
				LevelCompletedIcon.GetComponent<Image>().color = new Color32(0,0,0,255);
			} else {
				LevelCompletedIcon.GetComponent<Image>().color = new Color32(0,0,0,100);
			}
			//Выводим количество открытых звезд
			ShowStarsForThisLevel ();
		}
		if(GameSettings.CurrentState.GameTypeSwitcher == GameTypeSwitcherPositions.OneSide){
			CurrentLevelNumber.GetComponent<Text>().text = (CentralContainerNumber+1) + " / "+LevelCount;
			CurrentLevelTitle.GetComponent<Text>().text = (CentralContainerNumber+1).ToString();
			GameSettings.CurrentState.SelectedSingleLevelFile = GameSettings.CurrentState.levels.SingleLevels[CentralContainerNumber].fileName;
			GameSettings.CurrentState.SelectedSingleLevelNumber = CentralContainerNumber;
			if(GameSettings.CurrentState.levels.SingleLevels[CentralContainerNumber].solved)
			{
				LevelCompletedIcon.GetComponent<Image>().color = new Color32(0,0,0,255);
			} else {
				LevelCompletedIcon.GetComponent<Image>().color = new Color32(0,0,0,100);
			}
			//Выводим количество открытых звезд
			ShowStarsForThisLevel ();
		}
	}
}
