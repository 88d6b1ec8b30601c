/*
 * Forces an update. OKButton opens the store through URL.OpenStore and then closes the popup, and
 * peke just closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_MustUpdate : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_MustUpdate");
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
		// Always shows the GooglePlay object and hides AppStore; this method makes no platform
		// check.
		base.transform.Find("GooglePlay").gameObject.SetActive(value: true);
		base.transform.Find("AppStore").gameObject.SetActive(value: false);
		L4_ClickEvent.SetOnClickEvent(Find("peke"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("OKButton"), new Action(delegate
		{
			URL.OpenStore();
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
