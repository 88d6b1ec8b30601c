/*
 * Registers the asset keys that are looked up through L4_Asset, guarded by a static flag so the
 * work runs once. Initialize first fixes which entry of assetServers supplies the downloadable
 * bundles, keeping that index in PlayerPrefs so a device stays on the same host across launches.
 * It then maps ten bundle keys to URLs built from that host. After that it adds two kinds of named
 * entries: Resources entries, whose third argument is a path, and AssetBundle entries, whose third
 * argument is one of those bundle keys. Character portrait and face-part entries are generated
 * from ikemenList crossed with expressionList, and the rest are listed by hand.
 */
using System.Collections.Generic;

/// <summary>
/// Static-only holder with no instance state; all registration goes through the static Initialize.
/// </summary>
public class AssetList
{
    /// <summary>
    /// Set as the last step of Initialize, only after every registration has returned. A call that
    /// throws partway therefore leaves it false, and the next call runs the whole list again. Once
    /// it is true, later calls return at once without reading PlayerPrefs.
    /// </summary>
    private static bool isInitialized = false;

    /// <summary>
    /// Candidate download hosts for the bundles; one is picked per device by index. The stored
    /// index is reused as is, so reordering this array moves returning players to a different host.
    /// It must also stay long enough that any index already stored still falls inside it.
    /// </summary>
    private static string[] assetServers = new string[]{
        "http://asset1.cdn.example/",
        "http://asset2.cdn.example/",
        "http://asset3.cdn.example/",
        "http://asset4.cdn.example/",
        "http://asset5.cdn.example/",
    };

    /// <summary>
    /// Names that drive the generated entries in Initialize. Each name is used verbatim in keys, in
    /// the bundle key IkemenTalkAsset_ plus the name, and as a folder under Story/Image/Chara. A
    /// name added here therefore also needs its own AddAssetBundleUrl line.
    /// </summary>
    private static string[] ikemenList = new string[]{
        "Kubo",
        "Kurihara",
        "Tamura",
        "Vikuter",
        "Yasu"
    };

    /// <summary>
    /// Suffixes crossed with every name in ikemenList. Each suffix yields one bundle entry and four
    /// face-part Resources entries per character, so 8 suffixes give 40 entries per character.
    /// Anything added here is registered for all five characters, which is why Kurihara's naku and
    /// magao are written out by hand further down.
    /// </summary>
    private static string[] expressionList = new string[]{
        "egao",
        "hohoemi",
        "ikari",
        "kanasii",
        "komari",
        "nigawarai",
        "odoroki",
        "tere"
    };    

