/*
 * Information screen with buttons that open a popup and two URL pages, each playing the tap sound.
 * The back button returns to beforeLayout, which callers such as the diamond shop set before
 * switching here. If none has set it, it is Layout_Title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Layout_Informaition : L4_LayoutController
{
   public static string beforeLayout = "Layout_Title";

   public override IEnumerator OnActiveLayout()
   {
       if(!L4.forceDisableDebugMode) SubLayout_Debug.View(); // デバックボタン表示

       #region 課金ボタン遷移

       L4_ClickEvent.SetOnClickEvent(Find("Kakin"), () => {
           Popup_InformationKakin.View();
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region 不具合ボタン遷移

       L4_ClickEvent.SetOnClickEvent(Find("Fuguai"), () => {
           URL.OpenInformationHuguai();
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region ご意見ボタン遷移

       L4_ClickEvent.SetOnClickEvent(Find("Goiken"), () => {
           URL.OpenInformationYoubou();
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region ヘッダーの戻るボタン
       L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), () => {
           L4_LayoutController.ChangeLayout(beforeLayout);
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       yield return null;
   }
}
