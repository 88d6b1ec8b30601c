/*
 * Shows a popup that sells a tap effect for gems. On activation it shows the current balance and
 * the balance after paying tapEffectPrime. Close hides the popup. Buy sends a DiaAPI.UseDia
 * request tagged BuyHurryUpReplyFlag, and the success callback raises the tap effect through
 * Layout_Talk.TapEffectUp("ByDia").
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Popup_TapEffect10Minutes : L4_LayoutController {

	public static bool isViewing;

    static GameObject GO;

    public static void View()
    {
        if (GO != null)
        {
            return;
        }


        GO = L4_Asset.Instantiate("Popup_TapEffect10Minutes");
        GO.transform.parent = L4_LayoutRoot.TF;
	}


    public static void Hide()
    {
        if (GO == null)
        {
            return;
        }

        GameObject.Destroy(GO);
    }

	/// <summary>
	/// Shows the gem balance now and after paying tapEffectPrime. For example, 350 shows 150, and
	/// 150 shows -50 because the value is not clamped.
	/// </summary>
	public override IEnumerator OnActiveLayout() {

        transform.Find("before").GetComponent<TextMeshPro>().text = string.Empty + DiaModel.diaCount;
        transform.Find("after").GetComponent<TextMeshPro>().text = string.Empty + (DiaModel.diaCount - TapEffectSetting.tapEffectPrime);

        L4_ClickEvent.SetOnClickEvent(Find("peke"), () =>
        {
            Hide();
            L4_Sound.PlaySE("se_tap");
        });

        //10分間短くする
        L4_ClickEvent.SetOnClickEvent(Find("BuyButton"), () =>
        {
            // The price is read again at tap time, so it is charged as it stands then, even if it
            // differs from the amounts shown on activation.
            int useDia = TapEffectSetting.tapEffectPrime;
            Dictionary<string, string> formData = new Dictionary<string, string>();
            // The form field BuyHurryUpReplyFlag=1 is posted together with the gem spend.
            formData.Add("BuyHurryUpReplyFlag", "1");
            DiaAPI.UseDia(useDia, formData, "BuyHurryUpReplyFlag",
                      () =>
                      {
                          Debug.Log("かいました");
                          Layout_Talk.TapEffectUp("ByDia");                      
                      }, "BuyHurryUpReplyFlag");
            // Hide runs right after UseDia is called, not inside the success callback, so closing
            // the popup does not wait for that callback.
            Hide();
            L4_Sound.PlaySE("se_tap");
        });
        
		yield return null;		
	}

}
