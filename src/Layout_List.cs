/*
 * Builds the talk list screen: one row per entry from NiceGuyModel.GetEnableNiceGuyList, cloned
 * from a template and stacked downward, showing name, icon, open chapter count and a heart
 * percentage. Tapping a row's talk button stores the guy in Layout_TalkHistory.talkingGuy before
 * switching there, and tapping the icon sets Layout_Profile's target and return layout. On
 * activation it also replaces TalkManager.receivedAction with a handler that only logs, and runs a
 * two-page tutorial until it has been marked watched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Layout_List : L4_LayoutController
{

    public override IEnumerator OnActiveLayout()
    {
        if (!L4.forceDisableDebugMode) {
			SubLayout_Debug.View ();
		}
        SubLayout_Footer.View();

        Find("TalkList").GetComponent<ScrollController>().minY = 0;
        // Both limits are 0, so the list does not scroll.
        Find("TalkList").GetComponent<ScrollController>().maxY = 0;

        L4_ClickEvent.SetOnClickEvent(Find("TalkList/MassageListBase/HistoryTalk"),delegate {
            L4_LayoutController.ChangeLayout("Layout_TalkHistory");
            L4_Sound.PlaySE("se_tap");
        });

        SetImage();

        // Assignment replaces whatever handler was set before, so incoming messages cause no UI
        // change on this screen.
        TalkManager.receivedAction= delegate (string niceGuyId, int stage, int step)
        {
            Debug.Log("いまのところ特に何もしない");
        };

        if (!SaveData.GetIsEnableWatchTutorial(3))
        {
            SetTutorial3();
        }

        yield return null;
    }


    float maxYPosition;
    void SetImage()
    {
        RealNiceGuyData[] niceGuyList = NiceGuyModel.GetEnableNiceGuyList();
        GameObject objPrefab = transform.Find("TalkList/MassageListBase").gameObject;
        Transform parentTF = transform.Find("TalkList/MassageListParent");

        int lineCount = 0;
        int stage;

        foreach (RealNiceGuyData guyData in niceGuyList)
        {
            GameObject newGO = Instantiate(objPrefab);
            newGO.transform.parent = parentTF;
            newGO.name = guyData.id;
            stage = SaveData.GetPlayingStage(guyData.id);
            // Rows are 145 units apart from 437.5, e.g. the third row (lineCount 2) sits at y =
            // 147.5.
            maxYPosition = 437.5f - lineCount * 145;
            newGO.transform.localPosition = new Vector3(0, maxYPosition, 0);

            //名前
            parentTF.Find(newGO.name + "/name").GetComponent<TextMeshPro>().text = guyData.fullName;
            //アイコン
            parentTF.Find(newGO.name + "/icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + guyData.iconImageName);
            //章数
            parentTF.Find(newGO.name + "/StateProgress/ChapterNumber").GetComponent<TextMeshPro>().text = SaveData.GetOpenStage(guyData.id) + "章";

            // The ratio is scaled to a percentage and truncated by the int cast, e.g. 0.876
            // becomes "87".
            System.String numberToString = System.String.Empty + (int)(TalkManager.HeartRatioTotal(guyData.id,stage)*100);
            parentTF.Find(newGO.name + "/ChapterEnjoyment").GetComponent<TextMeshPro>().text = numberToString + "%";


            //会話画面へ
            L4_ClickEvent.SetOnClickEvent(Find("TalkList/MassageListParent/" + newGO.name + "/HistoryTalk"), delegate
            {
                // The static talkingGuy is what Layout_TalkHistory reads for the selected
                // conversation.
                Layout_TalkHistory.talkingGuy = guyData;
                L4_LayoutController.ChangeLayout("Layout_TalkHistory");
                Debug.Log(guyData.fullName);
                L4_Sound.PlaySE("se_tap");
            });

            L4_ClickEvent.SetOnClickEvent(Find("TalkList/MassageListParent/" + newGO.name + "/icon"), delegate
            {
                Layout_Profile.niceGuyId = guyData.id;
                Layout_Profile.beforeLayout = "Layout_List";
                L4_LayoutController.ChangeLayout("Layout_Profile");
                L4_Sound.PlaySE("se_tap");
            });


            lineCount += 1;
        }
        // Template hidden after cloning so only the generated rows remain visible.
        objPrefab.SetActive(false);
    }


    int clickCount;
    void SetTutorial3()
    {
        // Page 1 is shown now, so the counter starts at 1.
        clickCount = 1;
        Transform tutoTF = this.transform.Find("TutoBase");
        Debug.Log(tutoTF);
        tutoTF.gameObject.SetActive(true);
        tutoTF.Find("Tuto3/Tuto3-1").gameObject.SetActive(true);

        L4_ClickEvent.SetOnClickEvent(tutoTF.Find("Tuto3/TutoBG"), delegate
        {
            clickCount++;
            // The second tap on the background hides the tutorial and records it watched; the
            // first shows page 2.
            if (clickCount == 3)
            {
                tutoTF.gameObject.SetActive(false);
                SaveData.SetIsEnableWatchTutorial(3, true);
                return;
            }
            tutoTF.Find("Tuto3/Tuto3-" + clickCount).gameObject.SetActive(true);

        }, true);
    }

}
