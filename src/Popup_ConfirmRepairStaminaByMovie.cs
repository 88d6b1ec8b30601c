/*
 * Offers a movie ad to restore stamina. Close and decline destroy the popup, and accept copies
 * thisAddID into AdController.movieAdId, starts the ad with ShowMovieAd and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmRepairStaminaByMovie : L4_LayoutController
{
	public static bool isViewing;

	/// <summary>
	/// Defaults to 1. Because it is a public static read at tap time, other code can change which
	/// id the accept button passes to the ad controller.
	/// </summary>
	public static int thisAddID = 1;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		isViewing = true;
		GO = L4_Asset.Instantiate("Popup_ConfirmRepairStaminaByMovie");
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
		L4_ClickEvent.SetOnClickEvent(Find("minai"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("miru"), new Action(delegate
		{
			AdController.movieAdId = thisAddID;
			AdController.ShowMovieAd();
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
