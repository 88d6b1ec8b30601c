/*
 * Confirms that stamina was restored. Its OK button closes the popup and, when adFlag is set,
 * clears the flag and reloads the talk list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_RecoveryAction : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static bool adFlag;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_RecoveryAction");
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
			// adFlag is a one-shot static: it is cleared before Layout_TalkList.ReChangeLayout, so
			// only the first OK tap after it is set triggers the reload.
			if (adFlag)
			{
				adFlag = false;
				Layout_TalkList.ReChangeLayout();
			}
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