    /// <summary>
    /// Must run before any code resolves these keys through L4_Asset; repeat calls after a
    /// completed run return immediately.
    /// </summary>
    public static void Initialize()
    {
        if (isInitialized) return;

        // -1 means no host has been chosen yet. Any other stored value is used directly as an
        // index into assetServers, so it has to lie between 0 and assetServers.Length - 1.
        int serverNumber = UnityEngine.PlayerPrefs.GetInt("L4_Asset_ServerNumber", -1);

        if (serverNumber == -1)
        {
            // The upper bound of the integer Range is exclusive, so this yields one index per entry
            // in assetServers.
            serverNumber = UnityEngine.Random.Range(0, assetServers.Length);
            // Saving the pick keeps the device on one host from then on; with five hosts, a device
            // that rolls 2 keeps using the third entry on every later launch.
            UnityEngine.PlayerPrefs.SetInt("L4_Asset_ServerNumber", serverNumber);
        }

        // アセットハンドリング

        // AssetBundleURL
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_1", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_1"));
        // Each bundle key maps to the chosen host followed by a fixed IkemenTalk/Android/ path and
        // file name, passed through L4_Asset.MultiPlatformAssetUrl. For example, with serverNumber
        // 0 the _2 key gets assetServers[0] plus IkemenTalk/Android/ikementalkasset_2. These ten
        // keys are the ones the AssetBundle entries below name as their source.
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_2", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_2"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_3", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_3"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_4", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_4"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_Kubo", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_kubo"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_Kurihara", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_kurihara"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_Profile", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_profile"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_Tamura", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_tamura"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_Vikuter", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_vikuter"));
        L4_Asset.AddAssetBundleUrl("IkemenTalkAsset_Yasu", L4_Asset.MultiPlatformAssetUrl(assetServers[serverNumber] + "IkemenTalk/Android/ikementalkasset_yasu"));

        // Resources

        L4_Asset.Add("Layout_Title", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Title", string.Empty);
        // Each Layout key is Layout_ plus the last segment of its path under
        // Scenes/MainScene/Layout. Every registration in this method passes string.Empty as the
        // fourth argument.
        L4_Asset.Add("Layout_Name", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Name", string.Empty);
        L4_Asset.Add("Layout_TalkList", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/TalkList", string.Empty);
        L4_Asset.Add("Layout_Talk", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Talk", string.Empty);
        L4_Asset.Add("Layout_Story", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story", string.Empty);
        L4_Asset.Add("Layout_List", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/List", string.Empty);
        L4_Asset.Add("Layout_Shop", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Shop", string.Empty);
        L4_Asset.Add("Layout_TimeLine", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/TimeLine", string.Empty);
        L4_Asset.Add("Layout_DiaShop", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/DiaShop", string.Empty);
        L4_Asset.Add("Layout_TalkHistory", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/TalkHistory", string.Empty);
        L4_Asset.Add("Layout_AccountSetting", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/AccountSetting", string.Empty);
        L4_Asset.Add("Layout_InputName", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/InputName", string.Empty);
        L4_Asset.Add("Layout_InputName2", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/InputName2", string.Empty);
        L4_Asset.Add("Layout_AccountLinkOriginal", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/AccountLinkOriginal", string.Empty);
        L4_Asset.Add("Layout_AccountLinkAhead", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/AccountLinkAhead", string.Empty);
        L4_Asset.Add("Layout_Infomation", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Infomation", string.Empty);
        L4_Asset.Add("Layout_Setting", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Setting", string.Empty);
        // Keys and paths are matched as written: Layout_Informaition and Layout_Infomation are two
        // separate keys with two separate paths, so callers must use the exact spelling of the one
        // they want.
        L4_Asset.Add("Layout_Informaition", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Informaition", string.Empty);
        L4_Asset.Add("Layout_PastTalk", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/PastTalk", string.Empty);
        L4_Asset.Add("Layout_Profile", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Profile", string.Empty);
        L4_Asset.Add("Layout_DebugRoom", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/DebugRoom", string.Empty);

        // Popup

        L4_Asset.Add("Popup_Connecting",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/Connecting", string.Empty);
        // Popup keys follow the same rule as the layouts: Popup_ plus the last path segment under
        // Scenes/MainScene/Popup.
        L4_Asset.Add("Popup_ServerError",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ServerError", string.Empty);
        L4_Asset.Add("Popup_OuenReview",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/OuenReview", string.Empty);
        L4_Asset.Add("Popup_GoDateStory",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/GoDateStory", string.Empty);
        L4_Asset.Add("Popup_AllDateStoryList",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/AllDateStoryList", string.Empty);
        L4_Asset.Add("Popup_LackAction",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/LackAction", string.Empty);
        L4_Asset.Add("Popup_MustUpdate",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/MustUpdate", string.Empty);
        L4_Asset.Add("Popup_TapEffect3Minutes",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/TapEffect3Minutes", string.Empty);
        L4_Asset.Add("Popup_RegretTalkEnd",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/RegretTalkEnd", string.Empty);
        L4_Asset.Add("Popup_InformationKakin",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/InformationKakin", string.Empty);
        L4_Asset.Add("Popup_TapEffect10Minutes",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/TapEffect10Minutes", string.Empty);
        L4_Asset.Add("Popup_OffPromotionReply",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/OffPromotionReply", string.Empty);
        L4_Asset.Add("Popup_ConfirmGoStory",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmGoStory", string.Empty);
        L4_Asset.Add("Popup_ConfirmBuyHurryUpReply",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmBuyHurryUpReply", string.Empty);
        L4_Asset.Add("Popup_ConfirmBuyRecoveryAction",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmBuyRecoveryAction", string.Empty);
        L4_Asset.Add("Popup_ConfirmBuyRecoveryActionMaxUp",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmBuyRecoveryActionMaxUp", string.Empty);
        L4_Asset.Add("Popup_ConfirmBuyPromotionReply",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmBuyPromotionReply", string.Empty);
        L4_Asset.Add("Popup_ErrorSoverConnect",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ErrorSoverConnect", string.Empty);
        L4_Asset.Add("Popup_ErrorRootTerminal",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ErrorRootTerminal", string.Empty);
        L4_Asset.Add("Popup_ConfirmDeleteNowData",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmDeleteNowData", string.Empty);
        L4_Asset.Add("Popup_ConfirmDeleteExistData",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmDeleteExistData", string.Empty);
        L4_Asset.Add("Popup_ConpleteLinkData",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConpleteLinkData", string.Empty);
        L4_Asset.Add("Popup_ErrorAnotherTerminal",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ErrorAnotherTerminal", string.Empty);
        L4_Asset.Add("Popup_AddTalkHistory",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/AddTalkHistory", string.Empty);
        L4_Asset.Add("Popup_RecoveryAction",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/RecoveryAction", string.Empty);
        L4_Asset.Add("Popup_LackDia",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/LackDia", string.Empty);
        L4_Asset.Add("Popup_ConfirmDeleteTalk",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmDeleteTalk", string.Empty);
        L4_Asset.Add("Popup_ConfirmDeleteTalk2",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmDeleteTalk2", string.Empty);
        L4_Asset.Add("Popup_Loding",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/Loding", string.Empty);
        L4_Asset.Add("Popup_Notification",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/Notification", string.Empty);
        L4_Asset.Add("Popup_NotEnableWatchMovie",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/NotEnableWatchMovie", string.Empty);
        L4_Asset.Add("Popup_Maintenance",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/Maintenance", string.Empty);
        L4_Asset.Add("Popup_ConfirmMovieRestart",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmMovieRestart", string.Empty);
        L4_Asset.Add("Popup_ConfirmRepairStaminaByMovie",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/ConfirmRepairStaminaByMovie", string.Empty);
        L4_Asset.Add("Popup_TalkSuccsess",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/TalkSuccsess", string.Empty);
        L4_Asset.Add("Popup_TalkRegret",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/TalkRegret", string.Empty);
        L4_Asset.Add("Popup_MyAd",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/MyAd", string.Empty);
        L4_Asset.Add("Popup_Commerce",  L4_Asset.AssetType.Resources,  "Scenes/MainScene/Popup/Commerce", string.Empty);

        // SubLayout
        L4_Asset.Add("SubLayout_Footer", L4_Asset.AssetType.Resources, "Scenes/MainScene/SubLayout/Footer", string.Empty);
        // SubLayout keys follow the same rule: SubLayout_ plus the folder's last segment.
        L4_Asset.Add("SubLayout_Debug", L4_Asset.AssetType.Resources, "Scenes/MainScene/SubLayout/Debug", string.Empty);
        L4_Asset.Add("SubLayout_MyAd", L4_Asset.AssetType.Resources, "Scenes/MainScene/SubLayout/MyAd", string.Empty);

        // AssetBundle
        for(int i = 0; i < ikemenList.Length; i++)
        {
            // This line registers each character's base portrait, keyed "Name_Name".
            L4_Asset.Add(ikemenList[i] + "_" + ikemenList[i], L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_" + ikemenList[i], string.Empty);
            // For i = Kubo and j = egao, one pass adds Kubo_egao from bundle IkemenTalkAsset_Kubo,
            // then Kubo_eye_egao, Kubo_eye_egaoClose, Kubo_mouth_egao and Kubo_mouth_egaoClose
            // from Resources. Across 5 names and 8 suffixes, the two loops register 5 × (1 + 8 ×
            // 5) = 205 entries.
            for(int j = 0; j < expressionList.Length; j++)
            {
                L4_Asset.Add(ikemenList[i] + "_" + expressionList[j], L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_" + ikemenList[i], string.Empty);
                // The eye and mouth parts are Resources entries under Chara/<name>/eye or /mouth,
                // while the expression image itself comes from the character's own bundle.
                L4_Asset.Add(ikemenList[i] + "_eye_" + expressionList[j], L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/"+ ikemenList[i] +"/eye/" + expressionList[j], string.Empty);
                // The Close key gets the same path as the open key above it, so both keys resolve
                // to one Resources path and differ only by key; the mouth pair below does the
                // same.
                L4_Asset.Add(ikemenList[i] + "_eye_" + expressionList[j] + "Close", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/"+ ikemenList[i] +"/eye/" + expressionList[j], string.Empty);
                L4_Asset.Add(ikemenList[i] + "_mouth_" + expressionList[j], L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/"+ ikemenList[i] +"/mouth/" + expressionList[j], string.Empty);
                L4_Asset.Add(ikemenList[i] + "_mouth_" + expressionList[j] + "Close", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/"+ ikemenList[i] +"/mouth/" + expressionList[j], string.Empty);
            }
        }

        // Bospecial
        L4_Asset.Add("Kurihara_naku", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Kurihara", string.Empty);
        // Same five-entry pattern as the generated loop, written out for a suffix that only
        // Kurihara has; the Close and open keys again share one path.
        L4_Asset.Add("Kurihara_mouth_nakuClose", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/mouth/naku", string.Empty);
        L4_Asset.Add("Kurihara_mouth_naku", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/mouth/naku", string.Empty);
        L4_Asset.Add("Kurihara_eye_nakuClose", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/eye/naku", string.Empty);
        L4_Asset.Add("Kurihara_eye_naku", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/eye/naku", string.Empty);
        
        // Second Kurihara-only suffix, registered the same way as naku.
        L4_Asset.Add("Kurihara_magao", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Kurihara", string.Empty);
        L4_Asset.Add("Kurihara_mouth_magaoClose", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/mouth/magao", string.Empty);
        L4_Asset.Add("Kurihara_mouth_magao", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/mouth/magao", string.Empty);
        L4_Asset.Add("Kurihara_eye_magaoClose", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/eye/magao", string.Empty);
        L4_Asset.Add("Kurihara_eye_magao", L4_Asset.AssetType.Resources, "Scenes/MainScene/Layout/Story/Image/Chara/Kurihara/eye/magao", string.Empty);

        

        // AssetBundle
        L4_Asset.Add("Tamura", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Profile", string.Empty);
        // Bare name keys come from the shared Profile bundle. They are separate from the Name_Name
        // keys, which the loop takes from each character's own bundle.
        L4_Asset.Add("Kurihara", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Profile", string.Empty);
        L4_Asset.Add("Kubo", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Profile", string.Empty);
        L4_Asset.Add("Yasu", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Profile", string.Empty);
        L4_Asset.Add("Vikuter", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_Profile", string.Empty);

        // Each background key is tied here to one numbered bundle: airport through foodCourt come
        // from _1, forestParkRain through marineMuseum from _2, nightScene through roomKurihara
        // from _3, and the rest from _4.
        L4_Asset.Add("airport", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("alleyNight", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("alleyNoon", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("blackAlpha", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("BlackBG", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("BlackEffect", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("bookStore", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("cafeNight", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("cityNight", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("cityNoon", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("depart", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("foodCourt", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_1", string.Empty);
        L4_Asset.Add("forestParkRain", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("forestParkSun", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("forestParkSunny", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("gymnasium", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("gyoen", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("hospital", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("interview", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("kaisatsu", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("karaoke", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("kuboRoom", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("Lounge", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("marineMuseum", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_2", string.Empty);
        L4_Asset.Add("nightScene", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("parkAfternoon", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("parkNight", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("parkNoon", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("party", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("photoStudio", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("planetarium", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("radioStudio", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("redCarpet", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("restaurant", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("roomGirl", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("roomKurihara", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_3", string.Empty);
        L4_Asset.Add("roomTamura", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("roomYasuNight", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("roomYasuNoon", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("sea", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("shibuya", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("spaHotelIn", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("spaHotelOut", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("street", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("super", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("sweetRoom", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("travelStore", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);
        L4_Asset.Add("tvStudio", L4_Asset.AssetType.AssetBundle, "IkemenTalkAsset_4", string.Empty);

        // 音楽用BGM&SE別名登録
        L4_Asset.Add("bgm_taitle", L4_Asset.AssetType.Resources, "Global/Sound", string.Empty);
        // All five sound keys share the Resources path Global/Sound and differ only by key.
        L4_Asset.Add("se_bad", L4_Asset.AssetType.Resources, "Global/Sound", string.Empty);
        L4_Asset.Add("se_excellnet", L4_Asset.AssetType.Resources, "Global/Sound", string.Empty);
        L4_Asset.Add("se_good", L4_Asset.AssetType.Resources, "Global/Sound", string.Empty);
        L4_Asset.Add("se_tap", L4_Asset.AssetType.Resources, "Global/Sound", string.Empty);

        // 初期化済にする
        isInitialized = true;
    }
}
