/*
 * Popup with a single peke button that destroys it and plays the tap sound. niceGuyId is a public
 * static that other code can set; the buttons wired in OnActiveLayout only close the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_GoDateStory : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static string niceGuyId;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		// Reached only when no live instance exists, because Unity reports a destroyed GameObject
		// as null.
		GO = L4_Asset.Instantiate("Popup_GoDateStory");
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
		yield return null;
	}
}
