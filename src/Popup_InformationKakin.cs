/*
 * Information popup with two buttons. peke destroys the popup, while InformationKakinButton calls
 * URL.OpenInformationKakin and plays the tap sound but leaves the popup open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_InformationKakin : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		// Created only when GO is null or already destroyed, so repeated View calls keep a single
		// copy.
		GO = L4_Asset.Instantiate("Popup_InformationKakin");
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
		L4_ClickEvent.SetOnClickEvent(Find("InformationKakinButton"), new Action(delegate
		{
			URL.OpenInformationKakin();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
