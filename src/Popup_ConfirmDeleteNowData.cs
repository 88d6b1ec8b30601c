/*
 * A popup whose OK tap sets iOS_AccountLinked to 1 in PlayerPrefs, opens Popup_ConpleteLinkData
 * and closes itself, with no server call. peke closes it without writing anything. View keeps one
 * instance in GO, parented to the layout root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmDeleteNowData : L4_LayoutController
{
	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmDeleteNowData () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmDeleteNowData");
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



		L4_ClickEvent.SetOnClickEvent(Find("OK"), ()=>
			{
                PlayerPrefs.SetInt("iOS_AccountLinked" , 1);
                Popup_ConpleteLinkData.View();
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		yield return null;
    }
}
