/*
 * Shows a banner that opens a store page through URL when FooterIconBase is tapped. Unlike the
 * other popups, View creates a new instance on every call without checking GO, and Hide destroys
 * only the latest one.
 */
using System.Collections;
using UnityEngine;

public class SubLayout_MyAd: L4_LayoutController {

	public static bool isViewing;

   	static GameObject GO;
	
	public static void View()
	{
		GO = L4_Asset.Instantiate("SubLayout_MyAd");
		GO.transform.parent = L4_LayoutRoot.TF;
	}
	
	public static void Hide()
	{
		GameObject.Destroy(GO);
	}
	
    public override IEnumerator OnActiveLayout() {
			
			L4_ClickEvent.SetOnClickEvent(Find ("FooterIconBase"), () => {URL.OpenLosmemoliaStore();},true);
		yield return null;		
	}
}
