/*
 * Shows the footer with four navigation icons, each switching to its own layout and playing the
 * tap sound. On activation it also starts a coroutine that keeps the unread-talk badge current
 * every frame. It also shows the campaign banner once if a start-dash period is still running.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine;

public class SubLayout_Footer : L4_LayoutController {

	public static bool isViewing;

   	static GameObject GO;

	public static void View()
	{
		if(GO != null) {
			return;
		}

		GO = L4_Asset.Instantiate("SubLayout_Footer");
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


    public override IEnumerator OnActiveLayout()
    {
        L4_ClickEvent.SetOnClickEvent(Find("IconColiders/IconList"), () =>
        {
            L4_LayoutController.ChangeLayout("Layout_List");
            L4_Sound.PlaySE("se_tap");
        });
        
        L4_ClickEvent.SetOnClickEvent(Find("IconColiders/IconTalk"), () =>
        {
            L4_LayoutController.ChangeLayout("Layout_TalkList");
            L4_Sound.PlaySE("se_tap");
        });

        L4_ClickEvent.SetOnClickEvent(Find("IconColiders/IconShop"), () =>
        {
            L4_LayoutController.ChangeLayout("Layout_Shop");
            L4_Sound.PlaySE("se_tap");
        });

        L4_ClickEvent.SetOnClickEvent(Find("IconColiders/IconConfig"), () =>
        {
            L4_LayoutController.ChangeLayout("Layout_Setting");
            L4_Sound.PlaySE("se_tap");
        });

        StartCoroutine(SetImageIconTalkNumber());
		SetCampainImage();
        yield return null;
    }

    private IEnumerator SetImageIconTalkNumber()
    {

        Transform baseTF = transform.Find("IconColiders/IconTalk/numberBase");
        TextMeshPro setText = baseTF.Find("TextValue").GetComponent<TextMeshPro>();
        // The loop never ends by itself. It refreshes the badge every frame until Unity stops the
        // coroutine along with its GameObject.
        while (true)
        {
            // The total is recounted from zero each frame over the enabled list only. For example,
            // unread counts of 2 and 3 show 5.
            int totalNotReadCount = 0;
            foreach (RealNiceGuyData niceGuy in NiceGuyModel.GetEnableNiceGuyList())
            {
                totalNotReadCount += SaveData.GetNotReadNumber(niceGuy.id);
            }

            // The badge is hidden at zero, but its text is still written.
            if (0 < totalNotReadCount)
            {
                baseTF.gameObject.SetActive(true);
            }
            else
            {
                baseTF.gameObject.SetActive(false);
            }

            setText.text = string.Empty + totalNotReadCount;
            
            yield return null;
        }
    }

	private void SetCampainImage(){
		// The remaining seconds are divided by 86400 and rounded up to whole days. For example,
		// 90000 seconds gives 1.04, which becomes 2, and a period already ended gives 0 or less.
		double day = Math.Ceiling((SaveData.GetStartDashEndTime() - ServerTime.GetUnixTime()) / 86400f);

		if(day <= 0){
			return;
		}

		// The banner is only shown while the period is running and this flag is false.
		if(SaveData.GetIsEnabelStartDash()){
			return;
		}
		 // This only ever turns the banner on, and nothing in this class turns it off.
		 transform.Find ("Campaign").gameObject.SetActive (true);
	}
}
