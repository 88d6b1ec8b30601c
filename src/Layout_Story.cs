/*
 * Plays a scripted story scene one row at a time for the character in talkingGuy. On activation it
 * looks up that character's sprite renderers, updates save and progress flags according to
 * storyID, and then loads the story rows and shows the first. Each row is a comma-separated
 * record: text at index 0, speaker at 1, a field whose non-empty value shows the character at 2,
 * expression at 3, background at 4, BGM at 5 and SE at 6. A tap either finishes the typewriter
 * reveal or moves to the next row, and after the last row the layout changes to beforeLayout. The
 * per-row coroutines, expression, ikemenTF and feadInFlag are shared instance state that OneLine
 * stops and rebuilds for every row.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Layout_Story : L4_LayoutController
{
    /// <summary>
    /// レイアウト変更で使用
    /// </summary>
    public static RealNiceGuyData talkingGuy;
    /// <summary>
    /// Set before activation. Together with talkingGuy.id it selects the story rows, and the values
    /// "OP" and "Stage10" take special branches in OnActiveLayout.
    /// </summary>
    public static string storyID;
    public static string playingStageId;

    private static Transform TF;
    /// <summary>
    /// Static gate checked by Click. It is false while the character fades in and after End, so
    /// taps in those windows are ignored.
    /// </summary>
    static bool isEnableClick;

    /// <summary>
    /// Rows of the current story. lineStep indexes them and starts at -1, so the first OneLine call
    /// moves it to 0.
    /// </summary>
    private StorySettingBase[] playingStory;
    private int lineStep;

    /// <summary>
    /// Layout that End switches to once the story finishes.
    /// </summary>
    public static string beforeLayout = "Layout_TalkList";

    public override IEnumerator OnActiveLayout()
    {
        if (!L4.forceDisableDebugMode) SubLayout_Debug.View();

        AdController.HideBanner();

        Popup_Notification.Hide();

        // With no character chosen, a default character and "Stage1" are loaded so the layout can
        // still run.
        if (talkingGuy == null)
        {
            Debug.Log("開発用");
            talkingGuy = NiceGuySetting.GetRealNiceGuyData("Tamura");
            storyID = "Stage1";
        }
        // These three renderers are the ones CharaIn fades together. They must be resolved before
        // StartStory, because the first row can trigger a fade-in.
        charaSR = base.transform.Find("NiceGuy/" + talkingGuy.id + "/CharaBase").GetComponent<SpriteRenderer>();
        eyeSR = base.transform.Find("NiceGuy/" + talkingGuy.id + "/Eye").GetComponent<SpriteRenderer>();
        mouthSR = base.transform.Find("NiceGuy/" + talkingGuy.id + "/Mouth").GetComponent<SpriteRenderer>();

        //Debug用ボタン
        L4_ClickEvent.SetOnClickEvent(Find("Debug/GoNextStageButton"), () =>
        {
            Debug.Log("次のステージいく");
            End();
        }, false);

        //トーク的な何か終了したらレイアウト変更で使用
        TalkManager.receivedAction = (string niceGuyId, int stage, int step) => ReceiveAction(niceGuyId, stage, step);




        //モードによって処理分岐
        if (storyID == "OP")
        {
            // Branch order matters here. "OP" and "Stage10" are tested before mikaeshiFlag, so
            // neither of them advances the stage.
            SaveData.SetOpenStoryFlag(talkingGuy.id, true);
            // A character opened during the session has no talk status yet; CheckStatus reads it
            // as soon as the flag is set.
            TalkManager.SetStatus();
            // Clearing the flag means that, unless it is set again, the next normal activation
            // takes the NextStageUp branch.
            mikaeshiFlag = false;
        }
        else if (storyID == "Stage10")
        {
            // The final-clear flag is saved for the character, and the stage is neither advanced
            // nor is mikaeshiFlag touched.
            SaveData.SetFinalCleaCharaFlag(talkingGuy.id, true);
            Debug.Log("なにもしない！");

        }
        else if (mikaeshiFlag)
        {
            Debug.Log("見返しです");
            mikaeshiFlag = false;
        }
        else
        {
            Debug.Log("ステップアップしてる？");
            // Only this path advances the character's stage before the story is played.
            TalkManager.NextStageUp(talkingGuy);
        }

        StartStory();
        yield return null;
    }

    void ReceiveAction(string niceGuyId, int stage, int step)
    {

    }


    void StartStory()
    {
        base.transform.Find("NiceGuy/" + talkingGuy.id).gameObject.SetActive(true);
        // Clicks stay off until FirstLine has loaded the rows and registered the tap handler.
        isEnableClick = false;
        Debug.Log("Layout_Story  " + storyID);
        FirstLine(talkingGuy.id, storyID);
    }

    public void FirstLine(string niceGuyId, string storyID)
    {
        Debug.Log(niceGuyId + " : " + storyID);
        playingStory = StorySetting.GetStorySetting(niceGuyId, storyID);
        lineStep = -1;
        isEnableClick = true;
        // The handler calls Click, which checks isEnableClick, so this registration does not
        // bypass the gate.
        L4_ClickEvent.SetOnClickEvent(Find("ClickTarget"), () =>
        {
            Click();
        }, true);
        OneLine();
    }

    private Coroutine textRunView;

    //一言喋る処理を行う
    void OneLine()
    {
        // The index is incremented before the bounds check. The previous row's reveal, blink and
        // mouth coroutines are then stopped so they cannot overwrite sprites or text for the new
        // row.
        lineStep++;
        if (textRunView != null) StopCoroutine(textRunView);
        if (eyeAnimation != null) StopCoroutine(eyeAnimation);
        if (mouthAnimation != null) StopCoroutine(mouthAnimation);

        // An empty story ends at once: lineStep becomes 0, and 0 >= 0 calls End.
        if (lineStep >= playingStory.Length)
        {
            End();
            return;
        }

        Debug.Log(playingStory[lineStep].data);
        // Fields are split on every comma, so any comma inside the text shifts the later fields.
        // Every row needs at least seven fields, because indexes up to 6 are read.
        string[] splited = playingStory[lineStep].data.Split(',');
        StoryTalkOnStep1(splited);
    }

    void End()
    {
        isEnableClick = false;
        Debug.Log("終わります");
        // The talk status is refreshed before the layout change so the next layout reads the
        // updated progress.
        TalkManager.SetStatus();
        L4_LayoutController.ChangeLayout(beforeLayout);
    }


    private Transform ikemenTF;
    bool isTextRuning;
    string viewingText;
    /// <summary>
    /// Speaker names that turn the mouth animation on. Any other speaker turns it off in
    /// StoryTalkOnStep2.
    /// </summary>
    private List<string> ikemenidList = new List<string>() { "店員", "陽向", "正宗", "修", "縁", "クリフ", "衛人", "？？？", };

    /// <summary>
    /// Each step shows one more UTF-16 character every 0.05 s. The loop runs from 0 to Length
    /// inclusive, so a 10-character line takes 11 steps, about 0.55 s, and the last step shows the
    /// full text before TextAllView marks the reveal as done.
    /// </summary>
    IEnumerator TextRunView(string text)
    {
        isTextRuning = true;
        viewingText = text;
        int textValueCount = viewingText.Length;
        TextMeshPro textMesh = base.transform.Find("TextWindow/textWindow/TextValue").GetComponent<TextMeshPro>();
        WaitForSeconds wait = new WaitForSeconds(0.05f);
        for (int i = 0; i <= textValueCount; i++)
        {
            textMesh.text = viewingText.Substring(0, i);
            yield return wait;
        }
        TextAllView();
        yield return null;
    }


    /// <summary>
    /// Shared by the skip tap and the natural end of the reveal. It clears isTextRuning, stops the
    /// reveal and mouth coroutines, shows the closed-mouth sprite for the current expression, and
    /// writes the whole text.
    /// </summary>
    void TextAllView()
    {
        isTextRuning = false;
        if (textRunView != null) StopCoroutine(textRunView);
        if (mouthAnimation != null)
        {
            StopCoroutine(mouthAnimation);
            ikemenTF.Find("Mouth").GetComponent<SpriteRenderer>().sprite =
            L4_Asset.Load(talkingGuy.id + "_mouth_" + expression + "Close", typeof(Sprite)) as Sprite;
        }
        //口止める
        base.transform.Find("TextWindow/textWindow/TextValue").GetComponent<TextMeshPro>().text = viewingText;
    }

    /// <summary>
    /// During a reveal the first tap completes the text, and only the next tap advances to a new
    /// row.
    /// </summary>
    void Click()
    {
        if (isEnableClick == false) return;
        if (isTextRuning) TextAllView(); else OneLine();
    }

    static string expression;
    public static bool mikaeshiFlag;
    string beforeImage;
    bool enableKutipakuFlag;
    bool enableOutputNameWindowImage;

    /// <summary>
    /// On the first row, or when the background is unchanged, the sprite is set and
    /// StoryTalkOnStep2 runs at once. A different background fades the black overlay from 0 to 1
    /// over 0.5 s. The sprite is swapped and StoryTalkOnStep2 runs in the start callback of a
    /// second 0.5 s fade from 1 to 0, so the new line starts only once the screen is fully black.
    /// </summary>
    void StoryTalkOnStep1(string[] splited)
    {
        // The converted name replaces the field in place. An unknown label becomes the error text,
        // which is then passed to the asset load as a name.
        splited[4] = ConvertTextBackGround(splited[4]);
        SpriteRenderer bgSR = Find("BG").GetComponent<SpriteRenderer>();

        if (beforeImage == null ||
            splited[4] == beforeImage)
        {
            bgSR.sprite =
            L4_Asset.Load(splited[4], typeof(Sprite)) as Sprite;
            StoryTalkOnStep2(splited);
        }
        else if (splited[4] != beforeImage)
        {
            GameObject blackObject = Find("BlackEffect");
            blackObject.SetActive(true);
            SpriteRenderer blackAlphaSR = blackObject.GetComponent<SpriteRenderer>();

            //暗くする
            SetAnimation("SetBackgroundImage", 0f, 0.5f, 0f, 1f, L4_Easing.Linear, () => { }, (float x, float t) =>
            {
                blackAlphaSR.color = new Color(1f, 1f, 1f, x);
            }, () =>
            {
                //背景を切り替えて明るくする
                SetAnimation("SetBackgroundImage", 0f, 0.5f, 1f, 0f, L4_Easing.Linear, () =>
                {
                    bgSR.sprite =
                    L4_Asset.Load(splited[4], typeof(Sprite)) as Sprite;
                    StoryTalkOnStep2(splited);
                    if (!feadInFlag) Hide("NiceGuy");
                }, (float x, float t) =>
                {
                    blackAlphaSR.color = new Color(1f, 1f, 1f, x);
                }, () =>
                {
                    Find("BlackEffect").SetActive(false);
                });
            });
        }
        // beforeImage is updated straight away, even when the swap happens later in the fade
        // callback.
        beforeImage = splited[4];
    }

    /// <summary>
    /// Speaker handling depends on the field. An empty speaker hides the name window. "（名前）" is
    /// replaced by the saved first name and gets the user-style name window. Any other name gets
    /// the character-style window.
    /// </summary>
    void StoryTalkOnStep2(string[] splited)
    {
        enableKutipakuFlag = true;
        enableOutputNameWindowImage = true;
        ikemenTF = base.transform.Find("NiceGuy/" + talkingGuy.id);
        if (splited[1] == string.Empty)
        {
            Hide("TextWindow/nameWindow");
            enableKutipakuFlag = false;
            enableOutputNameWindowImage = false;
        }
        else if (splited[1] == "（名前）")
        {
            Debug.Log("SaveData.GetFirstName()" + SaveData.GetFirstName());
            splited[1] = SaveData.GetFirstName();
            enableKutipakuFlag = false;
            Show("TextWindow/textWindow");
            Show("TextWindow/nameWindow");
            Find("TextWindow/nameWindow/nameUser").GetComponent<TextMeshPro>().text = splited[1];
            Find("TextWindow/nameWindow").GetComponent<SpriteRenderer>().sprite =
            Resources.Load<Sprite>("Scenes/MainScene/Layout/Story/Image/nameWindowUser");
            Find("TextWindow/nameWindow/nameUser").SetActive(true);
            Find("TextWindow/nameWindow/nameNiceGuy").SetActive(false);
        }
        else
        {
            Show("TextWindow/textWindow");
            Show("TextWindow/nameWindow");
            Find("TextWindow/nameWindow/nameNiceGuy").GetComponent<TextMeshPro>().text = splited[1];
            Find("TextWindow/nameWindow").GetComponent<SpriteRenderer>().sprite =
            Resources.Load<Sprite>("Scenes/MainScene/Layout/Story/Image/nameWindow");
            Find("TextWindow/nameWindow/nameUser").SetActive(false);
            Find("TextWindow/nameWindow/nameNiceGuy").SetActive(true);
        }

        // The loop decides enableKutipakuFlag on its own and overrides the values set above. It
        // ends true only when the speaker matches a list entry. For example, a match on the second
        // entry sets it true and breaks, while the player's name gives false unless it equals an
        // entry.
        foreach (string ikemen in ikemenidList)
        {
            if (splited[1] == ikemen)
            {
                enableKutipakuFlag = true;
                break;
            }
            else
            {
                enableKutipakuFlag = false;
            }
        }

        // This runs after the loop, so a "……" line keeps the mouth still even for a listed
        // speaker.
        UniquePattern(splited);

        // A non-empty field 2 shows the character. An empty field fades the character out if it
        // was faded in, and otherwise just hides NiceGuy.
        if (splited[2] != string.Empty)
        {
            SetNiceGuyImage(splited);
        }
        else if (feadInFlag)
        {
            CharaOut(ikemenTF);
        }
        else
        {
            Hide("NiceGuy");
        }

        // The name placeholders in the text are filled from save data before the reveal starts.
        splited[0] = splited[0].Replace("（名前）", SaveData.GetFirstName());
        splited[0] = splited[0].Replace("（苗字）", SaveData.GetFamilyName());
        textRunView = StartCoroutine(TextRunView(splited[0]));

        // "noBGM" or an empty field keeps the current music. "stopBGM" fades it out over 1.5 s,
        // and any other value plays the converted name.
        if (splited[5] != "noBGM" &&
            splited[5] != string.Empty)
        {
            if (splited[5] == "stopBGM")
            {
                L4_Sound.StopBGM(1.5f);
            }
            else
            {
                L4_Sound.PlayBGM(ConvertTextBGM(splited[5]), 1f);
            }
        }
        // "noSE" or an empty field plays nothing. Any other value plays the converted sound effect
        // at volume 0.4.
        if (splited[6] != "noSE" &&
            splited[6] != string.Empty)
        {
            L4_Sound.PlaySE(ConvertTextSE(splited[6]), 0.4f);
        }
    }

    void SetNiceGuyImage(string[] splited)
    {
        // expression is shared state. The blink and mouth coroutines, TextAllView, CharaIn and
        // CharaOut all build asset names from it, for example "<id>_eye_<expression>Close".
        expression = ConvertTextExpression(splited[3]);
        Show("NiceGuy");
        ikemenTF.Find("Eye").gameObject.SetActive(true);
        ikemenTF.Find("Mouth").gameObject.SetActive(true);
        // The fade-in runs only when the character is not already shown, so consecutive rows with
        // the character do not fade again.
        if (!feadInFlag) CharaIn(ikemenTF);
        charaSR.sprite =
        L4_Asset.Load(talkingGuy.id + "_" + talkingGuy.id, typeof(Sprite)) as Sprite;
        eyeAnimation = StartCoroutine(SetMabatakiAnimation());
        // The character-style name window is applied only when the speaker is not the player's
        // saved first name.
        if (splited[1] != SaveData.GetFirstName())
        {
            Find("TextWindow/nameWindow/nameNiceGuy").GetComponent<TextMeshPro>().text = splited[1];
            Find("TextWindow/nameWindow").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Story/Image/nameWindow");
            Find("TextWindow/nameWindow/nameUser").SetActive(false);
            Find("TextWindow/nameWindow/nameNiceGuy").SetActive(true);
        }
        // The mouth animation starts only when the speaker checks left enableKutipakuFlag true.
        // TextAllView or the next OneLine stops it.
        if (enableKutipakuFlag) mouthAnimation = StartCoroutine(SetKutipakuAnimation());

        Find("TextWindow/textWindow/TextValue").GetComponent<TextMeshPro>().text = splited[1];
        Show("TextWindow/textWindow");

        if (enableOutputNameWindowImage)
        {
            Find("TextWindow/nameWindow/nameNiceGuy").GetComponent<TextMeshPro>().text = splited[1];
            Show("TextWindow/nameWindow");
        }
    }

    private Coroutine eyeAnimation;
    /// <summary>
    /// Each cycle shows the open eye for a fresh random 0.2 to 3 s and the closed eye for 0.05 s.
    /// The loop runs until OneLine stops it on the next row.
    /// </summary>
    IEnumerator SetMabatakiAnimation()
    {
        WaitForSeconds wait2 = new WaitForSeconds(0.05f);
        while (true)
        {
            WaitForSeconds wait = new WaitForSeconds(Random.Range(0.2f, 3f));

            ikemenTF.Find("Eye").GetComponent<SpriteRenderer>().sprite =
            L4_Asset.Load(talkingGuy.id + "_eye_" + expression, typeof(Sprite)) as Sprite;
            yield return wait;
            ikemenTF.Find("Eye").GetComponent<SpriteRenderer>().sprite =
            L4_Asset.Load(talkingGuy.id + "_eye_" + expression + "Close", typeof(Sprite)) as Sprite;
            yield return wait2;
        }
    }

    private Coroutine mouthAnimation;
    /// <summary>
    /// Switches between the open and closed mouth every 0.1 s until it is stopped.
    /// </summary>
    IEnumerator SetKutipakuAnimation()
    {
        WaitForSeconds wait3 = new WaitForSeconds(0.1f);
        while (true)
        {
            ikemenTF.Find("Mouth").GetComponent<SpriteRenderer>().sprite =
               L4_Asset.Load(talkingGuy.id + "_mouth_" + expression, typeof(Sprite)) as Sprite;
            yield return wait3;
            ikemenTF.Find("Mouth").GetComponent<SpriteRenderer>().sprite =
               L4_Asset.Load(talkingGuy.id + "_mouth_" + expression + "Close", typeof(Sprite)) as Sprite;
            yield return wait3;
        }
    }

    /// <summary>
    /// Text made only of "……" counts as silence, so the mouth animation is turned off.
    /// </summary>
    void UniquePattern(string[] splited)
    {
        if (splited[0] == "……")
        {
            enableKutipakuFlag = false;
        }
    }

    SpriteRenderer charaSR;
    SpriteRenderer eyeSR;
    SpriteRenderer mouthSR;

    /// <summary>
    /// True after CharaIn and false after CharaOut. It records whether the character is shown, and
    /// both the background fade and the empty-field-2 branch decide on it.
    /// </summary>
    bool feadInFlag;
    /// <summary>
    /// Clicks are blocked during the 0.2 s fade-in, in which body, eyes and mouth go from alpha 0
    /// to 1 together. The start callback activates the character, and the completion callback
    /// enables clicks again.
    /// </summary>
    void CharaIn(Transform charaTF)
    {
        isEnableClick = false;
        feadInFlag = true;

        charaSR.sprite =
        L4_Asset.Load(talkingGuy.id + "_" + expression, typeof(Sprite)) as Sprite;

        SetAnimation("CharaIn", 0f, 0.2f, 0f, 1f, L4_Easing.Linear, () =>
        {
            charaTF.gameObject.SetActive(true);
        }, (float x, float t) =>
         {
             charaSR.color = new Color(1f, 1f, 1f, x);
             eyeSR.color = new Color(1f, 1f, 1f, x);
             mouthSR.color = new Color(1f, 1f, 1f, x);
         }, () =>
         {
             isEnableClick = true;
         });
    }

    /// <summary>
    /// Eyes and mouth are hidden at once, and only the body fades from 1 to 0 over 0.2 s before the
    /// character is deactivated. Clicks stay enabled during this fade.
    /// </summary>
    void CharaOut(Transform charaTF)
    {
        feadInFlag = false;
        charaSR.sprite =
        L4_Asset.Load(talkingGuy.id + "_" + expression, typeof(Sprite)) as Sprite;

        charaTF.Find("Eye").gameObject.SetActive(false);
        charaTF.Find("Mouth").gameObject.SetActive(false);

        SetAnimation("CharaOut", 0f, 0.2f, 1f, 0f, L4_Easing.Linear, () =>
        {
        }, (float x, float t) =>
         {
             charaSR.color = new Color(1f, 1f, 1f, x);
         }, () =>
         {
             charaTF.gameObject.SetActive(false);
         });
    }

    #region 文章コンバーター
    /// <summary>
    /// Maps script expression labels to asset name parts. An unknown label does not throw; it
    /// returns an error text that includes the input.
    /// </summary>
    string ConvertTextExpression(string text)
    {
        switch (text)
        {
            case "微笑":
                return "hohoemi";
            case "笑":
                return "egao";
            case "照":
                return "tere";
            case "怒":
                return "ikari";
            case "驚":
                return "odoroki";
            case "苦笑":
                return "nigawarai";
            case "困":
                return "komari";
            case "悲":
                return "kanasii";
            case "真顔":
                return "magao";
            case "泣":
                return "naku";
            default:
                return "表情　えらー    " + text;
        }
    }

    /// <summary>
    /// Only "1", "2" and "3" pass through unchanged. Any other value returns the error text, which
    /// then goes to PlayBGM.
    /// </summary>
    public string ConvertTextBGM(string text)
    {
        switch (text)
        {
            case "1":
                return "1";
            case "2":
                return "2";
            case "3":
                return "3";
            default:
                return "BGM　えらー    " + text;
        }
    }

    /// <summary>
    /// Same mapping as for BGM. Any value other than "1", "2" or "3" returns the error text, which
    /// goes to PlaySE.
    /// </summary>
    public string ConvertTextSE(string text)
    {
        switch (text)
        {
            case "1":
                return "1";
            case "2":
                return "2";
            case "3":
                return "3";
            default:
                return "SE　えらー    " + text;
        }
    }

    /// <summary>
    /// Maps script background labels to sprite asset names. Unknown labels return the error text,
    /// which is then loaded as the background.
    /// </summary>
    string ConvertTextBackGround(string text)
    {
        switch (text)
        {
            case "レストラン":
                return "restaurant";
            case "森林公園_雨":
                return "forestParkRain";
            case "森林公園_晴れ":
                return "forestParkSun";
            case "森林公園_晴れ間":
                return "forestParkSunny";
            case "スーパー":
                return "super";
            case "改札前":
                return "kaisatsu";
            case "デパート":
                return "depart";
            case "フードコート":
                return "foodCourt";
            case "主人公の部屋":
                return "roomGirl";
            case "結城の部屋":
                return "roomTamura";
            case "昼の街":
                return "cityNoon";
            case "夜のカフェ":
                return "cafeNight";
            case "夜の街":
                return "cityNight";
            case "夜の公園":
                return "parkNight";
            case "旅行代理店":
                return "travelStore";
            case "記者会見場":
                return "interview";
            case "水族館":
                return "marineMuseum";
            case "昼の四乃森の部屋":
                return "roomYasuNoon";
            case "病院":
                return "hospital";
            case "並木通り":
                return "gyoen";
            case "本屋":
                return "bookStore";
            case "夜の四乃森の部屋":
                return "roomYasuNight";
            case "プラネタリウム":
                return "planetarium";
            case "成瀬の部屋":
                return "kuboRoom";
            case "体育館":
                return "gymnasium";
            case "昼の公園":
                return "parkNoon";
            case "昼の路地":
                return "alleyNoon";
            case "夜の路地":
                return "alleyNight";
            case "夕暮れの公園":
                return "parkAfternoon";
            case "カラオケ":
                return "karaoke";
            case "テレビ局":
                return "tvStudio";
            case "ラジオ収録スタジオ":
                return "radioStudio";
            case "佐伯の部屋":
                return "roomKurihara";
            case "渋谷センター街":
                return "shibuya";
            case "夜景":
                return "nightScene";
            case "スイートルーム":
                return "sweetRoom";
            case "パーティー会場":
                return "party";
            case "温泉宿":
                return "spaHotelOut";
            case "空港":
                return "airport";
            case "撮影スタジオ":
                return "photoStudio";
            case "住宅街":
                return "street";
            case "旅館部屋":
                return "spaHotelIn";
            case "海":
                return "sea";
            case "黒背景":
                return "BlackBG";
            case "レッドカーペット":
                return "redCarpet";
            case "ラウンジ":
                return "Lounge";
            default:
                return "背景　　えらー        " + text;
        }
    }

    #endregion
}
