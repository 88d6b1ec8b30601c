using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Notice popup with one close button, button_peke, which destroys it and plays the tap sound. View
/// keeps at most one live copy under L4_LayoutRoot.
/// </summary>
public class Popup_NotEnableWatchMovie : L4_LayoutController
{
	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_NotEnableWatchMovie");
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
		yield return null;
	}
}
