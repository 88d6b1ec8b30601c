/*
 * Replays one past stage of a conversation for the guy in the static talkingGuy, stage pastStage,
 * once TalkManager reports it is initialized. For each step seen so far, NewReceive clones a
 * bubble for the guy's message and NewSend clones one for the player's answer if it was sent. Both
 * stack bubbles downward using static counters reset on every activation. GetFukidashiImage picks
 * a bubble sprite from the text's line count and longest line, and leaves the width bucket in
 * hukidashiWidth for the offsets that follow. The header shows the stage's heart percentage with a
 * gauge, and the retry and back buttons lead to a confirmation popup or Layout_TalkHistory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Layout_PastTalk : L4_LayoutController
{
	/// <summary>
	/// Set by the caller before switching here; when null a fixed development guy and stage 1 are
	/// used.
	/// </summary>
	public static RealNiceGuyData talkingGuy;
    public static int pastStage;

    Transform TF;
    int mostBiggestNumber;
    /// <summary>
    /// Width bucket from the latest GetFukidashiImage call, read by the positioning code right
    /// after each sprite is chosen.
    /// </summary>
    int hukidashiWidth;

    public override IEnumerator OnActiveLayout()
    {
        if (!L4.forceDisableDebugMode) {
			SubLayout_Debug.View ();
		}

        Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().minY = 0;
        Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().maxY = 520;

        // Fallback so the layout can be opened with no caller state.
        if (talkingGuy == null)
        {
            Debug.Log("開発用");
            talkingGuy = NiceGuySetting.GetRealNiceGuyData("Tamura");
            pastStage = 1;
        }

        Find("Header/TextValue").GetComponent<TextMeshPro>().text =  talkingGuy.fullName;
        // These are static and outlive the instance, so they must be reset before any bubble is
        // built.
        ajustCount = 0;
        mostUnderPosiotion = 540;
        ajustPosition = 0;

        //要ディレイ
        while (!TalkManager.isInitialized)
        {
            // Waits one frame per check; bubbles are built only after TalkManager is ready.
            yield return null;
        }

        // Sets the icon on the template, so every cloned received bubble inherits it.
        transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageBase/Talk_Icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + talkingGuy.iconImageName);
        SetImage(talkingGuy.id);

        // Replaces any earlier handler; ReceiveAction only logs, so new messages do not add
        // bubbles here.
        TalkManager.receivedAction= delegate(string niceGuyId, int stage, int step)
        {
            ReceiveAction(niceGuyId, stage, step);
        };

        L4_ClickEvent.SetOnClickEvent(Find("FromHistory/RetryButton"), delegate {

            // The popup reads these statics, so they are set before View.
            Popup_ConfirmDeleteTalk2.restartTargetStage = pastStage;
            Popup_ConfirmDeleteTalk2.niceGuyId = talkingGuy.id;
            Popup_ConfirmDeleteTalk2.View();

            L4_Sound.PlaySE("se_tap");
        }, true);

        L4_ClickEvent.SetOnClickEvent(Find("FromHistory/BackButton"), delegate{

            L4_LayoutController.ChangeLayout("Layout_TalkHistory");
            L4_Sound.PlaySE("se_tap");
        }, true);

        L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), delegate{

            L4_LayoutController.ChangeLayout("Layout_TalkHistory");
            L4_Sound.PlaySE("se_tap");
        }, true);


        yield return null;
	}


    void ReceiveAction(string niceGuyId, int stage, int step)
    {
        Debug.Log(niceGuyId + "　←のIDからメッセージ届きました in talk");
    }

    public void SetImage(string talkingGuyId)
    {
        // Number of steps played in this stage; steps are 1-based, so the loop asks for steps 1
        // through that count.
        int pastStageOpen = SaveData.GetPlayingStep(talkingGuyId, pastStage);
        //このステージの見てきた回数の分だけ、こうしてあげるようにする
        for (int cnt = 1; cnt <= pastStageOpen; cnt++)
        {

            //ステップを使ってトークデータを引っ張ってくる
            RealTalkData realTalkData = TalkSetting.GetRealTalkData(talkingGuyId, pastStage, cnt);

            // Order matters: each call advances ajustCount and ajustPosition, so the reply is
            // placed below its message.
            NewReceive(realTalkData);
            NewSend(realTalkData);
            //受信・送信。最初からあった情報をここで処理してしまう。

        }
        SetHeartValue(talkingGuy.id, pastStage);
        // Templates hidden after all clones are made.
        this.transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageBase").gameObject.SetActive(false);
        this.transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageBase").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared layout state: ajustCount numbers bubbles across both parents, ajustPosition sums the
    /// extra-line offset (-35 per extra line).
    /// </summary>
    private static int ajustCount;
    private static int ajustMostUnderPosiotion;
    private static float ajustPosition;
    private static float maxYPosition;

    void NewReceive(RealTalkData realTalkData)
    {

        ajustCount += 1;

        GameObject objprefab = this.transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageBase").gameObject;
        Transform parentTF = transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageParent");

        GameObject newGO = Instantiate(objprefab);
        newGO.transform.parent = parentTF;

        // Named by the running count so the following Find calls can reach this clone's children
        // by path.
        newGO.name = string.Empty + ajustCount;
        Transform newTF = parentTF.Find(string.Empty + ajustCount);

        // Each bubble takes 90 units plus 35 per extra line above it. Example: first bubble at 540
        // - 90 = 450; if it has two newlines, ajustPosition becomes -70 and the next bubble lands
        // at -70 + 540 - 180 = 290.
        mostUnderPosiotion = ajustPosition + 540F - 90F * ajustCount;

        newTF.localPosition = new Vector3(newTF.localPosition.x, mostUnderPosiotion, newTF.localPosition.z);

        Transform currentTF = transform.Find(
            "TalkValueBase/TalkValue/GuyMessageManager/MessageParent/"
            + ajustCount
            + "/TextValue"
        );

        TextMeshPro currentTMP = currentTF.GetComponent<TextMeshPro>();

        // Placeholders are filled before the sprite and line counts are computed, so sizing uses
        // the final text.
        realTalkData.body = realTalkData.body.Replace("（名前）",SaveData.GetFirstName());
        realTalkData.body = realTalkData.body.Replace("（苗字）", SaveData.GetFamilyName());

        currentTMP.text = realTalkData.body;

        transform.Find(
            "TalkValueBase/TalkValue/GuyMessageManager/MessageParent/"
            + ajustCount
            + "/Fukidashi"
        ).GetComponent<SpriteRenderer>().sprite
            = Resources.Load<Sprite>("Scenes/MainScene/Layout/Talk/Image/Fukidashi/NiceGuy/" + GetFukidashiImage(realTalkData.body));

        // The width used here comes from this bubble's GetFukidashiImage call just above.
        currentTF.localPosition = new Vector3(currentTF.localPosition.x, currentTF.localPosition.y + hukidashiWidth * 0.5F, currentTF.localPosition.z);

        Transform TimeTF = transform.Find(
            "TalkValueBase/TalkValue/GuyMessageManager/MessageParent/"
            + ajustCount
            + "/TimeText"
        );

        TextMeshPro timeTMP = TimeTF.GetComponent<TextMeshPro>();

        timeTMP.text = TimeManager.GetUnixTimeForHour(SaveData.GetReceivedTime(realTalkData.niceGuyId,realTalkData.stage,realTalkData.step));



        // Time sits right of the bubble, 82 units per width bucket from 127.5 (width 3 gives
        // 373.5), and moves down 35 per extra line.
        TimeTF.localPosition = new Vector3(127.5f + (hukidashiWidth) * 82, TimeTF.localPosition.y - GetLineAjustCount(realTalkData.body) * 35, TimeTF.localPosition.z);

        // Applied after this bubble is placed, so only later bubbles shift.
        AjustPosition(GetLineAjustCount(realTalkData.body));

        newGO.SetActive(true);

        //スクロールが効くラインを引き直し

        //MaxYはマイナスの数値になるようにする。
        maxYPosition = -mostUnderPosiotion - 365 + 40 * GetLineAjustCount(realTalkData.body);

        // Example: mostUnderPosiotion 450 and a one-line body give -450 - 365 + 0 = -815.
        Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().maxY = maxYPosition;
    }

    void NewSend(RealTalkData realTalkData)
    {
        //追加で送っていなかった場合はスキップ
        if (realTalkData.choiceSettingBase == null || SaveData.GetSendTime(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step) == 0)
        {
            // A send time of 0 means no answer was recorded for this step.
            return;
        }

        GameObject objprefab = this.transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageBase").gameObject;
        Transform parentTF = transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent");

        GameObject newGO = Instantiate(objprefab);
        newGO.transform.parent = parentTF;

        ajustCount += 1;
        mostUnderPosiotion = ajustPosition + 540F - 90F * ajustCount;

        newGO.name = string.Empty + ajustCount;
        Transform newTF = parentTF.Find(string.Empty + ajustCount);

        // Sent bubbles sit 15 units lower than a received one in the same slot.
        newTF.localPosition = new Vector3(newTF.localPosition.x, mostUnderPosiotion - 15F, newTF.localPosition.z);

        // The saved choice number indexes the step's choices to recover the text the player sent.
        string selfText = realTalkData.choiceSettingBase[SaveData.GetSendChooseNumber(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step)].body;

        transform.Find(
            "TalkValueBase/TalkValue/SelfMessageManager/MessageParent/"
            + ajustCount
            + "/Fukidashi"
        ).GetComponent<SpriteRenderer>().sprite
            = Resources.Load<Sprite>("Scenes/MainScene/Layout/Talk/Image/Fukidashi/Self/" + GetFukidashiImage(selfText));


        Transform currentTF = transform.Find(
            "TalkValueBase/TalkValue/SelfMessageManager/MessageParent/"
            + ajustCount
            + "/TextValue"
        );

        TextMeshPro currentTMP = currentTF.GetComponent<TextMeshPro>();
        currentTMP.text = selfText;

        // Self text is shifted left by 80 per width bucket, since these bubbles grow from the
        // right.
        currentTF.localPosition = new Vector3(155.4F - (hukidashiWidth) * 80, currentTF.localPosition.y + hukidashiWidth * 0.9F, currentTF.localPosition.z);

        Transform TimeTF = transform.Find(
            "TalkValueBase/TalkValue/SelfMessageManager/MessageParent/"
            + ajustCount
            + "/TimeText"
        );

        TextMeshPro timeTMP = TimeTF.GetComponent<TextMeshPro>();

        timeTMP.text = TimeManager.GetUnixTimeForHour(SaveData.GetSendTime(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step));

        // Width 2 gives x = 82.5 - 165 = -82.5; the read marker below uses the same rule.
        TimeTF.localPosition = new Vector3((82.5F) - hukidashiWidth * 82.5F, TimeTF.localPosition.y - GetLineAjustCount(selfText) * 35, TimeTF.localPosition.z);


        Transform KidokuTF = transform.Find(
            "TalkValueBase/TalkValue/SelfMessageManager/MessageParent/"
            + ajustCount
            + "/KidokuText"
        );

        //ここでもちょっとした調整
        KidokuTF.localPosition = new Vector3((82.5F) - hukidashiWidth * 82.5F, KidokuTF.localPosition.y - GetLineAjustCount(selfText) * 35, KidokuTF.localPosition.z);



        AjustPosition(GetLineAjustCount(selfText));

        // Recomputes the scroll limit from this bubble's position.
        maxYPosition = -mostUnderPosiotion - 365 + ajustMostUnderPosiotion;

        Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().maxY = maxYPosition;

        newGO.SetActive(true);

    }

    void SetHeartValue(string niceGuyId, int stageNumber)
    {
        //レイアウトの開発向けなので、標準版の好感度の計算は使いません
        int heartValue = (int)(TalkManager.HeartRatioTotal(niceGuyId, stageNumber) * 100);

        Debug.Log("このステージの履歴みています" + stageNumber + "    " + heartValue);

        transform.Find("Header/EnjoyMent/Number").GetComponent<TextMeshPro>().text = heartValue+ "<size=200>%";

        Transform heartTF = this.transform.Find("Header/EnjoyMent/HeartBaseBlack");
        // Maps 0–100 percent onto y 590–691 for the gauge.
        heartTF.localPosition = new Vector3(heartTF.localPosition.x, SetGuageValue(590, 691, heartValue, 100), heartTF.localPosition.z);
    }

    float SetGuageValue(float min, float max, int nowValueNumber, int maxNumber)
    {
        float guageWidth = max - min;
        float nowValueRateOn100 = (float)nowValueNumber / maxNumber;
        float gauge = guageWidth * nowValueRateOn100;
        // Results past max are held at max, e.g. 120 percent returns 691; 50 percent returns 590 +
        // 50.5 = 640.5.
        if (min + gauge >= max)
        {
            return max;
        }
        return min + gauge;
    }

    /// <summary>
    /// Static, so it keeps its value across activations until OnActiveLayout resets it.
    /// </summary>
    static float mostUnderPosiotion = 540F;
    void AjustPosition(int newLineCount)
    {
        // Negative per extra line, pushing all later bubbles down 35 units each.
        ajustPosition += (newLineCount * -35F);
        Debug.Log(ajustPosition + "iretazo");
    }

    int GetLineAjustCount(string textValue)
    {
        string[] lineSplit = textValue.Split('\n');
        // Counts newline characters, i.e. extra lines: "a\nb" gives 1, text with no newline gives
        // 0.
        return lineSplit.Length - 1;
    }

    string GetFukidashiImage(string textValue)
    {
        mostBiggestNumber = 0;
        string[] lineSplit = textValue.Split('\n');
        int lineCount = lineSplit.Length;

        for (int cnt = 0; cnt < lineCount; cnt++)
        {
            if (mostBiggestNumber < lineSplit[cnt].Length)
            {
                mostBiggestNumber = lineSplit[cnt].Length;
            }
        }
        // Longest line length is bucketed by threes: 1–3 → 1, 4–6 → 2, 7–9 → 3, 10–12 → 4, 13–15 →
        // 5.
        if (mostBiggestNumber <= 3)
        {
            hukidashiWidth = 1;
        }
        else if (3 < mostBiggestNumber && mostBiggestNumber <= 6)
        {
            hukidashiWidth = 2;
        }
        else if (6 < mostBiggestNumber && mostBiggestNumber <= 9)
        {
            hukidashiWidth = 3;
        }
        else if (9 < mostBiggestNumber && mostBiggestNumber <= 12)
        {
            hukidashiWidth = 4;
        }
        else if (12 < mostBiggestNumber && mostBiggestNumber <= 15)
        {
            hukidashiWidth = 5;
        }

        Debug.Log("準備する吹き出しは   " + lineCount + "-" + hukidashiWidth);
        // Sprite name is "lines-width", e.g. two lines with the longest of 7 characters gives
        // "2-3".
        return lineCount + "-" + hukidashiWidth;
    }

}
