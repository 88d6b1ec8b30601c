/*
 * Initializes the development scene. Unless the active layout is in nonInitializeTargetLayout, it
 * logs in through UserData and waits frame by frame for the login callback. It then sets
 * isInitialized and destroys its own object a frame later. On a skipped layout isInitialized is
 * set at once, with no login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 開発ツール用シーンのコントローラ
/// </summary>
public class DeveropSceneController : MonoBehaviour 
{
    public static bool isInitialized = false;
    string[] nonInitializeTargetLayout = {
        "Layout_Title",
    };

    void Start () 
    {
        StartCoroutine(InitializedCoroutine());
    }

    IEnumerator InitializedCoroutine()
    {
        #region ログを取る処理
        Debug.Log("--DeveropSceneControllerによる初期化開始--");
        yield return null;
        #endregion
        #region 初期化をスキップするか
        // IndexOf gives -1 when the current layout name is not in the list, so only listed layouts
        // skip login.
        if(Array.IndexOf(nonInitializeTargetLayout, L4_LayoutController.activeLayoutName) != -1)
        {
            Debug.LogWarning("現在のレイアウトはDeveropSceneController.nonInitializeTargetLayoutに設定されているため、DeveropSceneControllerによる初期化はスキップされます");
            DeveropSceneController.isInitialized = true;
            yield break;
        }
        #endregion

        #region ログイン
        bool loginFlag = false;
        UserData.Login(
            ()=>loginFlag = true
            );
        while(loginFlag == false) // 処理終わっていたら次に進ませる
        {
            yield return null;
        }
        #endregion

        // 初期化フラグ立てる
        DeveropSceneController.isInitialized = true;

        Debug.Log("--DeveropSceneControllerによる初期化終了--");

        yield return null;
        Destroy(gameObject);
    }
}
