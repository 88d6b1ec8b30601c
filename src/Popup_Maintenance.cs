/*
 * Maintenance notice with no close button; its only button, OKButton, calls Application.Quit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_Maintenance : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_Maintenance");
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
		L4_ClickEvent.SetOnClickEvent(Find("OKButton"), new Action(delegate
		{
			Application.Quit();
			// The sound is requested after Quit; it plays only on platforms where Quit does not
			// end the app at once.
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
