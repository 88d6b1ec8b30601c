/*
 * Shows a popup with three buttons that are wired when its layout activates. Close hides it. End
 * advances the stage for realNiceGuyData and switches to the talk history layout. Restart calls
 * Layout_Talk.RegretRestart. View does nothing while GO is still set, and realNiceGuyData must be
 * assigned before End is tapped.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Popup_TalkRegret : L4_LayoutController {

	public static bool isViewing;

    static GameObject GO;

    public static RealNiceGuyData realNiceGuyData;

    public static void View()
    {
        if (GO != null)
        {
            return;
        }


        GO = L4_Asset.Instantiate("Popup_TalkRegret");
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
            // The stage is advanced before the layout change, so the history screen is opened
            // after the progress is recorded.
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
