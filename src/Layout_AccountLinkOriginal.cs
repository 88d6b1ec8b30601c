/*
 * Starts account linking with Game Center. The saved data is sent to the server, and Game Center
 * login returns an ID. LinkStep2 then asks the server whether data already exists under that ID.
 * If not, the current user ID is linked to it and the completion popup opens; if so, the screen
 * moves to Layout_AccountLinkAhead so the user can choose which data to keep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Layout_AccountLinkOriginal : L4_LayoutController
{
    /// <summary>
    /// Set by the caller before switching here; the back button returns to it.
    /// </summary>
    public static string beforeLayout = "Layout_Title";

    public static string gameCenterId;

    public override IEnumerator OnActiveLayout()
    {
        if(!L4.forceDisableDebugMode) SubLayout_Debug.View(); // デバックボタン表示

        // The PlayerPrefs flag defaults to 0, so a device that has never linked sees DoLink. After
        // a successful link it is 1 and only CantLink shows, even after leaving and returning.
        if(PlayerPrefs.GetInt("iOS_AccountLinked",0) == 0)
        {
            Show("DoLink");
            Hide("CantLink");
        }
        else
        {
            Hide("DoLink");
            Show("CantLink");
        }
        #region ヘッダーの戻るボタン
        L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), () => {
            L4_LayoutController.ChangeLayout(beforeLayout);
            L4_Sound.PlaySE("se_tap");
        }, false);
        #endregion

        #region 連携スタートするボタン
       L4_ClickEvent.SetOnClickEvent(Find("DoLink"), () => {
           LinkStart();
           L4_Sound.PlaySE("se_tap");
       }, false);
        #endregion

        #region データ連絡が完了した時のポップ表示するボタン(テスト用)
        L4_ClickEvent.SetOnClickEvent(Find("Button_Popup_ConpleteLinkData"), () => {
            Popup_ConpleteLinkData.View();
            L4_Sound.PlaySE("se_tap");
        }, false);
        #endregion

        transform.Find("Name/TextValue").GetComponent<TextMeshPro>().text = SaveData.GetFamilyName() + " " + SaveData.GetFirstName();

        transform.Find("ID/TextValue").GetComponent<TextMeshPro>().text = UserData.userId;
        yield return null;
    }

    void LinkStart()
    {
         //ログインしてgamecenterIDをゲットそしてstep2へ
        UserData.SendSaveData(() => { // サーバにsave送る
            UserData.LoginToGameCenter((s)=>{
            gameCenterId = s; 
            LinkStep2(gameCenterId); 
        });});

    }

    void LinkStep2(string gameCenterId) {
        // 連携先が存在してるか確認 (リクエストで)
        AccountLink.CheckExistGameData(gameCenterId, (flag) => {
            if( !flag ){ // 連携先にデータがない
                AccountLink.LinkGameData(UserData.userId, gameCenterId, () =>{
                    // ココにくるという事は　連携できてるから
                    // 連携されたフラグを立てる(戻るボタン戻っても正常に出せるようにするため)
                    PlayerPrefs.SetInt("iOS_AccountLinked",1);

                    Popup_ConpleteLinkData.View();
                });
            }else{ // 引き継ぎデータあるよー
                // データ選択の引き継ぎ画面へ行く
                L4_LayoutController.ChangeLayout("Layout_AccountLinkAhead");
            }
        });
    }
}
