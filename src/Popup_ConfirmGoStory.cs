/*
 * Confirms spending diamonds to unlock a story, showing the balance before and after paying
 * DiaModel.storyWatchPrice. Callers set storyID and talkingGuy before View, because the purchase
 * callback reads these statics to mark the story watchable in SaveData and then refreshes
 * Layout_Talk.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Popup_ConfirmGoStory : L4_LayoutController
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
		GO = L4_Asset.Instantiate("Popup_ConfirmGoStory");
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
		base.transform.Find("before").GetComponent<TextMeshPro>().text = string.Empty + DiaModel.diaCount;
		// Example: a diaCount of 500 and a price of 100 show 500 before and 400 after.
		base.transform.Find("after").GetComponent<TextMeshPro>().text = string.Empty + (DiaModel.diaCount - DiaModel.storyWatchPrice);
		L4_ClickEvent.SetOnClickEvent(Find("peke"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("YameruButton"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("SusumeruButton"), new Action(delegate
		{
			// With too few diamonds the shortage popup opens and the handler returns before the
			// tap sound, leaving this popup open.
			if (!DiaModel.IsEnableBuy(DiaModel.storyWatchPrice))
			{
				Popup_LackDia.View();
				return;
			}
			DiaAPI.UseDia(DiaModel.storyWatchPrice, new Dictionary<string, string>(), "GoStory", delegate
			{
				Debug.Log(talkingGuy + "   " + storyID);
				SaveData.SetIsEnableWatchStory(talkingGuy, storyID, flag: true);
				Layout_Talk.SetWatchStory();
				Hide();
			}, "GoStory");
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}
}
