/*
 * Holds the fixed roster of characters, keyed by id, and merges each entry with saved
 * per-character flags on request. A static constructor fills the dictionary once, before the class
 * is first used. GetRealNiceGuyData copies one entry's NiceGuySettingBase profile fields into a
 * new RealNiceGuyData, adds a combined full name, and reads two flags from SaveData at call time.
 */
using System.Collections.Generic;
using UnityEngine;

public class NiceGuySetting
{
    /// <summary>
    /// Only the static constructor builds this dictionary. GetNiceGuySettingList hands out this
    /// same instance, so any change a caller makes is seen by every later lookup.
    /// </summary>
    private static Dictionary<string, NiceGuySettingBase> niceGuySetting;

    /// <summary>
    /// An id that is not in the dictionary makes the indexer throw KeyNotFoundException. Each call
    /// returns a new object, so changing the result does not touch the stored profile.
    /// </summary>
    public static RealNiceGuyData GetRealNiceGuyData(string niceGuyId)
    {
        RealNiceGuyData realNiceGuyData = new RealNiceGuyData();
        NiceGuySettingBase niceGuySettingBase = niceGuySetting[niceGuyId];

        realNiceGuyData.id = niceGuyId;
        realNiceGuyData.familyName = niceGuySettingBase.familyName;
        realNiceGuyData.firstName = niceGuySettingBase.firstName;
        // The full name is the family name, one space, then the first name: family "A" and first
        // "B" give "A B".
        realNiceGuyData.fullName = niceGuySettingBase.familyName + " " + niceGuySettingBase.firstName;
        realNiceGuyData.iconImageName = niceGuySettingBase.iconImageName;
        realNiceGuyData.hurigana = niceGuySettingBase.hurigana;
        realNiceGuyData.age = niceGuySettingBase.age;
        realNiceGuyData.height = niceGuySettingBase.height;
        realNiceGuyData.profession = niceGuySettingBase.profession;
        realNiceGuyData.bloodType = niceGuySettingBase.bloodType;
        realNiceGuyData.profile = niceGuySettingBase.profile;
        realNiceGuyData.backGroundImage = niceGuySettingBase.backGroundImage;

        // Both flags are read from SaveData on every call, so repeated calls reflect the latest
        // saved state.
        realNiceGuyData.isAlreadyOpStpry = SaveData.GetOpenStoryFlag(niceGuyId);
        realNiceGuyData.isEnable = SaveData.GetOpenCharaFlag(niceGuyId);
        return realNiceGuyData;
    }

    public static Dictionary<string, NiceGuySettingBase> GetNiceGuySettingList()
    {
        return niceGuySetting;
    }

    /// <summary>
    /// Add throws ArgumentException on a duplicate id, so each id may appear only once. The field
    /// is assigned only after every entry has been added.
    /// </summary>
    static NiceGuySetting()
    {
        Dictionary<string, NiceGuySettingBase> s = new Dictionary<string, NiceGuySettingBase>();

        s.Add("Tamura", new NiceGuySettingBase
        {
            familyName = "結城",
            firstName = "陽向",
            iconImageName = "icon_tamura",
            hurigana = "  ゆうき   ひなた",
            age = 23, 
            height = 176,
            profession = "ツアープランナー",
            bloodType = "A",
            profile = "高校の同級生で、いつも明るくムードメーカー的な存在。\n心配性で物事に細かい一面がたまにあるが、基本的な\n考えはシンプル且つ単純。",
            backGroundImage = "travelStore"
        });
        s.Add("Yasu", new NiceGuySettingBase
        {
            familyName = "四乃森",
            firstName = "正宗",
            iconImageName = "icon_yasu",
            hurigana = "   しのもり    まさむね",
            age = 28,
            height = 178,
            profession = "人気小説家",
            bloodType = "AB",
            profile = "話題の恋愛小説家。本人は実際の恋愛経験が少なく、\n世間の評価と自分の評価のズレに悩む日々を過ごしている。\n特技は猫に好かれる事。",
            backGroundImage = "roomYasuNoon"
        });

        s.Add("Kubo", new NiceGuySettingBase
        {
            familyName = "成瀬",
            firstName = "修",
            iconImageName = "icon_kubo",
            hurigana = " なるせ  おさむ",
            age = 25,
            height = 185,
            profession = "警察官",
            bloodType = "O",
            profile = "高校の先輩で主人公のお兄さん的存在。正義感が強く、\n真面目なので周りからは信頼されている。妹だけには\n頭があがらない事は本人の悩みでもある。",
            backGroundImage = "parkNoon"
        });

        s.Add("Kurihara", new NiceGuySettingBase
        {
            familyName = "佐伯",
            firstName = "縁",
            iconImageName = "icon_kurihara",
            hurigana = " さえき  えにし",
            age = 19,
            height = 165,
            profession = "作曲家",
            bloodType = "B",
            profile = "年下なのに小生意気な天才作曲家。病弱で孤独な幼少期を\n過ごした為、世界と自分の繋がりに疑問をもっている。\n主人公に生意気な態度ばかりだが、実は甘えたい。",
            backGroundImage = "cafeNight"
        });

        s.Add("Vikuter", new NiceGuySettingBase
        {
            familyName = "クリフ",
            firstName = "バーナード",
            iconImageName = "icon_vikuter",
            hurigana = "     くりふ              ばーなーど",
            age = 24,
            height = 180,
            profession = "俳優",
            bloodType = "AB",
            profile = "海外有名俳優だけあって、やる事が豪快。\nマイペースで周囲の人を振り回しているが、本人は気に\nしていない。日本語は苦手で勉強中。",
            backGroundImage = "photoStudio"
        });

        niceGuySetting = s;
    }
}

/// <summary>
/// Static profile for one character; its id comes from the dictionary key, not from a field here.
/// </summary>
public class NiceGuySettingBase
{
    public string familyName;
    public string firstName;
    public string iconImageName;
    public string hurigana;
    public int age;
    public int height;
    public string profession;
    public string bloodType;
    public string profile;
    public string backGroundImage;
}

/// <summary>
/// Holds the profile fields copied from NiceGuySettingBase, plus the id, a derived fullName and two
/// flags taken from SaveData.
/// </summary>
public class RealNiceGuyData
{
    public string id;
    public string familyName;
    public string firstName;
    public string fullName;
    public string iconImageName;
    public string hurigana;
    public int age;
    public int height;
    public string profession;
    public string bloodType;
    public string profile;
    public string backGroundImage;
    /// <summary>
    /// Filled from SaveData.GetOpenStoryFlag.
    /// </summary>
    public bool isAlreadyOpStpry;
    /// <summary>
    /// Filled from SaveData.GetOpenCharaFlag; NiceGuyModel keeps only entries where this is true.
    /// </summary>
    public bool isEnable;
}
