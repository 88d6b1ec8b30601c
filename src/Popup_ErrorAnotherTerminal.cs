/*
 * Error popup with a single peke button that destroys it and plays the tap sound. A second View is
 * ignored while GO still refers to a live object, so at most one copy is parented under
 * L4_LayoutRoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ErrorAnotherTerminal : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_ErrorAnotherTerminal");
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
