/*
 * A popup that links UserData.userId to Layout_AccountLinkOriginal.gameCenterId. View creates one
 * instance under the layout root, and peke closes it. OKButton calls AccountLink.LinkGameData, and
 * the link callback opens Popup_ConpleteLinkData, then closes this popup with a tap sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Confirms linking to existing data. The linked flag is written only after LinkGameData
/// calls back.
/// </summary>
public class Popup_ConfirmDeleteExistData : L4_LayoutController
{
	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmDeleteExistData () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmDeleteExistData");
    GO.transform.parent = L4_LayoutRoot.TF;
      }

	public static void Hide()
	{
        if(GO == null) return;

        GameObject.Destroy(GO);
	}

    public override IEnumerator OnActiveLayout()
    {
		
		

		L4_ClickEvent.SetOnClickEvent(Find("peke"), ()=>
			{
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		L4_ClickEvent.SetOnClickEvent(Find("OKButton"), ()=>
			{
				// gameCenterId is read at tap time and must already be filled by
				// Layout_AccountLinkOriginal.
				AccountLink.LinkGameData(UserData.userId , Layout_AccountLinkOriginal.gameCenterId , ()=>{

                    PlayerPrefs.SetInt("iOS_AccountLinked" , 1);
					Popup_ConpleteLinkData.View();
					Hide();
					L4_Sound.PlaySE("se_tap", 1f);
					});
            });

		yield return null;
    }
}
