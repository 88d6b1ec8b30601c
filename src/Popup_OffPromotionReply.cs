/*
 * Confirms turning off the promotion reply option. OffButton stores false with
 * SaveData.SetOnPromotionReplyFlag, rebuilds the talk layout and then closes the popup; peke just
 * closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_OffPromotionReply : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_OffPromotionReply");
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
		L4_ClickEvent.SetOnClickEvent(Find("OffButton"), new Action(delegate
		{
			SaveData.SetOnPromotionReplyFlag(onPromotionReplyFlag: false);
			// The flag is saved before the layout is rebuilt, so Layout_Talk.ReThisChangeLayout
			// reads the new value.
			Layout_Talk.ReThisChangeLayout();
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
