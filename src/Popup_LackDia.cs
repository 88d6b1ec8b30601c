/*
 * Popup for a diamond shortage, opened by the purchase handlers of other popups. peke destroys it;
 * BuyDaiaButton switches to the Layout_DiaShop layout through L4_LayoutController.ChangeLayout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_LackDia : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		// View returns early while a live instance exists, so several failed purchases in a row
		// still open only one copy.
		GO = L4_Asset.Instantiate("Popup_LackDia");
		GO.transform.parent = L4_LayoutRoot.TF;
	}

	public static void Hide()
	{
		if (!(GO == null))
		{
			UnityEngine.Object.Destroy(GO);
		}
	}

	public override System.Collections.IEnumerator OnActiveLayout()
	{
		L4_ClickEvent.SetOnClickEvent(Find("peke"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("BuyDaiaButton"), new Action(delegate
		{
			L4_LayoutController.ChangeLayout("Layout_DiaShop");
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
