/*
 * Popup for an advertised app. button_peke closes it with the tap sound, and buttonDownload closes
 * it, plays the sound named buttonDownload and then opens the store page through
 * URL.OpenLosmemoliaStore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_MyAd : L4_LayoutController
{
	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_MyAd");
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
		L4_ClickEvent.SetOnClickEvent(Find("button_peke"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("buttonDownload"), new Action(delegate
		{
			Hide();
			// The sound name buttonDownload differs from the se_tap used by every other button in
			// these popups.
			L4_Sound.PlaySE("buttonDownload");
			URL.OpenLosmemoliaStore();
		}), false);
		yield return null;
	}
}
