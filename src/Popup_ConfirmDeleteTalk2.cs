/*
 * Confirms restarting one guy's story at restartTargetStage. Callers set niceGuyId and
 * restartTargetStage before calling View. peke and NoButton only close it. YesButton restarts the
 * talk, saves the new progress and switches to Layout_Talk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_ConfirmDeleteTalk2 : L4_LayoutController
{
	public static int restartTargetStage;
	public static string niceGuyId;
	public static bool isViewing;
    static GameObject GO;
	// Use this for initialization
	public Popup_ConfirmDeleteTalk2 () {
		
	}

	public static void View()
	{
        if(GO != null) return;

        GO = L4_Asset.Instantiate("Popup_ConfirmDeleteTalk2");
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

		L4_ClickEvent.SetOnClickEvent(Find("NoButton"), ()=>
			{
				Hide();
				L4_Sound.PlaySE("se_tap", 1f);
			});

		L4_ClickEvent.SetOnClickEvent(Find("YesButton"), ()=>
			{
				TalkManager.TalkRestart(niceGuyId , restartTargetStage);
				// Step 1 is saved under the current stage, read before SetPlayingStage below
				// replaces it with restartTargetStage. Swapping these two lines would write the
				// step under the new stage instead.
				SaveData.SetPlayingStep(niceGuyId ,SaveData.GetPlayingStage(niceGuyId) , 1);
				SaveData.SetPlayingStage (niceGuyId , restartTargetStage);

				Layout_Talk.talkingGuy = NiceGuySetting.GetRealNiceGuyData (niceGuyId);
				L4_LayoutController.ChangeLayout("Layout_Talk");

				L4_Sound.PlaySE("se_tap", 1f);
            });

		yield return null;
    }
}
