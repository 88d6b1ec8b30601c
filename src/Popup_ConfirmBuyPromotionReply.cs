/*
 * A confirmation popup for the promotion reply at a fixed 200 dia. It shows the dia count before
 * and after, closes on peke or YameruButton, and on BuyButton runs BuyAction and closes. BuyAction
 * sends the charge with the reward entry BuyPromotionReplyFlag = 1. Only inside the callback of
 * UseDia is the local promotion flag set and the shop redrawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmBuyPromotionReply : L4_LayoutController
{

	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmBuyPromotionReply () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmBuyPromotionReply");
    GO.transform.parent = L4_LayoutRoot.TF;
      }

	public static void Hide()
	{
        if(GO == null) return;

        GameObject.Destroy(GO);
	}

    public override IEnumerator OnActiveLayout()
    {
		
		
		Find("before").gameObject.GetComponent<TMPro.TextMeshPro>().text = ""+DiaModel.diaCount;
		// 200 here must match use_dia in BuyAction, or the preview and the charge will differ.
		Find("after").gameObject.GetComponent<TMPro.TextMeshPro>().text = ""+(DiaModel.diaCount - 200);

		L4_ClickEvent.SetOnClickEvent(Find("peke"), ()=>
			{
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		L4_ClickEvent.SetOnClickEvent(Find("YameruButton"), ()=>
			{
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		L4_ClickEvent.SetOnClickEvent(Find("BuyButton"), ()=>
			{
				BuyAction();
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		yield return null;
    }


	void BuyAction()
	{
		int use_dia = 200;
		Dictionary<string,string> tmpRewardDic = new Dictionary<string, string>();
		tmpRewardDic.Add("BuyPromotionReplyFlag", "1");
		DiaAPI.UseDia(use_dia, tmpRewardDic, "BuyPromotionReplyFlag", ()=>
			{
				Debug.Log("かいました");
				SaveData.SetOnPromotionReplyFlag(true);
				Layout_Shop.SetImage();
			} , "BuyPromotionReplyFlag" , "", "", "" , "");
	}
}
