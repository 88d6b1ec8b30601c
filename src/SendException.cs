/*
 * Reports a log message and stack trace to the server's error.php, encrypted as JSON with one
 * fixed key. It calls successAction whether the request succeeds or fails, so the caller's flow
 * continues either way. Unlike API.APIRequest, it uses no per-mode keys or random prefix, and it
 * does not decode the reply.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class SendException {

    // エンコード鍵
    static string decodeKey = "<exception-key>";


    /// <summary>
    /// 例外情報をサーバーに送信
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="logString"></param>
    /// <param name="stackTrace"></param>
    /// <param name="successAction"></param>
    public static void Send(string userId, string logString, string stackTrace, Action successAction) {
        var url = API.serverURL;
        url += "error.php";
        var d = new Dictionary<string, string> {
            {"userId", userId},
            {"logString", logString},
            {"stackTrace", stackTrace},
        };
        // There is no try block here, so an encryption exception reaches the caller, unlike
        // API.GetEncodedString.
        url += "?a=" + L4_Blowfish.GetWebclapBlowfishEncodedText(Json.Serialize(d), decodeKey);

        Popup_Connecting.View();
        L4_WWW.GetServerResponceAsync(
            url, 10f,
            s => {
                // 成功
                Popup_Connecting.Hide();
                successAction();
            },
            s => {
                // 失敗
                Popup_Connecting.Hide();
                // Failure ends the same way as success, so the report is sent at most once.
                successAction();
            }
        );
    }
}
