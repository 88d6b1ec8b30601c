/*
 * Shows one connecting popup at a time, guarded by isViewing. View first closes Popup_ServerError,
 * and Hide clears the flag and GO so that a later View can build the popup again.
 */
using System;
using UnityEngine;

public class Popup_Connecting : MonoBehaviour
{
	private static bool isViewing;

	private static GameObject GO;

	public static void View()
	{
		if (isViewing)
		{
			return;
		}
		Popup_ServerError.Hide();
		GO = L4_Asset.Instantiate("Popup_Connecting");
		GO.transform.parent = L4_LayoutRoot.TF;
		GO.transform.localScale = new Vector3(1f, 1f, 0.1f);
		isViewing = true;
	}

	public static void Hide()
	{
		if (!(GO == null))
		{
			isViewing = false;
			UnityEngine.Object.Destroy(GO);
			GO = null;
		}
	}
}
