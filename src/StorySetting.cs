using System;
using System.Collections.Generic;
using UnityEngine;



public partial class StorySetting
{
    /// <summary>
    /// Maps old story keys to new ones; some keys map to themselves.
    /// </summary>
    private static Dictionary<string, string> keyChange = new Dictionary<string, string> {
            {"550100","550103" },
            {"550200","550201" },
            {"550300","550302" },
            {"550400","550501" },
            {"550500","550601" },
            {"671500","671500" },
            {"580100","580200" },
            {"580200","580200" },
            {"580300","580300" },
            {"580400","580401" },
            {"580600","580603" },
            {"581200","581201" },
            {"581400","581400" },
            {"620300","620300" },
            {"621000","621302" },
            {"661400","661400" },
            {"621200","621200" }

        };
    static Dictionary<string, Dictionary<string, StorySettingBase[]>> storySetting = new Dictionary<string, Dictionary<string, StorySettingBase[]>>();
    public static void DownLoadStorySetting(Action successAction)
    {
        // Invokes the callback synchronously with no loading step, as the data is filled when the
        // class is first used; a null callback throws here.
        successAction();
    }
    public static StorySettingBase[] GetStorySetting(string niceGuyId, string storyId)
    {

        // Throws KeyNotFoundException if either id is absent.
        return storySetting[niceGuyId][storyId];
    }
}
