/*
 * Shows a popup that offers the tap effect in exchange for watching a video ad. It has a close
 * button and a movie button that starts ad id 3 and hides the popup. The static GO lets View open
 * only one instance.
 */
using System.Collections;
using UnityEngine;

public class Popup_TapEffect3Minutes : L4_LayoutController {

	public static bool isViewing;

	static GameObject GO;

	public static void View()
	{
		if(GO != null) {
			return;
		}

		GO = L4_Asset.Instantiate("Popup_TapEffect3Minutes");
		GO.transform.parent = L4_LayoutRoot.TF;
	}
	
	public static void Hide()
	{
		if(GO == null) {
			return;
		}
		
		GameObject.Destroy(GO);
	}

	public override IEnumerator OnActiveLayout() {
		
		L4_ClickEvent.SetOnClickEvent(Find("peke"), () =>
		                              {
			Hide();
			L4_Sound.PlaySE("se_tap");
		});

        L4_ClickEvent.SetOnClickEvent(Find("MovieButton"), () =>
                                      {
											// The ad id is set before ShowMovieAd so that call
											// sees 3.
											AdController.movieAdId = 3;
											AdController.ShowMovieAd();
                                            Hide();
                                            L4_Sound.PlaySE("se_tap");
		});

		yield return null;		
	}

}
