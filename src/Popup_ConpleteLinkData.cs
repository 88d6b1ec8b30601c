/*
 * Notice popup whose only button, peke, destroys it and plays the tap sound. View does nothing
 * while an instance exists; Unity treats a destroyed object as null, so after Hide the next View
 * creates a fresh one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConpleteLinkData : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_ConpleteLinkData");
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
