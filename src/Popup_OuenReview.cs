/*
 * Asks the player for a store review with three choices. Review writes -1 to the PlayerPrefs key
 * GetWatchOuenPopupSetCount and opens the store, not-now writes the same -1 and closes, and later
 * only closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_OuenReview : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_OuenReview");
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
		L4_ClickEvent.SetOnClickEvent(Find("ReviewButton"), new Action(delegate
		{
			// -1 is written by both the review and the decline buttons; AfterReviewButton leaves
			// the stored count unchanged, so code that reads this key can tell a final answer from
			// a postponed one.
			PlayerPrefs.SetInt("GetWatchOuenPopupSetCount", -1);
			URL.OpenStore();
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("NotReviewButton"), new Action(delegate
		{
			PlayerPrefs.SetInt("GetWatchOuenPopupSetCount", -1);
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("AfterReviewButton"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
