/*
 * Reads the dia balance from DiaAPI and logs it beside the price; a price equal to the balance
 * still counts as affordable.
 */
using UnityEngine;

public class DiaModel
{
    public static long diaCount
    {
        get
        {
            return DiaAPI.diaCount;
        }
    }

    public static int storyWatchPrice = 100;

    public static bool IsEnableBuy(int price)
    {
        Debug.Log(diaCount + ":" + price);

        if(diaCount < price)
        {
            return false;
        }
        return true; 
    }
}
