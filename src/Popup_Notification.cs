using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Slide-in banner for a message from a guy, filled with his icon and full name. OnActiveLayout
/// animates the Mover child in, and after four seconds or a tap EndMoveUnit animates it back and
/// calls Hide. The static self and notificationTF connect that static method to the live instance.
/// </summary>
public class Popup_Notification : L4_LayoutController
{
	public static bool isViewing;

	private static GameObject GO;

	public static string niceguyId;

	public static Transform notificationTF;

	public static Popup_Notification self;

	public static void View(RealNiceGuyData realNiceGuyData)
	{
		// Nothing is shown while notifications are disabled in SaveData or a banner is already up;
		// a later message is dropped, not queued.
		if (!SaveData.IsEnableNotification() || GO != null)
		{
			return;
		}
		GO = L4_Asset.Instantiate("Popup_Notification");
		GO.transform.parent = L4_LayoutRoot.TF;
		niceguyId = realNiceGuyData.id;
		GO.transform.Find("Mover/Notice/Talk_Icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + realNiceGuyData.iconImageName);
		GO.transform.Find("Mover/Notice/TextValue").GetComponent<TextMeshPro>().text = realNiceGuyData.fullName;
	}

	public static void Hide()
	{
		if (!(GO == null))
		{
			isViewing = false;
			UnityEngine.Object.Destroy(GO);
		}
	}

	public override System.Collections.IEnumerator OnActiveLayout()
	{
		// Sets the inherited isDontDestroyLayout flag on this layout before the animation starts.
		isDontDestroyLayout = true;
		isViewing = true;
		self = this;
		notificationTF = Find("Mover").transform;
		// The name joins the Unix time with a random number from 0 to 9999, so two banners in the
		// same second almost always get different names. The call passes 0 and -168, and the
		// callback writes r into the local y position.
		SetAnimation("NotificationMove" + TimeManager.GetUnixTime() + UnityEngine.Random.Range(0, 10000), 0f, 0.3f, 0f, -168f, L4_Easing.Linear, delegate
		{
		}, delegate(float r, float g)
		{
			notificationTF.localPosition = new Vector3(notificationTF.localPosition.x, r, notificationTF.localPosition.z);
		}, delegate
		{
			// The four-second timer starts only once the slide-in has finished.
			StartCoroutine(EndMove());
		});
		L4_ClickEvent.SetOnClickEvent(Find("Mover/Notice/Notification"), new Action(delegate
		{
			EndMoveUnit();
			L4_Sound.PlaySE("se_tap");
		}), false);
		yield return null;
	}

	private IEnumerator EndMove()
	{
		yield return new WaitForSeconds(4f);
		EndMoveUnit();
		yield return null;
	}

	/// <summary>
	/// Can be called from the tap handler, the timer or other classes. It does nothing when no
	/// banner has set self; otherwise it runs the reverse animation, from -168 to 0, and calls Hide
	/// when it ends.
	/// </summary>
	public static void EndMoveUnit()
	{
		Debug.Log(string.Concat(self, "これがないってことかな"));
		if (!(self == null))
		{
			self.SetAnimation("NotificationMove" + TimeManager.GetUnixTime() + UnityEngine.Random.Range(0, 10000), 0f, 0.3f, -168f, 0f, L4_Easing.Linear, delegate
			{
			}, delegate(float r, float g)
			{
				notificationTF.localPosition = new Vector3(notificationTF.localPosition.x, r, notificationTF.localPosition.z);
			}, delegate
			{
				Hide();
			});
		}
	}
}
