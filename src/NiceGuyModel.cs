/*
 * Builds the list of characters the player has opened. Each id in NiceGuySetting's dictionary
 * becomes a RealNiceGuyData, and an entry is kept only when its isEnable flag from SaveData is
 * true.
 */
using System.Collections.Generic;
using UnityEngine;

public class NiceGuyModel : MonoBehaviour
{
    public static RealNiceGuyData[] GetEnableNiceGuyList()
    {
        List<RealNiceGuyData> realNiceGuyDataList = new List<RealNiceGuyData>();

        Dictionary<string, NiceGuySettingBase> NiceGuyList = NiceGuySetting.GetNiceGuySettingList();
        foreach (KeyValuePair<string, NiceGuySettingBase> keyValue in NiceGuyList)
        {
            RealNiceGuyData data = NiceGuySetting.GetRealNiceGuyData(keyValue.Key);
            if (data.isEnable == true)
            {
                realNiceGuyDataList.Add(data);
            }
            
        }

        return realNiceGuyDataList.ToArray();
    }
}
