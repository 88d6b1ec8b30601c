/*
 * A single-instance popup that can only be closed. View parents a new instance under the layout
 * root unless GO already holds one, and the peke tap destroys it through Hide and plays the tap
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmDeleteTalk : L4_LayoutController
{
	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmDeleteTalk () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmDeleteTalk");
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

		yield return null;
    }
}
