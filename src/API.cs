/*
 * Sends one request to the server for a named mode, then decrypts and checks the reply, and hands
 * its "response" member to the caller. The value is wrapped in a JSON object and encrypted with
 * the mode's key1 then key2, with two random characters put in front. That result and the mode
 * name go into an envelope that is encrypted again with a key shared by all modes, and sent as the
 * "a" query parameter. Replies lose their first two characters and are decrypted with key4 then
 * key3. A reply counts as a success only with no server errors, no maintenance flag and no forced
 * update, and a success also syncs ServerTime. The last request's arguments are kept in static
 * fields so the server-error popup can send it again through the same path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

// APIへのアクセスを行う
public class API {

    /// <summary>
    /// The request path is added straight after this value ("api.php?a=..."), so it must already
    /// end with a path separator.
    /// </summary>
    public static string serverURL;
    
    /// <summary>
    /// Holds 62 characters, and each is equally likely for the two-character prefix, since
    /// Random.Range(0, Length) with ints excludes the upper bound.
    /// </summary>
    static string randomString = "0123456789qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";

    /// <summary>
    /// Encrypts the outer envelope. It cannot depend on apiMode the way keySetting does, because
    /// the mode name itself travels inside this envelope.
    /// </summary>
    static string modeDecodeKey = "<mode-key>";
    
    /// <summary>
    /// Per-mode keys: key1 and key2 encrypt requests, and key4 then key3 decrypt replies. An
    /// apiMode that is not listed throws KeyNotFoundException while the URL is built, outside the
    /// reply's try block, so the exception reaches the APIRequest caller.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> keySetting = new Dictionary<string, Dictionary<string, string>>() {
        {"ping", new Dictionary<string, string>(){{"key1", "<ping-key1>"}, {"key2", "<ping-key2>"}, {"key3", "<ping-key3>"}, {"key4", "<ping-key4>"}}},

        {"login", new Dictionary<string, string>(){{"key1", "<login-key1>"}, {"key2", "<login-key2>"}, {"key3", "<login-key3>"}, {"key4", "<login-key4>"}}},
        {"saveUserData", new Dictionary<string, string>(){{"key1", "<save-key1>"}, {"key2", "<save-key2>"}, {"key3", "<save-key3>"}, {"key4", "<save-key4>"}}}, 
        {"reloadUserData", new Dictionary<string, string>(){{"key1", "<reload-key1>"}, {"key2", "<reload-key2>"}, {"key3", "<reload-key3>"}, {"key4", "<reload-key4>"}}},

        {"payAndroid", new Dictionary<string, string>(){{"key1", "<pay-android-key1>"}, {"key2", "<pay-android-key2>"}, {"key3", "<pay-android-key3>"}, {"key4", "<pay-android-key4>"}}},
        {"payIOS", new Dictionary<string, string>(){{"key1", "<pay-ios-key1>"}, {"key2", "<pay-ios-key2>"}, {"key3", "<pay-ios-key3>"}, {"key4", "<pay-ios-key4>"}}},
        {"payEditor", new Dictionary<string, string>(){{"key1", "<pay-editor-key1>"}, {"key2", "<pay-editor-key2>"}, {"key3", "<pay-editor-key3>"}, {"key4", "<pay-editor-key4>"}}},
        {"useDia", new Dictionary<string, string>(){{"key1", "<use-dia-key1>"}, {"key2", "<use-dia-key2>"}, {"key3", "<use-dia-key3>"}, {"key4", "<use-dia-key4>"}}},

        {"AccountLinkSet", new Dictionary<string, string>(){{"key1", "<link-set-key1>"}, {"key2", "<link-set-key2>"}, {"key3", "<link-set-key3>"}, {"key4", "<link-set-key4>"}}},
        {"AccountLinkOldData", new Dictionary<string, string>(){{"key1", "<link-old-key1>"}, {"key2", "<link-old-key2>"}, {"key3", "<link-old-key3>"}, {"key4", "<link-old-key4>"}}},

        {"talkSetting", new Dictionary<string, string>(){{"key1", "<talk-key1>"}, {"key2", "<talk-key2>"}, {"key3", "<talk-key3>"}, {"key4", "<talk-key4>"}}},
        {"storySetting", new Dictionary<string, string>(){{"key1", "<story-key1>"}, {"key2", "<story-key2>"}, {"key3", "<story-key3>"}, {"key4", "<story-key4>"}}},
    };

    // 接続エラー用パラメータ
    static string apiMode_forRetry, sendValue_forRetry;
    /// <summary>
    /// Only the most recent request is kept, so a newer APIRequest overwrites these and a retry
    /// replays the newer one.
    /// </summary>
    static Action<object> successAction_forRetry;
    static Action errorAction_forRetry;

    
    /// <summary>
    /// API呼び出し
    /// </summary>
    /// <param name="apiMode">Mode.</param>
    /// <param name="sendValue">Send value.</param>
    /// <param name="successAction">Success action.</param>
    /// <param name="errorAction">Error action.</param>
    public static void APIRequest(string apiMode, string sendValue, Action<object> successAction, Action errorAction)
    {
        // リトライ用にパラメータを保存
        apiMode_forRetry = apiMode;
        // Saved before anything can fail, so a retry from the error popup reuses exactly these
        // arguments.
        sendValue_forRetry = sendValue;
        successAction_forRetry = successAction;
        errorAction_forRetry = errorAction;

        // リトライ
        Popup_ServerError.retryAction = () => { RetryAPIRequestFromErrorPopup(); };

        // APIリクエスト
        Debug.Log("API Request\n" + "{\"mode\":\"" + apiMode + "\",\"value\":\"" + sendValue + "\"}");

        // エンコード
        var d = new Dictionary<string, string> {
            {"value", sendValue},
            {"yama", "kawa"},
        };

        // The URL is serverURL + "api.php?a=" + encrypted {"mode":...,"value":...}. The envelope
        // is built by string concatenation, while sendValue itself is escaped by Json.Serialize in
        // the inner dictionary.
        var url = serverURL;
        url += "api.php?a=";
        // If any encryption step throws, GetEncodedString yields an empty string, so the request
        // is still sent with an empty or partial payload.
        url += GetEncodedString("{\"mode\":\"" + apiMode + "\",\"value\":\"" + GetAPIEncodeString(apiMode, Json.Serialize(d)) + "\"}", modeDecodeKey);

        // リクエスト送信
        Popup_Connecting.View();
        // The first callback receives the reply body and the second receives a transport error
        // text; both end in either successAction or APIError.
        L4_WWW.GetServerResponceAsync(
            url, 10f,
            s => {
                // 成功
                // レスポンスをAPI毎のデコードプロセスに送る
                Dictionary<string, object> responceData;
                // Decode failures, non-JSON replies, wrong casts, missing serverSetting entries
                // and unparsable versions or times all land in the catch and go to APIError.
                // successAction runs after this block, so exceptions thrown inside it are not
                // caught here.
                try
                {
                    var responceString = GetAPIDecodeString(apiMode, s);
                    Debug.Log("API Response mode[" + apiMode + "]\n" + responceString);
                    // The "as" cast gives null when the reply is valid JSON but not an object, and
                    // the next check treats that as invalid.
                    responceData = Json.Deserialize(responceString) as Dictionary<string, object>;

                    // 送信データに不備があるのか、サーバー側で何らかの処理中に停止したのか
                    // ステータスコードが出るので、そのコードに応じて何かリアクション的なことをする
                    // レスポンスのエラーはアプリ側でユーザーにリアクション起こさせるために残している
                    if (responceData == null || !responceData.ContainsKey("error")) {
                        // A null object and an object without an "error" key are both reported as
                        // "Invalid Response".
                        APIError("Invalid Response", errorAction);
                        return;
                    }

                    // error配列
                    // エラーが一つも無いならここはスルー
                    var errorList = responceData["error"] as List<object>;
                    // Each entry is cast to string. A non-string entry, or an "error" value that
                    // is not a list, throws and is reported through the catch.
                    var errorListStringList = new List<string>();
                    foreach (var error in errorList) {
                        errorListStringList.Add((string)error);
                    }
                    // Any server-reported error stops processing, and all messages are shown
                    // together.
                    if (errorListStringList.Count > 0) {
                        APIError(errorListStringList.ToArray(), errorAction);
                        return;
                    }

                    // サーバー共通データ
                    var serverSetting = responceData["serverSetting"] as Dictionary<string, object>;

                    // メンテナンス中
                    if ((string)serverSetting["isMaintenance"] == "1") {
                        // Comparison is with the literal string "1". On maintenance neither
                        // successAction nor errorAction is called, and the retry action stays set.
                        Debug.LogWarning("メンテナンス中です");
                        Popup_Maintenance.View();
                        return;
                    }

                    // アップデート必須
                    var currentAppVersion = float.Parse(Application.version, CultureInfo.InvariantCulture);
                    // Stays 0 on other platforms (such as the editor), so the check below is false
                    // for any positive app version.
                    var needUpdateVersion = 0f;
                    if (L4.platformMode == L4.PlatformMode.Android) {
                        needUpdateVersion = float.Parse((string)serverSetting["needUpdateVersionAndroid"], CultureInfo.InvariantCulture);
                    } else if (L4.platformMode == L4.PlatformMode.iOS) {
                        needUpdateVersion = float.Parse((string)serverSetting["needUpdateVersionIOS"], CultureInfo.InvariantCulture);
                    }
                    // The comparison is inclusive: with version "1.5" and a server value "1.5",
                    // the app must update. Application.version must parse as a single float, so
                    // "1.2.3" throws and is reported as an error.
                    if (currentAppVersion <= needUpdateVersion) {
                        Debug.LogWarning("アップデート縛り対象です");
                        Popup_MustUpdate.View();
                        return;
                    }

                    // サーバー時間同期
                    ServerTime.SetTime(int.Parse((string)serverSetting["serverTime"]));
                }
                catch (Exception ex)
                {
                    // デコード時に解析できない文字列が来ることがあるので
                    APIError(ex.ToString(), errorAction);
                    // Returning here skips hiding the connecting popup; APIError shows the error
                    // popup instead.
                    return;
                }


                // OK
                Popup_Connecting.Hide();
                // The retry action is cleared only on success, so a failed request can still be
                // retried from the popup.
                Popup_ServerError.retryAction = null;   // リトライ用削除
                // Only the "response" member reaches the caller. A reply without it throws here,
                // outside the try block.
                successAction(responceData["response"]);
            },
            s => {
                // 通信エラー
                APIError(s, errorAction);
            }
        );
    }


    // APIエラー時

    /// <summary>
    /// エラー表示とリトライアクション
    /// </summary>
    /// <param name="errors">Errors.</param>
    /// <param name="errorAction">Error action.</param>
    static void APIError(string[] errors, Action errorAction) {
        // Joins messages with a blank line after each: ["A","B"] becomes "A\n\nB\n\n".
        var errorDetail = string.Empty;
        foreach (var error in errors) {
            errorDetail += error + "\n\n";
        }
        APIError(errorDetail, errorAction);
    }

    /// <summary>
    /// errorAction runs right after the popup is shown, not after the user answers it, so it must
    /// not be null.
    /// </summary>
    static void APIError(string errorDetail, Action errorAction) {
        // エラー表示
        Debug.Log("API エラー\n" + errorDetail);
        Popup_ServerError.View(false);

        // 再開処理
        errorAction();
    }

    /// <summary>
    /// APIリトライ
    /// </summary>
    static void RetryAPIRequestFromErrorPopup() {
        Debug.Log("API リトライ");
        // Goes through APIRequest again, which stores the same arguments and builds a new URL with
        // a new random prefix.
        APIRequest(apiMode_forRetry, sendValue_forRetry, successAction_forRetry, errorAction_forRetry);
    }


    // エンコード、デコード

    static string GetEncodedString(string targetString, string key) {
        // On any exception the empty string is returned and the exception is dropped.
        var encodedString = string.Empty;
        try {
            encodedString = L4_Blowfish.GetWebclapBlowfishEncodedText(targetString, key);
        } catch (Exception) {
            
        }
        return encodedString;
    }

    /// <summary>
    /// Same contract as GetEncodedString: an empty string on failure.
    /// </summary>
    static string GetDecodedString(string targetString, string key) {
        var decodedString = string.Empty;
        try {
            decodedString = L4_Blowfish.GetWebclapBlowfishDecodedText(targetString, key);
        } catch (Exception) {
            
        }
        return decodedString;
    }

    /// <summary>
    /// エンコード
    /// </summary>
    /// <returns></returns>
    static string GetAPIEncodeString(string apiMode, string targetString) {
        // デバック用
        // エンコードにわざと通信的には失敗しないが、ただしく処理が動かない状態の
        // データを送信してみて検証する為に狂わせた状態を作る
        if (errorStatus == 1) {
            // With errorStatus 1 the inner value is empty, so the transport succeeds but the value
            // sent cannot be used.
            return string.Empty;
        }

        // Requests use key1 then key2, and replies use different keys (key4 then key3), so each
        // direction has its own pair.
        var e = GetEncodedString(targetString, keySetting[apiMode]["key1"]);
        e = GetEncodedString(e, keySetting[apiMode]["key2"]);
        // A fresh prefix character is picked for each call, so repeated identical requests usually
        // produce different URLs.
        e = randomString.Substring(UnityEngine.Random.Range(0, randomString.Length), 1) + e;
        e = randomString.Substring(UnityEngine.Random.Range(0, randomString.Length), 1) + e;
        return e;
    }

    /// <summary>
    /// デコード
    /// </summary>
    /// <returns></returns>
    static string GetAPIDecodeString(string apiMode, string targetString) {
        // デバック用
        // デコード時にわざと失敗するようにして、エラーのハンドリングを試す為の差し替え版
        if (errorStatus == 2) {
            // With errorStatus 2 the decoded reply is empty, which sends reply handling into
            // APIError.
            return string.Empty;
        }

        // Drops the two leading characters. A reply shorter than two characters throws here, and
        // APIRequest's catch reports it.
        var t = targetString.Substring(2);
        t = GetDecodedString(t, keySetting[apiMode]["key4"]);
        t = GetDecodedString(t, keySetting[apiMode]["key3"]);
        return t;
    }


    // デバックモード

    // 端末から通信状態をオフにした時にエラー検証が難しいのでフラグで0ではないプログラム側での不具合状態を偽装
    // エンコード時と、デコード時それぞれで
    //     常に不正なデータを生成する送信パターン
    //     常に不正なデータが抽出されるパターン
    // を試したい
    static int errorStatus;
    /// <summary>
    /// Cycles 0 → 1 → 2 → 0 and returns the new value; the flag applies to every mode.
    /// </summary>
    public static int ChangeErrorStatus() {
        errorStatus++;
        if (errorStatus >= 3) {
            errorStatus = 0;
        }
        return errorStatus;
    }
}
