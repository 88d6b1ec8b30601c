/*
 * Builds the diamond shop. It shows the current diamond count, wires the back, information,
 * legal-notice and test-purchase buttons, and fills a scrolling list by cloning a hidden template
 * row once per price. If the start-dash offer is still open and not yet bought, an extra row goes
 * on top and the regular rows shift down one slot. Each row's button buys through DiaAPI and
 * refreshes the count on success. The row positions also set where the bottom buttons sit and how
 * far the list can scroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

public class Layout_DiaShop : L4_LayoutController
{
   private float maxYPosition;
   private int ajustStartPosition;
   private GameObject diaBase;
   private Transform diaTF;

   /// <summary>
   /// Prices and diamond counts are parallel lists read by the same index, so they need the same
   /// length; the loop runs over the price list.
   /// </summary>
   private List<int> diaPriceList = new List<int>(){ 120, 480, 1080, 3000 };
   private List<int> diaValueList = new List<int>(){ 200, 1100, 2500, 8000 };

   private bool startDashFlag;
   double startDashEndDay;
   public override IEnumerator OnActiveLayout()
   {
       if(!L4.forceDisableDebugMode) SubLayout_Debug.View(); // デバックボタン表示

       Find("DiaDataManager").GetComponent<ScrollController>().minY = 0;
       transform.Find("DaiaNumber/TextValue").GetComponent<TextMeshPro>().text = "" + DiaModel.diaCount;

       SubLayout_Footer.View();

       #region ヘッダーの戻るボタン
              L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), () => {
           L4_LayoutController.ChangeLayout("Layout_Shop");
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region インフォメーションボタン

       L4_ClickEvent.SetOnClickEvent(Find("DiaDataManager/Buttons/Infomation"), () => {
           Layout_Informaition.beforeLayout = "Layout_DiaShop";
           L4_LayoutController.ChangeLayout("Layout_Informaition");
           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region 特定商取引法ボタン

       L4_ClickEvent.SetOnClickEvent(Find("DiaDataManager/Buttons/TokuteiSyouhou"), () => {
           Popup_Commerce.View();

           L4_Sound.PlaySE("se_tap");
       }, false);
       #endregion

       #region テスト購入ボタン

       L4_ClickEvent.SetOnClickEvent(Find("Debug/TestButton"), () => {
           // ダイヤを購入する
           DiaAPI.BuyDia("test_dia", () => {
               Debug.Log("テスト課金成功");
           });
       }, false);
       #endregion

       #region TalkManager (Target Stage Messages)
       //メッセージがきた
       TalkManager.receivedAction = (niceGuyId, stage, step) =>
       {
           ReceiveAction(niceGuyId, stage, step);
       };
       #endregion

       SetImage();

       yield return null;
   }

   void ReceiveAction(string niceGuyId, int stage, int step)
   {
       Debug.Log(niceGuyId + "　←のIDからメッセージ届きました");
   }

   void SetImage()
   {
       //ダイヤ表示かえるとこ
       diaBase = transform.Find("DiaDataManager/DaiaDataBase").gameObject;
       diaTF = transform.Find("DiaDataManager/DaiaDataParant");

       //スタートダッシュ期間中の場合
       SetStartDashImage();

       int n = diaPriceList.Count;
       for(int i = 0; i < n; i++){

            // A for-loop variable is shared across iterations, so without this copy every button's
            // closure would see i after the loop ended, which is n.
            var i_copy = i;

            var diaChild = GameObject.Instantiate(diaBase);
            diaChild.transform.parent = diaTF;
            // Using the index as the name lets the Find calls below reach this clone's text and
            // button by path.
            diaChild.name = "" + i;

            // Rows are 205 apart from y 300 and shift one slot when the start-dash row is shown.
            // Without it the rows sit at 300, 95, -110 and -315; with it they sit at 95, -110,
            // -315 and -520.
            maxYPosition = 300-ajustStartPosition-(i_copy*205);
            diaChild.transform.localPosition = new Vector3(0, maxYPosition,diaChild.transform.localPosition.z);

            diaTF.Find(diaChild.name + "/TextValue").GetComponent<TextMeshPro>().text = "ダイヤ "+diaValueList[i_copy] + "個";
            diaTF.Find(diaChild.name + "/button/TextValue").GetComponent<TextMeshPro>().text = "¥ "+diaPriceList[i_copy];

            L4_ClickEvent.SetOnClickEvent(Find("DiaDataManager/DaiaDataParant/"+ diaChild.name +"/button"), () => {
                // The product ID is built from the count, so the first row buys "dia200".
                DiaAPI.BuyDia("dia" + diaValueList[i_copy], () => { 
                    L4_Sound.PlaySE("se_tap");

                    transform.Find("DaiaNumber/TextValue").GetComponent<TextMeshPro>().text = "" + DiaModel.diaCount;
                });
            }, false);
        }

       var Buttons = transform.Find("DiaDataManager/Buttons");

       // maxYPosition ends as the y of the last row, so the buttons sit 150 units below it and the
       // scroll limit stretches just past them.
       Buttons.localPosition = new Vector3(Buttons.localPosition.x, maxYPosition - 150, Buttons.localPosition.z);

       // With no start dash the last row is at -315, so the buttons go to -465 and maxY becomes
       // 161.
       Find("DiaDataManager").GetComponent<ScrollController>().maxY = -maxYPosition - 154;

       // The template row stays in the scene but hidden. A list that is empty with no start dash
       // would leave maxYPosition at its previous value.
       diaBase.SetActive(false);
   }

   void SetStartDashImage()
   {

        // Remaining time in days, rounded up: 90000 seconds left gives 1.04, shown as 2 days.
        startDashEndDay = Math.Ceiling((SaveData.GetStartDashEndTime() - ServerTime.GetUnixTime())/86400f);

        // No row appears once the offer has ended or the start dash has been bought.
        // ajustStartPosition then keeps its prior value, which is 0 on a fresh instance.
        if(startDashEndDay <= 0 || SaveData.GetIsEnabelStartDash())return;

        ajustStartPosition = 205;

       Debug.Log("残り日数"+startDashEndDay);
       var diaChild = GameObject.Instantiate(diaBase);
       diaChild.transform.parent = diaTF;

       diaChild.transform.Find("LimitedTime").gameObject.SetActive(true);
       diaChild.transform.Find("LimitedTime/LimitText").GetComponent<TextMeshPro>().text = "購入あと" + startDashEndDay + "日";

       diaChild.name = "startDash";

       diaTF.Find(diaChild.name + "/TextValue").GetComponent<TextMeshPro>().text = "ダイヤ 1000個";
       diaTF.Find(diaChild.name + "/button/TextValue").GetComponent<TextMeshPro>().text = "¥ 240";

       maxYPosition = 300;
       diaChild.transform.localPosition = new Vector3(0, maxYPosition, diaChild.transform.localPosition.z);


       L4_ClickEvent.SetOnClickEvent(Find("DiaDataManager/DaiaDataParant/startDash/button"), () => {

           DiaAPI.BuyDia("start_dash", () => { 
               SaveData.SetIsEnabelStartDash(true);

               L4_Sound.PlaySE("se_tap");

               transform.Find("DaiaNumber/TextValue").GetComponent<TextMeshPro>().text = "" + DiaModel.diaCount;
               // After the purchase flag is set, any later SetStartDashImage returns early, so the
               // start-dash row is left out.
               L4_LayoutController.ChangeLayout("Layout_DiaShop");
           });
       }, false);


   }
}
