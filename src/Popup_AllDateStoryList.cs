/*
 * A single-instance popup that shows one guy's full name. When it becomes active, it fills the
 * Name text from NiceGuySetting using niceGuyId and wires the peke button to Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_AllDateStoryList : L4_LayoutController
{
	public static bool isViewing;
    static GameObject GO;
	/// <summary>
	/// Must be set before View, because SetImage reads it when the popup becomes active.
	/// </summary>
	public static string niceGuyId;
	// Use this for initialization
	public Popup_AllDateStoryList () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_AllDateStoryList");
        GO.transform.parent = L4_LayoutRoot.TF;
       }

	public static void Hide()
	{
        if(GO == null) return;

        GameObject.Destroy(GO);
	}

    public override IEnumerator OnActiveLayout()
    {
		L4_ClickEvent.SetOnClickEvent(Find("peke"), ()=>
			{
				Hide();
                L4_Sound.PlaySE("se_tap", 1f);
            });

		SetImage ();

		yield return null;
    }

	void SetImage()
	{
		transform.Find("Name").GetComponent<TMPro.TextMeshPro>().text = NiceGuySetting.GetRealNiceGuyData (niceGuyId).fullName;
	}

}
