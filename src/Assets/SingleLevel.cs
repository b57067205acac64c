using System;
using UnityEngine;

namespace levels
{
    [Serializable]
    public class SingleLevel
    {
		public bool solved; //если решено, то True
		public float solveTime; //для вывода лучшего результата, либо слабо использовать
		public string levelName = string.Empty;
        public string fileName = string.Empty;
        public float size; //коэффициент размера уровня (зависит от объёма блоков игрового поля, для того чтобы красиво выводились (чтобы блоки не сливались).
    }
}
