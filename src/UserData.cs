/*
 * Keeps the logged-in user's id, the server's update key and a map of game values in static state,
 * and keeps them in step with the server. Login gets a device id from GetUniqueId and calls the
 * login request. It rebuilds the map from the reply, then runs SendSaveData before starting the
 * purchaser. Each SetString or SetLong writes the map and also records the change in a pending
 * JSON object kept in L4_PlayerPrefs under SendWaitSaveData, so changes wait there until
 * SendSaveData delivers them. The Get and Set calls need Login or ReloadUserData to have filled
 * the map first.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// ユーザーデータ クラス
/// </summary>
public class UserData
{
    // 通信デバッグ用
    public static string testUUID = string.Empty;

    /// <summary>
    /// ユーザーID UUID
    /// </summary>
    static string _userId = string.Empty;
    /// <summary>
    /// Set only from the login reply; an empty value means no login, which IsLogin and SendSaveData
    /// both check.
    /// </summary>
    public static string userId
    {
        get
        {
            return _userId;
        }
        private set
        {
            _userId = value;
        }
    }
    /// <summary>
    /// API更新キー, ユーザーデータに不正改造がないかのチェックキー
    /// </summary>
    static string apiUpdateKey = string.Empty;

    /// <summary>
    /// ユーザーデータ
    /// </summary>
    static Dictionary<string, L4_EVariable.EString> data;

    // 購入可能ユーザーの場合のユニークID 
    static L4_EVariable.EString uniqueId = new L4_EVariable.EString(string.Empty);

    /// <summary>
    /// ログインしているか
    /// </summary>
    public static bool IsLogin
    {
        get
        {
            return userId != string.Empty;
        }
    }

    /// <summary>
    /// 値取得
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString(string key)
    {
        // A missing key gives an empty string rather than an exception, but the map itself is null
        // until a login or reload reply arrives.
        if (!data.ContainsKey(key))
        {
            return string.Empty;
        }
        return data[key].Value;
    }
    /// <summary>
    /// 値設定
    /// </summary>
    /// <param name="key"></param>
    public static void SetString(string key, string setValue)
    {
        if (!data.ContainsKey(key))
        {
            data[key] = new L4_EVariable.EString(setValue);
        }
        else
        {
            data[key].Value = setValue;
        }
        // The local map changes at once so reads see the new value, and the same key and value are
        // also queued for the next send.
        AddSendWaitSaveData(key, setValue);
    }

    /// <summary>
    /// 値取得
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static long GetLong(string key)
    {
        if (!data.ContainsKey(key))
        {
            return 0;
        }
        // Missing keys read as 0, and a stored value that is not integer text makes long.Parse
        // throw. For example, after SetLong("dia", 12) the map holds "12" and this returns 12.
        return long.Parse(data[key].Value);
    }
    /// <summary>
    /// 値設定
    /// </summary>
    /// <param name="key"></param>
    public static void SetLong(string key, long setValue)
    {
        if (!data.ContainsKey(key))
        {
            // Concatenating with an empty string turns the number into its decimal text, so -5 is
            // stored as "-5".
            data[key] = new L4_EVariable.EString(string.Empty + setValue);
        }
        else
        {
            data[key].Value = string.Empty + setValue;
        }
        AddSendWaitSaveData(key, string.Empty + setValue);
    }

    /// <summary>
    /// Reads the pending JSON object, sets one key and writes it back, so repeated sets of one key
    /// keep only the last value. Setting dia to 3 and then 5 leaves {"dia":"5"}. Pending values are
    /// cast back to string, so each one must be stored as text.
    /// </summary>
    static void AddSendWaitSaveData(string setKey, string setValue)
    {
        string savedWaitSaveData = L4_PlayerPrefs.GetString("SendWaitSaveData");
        Dictionary<string, string> waitSaveDataDic = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(savedWaitSaveData))
        {
            Dictionary<string, object> jsonSaveData = Json.Deserialize(savedWaitSaveData) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kv in jsonSaveData)
            {
                waitSaveDataDic[kv.Key] = (string)kv.Value;
            }
        }
        waitSaveDataDic[setKey] = setValue;
        L4_PlayerPrefs.SetString("SendWaitSaveData", Json.Serialize(waitSaveDataDic));//変更したものを保存しておけば、更新が失敗しても良い
    }

    /// <summary>
    /// 保存されているユーザーデータをサーバーへ送信する
    /// </summary>
    /// <param name="successAction"></param>
    public static void SendSaveData(System.Action successAction)
    {
        // Throws instead of sending when no login has set the user id.
        if (userId == string.Empty)
        {
            throw new Exception("UserData.SendSaveData not Login");
        }
        string savedWaitSaveData = L4_PlayerPrefs.GetString("SendWaitSaveData");
        // Having nothing pending still counts as success, so callers chained on this, as Login is,
        // carry on.
        if (string.IsNullOrEmpty(savedWaitSaveData))
        {
            Debug.Log("GeneralUpdate.Send() 送るべきデータがありませんでした");
            successAction();
            return; // 送るべきデータがなかった
        }

        // 送るデータを用意し
        Dictionary<string, string> saveData = new Dictionary<string, string>();
        // The pending set is copied here so the reply handler can compare what was sent with what
        // is pending once the reply arrives.
        Dictionary<string, object> jsonSaveData = Json.Deserialize(savedWaitSaveData) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kv in jsonSaveData)
        {
            saveData[kv.Key] = (string)kv.Value;
        }

        // 送信
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["userId"] = userId;
        args["apiUpdateKey"] = apiUpdateKey;
        // The counter comes from the previous reply's nextUpdateCount and is sent back together
        // with the user id and update key.
        args["updateCallCount"] = L4_PlayerPrefs.GetLong("updateCallCount");
        args["dataArray"] = saveData;
        API.APIRequest("saveUserData", Json.Serialize(args)
            , (response) =>
            {
                // 成功時
                Dictionary<string, object> saveUserDataResult = response as Dictionary<string, object>;
                // A changed update key ends the handler by throwing before anything pending is
                // removed.
                if ((string)saveUserDataResult["error"] == "Update key was changed")
                {
                    throw new Exception("SendSaveData : Update key was changed");
                }
                // Only what was sent leaves the data waiting to be sent; a value set while this save
                // was out stays for the next save.
                Dictionary<string, object> waitSaveData = Json.Deserialize(L4_PlayerPrefs.GetString("SendWaitSaveData")) as Dictionary<string, object> ?? new Dictionary<string, object>();
                foreach (KeyValuePair<string, string> kv in saveData)
                {
                    object waitValue;
                    // For example, if dia was sent as "5" but pending now holds "7", the key stays
                    // pending and goes out with the next save.
                    if (waitSaveData.TryGetValue(kv.Key, out waitValue) && (string)waitValue == kv.Value)
                    {
                        waitSaveData.Remove(kv.Key);
                    }
                }
                // Both branches keep the removal above; this branch only skips writing the sent
                // values into the local map.
                if ((string)saveUserDataResult["error"] == "Already processed data")
                {
                    //データは変更していないので、更新しなかったエラー
                    Debug.Log("SendSaveData : 処理済みでした");
                }
                else
                {
                    // 保存APIアクセスできて、それぞれのデータ更新処理が失敗したかどうかか関係なく進める
                    foreach (KeyValuePair<string, string> kv in saveData)
                    {
                        // Keys still pending keep their newer local value; sent values are written
                        // back only for keys that have left the pending set.
                        if (!waitSaveData.ContainsKey(kv.Key))
                        {
                            data[kv.Key] = new L4_EVariable.EString(kv.Value);
                        }
                    }
                }

                // An empty pending set is stored as an empty string, so the next SendSaveData
                // takes its early return.
                L4_PlayerPrefs.SetString("SendWaitSaveData", waitSaveData.Count == 0 ? string.Empty : Json.Serialize(waitSaveData));
                // The reply's nextUpdateCount arrives as text and is parsed into the counter sent
                // with the next save.
                L4_PlayerPrefs.SetLong("updateCallCount", long.Parse((string)saveUserDataResult["nextUpdateCount"]));

                successAction();
            }
            , () =>
            {
                //失敗した時
            });
    }

    /// <summary>
    /// ログイン
    /// </summary>
    /// <returns></returns>
    public static void Login(System.Action successAction)
    {
        // Steps run in a chain: device id, login request, map rebuild, pending send, then
        // DiaAPI.InitializePurchaser, which is handed successAction.
        GetUniqueId((s) =>
        {
            //デバイスのユニークIDを使ってログインAPI叩く
            API.APIRequest("login", s
                    , (response) =>
                    {
                        // ログイン成功時
                        Dictionary<string, object> loginResult = response as Dictionary<string, object>;
                        Debug.Log("ログイン成功 ユーザーID:" + loginResult["userId"]);
                        userId = (string)loginResult["userId"];

                        // API系 保存
                        Dictionary<string, object> apiData = loginResult["API"] as Dictionary<string, object>;
                        apiUpdateKey = (string)apiData["apiUpdateKey"];

                        // ゲームデータ系 保存
                        Dictionary<string, object> userData = loginResult["UserData"] as Dictionary<string, object>;
                        // The map is replaced, not merged, so local changes made before this reply
                        // remain only in the pending set, which SendSaveData sends next.
                        data = new Dictionary<string, L4_EVariable.EString>();
                        // 初回は値がnull
                        data["dia"] = new L4_EVariable.EString("0");
                        // A null UserData on a first login leaves only dia at "0"; server values
                        // overwrite that default when they are present.
                        if (userData != null)
                        {
                            // 初回じゃない場合
                            foreach (KeyValuePair<string, object> kv in userData)
                            {
                                data[kv.Key] = new L4_EVariable.EString((string)kv.Value);
                            }
                        }
                        // The dia count is copied into DiaAPI only after the map has been rebuilt.
                        DiaAPI.diaCount = GetLong("dia");

                        // Changes left pending from earlier sessions are sent before purchases are
                        // set up.
                        SendSaveData(() =>
                        {
                            DiaAPI.InitializePurchaser(successAction);
                        });
                    }
                    , () =>
                    {
                    }
                );
        });
    }


    /// <summary>
    /// サーバーと通信を行い、ユーザーデータを更新する
    /// </summary>
    public static void ReloadUserData(System.Action successAction)
    {
        // Sends the user id as the request body and rebuilds the key and map the same way Login
        // does, but sends nothing pending.
        API.APIRequest("reloadUserData", userId
                , (response) =>
                {
                    // 取得成功時
                    Dictionary<string, object> loginResult = response as Dictionary<string, object>;
                    // API系 保存
                    Dictionary<string, object> apiData = loginResult["API"] as Dictionary<string, object>;
                    apiUpdateKey = (string)apiData["apiUpdateKey"];

                    // ゲームデータ系 保存
                    Dictionary<string, object> userData = loginResult["UserData"] as Dictionary<string, object>;
                    data = new Dictionary<string, L4_EVariable.EString>();
                    // 初回は値がnull
                    data["dia"] = new L4_EVariable.EString("0");
                    if (userData != null)
                    {
                        // 初回じゃない場合
                        foreach (KeyValuePair<string, object> kv in userData)
                        {
                            data[kv.Key] = new L4_EVariable.EString((string)kv.Value);
                        }
                    }
                    DiaAPI.diaCount = GetLong("dia");

                    successAction();
                }
                , () =>
                {
                }
            );
    }

    /// <summary>
    /// 購入可能ユーザーの場合のユニークIDを取得
    /// </summary>
    /// <param name="successAction"></param>
    static void GetUniqueId(Action<string> successAction)
    {
        // The result is cached in uniqueId so later calls skip authentication. A debug build uses
        // the stored GUID from GetUUID, and other builds use the Play Games user id prefixed with
        // Android_.
        Popup_Connecting.View();
        if (uniqueId.Value != string.Empty)
        {
            // 既に取得はできていた
            Popup_Connecting.Hide();
            successAction(uniqueId.Value);
            return;
        }
        if (Debug.isDebugBuild)
        {
            // デバッグ 認証なし
            uniqueId.Value = GetUUID();
            Popup_Connecting.Hide();
            successAction(uniqueId.Value);
            return;
        }

        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // On failure the server error popup is shown and successAction never runs, so the login
        // chain stops here.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                uniqueId.Value = "Android_" + Social.localUser.id;
                Debug.Log("AuthUniqueId Android ID:" + uniqueId.Value);
                successAction(uniqueId.Value);
            }
            else
            {
                Popup_ServerError.View(true);
            }
        });
    }

    /// <summary>
    /// iOSの時、機種変更前のユニークIDを保存しておくためにGameCenterログインをかます。 
    /// </summary>
    /// <param name="successAction"></param>
    public static void LoginToGameCenter(Action<string> successAction)
    {
        // Gives the Game Center user id prefixed with iOS_, without storing it in uniqueId.
        Popup_Connecting.View();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Popup_Connecting.Hide();
                successAction("iOS_" + Social.localUser.id);
                return;
            }

            Popup_ServerError.View(true);
        });
    }


    /// <summary>
    /// Returns testUUID when it is set. Otherwise it reads the saved id from PlayerPrefs, decoded
    /// by L4_Blowfish under the AuthUniqueId label.
    /// </summary>
    static string GetUUID()
    {
        if (testUUID != string.Empty)
        {
            return testUUID;
        }
        string savedUUID = string.Empty;
        try
        {
            // A decode failure is treated the same as no saved id, so the empty value stays and a
            // new one is made below.
            savedUUID = L4_Blowfish.GetWebclapBlowfishDecodedText(PlayerPrefs.GetString("AuthUniqueId", string.Empty), "AuthUniqueId");
        }
        catch (Exception)
        {
            // decodeできなかった場合は保存されているデータがなかったので
        }
        if (savedUUID == string.Empty)
        {
            // The new GUID is saved encoded, so later runs reuse it and log into the same user.
            savedUUID = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString("AuthUniqueId", L4_Blowfish.GetWebclapBlowfishEncodedText(savedUUID, "AuthUniqueId"));
        }
        return savedUUID;
    }
}
