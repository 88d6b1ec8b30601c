/*
 * Shown when stamina runs out, with two ways to refill it: a movie ad, gated by a cooldown
 * timestamp from SaveData, or a 100-diamond purchase through DiaAPI. SetTimeText runs for the
 * popup's lifetime and sets enableFlag, which the movie button reads before starting an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Popup_LackAction : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	/// <summary>
	/// Written twice a second by SetTimeText. While it is false, the movie button ignores taps.
	/// </summary>
	private bool enableFlag = true;

	public static void View()
	{
		if (GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_LackAction");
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
		// Started before the buttons are wired so that the cooldown state is applied on the first
		// frame; it stops when Hide destroys this GameObject.
		StartCoroutine(SetTimeText());
		L4_ClickEvent.SetOnClickEvent(Find("peke"), new Action(delegate
		{
			Hide();
			L4_Sound.PlaySE("se_tap");
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("ActionRecoveryByMovieButton"), new Action(delegate
		{
			if (enableFlag)
			{
				AdController.movieAdId = 1;
				AdController.ShowMovieAd();
				Hide();
				L4_Sound.PlaySE("se_tap");
			}
		}), false);
		L4_ClickEvent.SetOnClickEvent(Find("ActionRecoveryByDaiaButton"), new Action(delegate
		{
			// The price of 100 is written here and again in useDia below, so the balance check and
			// the charge must be changed together.
			if (!DiaModel.IsEnableBuy(100))
			{
				Popup_LackDia.View();
				return;
			}
			int useDia = 100;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("BuyRecoveryActionFlag", "1");
			// The callback fills stamina to its maximum, opens the recovery popup and then closes
			// this one; the tap sound plays right after the request is made, before the callback
			// runs.
			DiaAPI.UseDia(useDia, dictionary, "BuyRecoveryActionFlag", delegate
			{
				Debug.Log("かいました");
				StaminaModel.SetMaxStamina();
				Popup_RecoveryAction.View();
				Hide();
			}, "BuyRecoveryActionFlag");
			L4_Sound.PlaySE("se_tap");
		}), false);
		base.transform.Find("TextValue").GetComponent<TextMeshPro>().text = "所持ダイヤ :  " + DiaModel.diaCount;
		yield return null;
	}

	private IEnumerator SetTimeText()
	{
		Transform TF = base.transform.Find("ActionRecoveryByMovieTimeBase");
		while (true)
		{
			// While the stored watch time is at or after the current Unix time, the ad is on
			// cooldown; for example, a time 90 seconds ahead shows あと followed by GetTimeText(90),
			// and the button sprite switches to the _g image.
			if (SaveData.GetWatchMovieTime() >= TimeManager.GetUnixTime())
			{
				TF.gameObject.SetActive(value: true);
				enableFlag = false;
				TF.Find("RepairTime").GetComponent<TextMeshPro>().text = "あと" + TimeManager.GetTimeText(SaveData.GetWatchMovieTime() - TimeManager.GetUnixTime());
				base.transform.Find("ActionRecoveryByMovieButton").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Popup/LackAction/ActionRecoveryByMovieButton_g");
			}
			else
			{
				TF.gameObject.SetActive(value: false);
				enableFlag = true;
				base.transform.Find("ActionRecoveryByMovieButton").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Popup/LackAction/ActionRecoveryByMovieButton");
			}
			// Rechecks every half second, so the countdown and the button state lag the real time
			// by at most 0.5 s.
			yield return new WaitForSeconds(0.5f);
		}
	}
}
