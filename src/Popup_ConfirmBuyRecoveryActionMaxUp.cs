/*
 * A confirmation popup for raising the stamina maximum for 100 dia. peke and YameruButton close
 * it, and BuyButton runs BuyAction and then closes it. BuyAction sends the purchase count after
 * this buy as the reward value. Its UseDia callback then raises the maximum through StaminaModel
 * and redraws the shop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmBuyRecoveryActionMaxUp : L4_LayoutController
{

	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmBuyRecoveryActionMaxUp () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmBuyRecoveryActionMaxUp");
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
		Find("after").gameObject.GetComponent<TMPro.TextMeshPro>().text = ""+(DiaModel.diaCount - 100);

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
		int use_dia = 100;
		Dictionary<string,string> tmpRewardDic = new Dictionary<string, string>();
		// The value is the stored count plus one; for example, after 2 earlier purchases it sends
		// "3". It is computed before the request, from the count at tap time.
		tmpRewardDic.Add("BuyRecoveryActionMaxUpCount", ""+(SaveData.GetBuyRecoveryActionMaxUpCount() + 1));
		DiaAPI.UseDia(use_dia, tmpRewardDic, "BuyRecoveryActionMaxUpCount", ()=>
			{
				// The log reads the count again inside the callback, after UseDia has run.
				Debug.Log("成功"+SaveData.GetBuyRecoveryActionMaxUpCount());
				StaminaModel.StaminaMaxUp();
				Layout_Shop.SetImage();
			} , "BuyRecoveryActionMaxUpCount" , "", "", "" , "");
	}
}
