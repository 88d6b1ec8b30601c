/*
 * Asks whether to watch a movie ad. The close and decline buttons only destroy the popup, and the
 * accept button stores id 2 in AdController.movieAdId, starts the ad and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmMovieRestart : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		isViewing = true;
		GO = L4_Asset.Instantiate("Popup_ConfirmMovieRestart");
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
			// ShowMovieAd takes no arguments, so the id reaches it only through this shared static
			// and must be set first; other popups store 1 or thisAddID here.
			AdController.movieAdId = 2;
			AdController.ShowMovieAd();
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
