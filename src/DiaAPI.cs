/*
 * Handles the in-app currency "dia": it sets up Purchaser with store product IDs, spends dia
 * through the "useDia" mode, and passes store receipts to the server. Buying first saves user data
 * and then asks Purchaser to buy. When Purchaser reports a receipt, its payload is saved in
 * PlayerPrefs, sent as "payAndroid", removed once accepted, and user data is reloaded before the
 * stored success action runs. RetrySendToServer resends the oldest saved payload, one per call.
 * Initialize must run before InitializePurchaser or BuyDia, because both use the purchaser it
 * creates.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class DiaAPI {

    // 商品id設定
    static Dictionary<string, string> androidProductIds = new Dictionary<string, string>() {
        {"test_dia"  , "test_dia"},
        {"start_dash", "start_dash"},
        {"dia200"    , "dia200"},
        {"dia1100"   , "dia1100"},
        {"dia2500"   , "dia2500"},
        {"dia8000"   , "dia8000"},
    };

    /// <summary>
    /// Uses the same keys as the Android map, so either map can be looked up with the same product
    /// key.
    /// </summary>
    static Dictionary<string, string> iOSProductIds = new Dictionary<string, string>() {
        {"test_dia"  , "jp.galrinix.IkemenTalk.test_dia"},
        {"start_dash", "jp.galrinix.IkemenTalk.start_dash"},
        {"dia200"    , "jp.galrinix.IkemenTalk.dia200"},
        {"dia1100"   , "jp.galrinix.IkemenTalk.dia1100"},
        {"dia2500"   , "jp.galrinix.IkemenTalk.dia2500"},
        {"dia8000"   , "jp.galrinix.IkemenTalk.dia8000"},
    };

    // 所持ダイヤ数
    public static long diaCount {
        get {return _diaCount;}
        set {_diaCount = value;}
    }
    static long _diaCount;


    // 課金管理クラス
    static Purchaser purchaser;

    // サーバー送信後の成功時アクション
    static Action successActionAfterSendServer;


    /// <summary>
    /// ダイヤ管理初期化
    /// </summary>
    public static void Initialize() {
        // Set before the component is added, so Purchaser already sees the maps when Unity runs
        // Awake during AddComponent.
        Purchaser.androidProductIds = androidProductIds;
        Purchaser.iOSProductIds = iOSProductIds;

        // The object is kept across scene loads. A second Initialize call creates another object
        // and replaces the purchaser reference.
        var o = new GameObject("IAPManager");
        purchaser = o.AddComponent<Purchaser>();
        L4.DontDestroyOnLoad(o);
    }


    /// <summary>
    /// 課金システムストア接続
    /// </summary>
    /// <param name="successAction"></param>
    public static void InitializePurchaser(Action successAction) {
        // スクリプトからの課金完了時のバックエンドでのプロセス
        successActionAfterSendServer = successAction;
        // The receipt's "Payload" is itself a JSON string that SendToServer parses again. It is
        // saved before sending so that an interrupted or failed send can be retried later.
        Purchaser.successAction = receipt => {
            var receiptJson = MiniJSON.Json.Deserialize(receipt) as Dictionary<string, object>;
            SavePayload((string)receiptJson["Payload"]);
            // successActionAfterSendServer is read when the receipt arrives, so the action stored
            // by the latest BuyDia_Step2 runs, not the one given to InitializePurchaser.
            SendToServer((string)receiptJson["Payload"], () => BuyDia_Step3(successActionAfterSendServer));
        };


        purchaser.Initialize(successAction);
    }


    /// <summary>
    /// ダイヤ使用
    /// </summary>
    /// <param name="useCount">使用ダイヤ数</param>
    /// <param name="afterUseStatus">使用後ステータス</param>
    /// <param name="successAction">成功時のアクション</param>
    /// <param name="logValue1">取り扱い用アプリ内ログ情報</param>
    public static void UseDia(int useCount, Dictionary<string, string> afterUseStatus, string logKey, Action successAction,
                              string logValue1 = "", string logValue2 = "", string logValue3 = "", string logValue4 = "", string logValue5 = "") {
        // The spend request is sent only after the current user data has been saved.
        UserData.SendSaveData(() => UseDiaStep2(useCount, afterUseStatus, logKey, successAction, logValue1, logValue2, logValue3, logValue4, logValue5));
    }

    public static void UseDiaStep2(int useCount, Dictionary<string, string> afterUseStatus, string logKey, Action successAction,
                              string logValue1, string logValue2, string logValue3, string logValue4, string logValue5) {
        // API通信

        var sendValue = new Dictionary<string, object>();
        sendValue["userId"] = UserData.userId;
        sendValue["useCount"] = useCount;
        // Combines userId, local time as "MMddhhmmss" (hh is the 12-hour clock) and a random
        // 0–9998, giving for example "u1_0314093005_42".
        sendValue["uniqueKey"] = UserData.userId + "_" + DateTime.Now.ToString("MMddhhmmss") + "_" + UnityEngine.Random.Range(0, 9999);
        // The status dictionary is serialized to a string that is nested inside sendValue, so the
        // server receives JSON within JSON.
        sendValue["afterUseStatusJson"] = Json.Serialize(afterUseStatus);
        sendValue["logKey"] = logKey;
        sendValue["logValue1"] = logValue1;
        sendValue["logValue2"] = logValue2;
        sendValue["logValue3"] = logValue3;
        sendValue["logValue4"] = logValue4;
        sendValue["logValue5"] = logValue5;

        var apiModeString = "useDia";
        var sendValueString = Json.Serialize(sendValue);

        API.APIRequest(
            apiModeString,
            sendValueString,
            (response) => {
                // 成功

                // エラー情報
                var d_response = response as Dictionary<string, object>;
                // The response must contain a string "error". Whatever its value, user data is
                // reloaded and successAction runs, and only "Already processed data" is logged.
                if ((string)d_response["error"] == "InvalidJson") {
                }
                if ((string)d_response["error"] == "InsufficientDiaCount") {
                }
                if ((string)d_response["error"] == "Already processed data") {
                    Debug.Log("UseDia : 処理済みでした");
                }

                UserData.ReloadUserData(successAction);
            },
            () => {
                // 失敗
            }
        );
    }


    /// <summary>
    /// ダイヤ購入
    /// </summary>
    /// <param name="productKey"></param>
    /// <param name="successAction"></param>
    public static void BuyDia(string productKey, Action successAction) {
        Popup_Connecting.View();
        // Saving first means the server has current data before the store purchase starts.
        UserData.SendSaveData(() => BuyDia_Step2(productKey, successAction));
    }

    static void BuyDia_Step2(string productKey, Action successAction) {
        Popup_Connecting.View();
        // Stored for the receipt callback set in InitializePurchaser, which runs after the store
        // reports completion.
        successActionAfterSendServer = successAction;
        purchaser.BuyConsumable(productKey);
    }

    static void BuyDia_Step3(Action successAction) {
        Popup_Connecting.View();
        UserData.ReloadUserData(successAction);
    }

    /// <summary>
    /// サーバーにデータ送信
    /// </summary>
    /// <param name="Payload"></param>
    /// <param name="successAction"></param>
    public static void SendToServer(string Payload, Action successAction) {
        // Returns without calling successAction, so the saved payload stays in PlayerPrefs for
        // RetrySendToServer.
        if (UserData.userId == string.Empty) {
            Debug.LogWarning("DiaAPI.SendToServer() ログインしていません！");
            return;
        }

        var sendValue = new Dictionary<string, object>();
        var apiModeString = string.Empty;

        sendValue["userId"] = UserData.userId;
        sendValue["appVersion"] = "" + Application.version;
        // The payload must be JSON with string "signature" and "json" fields, which are sent as
        // signature and originalJson.
        var payloadJson = Json.Deserialize(Payload) as Dictionary<string, object>;
        sendValue["signature"] = (string)payloadJson["signature"];
        sendValue["originalJson"] = (string)payloadJson["json"];

        // The mode is "payAndroid" whatever the platform.
        apiModeString = "payAndroid";

        var sendValueString = Json.Serialize(sendValue);

        API.APIRequest(
            apiModeString,
            sendValueString,
            (response) => {
                // 成功
                RemovePayload(Payload);
                // Reached only on success; on failure the empty error action leaves the payload
                // saved.
                successAction();
            },
            () => {
            }
        );

    }


    /// <summary>
    /// 未送信ペイロードの再送信
    /// </summary>
    public static void RetrySendToServer(Action successAction) {
        Popup_Connecting.View();
        // User data is saved before the stored payload is resent.
        UserData.SendSaveData(() => RetrySendToServer_Step2(successAction));
    }

    public static void RetrySendToServer_Step2(Action successAction) {
        Popup_Connecting.Hide();

        // ログインチェック
        if (UserData.userId == string.Empty) {
            Debug.LogWarning("DiaAPI.RetrySendToServer() ログインしていません！");
            // Unlike SendToServer, a missing login still continues the caller's flow.
            successAction();
            return;
        }

        // 未送信のペイロードを取得
        var l = LoadPayload();
        // SavePayload appends, so l[0] is the oldest unsent payload.
        if (l.Count == 0) {
            Debug.Log("リトライ対象のPayloadはありません");
            successAction();
            return;
        }

        Popup_Connecting.View();
        SendToServer(l[0], () => { RetrySendToServer_Step3(successAction); });
    }

    static void RetrySendToServer_Step3(Action successAction) {
        Popup_Connecting.View();
        UserData.ReloadUserData(successAction);
    }

    /// <summary>
    /// ペイロードを保存
    /// </summary>
    static void SavePayload(string payload) {
        // A duplicate payload is added as a second entry, and RemovePayload's List.Remove deletes
        // only the first match.
        var l = LoadPayload();
        l.Add(payload);
        PlayerPrefs.SetString("payload", Json.Serialize(l));
    }

    /// <summary>
    /// ペイロードを読み込み
    /// </summary>
    static List<string> LoadPayload() {
        // A missing key gives an empty string, which ends in an exception caught below, so the
        // result is an empty list. A non-string element stops the loop and keeps the entries read
        // before it.
        var l = new List<string>();
        try {
            // 存在しなかったらデシリアライズに失敗する
            var a = Json.Deserialize(PlayerPrefs.GetString("payload", string.Empty)) as List<object>;
            foreach (var p in a) {
                l.Add((string)p);
            }
        } catch (Exception) {
            
        }
        return l;
    }

    /// <summary>
    /// ペイロードを削除
    /// 処理済みを再送信しないようにする為
    /// </summary>
    /// <param name="payload"></param>
    static void RemovePayload(string payload) {
        var l = LoadPayload();
        l.Remove(payload);
        PlayerPrefs.SetString("payload", Json.Serialize(l));
    }
}
