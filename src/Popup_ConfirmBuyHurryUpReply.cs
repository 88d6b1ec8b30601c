/*
 * A purchase popup. View creates one instance under the layout root, which shows the current dia
 * count and the count left after paying TapEffectSetting.tapEffectPrime. peke and YameruButton
 * just close it. BuyButton calls BuyAction, which asks DiaAPI.UseDia to charge that amount with
 * the reward entry BuyHurryUpReplyFlag = 1 and redraws Layout_Shop in its callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Confirms spending tapEffectPrime dia on the hurry-up reply.
/// </summary>
public class Popup_ConfirmBuyHurryUpReply : L4_LayoutController
{

	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmBuyHurryUpReply () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmBuyHurryUpReply");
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
		// after is a plain subtraction for display; for example, 350 dia at a price of 100 shows
		// 250.
		Find("after").gameObject.GetComponent<TMPro.TextMeshPro>().text = ""+(DiaModel.diaCount - TapEffectSetting.tapEffectPrime);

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
				// Hide runs without waiting for the callback of UseDia.
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		yield return null;
    }


	void BuyAction()
	{
		int use_dia = TapEffectSetting.tapEffectPrime;
		Dictionary<string,string> tmpRewardDic = new Dictionary<string, string>();
		tmpRewardDic.Add("BuyHurryUpReplyFlag", "1");
		DiaAPI.UseDia(use_dia, tmpRewardDic, "BuyHurryUpReplyFlag", ()=>
			{
				Debug.Log("かいました");
				Layout_Shop.SetImage();
			} , "BuyHurryUpReplyFlag" , "", "", "" , "");
	}
}
