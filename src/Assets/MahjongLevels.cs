using UnityEngine;
using System.Collections.Generic;

namespace levels {
	[System.Serializable]
	public class MahjongLevels {
		public List<DualLevel> DualLevels; //если игра двухсторонняя - то показывать из этого списка
		public List<SingleLevel> SingleLevels; //если игра односторонняя - то показывать из этого списка
		string currentName;
		int currentLayers;
		int currentWidth;
		int currentHeight;
		float currentSize;
		/// <summary>
		/// Calulate the size of current loaded level form .txt
		/// </summary>
		public void calcCurrentSize(float l, float w, float h){
			float temp;
			if(w >= h){
				temp = w;
			} else {
				temp = h;
			}
			float[] A = new float[10];
			A[2] = 0.117f;
			A[3] = 0.062f;
			A[4] = 0.035f;
			A[5] = 0.024f;
			A[6] = 0.018f;
			A[7] = 0.014f;
			A[8] = 0.011f;
			A[9] = 0.010f;
			
			float[] B = new float[10];
			B[2] = 2.9f;
			B[3] = 1.98f;
			B[4] = 1.49f;
			B[5] = 1.2f;
			B[6] = 1f;
			B[7] = 0.86f;
			B[8] = 0.75f;
			B[9] = 0.68f;

			currentSize = B[(int)temp] - (A[(int)temp]*((int)l-1));
		}
		
		/// <summary>
		/// Get attruibute of level from .txt file
		/// </summary>
		public bool readCurrentLevel(string LevelName){
			//find level in Resources/Levels
			TextAsset textAsset  = Resources.Load(LevelName) as TextAsset;
			if(textAsset==null){return false;}
			char[] delimiterChars = {'\n'};
			string[] tempString = textAsset.text.Split(delimiterChars);
			currentName = tempString[0];
			currentLayers = int.Parse(tempString[1]);
			int tempWidth = int.Parse(tempString[2]);
			int tempHeight = int.Parse(tempString[3]);
			calcCurrentSize(currentLayers, tempHeight, tempWidth);
			
			return true;
		}
		
		/// <summary>
		/// Find all game maps in /Resources/Levels.
		/// </summary>
		public void initializeLevels(){
			DualLevels = new List<DualLevel>();
			SingleLevels = new List<SingleLevel>();
			int counter = 1;
			int counter_2 = 1;
			while(readCurrentLevel("Levels/d"+counter)){
				DualLevel dual = new DualLevel();
				dual.fileName = "d"+counter;
				dual.levelName = currentName;
				dual.solved = false;
				dual.size = currentSize;
				DualLevels.Add(dual);
				counter++;
			}
			while(readCurrentLevel("Levels/s"+counter_2)){
				SingleLevel single = new SingleLevel();
				single.fileName = "s"+counter_2;
				single.levelName = currentName;
				single.solved = false;
				single.size = currentSize;
				SingleLevels.Add(single);
				counter_2++;
			}
		}
	}
}
