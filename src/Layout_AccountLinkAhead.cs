/*
 * Builds the screen reached when the account to link already has data. The user chooses whether to
 * replace this device's data with the linked data or to move this device's data over, and each
 * choice opens its own confirmation popup. It also wires the back button to the settings layout
 * and a test button for the completion popup, and it shows the saved name and user ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Layout_AccountLinkAhead : L4_LayoutController
{

   public override IEnumerator OnActiveLayout()
   {
       if(!L4.forceDisableDebugMode)
       {
           SubLayout_Debug.View();
       }

       #region ヘッダーの戻るボタン
              L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), () => {
           L4_LayoutController.ChangeLayout("Layout_Setting");
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region 今のデータを消して、接続先のデータを持ってくるボタン

       L4_ClickEvent.SetOnClickEvent(Find("ThisTerminalDataButton"), () => {
           Popup_ConfirmDeleteExistData.View();
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region この端末のデータを引き継ぎ先に移すボタン

       L4_ClickEvent.SetOnClickEvent(Find("AnotherTerminalDataButton"), () => {
           Popup_ConfirmDeleteNowData.View();
           L4_Sound.PlaySE("se_tap");
       }, false);

       #endregion
       #region データ連携完了ポップを表示するボタン

       L4_ClickEvent.SetOnClickEvent(Find("Button_Popup_ConpleteLinkData"), () => {
           Popup_ConpleteLinkData.View();
           L4_Sound.PlaySE("se_tap");
       }, false);

       #endregion

        #region TalkManager (Target Stage Messages)
        //メッセージがきた
        TalkManager.receivedAction = (niceGuyId, stage, step) =>
       {
           // Replacing TalkManager.receivedAction points incoming messages at ReceiveAction, which
           // is empty, so this screen does nothing with them.
           ReceiveAction(niceGuyId, stage, step);
       };
        #endregion

       transform.Find("Name/TextValue").GetComponent<TextMeshPro>().text = SaveData.GetFamilyName() + " " + SaveData.GetFirstName();

       transform.Find("ID/TextValue").GetComponent<TextMeshPro>().text = UserData.userId;
       yield return null;
   }

   void ReceiveAction(string niceGuyId, int stage, int step)
    {
        
    }
}
