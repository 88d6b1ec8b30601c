/*
 * A confirmation popup for a 100-dia stamina refill; it closes only by peke or by buying.
 * BuyAction charges through DiaAPI.UseDia with BuyRecoveryActionFlag = 1. Its callback fills
 * stamina to the maximum, redraws the shop, hides this popup and opens Popup_RecoveryAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmBuyRecoveryAction : L4_LayoutController
{

	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmBuyRecoveryAction () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmBuyRecoveryAction");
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
		// 100 matches use_dia in BuyAction; for example, 250 dia previews 150.
		Find("after").gameObject.GetComponent<TMPro.TextMeshPro>().text = ""+(DiaModel.diaCount - 100);

		L4_ClickEvent.SetOnClickEvent(Find("peke"), ()=>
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
		int use_dia = 100;
		Dictionary<string,string> tmpRewardDic = new Dictionary<string, string>();
		tmpRewardDic.Add("BuyRecoveryActionFlag", "1");
		DiaAPI.UseDia(use_dia, tmpRewardDic, "BuyRecoveryActionFlag", ()=>
			{
				Debug.Log("かいました");
				StaminaModel.SetMaxStamina();
				Layout_Shop.SetImage();
				Hide();
				Popup_RecoveryAction.View();
			} , "BuyRecoveryActionFlag" , "", "", "" , "");
	}
}
