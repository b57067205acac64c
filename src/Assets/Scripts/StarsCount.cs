/*
 * Rates a level 0 to 3 stars from integer seconds per block, using the static SecondPassed and
 * BlocksInCurrentLevel.
 */
using UnityEngine;

public class StarsCount : MonoBehaviour {


    public static int SecondPassed = 10;
    public static int BlocksInCurrentLevel = 2;

    static int SecondPerBlockFor3Star = 2;
    static int SecondPerBlockFor2Star = 4;
    static int SecondPerBlockFor1Star = 6;

    /// <summary>
    /// Возвращает количество звезд
    /// </summary>
    /// <returns></returns>
    public static int GetResult()
    {
        int returnValue = 0;
      
        // Thresholds go loosest to strictest, so the last one passed wins; defaults give 10 / 2 =
        // 5, under 6 only, so 1 star.
        if ((SecondPassed / BlocksInCurrentLevel) < SecondPerBlockFor1Star)
        {
            returnValue = 1;
        }

        if ((SecondPassed / BlocksInCurrentLevel) < SecondPerBlockFor2Star)
        {
            returnValue = 2;
        }
        if ((SecondPassed / BlocksInCurrentLevel) < SecondPerBlockFor3Star)
        {
            returnValue = 3;
        }
         
        return returnValue;


    }
}
