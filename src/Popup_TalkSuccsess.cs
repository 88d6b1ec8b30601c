/*
 * Shows a popup whose close, End and Restart buttons do the same thing as in Popup_TalkRegret. End
 * advances the stage for realNiceGuyData and opens the talk history layout, and Restart goes
 * through Layout_Talk.RegretRestart. The static GO limits the popup to one instance through View.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Popup_TalkSuccsess : L4_LayoutController {

	public static bool isViewing;

    static GameObject GO;

    public static RealNiceGuyData realNiceGuyData;

	public static void View()
    {
        if (GO != null)
        {
            return;
        }


        GO = L4_Asset.Instantiate("Popup_TalkSuccsess");
        GO.transform.parent = L4_LayoutRoot.TF;
	}


    public static void Hide()
    {
        if (GO == null)
        {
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
		
		L4_ClickEvent.SetOnClickEvent(Find("endReplay"), () =>
        {
            // realNiceGuyData is static and must be set before this tap, or the stage is advanced
            // for whatever value it last held.
            TalkManager.NextStageUp(realNiceGuyData);
			L4_LayoutController.ChangeLayout("Layout_TalkHistory");
			Hide();
			L4_Sound.PlaySE("se_tap");
		});

		L4_ClickEvent.SetOnClickEvent(Find("restartReplay"), () =>
        {
			Layout_Talk.RegretRestart();
			Hide();
			L4_Sound.PlaySE("se_tap");
		});

		yield return null;		
	}

}
