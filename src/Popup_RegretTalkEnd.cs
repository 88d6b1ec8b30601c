/*
 * Shown when a talk ends badly, with the diamond balance on screen. RestartButton closes the popup
 * and calls Layout_Talk.RegretRestart. GoStartButton checks the balance against the story price
 * and then hands storyID and talkingGuy to Popup_ConfirmGoStory, which does the actual purchase.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Popup_RegretTalkEnd : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static string storyID;

	public static string talkingGuy;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_RegretTalkEnd");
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
		base.transform.Find("daia").GetComponent<TextMeshPro>().text = "所持ダイヤ : " + DiaModel.diaCount;
		L4_ClickEvent.SetOnClickEvent(Find("peke"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("RestartButton"), new Action(delegate
		{
			Hide();
			Layout_Talk.RegretRestart();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("GoStartButton"), new Action(delegate
		{
			// This check runs again in Popup_ConfirmGoStory before charging; on failure the
			// shortage popup opens and this popup stays open.
			if (!DiaModel.IsEnableBuy(DiaModel.storyWatchPrice))
			{
				Popup_LackDia.View();
			}
			else
			{
				Debug.Log(" storyID     " + storyID);
				// The statics are copied before View because the confirm popup reads them only
				// later, in its purchase callback.
				Popup_ConfirmGoStory.talkingGuy = talkingGuy;
				Popup_ConfirmGoStory.storyID = storyID;
				Popup_ConfirmGoStory.View();
				Hide();
				L4_Sound.PlaySE("se_tap");
			}
		}), false);
		yield return null;
	}
}
