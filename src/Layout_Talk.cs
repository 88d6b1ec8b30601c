/*
 * Drives a chat screen with one guy: it binds the buttons, resets the shared static layout state,
 * waits for TalkManager to finish initializing, and then rebuilds the saved conversation from
 * SaveData through SetImage. Later messages arrive through TalkManager.receivedAction into
 * ReceiveAction. That handler appends a guy bubble, fills the choice rows, swaps the bottom input
 * panel to match the talk status, and checks whether the talk has ended. Bubbles are clones of
 * template MessageBase objects, named by the running counter ajustCount and stacked downward,
 * while mostUnderPosiotion, ajustPosition and maxYPosition track the lowest bubble and the scroll
 * limit. Static fields plus self and thisTF let static entry points such as RegretRestart,
 * TapEffectUp and SetWatchStory reach the live instance, so OnActiveLayout must have run before
 * any of them. Coroutines run the reply countdown gauge, the read marks and the tap-boost timer
 * frame by frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class Layout_Talk : L4_LayoutController {
    /// <summary>
    /// Guy whose conversation is shown; nearly every method reads its id, and OnActiveLayout fills
    /// it in when nothing set it before the switch.
    /// </summary>
    public static RealNiceGuyData talkingGuy;
    /// <summary>
    /// Assigned in OnActiveLayout so the static methods can look up child objects of this layout.
    /// </summary>
    public static Transform thisTF; //変更可能
    /// <summary>
    /// Layout the header back arrow returns to.
    /// </summary>
    public static string beforeLayout = "Layout_TalkList";
    /// <summary>
    /// Count of bubbles created since the last reset. NewReceive and NewSend each increment it and
    /// use the new value as the clone's name, so later lookups by path such as
    /// "MessageParent/3/TextValue" reach that clone; the names stay unique because both bubble
    /// kinds share one counter.
    /// </summary>
    private static int ajustCount;
    /// <summary>
    /// Running vertical shift of -35 per extra text line, summed over all bubbles so far and added
    /// to each new bubble's slot.
    /// </summary>
    private static float ajustPosition;
    /// <summary>
    /// Scroll limit written to ScrollController.maxY; when it is positive after the first build,
    /// the talk view animates to it.
    /// </summary>
    private static float maxYPosition;
    /// <summary>
    /// Y of the lowest bubble, recomputed as ajustPosition + 540 - 90 * ajustCount for every new
    /// bubble and for the story panel.
    /// </summary>
    private static float mostUnderPosiotion = 540;
    private static int ajustMostUnderPosiotion;
    /// <summary>
    /// True while SetImage rebuilds saved history, which suppresses scroll animations and the
    /// countdown start in NewSend until the rebuild is done.
    /// </summary>
    private static bool firstFlag = true;
    /// <summary>
    /// When true, the countdown gauge and read-mark loops stop on their next frame; RestartStep
    /// sets it, and OnActiveLayout clears it.
    /// </summary>
    private static bool stopFlag = false; //メッセージチェックを止めたり再開したりフラグのチェンジ
    /// <summary>
    /// When false, MoveMessageInput returns at once, so the bottom panel stays where it is after
    /// the talk ends or the story panel is shown.
    /// </summary>
    private static bool enbleUnderMenuMove = true;
    /// <summary>
    /// While true, each hurry-up tap counts TapEffectSetting.tapeffectNumberByTalk times;
    /// SetImageTapEffectUp sets it and clears it when the timer runs out.
    /// </summary>
    private static bool tapEffectUpFlag = false;
    /// <summary>
    /// The live instance, used by the static methods to start coroutines and animations.
    /// </summary>
    private static Layout_Talk self;
    private static Transform talkValueTF;
    private static ParticleSystem HeartPS;
    /// <summary>
    /// Set true on each activation and false by RegretRestart.
    /// </summary>
    public static bool isEnableMessage = true;
    // Animator定義
    Animator _anim = null;
    Animator _hurryUpAnim = null;
    Animator _heartHurueAnim = null;
    /// <summary>
    /// Guards the tap on WatchMovieReselect: AnimationStatReselection clears it while the panel
    /// animates out, and ReselectAnimation sets it again.
    /// </summary>
    private bool isEnableReselection = true;
    private static Transform ringWhiteTF;

    //下レイアウトの動く用
    private static Transform particleSystemTF;
    /// <summary>
    /// Whether the bottom MessageInput panel is raised; MoveMessageInput flips it, and the send
    /// button, the gauge and SetWatchStory read it.
    /// </summary>
    private static bool upFlag = false;
	/// <summary>
	/// Start and end y of the current panel slide, set by MoveMessageInput before it starts the
	/// animation.
	/// </summary>
	private static float beforePosition = 0;
    private static float afterPosition = 0;
    private static Coroutine setTimeCoutdownGauge;
    //----------------

    private Transform TF;
    /// <summary>
    /// Last choice row that ChoicesSet marked with BudSelect.
    /// </summary>
    public static Transform badSelectTF;

    /// <summary>
    /// Runs the steps in this order: look up the effect objects, bind the buttons, apply the
    /// notification and story flags, reset the static state, restore a running tap boost, wait for
    /// TalkManager, and only then build the messages, because SetImage reads talk data and saved
    /// steps.
    /// </summary>
    public override IEnumerator OnActiveLayout() {
        // The heart particles start stopped and play only when a tap boost is running.
        HeartPS = transform.Find("UpTapEffectMover/heart").GetComponent<ParticleSystem>();
        HeartPS.Stop();
        ringWhiteTF = transform.Find("MessageInput/Receive/HurryUpButton/Ring_white");
        //------------

        if (L4.forceDisableDebugMode == false) {
            SubLayout_Debug.View();
        }
        //------------
        if (talkingGuy == null) {
            //開発用
            Debug.Log("開発用");
            // Gives talkingGuy a fixed guy id when no caller set one, so the many later
            // talkingGuy.id reads have a value.
            talkingGuy = NiceGuySetting.GetRealNiceGuyData("Tamura");
        }
        Debug.Log(SaveData.GetIsEnableWatchStory("Tamura", "Stage1"));
        isEnableMessage = true;
        self = this;

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Use"), () => {
            // The use button needs at least 5 stamina; with less, the lack popup opens instead,
            // and the tap sound plays in both cases.
            if(StaminaModel.GetCurrentStamina() < 5){
                Popup_LackAction.View();
            } else {
                StaminaModel.UseStamina(5, () => {
                    Debug.Log("押した時の処理行います");
                });
            }
            L4_Sound.PlaySE("se_tap");
        }, true);

        L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), () => {
            ChangeLayout(beforeLayout);
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_LackAction"), () => {
            Popup_LackAction.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_TapEffect3Minutes"), () => {
            Popup_TapEffect3Minutes.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_RegretTalkEnd"), () => {
            Popup_RegretTalkEnd.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_OffPromotionReply"), () => {
            Popup_OffPromotionReply.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_ConfirmGoStory"), () => {
            Popup_ConfirmGoStory.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_RecoveryAction"), () => {
            Popup_RecoveryAction.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_LackDia"), () => {
            Popup_LackDia.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        L4_ClickEvent.SetOnClickEvent(Find("Buttons/Button_Popup_ConfirmDeleteTalk"), () => {
            Popup_ConfirmDeleteTalk.View();
            L4_Sound.PlaySE("se_tap");
        }, false);
        // Marks the current stage's talk as ended and goes straight to the story layout with the
        // id "Stage" + playing stage, so stage 2 gives "Stage2".
        L4_ClickEvent.SetOnClickEvent(transform.Find("Debug/Button_Lauout_Story"), () => {
            SaveData.SetTalkEndStage(talkingGuy.id, SaveData.GetPlayingStage(talkingGuy.id), true);
            Layout_Story.storyID = "Stage" + SaveData.GetPlayingStage(talkingGuy.id);
            Layout_Story.talkingGuy = talkingGuy;
            Layout_Story.beforeLayout = "Layout_TalkList";
            L4_LayoutController.ChangeLayout("Layout_Story");
        }, true);
        //--------------

        //通知から推しまでのレイアウト遷移
        Popup_Notification.isViewing = Popup_Notification.niceguyId == talkingGuy.id;
        if (Popup_Notification.isViewing == true) {
            Popup_Notification.EndMoveUnit();
        }
        //--------------エンド

        //リスインの時の処理
        if ((TalkManager.GetStatus(talkingGuy.id) == "end" && TalkManager.IsEnableGoStory(talkingGuy.id, SaveData.GetPlayingStage(talkingGuy.id)))) {
            SaveData.SetIsEnableWatchStory(talkingGuy.id, "Stage" + SaveData.GetPlayingStage(talkingGuy.id), true);
        }
        //-----------エンド

        //初期化
        {
            // These statics outlive the instance, so they are reset on every activation; without
            // the reset, the counter and offsets from an earlier visit would push the new bubbles
            // down and misname them.
            thisTF = this.transform;
            talkValueTF = Find("TalkValueBase/TalkValue").transform;
            Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().minY = 0;
            Find("Header/TextValue").GetComponent<TextMeshPro>().text = talkingGuy.fullName;
            SaveData.SetNotReadNumber(talkingGuy.id, 0);
            ajustCount = 0;
            mostUnderPosiotion = 540;
            ajustPosition = 0;
            firstFlag = true;
            maxYPosition = 0;
            stopFlag = false;
            enbleUnderMenuMove = true;
            upFlag = false;
            upTapEffectflag = false;

            _anim = transform.Find("WatchMovieReselect").GetComponent<Animator>();
            _hurryUpAnim = transform.Find("MessageInput/Receive/HurryUpButton").GetComponent<Animator>();
            _heartHurueAnim = transform.Find("Header/EnjoyMent").GetComponent<Animator>();

            //ビデオ見直して終了時閉じてなかったら
            if (transform.Find("WatchMovieReselect").gameObject.activeSelf == true) {
                Debug.Log("ここでしょうか");
                transform.Find("WatchMovieReselect").gameObject.SetActive(false);
                isEnableReselection = true;
            }
        }
        //エフェクト上昇中

        int timeCount = (int)(SaveData.GetEffectUpMaxTime() - TimeManager.GetUnixTime());
        //物語を再生して戻った時も上昇中の時、上昇中の表記を再表示する
        if (timeCount <= SaveData.GetEffectUpMaxTime() && timeCount >= 0)
        {
            transform.Find("MessageInput/Receive/TapEffectUpTime").gameObject.SetActive(true);
            thisTF.Find("UpTapEffectMover").gameObject.SetActive(true);
            thisTF.Find("UpTapEffectMover/UpTapEffect").gameObject.SetActive(false);
            HeartPS.Play();
            Debug.Log("ここｋ");
            StartCoroutine(SetImageTapEffectUp());
        } else
        {
            tapEffectUpFlag = false;
        }

        /* 会話の初期化が終了するまで待つ */
        while (TalkManager.isInitialized == false){
            yield return null;
        }

        // Sets the icon on the guy template, so every bubble cloned later carries it.
        transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageBase/Talk_Icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + talkingGuy.iconImageName);                                            //iconの画像セット
        SetImage(talkingGuy.id);
        //送信したときのイベント登録
        TalkManager.receivedAction = (string niceGuyId, int stage, int step) => { ReceiveAction(niceGuyId, stage, step); };
        L4_ClickEvent.SetOnClickEvent(transform.Find("MessageInput/button_Send"), () => {
            // Opening the panel is blocked only when stamina can't cover a choice, the talk is
            // waiting for the player, and the panel is down; lowering it is never blocked here.
            if(StaminaModel.IsUsableStamina(StaminaModel.useStaminaCountAtChoices) == false && TalkManager.GetStatus(talkingGuy.id) == "waitSend" && upFlag == false){
                Popup_LackAction.View();
                return;
            }
            MoveMessageInput();
        }, true);
        //早く読むを押した時イベント
        L4_ClickEvent.SetOnClickEvent(Find("MessageInput/Receive/HurryUpButton"), () => {
            // The tap weight starts at 1 and is multiplied by each active bonus: with a talk
            // multiplier of 3 and a shop multiplier of 2, one tap counts 6.
            int effectNumber = 1;
            ringWhiteTF.gameObject.SetActive(true);
            if (tapEffectUpFlag == true) {
                effectNumber *= TapEffectSetting.tapeffectNumberByTalk;
            }
            if (SaveData.GetBuyHurryUpReplyFlag() == true)
            {
                effectNumber *= TapEffectSetting.tapeffectNumberByShop;
            }
            Debug.Log("タップ上昇数" + effectNumber);
            _hurryUpAnim.Play("hurryUp_anime", 0, 0.0f);
            // Places the ring and a particle burst at the tapped world point, shifted by (+7,
            // +301) and scaled by 0.01, so a tap at world (100, -200) lands at (1.07, 1.01, -20).
            ringWhiteTF.localPosition = new Vector3((L4.camera.ScreenToWorldPoint(Input.mousePosition).x + 7) * 0.01f, (L4.camera.ScreenToWorldPoint(Input.mousePosition).y + 301) * 0.01f, -20f);
            StartCoroutine(SetEffect(new Vector3((L4.camera.ScreenToWorldPoint(Input.mousePosition).x + 7) * 0.01f, (L4.camera.ScreenToWorldPoint(Input.mousePosition).y + 301) * 0.01f, -20f)));

            // Each tap adds its weight to the remind count and subtracts it from the stored read
            // time, so the loop in SetImageAlreadyRead reaches its end that many units sooner.
            SaveData.SetRemindCount(talkingGuy.id, SaveData.GetRemindCount(talkingGuy.id) + effectNumber);
            SaveData.SetMidokuTime(talkingGuy.id, SaveData.GetMidokuTime(talkingGuy.id) - effectNumber);
        }, true);

        //最初からをクリックした時のイベント
        L4_ClickEvent.SetOnClickEvent(Find("MessageInput/Retry/base_ChooseValue1"), () => {
            // Retry opens the same delete-and-restart confirmation as the back button, targeting
            // the current guy and stage.
            Popup_ConfirmDeleteTalk2.niceGuyId = talkingGuy.id;
            Popup_ConfirmDeleteTalk2.restartTargetStage = SaveData.GetPlayingStage(talkingGuy.id);
            Popup_ConfirmDeleteTalk2.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        //物語を見るをクリックした時のイベント
        L4_ClickEvent.SetOnClickEvent(Find("MessageInput/Retry/base_ChooseValue2"), () => {
            // The diamond check comes first, so the confirmation popup never opens when the story
            // price can't be paid.
            if (DiaModel.IsEnableBuy(DiaModel.storyWatchPrice) == false)
            {
                Popup_LackDia.View();
                return;
            }
            Popup_ConfirmGoStory.storyID = "Stage" + SaveData.GetPlayingStage(talkingGuy.id);
            Popup_ConfirmGoStory.talkingGuy = talkingGuy.id;
            Popup_ConfirmGoStory.View();
            L4_Sound.PlaySE("se_tap");

        }, true);

        //物語見るボタンをクリックした時のイベント
        L4_ClickEvent.SetOnClickEvent(Find("TalkValueBase/TalkValue/WatchStory/WatchMovieButton"), () => {
            // The stamina is checked first and then spent, and the switch to the story happens
            // only inside the spend callback.
            if (StaminaModel.IsUsableStamina(StaminaModel.useStaminaCountAtGoStory) == false)
            {
                Popup_LackAction.View();
                return;
            }
            StaminaModel.UseStamina(StaminaModel.useStaminaCountAtGoStory, () => {
                Layout_Story.storyID = "Stage" + SaveData.GetPlayingStage(talkingGuy.id);
                Layout_Story.talkingGuy = talkingGuy;
                Layout_Story.beforeLayout = "Layout_TalkList";
                L4_LayoutController.ChangeLayout("Layout_Story");
            });
            L4_Sound.PlaySE("se_tap");
        }, false);

        //動画見るをクリック
        L4_ClickEvent.SetOnClickEvent(Find("MessageInput/Receive/WatchMovieButton"), () => {
            Popup_TapEffect3Minutes.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        //動画見るボタンをクリックした時のイベント
        L4_ClickEvent.SetOnClickEvent(Find("TalkValueBase/TalkValue/WatchStory/RecoveryActionWatchMovieButton"), () => {
            Popup_ConfirmRepairStaminaByMovie.thisAddID = 1;
            Popup_ConfirmRepairStaminaByMovie.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        //タップ上昇を押した時の処理
        L4_ClickEvent.SetOnClickEvent(transform.Find("MessageInput/Receive/TapEffect3Times"), () => {
            //もしダイアがなければエラーを返す
            if (DiaModel.IsEnableBuy(TapEffectSetting.tapEffectPrime) == false)
            {
                Popup_LackDia.View();
                return;
            }
            Popup_TapEffect10Minutes.View();
            L4_Sound.PlaySE("se_tap");
        }, true);

        //やりなおすをクリックした時の処理
        L4_ClickEvent.SetOnClickEvent(transform.Find("WatchMovieReselect"), () => {
            if (isEnableReselection == false) { return; }
            Popup_ConfirmMovieRestart.View();
            L4_Sound.PlaySE("se_tap");
        }, true);

        //チュートリアル初めて再生時
        if (SaveData.GetIsEnableWatchTutorial(1) == false) {
            SetTutorial1();
        }
        //-----------------------

        //中断をした時の処理
        L4_ClickEvent.SetOnClickEvent(Find("MessageInput/button_back"), () => {
            Popup_ConfirmDeleteTalk2.niceGuyId = talkingGuy.id;
            Popup_ConfirmDeleteTalk2.restartTargetStage = SaveData.GetPlayingStage(talkingGuy.id);
            Popup_ConfirmDeleteTalk2.View();
            L4_Sound.PlaySE("se_tap");
        }, false);

        // Shows the stage label, so stage 3 reads "第3章".
        transform.Find("nowStage/TextValue").GetComponent<TextMeshPro>().text = "第" + SaveData.GetPlayingStage(talkingGuy.id) + "章";

        //買ったら隠す処理をフラグ化して隠す処理
        //もし催促機能を買っていたら押せないようにする
        if (SaveData.GetBuyHurryUpReplyFlag() == true) {
            thisTF.Find("MessageInput/Receive/TapEffect3Times").gameObject.SetActive(false);
        }

        //もしすでに見たことがあれば表示しない 
        if (SaveData.GetEffectWatchMovieTime() >= TimeManager.GetUnixTime())
        {
            thisTF.Find("MessageInput/Receive/WatchMovieButton").gameObject.SetActive(false);
        }

        yield return null;
    }

    //会話の初期化をしてから再開させる
    public static void RegretRestart() {
        isEnableMessage = false;
        self.StartCoroutine(WaitRestart());
        L4_LayoutController.ChangeLayout("Layout_Talk");
    }

    static IEnumerator WaitRestart() {
        int stageNumber = SaveData.GetPlayingStage(talkingGuy.id);
        TalkManager.TalkRestart(talkingGuy.id, stageNumber);
        yield return null;
    }

    /*isEnableWatchStoryがtrueの時には絶対に呼ばれるように処理を変更する*/
    public static void SetWatchStory() {
        if (upFlag == true) {
            MoveMessageInput();
        }
        enbleUnderMenuMove = false;
        Transform watchStoryTF = thisTF.Find("TalkValueBase/TalkValue/WatchStory");

        watchStoryTF.gameObject.SetActive(true);
        // Uses the same slot formula as the bubbles but with no counter increment; for example,
        // ajustCount 8 and ajustPosition 0 give -180, so maxYPosition becomes 210 and the view
        // scrolls if the first build is done.
        mostUnderPosiotion = ajustPosition + 540 - (90 * ajustCount);
        watchStoryTF.localPosition = new Vector3(watchStoryTF.localPosition.x,mostUnderPosiotion, watchStoryTF.localPosition.z);
        Debug.Log(StaminaModel.GetCurrentStamina() + "StaminaModel.GetCurrentStamina()   " + StaminaModel.enableWatchMovieStamina + "StaminaModel.enableWatchMovieStamina   " + SaveData.GetWatchMovieTime() + "SaveData.GetWatchMovieTime()          " + TimeManager.GetUnixTime() + " TimeManager.GetUnixTime()");
        // The movie recovery button hides when stamina already reaches the movie threshold or a
        // movie time is still pending.
        if (StaminaModel.GetCurrentStamina() >= StaminaModel.enableWatchMovieStamina || SaveData.GetWatchMovieTime() >= TimeManager.GetUnixTime())
        {
            thisTF.Find("TalkValueBase/TalkValue/WatchStory/RecoveryActionWatchMovieButton").gameObject.SetActive(false);
        }
        maxYPosition =  -mostUnderPosiotion + 30;

        self.Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().maxY = maxYPosition;

        if (maxYPosition > 0 && firstFlag == false) {
            MoveTalkImageByMessage(maxYPosition);
        }
    }

    /// <summary>
    /// Set true by SetImageTapEffectUp and cleared on activation.
    /// </summary>
    static bool upTapEffectflag = false;

    // tapEffectの3回分使ったか
    public static void TapEffectUp(string effectId) {
        if (effectId == "ByDia") {
            thisTF.Find("MessageInput/Receive/TapEffect3Times").gameObject.SetActive(false);
        } else if (effectId == "ByMovie") {
            SaveData.SetEffectUpMaxTime(TimeManager.GetUnixTime() + TapEffectSetting.tapeffectSecondByTalkMovie);
            self.StartCoroutine(SetImageTapEffectUp());

            /*物語アップ専用ギミック 本来はthisTFで取ってこないとStaticに宣言しないと使えない*/
            thisTF.Find("UpTapEffectMover").gameObject.SetActive(true);
            Debug.Log("じゃあここｋ");
            HeartPS.Play();
        }
    }

    /*途中経過をやり直す会話を送る処理*/
    public static void RestartStep() {
        TalkManager.TalkRestartStep(talkingGuy.id);
        stopFlag = true;
        ChangeLayout("Layout_Talk");
    }

    /// <summary>
    /// Animates the talk content's y from its current value to moveNumber over 0.2 with linear
    /// easing; each update writes the first eased value into localPosition.y.
    /// </summary>
    static void MoveTalkImageByMessage(float moveNumber) {
        self.SetAnimation("MoveTalkImageByMessage",
                       0,
                       0.2f,
                       talkValueTF.localPosition.y,
                       moveNumber,
                       L4_Easing.Linear,
                       () => { },
                       (x, y) => {
                           talkValueTF.localPosition = new Vector3(talkValueTF.localPosition.x, x, talkValueTF.localPosition.z);
                       },
                       () => { });
    }

    //やりなおすのレイアウト遷移 ボタンをもう押せないよう処理とか
    public static void ReThisChangeLayout() {
        L4_LayoutController.ChangeLayout("Layout_Talk");
    }

    public static void DeleteMoviButton() {
        thisTF.Find("TalkValueBase/TalkValue/WatchStory/RecoveryActionWatchMovieButton").gameObject.SetActive(false);
    }
    //---------
    //通知を送る命令が来た時の処理（なくてもいいかも）
    void ReceiveAction(string niceGuyId, int stage, int step) {
        Debug.Log(niceGuyId + "　←のIDからメッセージ届きました in talk");
        RealTalkData realTalkData = TalkSetting.GetRealTalkData(niceGuyId, stage, step);
        if (niceGuyId == talkingGuy.id) {
            //仕組みはまずMessageBaseを全部非表示にしてそこから子要素につめるような形で進める
            NewReceive(realTalkData);
            ChoicesSet(realTalkData);
            SetImageMessageInput(TalkManager.GetStatus(niceGuyId));
            SaveData.SetNotReadNumber(niceGuyId, 0);
            StartCoroutine(EndFinalResult(realTalkData));
        }
    }

    /// <summary>
    /// Does something only when the talk status is "end": after one second it saves the final
    /// sensitivity, then picks exactly one result, either the replay popup for a stage below the
    /// open stage, the story panel when the story is allowed, or the regret popup.
    /// </summary>
    IEnumerator EndFinalResult(RealTalkData realTalkData) {
        if (TalkManager.GetStatus(realTalkData.niceGuyId) == "end") {
            enbleUnderMenuMove = false;
            yield return new WaitForSeconds(1);

            // 最終感度値のデータを設定する
            SaveData.SetFinalSensitivityNumber(talkingGuy.id, SaveData.GetPlayingStage(talkingGuy.id), SaveData.GetSensitivityNumber(talkingGuy.id, SaveData.GetPlayingStage(talkingGuy.id)));

            //もし、まだクリアしていないステージだったら物語へ飛べるポップアップと推しの画面に遷移
            if (SaveData.GetPlayingStage(talkingGuy.id) < SaveData.GetOpenStage(talkingGuy.id))
            {
                SetMikaeshiEndPopup(realTalkData);
            }else if (TalkManager.IsEnableGoStory(realTalkData.niceGuyId, realTalkData.stage)) {
                //もし推しのハートが一定数存在したら出す
                //-----------------
                SaveData.SetIsEnableWatchStory(realTalkData.niceGuyId, "Stage" + realTalkData.stage, true);
                //-----------------

                enbleUnderMenuMove = false;
                SetWatchStory();
            } else {
                //残念ながらアウトだった場合
                //-----------------
                enbleUnderMenuMove = true;
                Popup_RegretTalkEnd.talkingGuy = realTalkData.niceGuyId;
                Popup_RegretTalkEnd.storyID = "Stage" + realTalkData.stage;
                Popup_RegretTalkEnd.View();
                //-----------------
            }
        }
        yield return null;
    }

    /// <summary>
    /// On replays the success or regret popup is chosen by the same story check, and the panel is
    /// locked in both cases.
    /// </summary>
    void SetMikaeshiEndPopup(RealTalkData realTalkData) {
        enbleUnderMenuMove = false;
        if (TalkManager.IsEnableGoStory (realTalkData.niceGuyId, realTalkData.stage))
        {
            Popup_TalkSuccsess.realNiceGuyData = talkingGuy;
            Popup_TalkSuccsess.View();
        }
        else
        {
            Popup_TalkRegret.realNiceGuyData = talkingGuy;
            Popup_TalkRegret.View();
        }
        
    }


    //下レイアウトの動く用
    public static void MoveMessageInput() {
        if (enbleUnderMenuMove == false) { return; }
        Transform messageInputTF = thisTF.Find("MessageInput").transform;
        Transform talkBaseTF = thisTF.Find("TalkValueBase").transform;

        //--------------------リトライボタンの処理を隠す
        ringWhiteTF.gameObject.SetActive(false);
        //--------------------

        if (upFlag == false) {
            //下から上に上がっていくように
            //---------チュートリアル2回目の時の処理
            if (SaveData.GetIsEnableWatchTutorial(2) == false && TalkManager.GetStatus(talkingGuy.id) == "waitReceive") {
                SetTutorial2();
                SaveData.SetIsEnableWatchTutorial(2, true);
            }
            //-----------------------
            messageInputTF.Find("button_Send").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Talk/Image/directionUnder");
            beforePosition = -476;
            afterPosition = -60;
            upFlag = true;
        }
        else{
            //---------チュートリアル終わった
            if(thisTF.Find("TutoBase/Tuto2").gameObject.activeSelf == true) {
                thisTF.Find("TutoBase/Tuto2").gameObject.SetActive(false);
            }
            //-------------------
                    //上から下に下がっていくように
                    messageInputTF.Find("button_Send").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Talk/Image/directionUp");

                    beforePosition = -60;
                    afterPosition = -476;
                    upFlag = false;
        }

        self.SetAnimation("UpMessageInput",
                       0,
                       0.1f,
                       beforePosition,
                       afterPosition,
                       L4_Easing.Linear,
                       () => { },
            (t, s) => {
                messageInputTF.localPosition = new Vector3(messageInputTF.localPosition.x, t, messageInputTF.localPosition.z);
                Vector3 local = talkValueTF.localPosition;
                if (local.y > 10) {
                    talkBaseTF.localPosition = new Vector3(talkBaseTF.localPosition.x, t + 476, talkBaseTF.localPosition.z);
                }
            },
            () => { });
    }

    //初回起動時テキストの格納レイアウトの読み込み
    public void SetImage(string talkingGuyId) {
        int stage = SaveData.GetPlayingStage(talkingGuyId);
        int step = SaveData.GetPlayingStep(talkingGuyId, stage);
        // Replays the completed steps, from 1 to step - 1: at step 3 this rebuilds steps 1 and 2,
        // each as a guy bubble plus a self bubble when it was sent, and at step 1 nothing.
        for (int i = 1; i <= step - 1; i++) {
            RealTalkData realTalkData = TalkSetting.GetRealTalkData(talkingGuyId, stage,i);
            NewReceive(realTalkData);
            NewSend(realTalkData);
        }
        //もしstepが3の時送る用の処理
        RealTalkData lastTalkData = TalkSetting.GetRealTalkData(talkingGuyId, stage, step);
        string status = TalkManager.GetStatus(talkingGuy.id);
        if (status == "waitSend" || status == "end") {
            NewReceive(lastTalkData);
            ChoicesSet(lastTalkData);
        }

        //もしリトライ画面だったらポップアップ
        if (status == "end" && SaveData.GetPlayingStage(talkingGuy.id) < SaveData.GetOpenStage(talkingGuy.id) ) {
            SetMikaeshiEndPopup(lastTalkData);
        }

        if(status == "waitReceive") {
            StartCoroutine(SetImageTimeCoutdownGauge(lastTalkData));
        }

        if (SaveData.GetIsEnableWatchStory(talkingGuyId, "Stage" + stage) == true) {
            SetWatchStory();
        }

        SetImageMessageInput(status);
        SetImageHeartValue(talkingGuy.id, SaveData.GetPlayingStage(talkingGuy.id),true);
        // Hides the templates after all cloning; each clone was switched on by itself.
        transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageBase").gameObject.SetActive(false);
        transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageBase").gameObject.SetActive(false);
        //初めまして時にchangLayoutさせないとスクロール出力あった場合に下に行くやつなおる　絶対setactiveより上にすること
        if(maxYPosition > 0) {
            Transform talkTF = transform.Find("TalkValueBase/TalkValue");
            talkTF.localPosition = new Vector3(talkTF.localPosition.x, maxYPosition, talkTF.localPosition.z);
        }
        firstFlag = false;
    }

    //コマンド命令を設定
    void ChoicesSet(RealTalkData realTalkData) {
        if (realTalkData.choiceSettingBase == null) { return; }
        for (int i = 0; i <= 2; i++) {
            // A for-loop variable is one variable shared by all iterations, so the press lambdas
            // copy it; capturing i would make every row see 3 after the loop.
            int i_copy = i;

            Transform chooseValueTF = transform.Find("MessageInput/Send/base_ChooseValue" + i);

            TextMeshPro textMeshPro = chooseValueTF.Find("TextValue").GetComponent<TextMeshPro>();
            textMeshPro.text = realTalkData.choiceSettingBase[i].body;

            //プロモーション返信が購入済み、そしてONの場合で表示された時
            if (SaveData.GetBuyPromotionReplyFlag() == true && SaveData.GetOnPromotionReplyFlag() == true && realTalkData.choiceSettingBase[i].sensitivity == 1) {
                chooseValueTF.Find("BudSelect").gameObject.SetActive(true);
                // When several rows qualify, the last one marked stays here.
                badSelectTF = chooseValueTF;
                L4_ClickEvent.SetOnPressEvent(transform.Find("MessageInput/Send/base_ChooseValue" + i), () => {
                    Popup_OffPromotionReply.View();
                }, true);
            } else {
                chooseValueTF.Find("BudSelect").gameObject.SetActive(false);
                L4_ClickEvent.SetOnPressEvent(transform.Find("MessageInput/Send/base_ChooseValue" + i), () => {
                    // Everything below runs only in the stamina-spend callback, in this order:
                    // record the choice, draw the sent bubble, update the hearts, show the grade,
                    // start the read mark, then swap and lower the panel.
                    StaminaModel.UseStamina(StaminaModel.useStaminaCountAtChoices, () => {
                    TalkManager.SelectChoice(talkingGuy.id, i_copy);
                    NewSend(realTalkData);
                    SetImageHeartValue(realTalkData.niceGuyId, realTalkData.stage);
                    StartCoroutine(SetImageResault(TalkSetting.GetRealTalkData(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step).choiceSettingBase[i_copy].sensitivity));
                    // After NewSend, ajustCount is the name of the self bubble it just created, so
                    // this read mark targets that bubble.
                    StartCoroutine(SetImageAlreadyRead(ajustCount, realTalkData.readTimeSecond));
                    Debug.Log(TalkManager.GetStatus(talkingGuy.id));
                    SetImageMessageInput(TalkManager.GetStatus(talkingGuy.id));
                    MoveMessageInput();

                    // Sensitivity 2 triggers both effects, 3 only the heart shake, and 1 only the
                    // reselect panel, which appears after one second.
                    if (realTalkData.choiceSettingBase[i_copy].sensitivity < 3)
                    {
                        StartCoroutine(ReselectAnimation());
                    }
                    if (1 < realTalkData.choiceSettingBase[i_copy].sensitivity)
                    {
                     _heartHurueAnim.Play("enjoyment_anime", 0, 0.0f);
                                              //超ハッピー
                    }
                });
                }, true);
            }
        }
    }

    /// <summary>
    /// Waits one second so that the grade display comes first, then opens the reselect panel and
    /// allows its tap.
    /// </summary>
    IEnumerator ReselectAnimation()
    {
        
        yield return new WaitForSeconds(1);
        isEnableReselection = true;
        transform.Find("WatchMovieReselect").gameObject.SetActive(true);
    }

    //送ったテキストをレイアウトに格納
    void NewReceive(RealTalkData realTalkData) {
        StartCoroutine(AnimationStatReselection());
        ajustCount++;
        GameObject gameObject = transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageBase").gameObject;
        Transform parent = transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageParent");
        GameObject newOne = Instantiate<GameObject>(gameObject);
        newOne.transform.parent = parent;
        newOne.name = "" + ajustCount;
        // Finds the clone through the unique counter name it was just given.
        Transform newTF = parent.Find("" + ajustCount);

        //トークアイコンの位置調整

        mostUnderPosiotion = ajustPosition + 540 - (90 * ajustCount);
        newTF.localPosition = new Vector3(newTF.localPosition.x, mostUnderPosiotion, newTF.localPosition.z);
        //--------------

        Transform transformValue = transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageParent/" + ajustCount + "/TextValue");
        TextMeshPro text = transformValue.GetComponent<TextMeshPro>();

        //talkmanagerの中身を自分と相手の中で庶務に名前を反映させる
        realTalkData.body = realTalkData.body.Replace("（名前）", SaveData.GetFirstName()); 
        realTalkData.body = realTalkData.body.Replace("（苗字）", SaveData.GetFamilyName());

        text.text = realTalkData.body;

        // GetFukidashiImage also sets hukidashiWidth, which the text and time-text offsets below
        // depend on, so this must run before those positions are computed.
        transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageParent/" + ajustCount + "/Fukidashi").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Talk/Image/Fukidashi/NiceGuy/" + GetFukidashiImage(realTalkData.body));//吹き出しのサイズ決めてセット
        transformValue.localPosition = new Vector3(transformValue.localPosition.x, transformValue.localPosition.y + (hukidashiWidth * 0.5f), transformValue.localPosition.z);

        Transform transformText = transform.Find("TalkValueBase/TalkValue/GuyMessageManager/MessageParent/" + ajustCount + "/TimeText");
        TextMeshPro textText = transformText.GetComponent<TextMeshPro>();
        textText.text = TimeManager.GetUnixTimeForHour(SaveData.GetReceivedTime(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step));
        // The time label x grows by 82 per width bucket, so width 2 gives 291.5, and the label
        // drops 35 for each extra line.
        transformText.localPosition = new Vector3(127.5f + (hukidashiWidth * 82), transformText.localPosition.y - (GetLineAjustCount(realTalkData.body) * 35) , transformText.localPosition.z);//調整後のLineCountをかける

        // The shift is applied after this bubble is placed, so its extra lines move only the
        // bubbles that come after it.
        AjustPosition(GetLineAjustCount(realTalkData.body));
        newOne.SetActive(true);

        //変更部分
        maxYPosition = -mostUnderPosiotion - 365 + (40 * GetLineAjustCount(realTalkData.body));
        Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().maxY = maxYPosition;
        //-------------
        if (maxYPosition > 0 && firstFlag == false) {
                MoveTalkImageByMessage(maxYPosition);
        }

        //--------------------次の送信までのゲージを作る
        if ( TalkManager.GetStatus(realTalkData.niceGuyId) == "waitReceive") {
            StartCoroutine(SetImageTimeCoutdownGauge(TalkSetting.GetRealTalkData(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step + 1)));
        }
    }
    void NewSend(RealTalkData realTalkData) {
        // Steps without choices, or with a send time of 0, draw no self bubble.
        if (realTalkData.choiceSettingBase == null || SaveData.GetSendTime(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step) == 0) { return; }
        GameObject gameObject = transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageBase").gameObject;
        Transform parent = transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent");

        GameObject newOne = Instantiate<GameObject>(gameObject);
        newOne.transform.parent = parent;
        ajustCount++;
        mostUnderPosiotion = ajustPosition + 540 - (90 * ajustCount);

        newOne.name = "" + ajustCount;
        Transform newTF = parent.Find("" + ajustCount);
        // Self bubbles sit 15 below the shared slot formula.
        newTF.localPosition = new Vector3(newTF.localPosition.x, mostUnderPosiotion - 15, newTF.localPosition.z);



        //レイアウトに代入するのと吹き出しのサイズ決めて格納
        string text = realTalkData.choiceSettingBase[SaveData.GetSendChooseNumber(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step)].body;
        transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent/" + ajustCount + "/Fukidashi").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Talk/Image/Fukidashi/Self/" + GetFukidashiImage(text));

        Transform transformValue = transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent/" + ajustCount + "/TextValue");
        transformValue.GetComponent<TextMeshPro>().text = text;
        // Uses the hukidashiWidth that GetFukidashiImage set one call earlier; the text x moves 80
        // left per width bucket, so width 2 gives -4.6.
        transformValue.localPosition = new Vector3(155.4f - (hukidashiWidth * 80), transformValue.localPosition.y + (hukidashiWidth * 0.9f), transformValue.localPosition.z);


        Transform transformText = transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent/" + ajustCount + "/TimeText");
        TextMeshPro textText = transformText.GetComponent<TextMeshPro>();
        textText.text = TimeManager.GetUnixTimeForHour(SaveData.GetSendTime(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step));//予定暗記上昇終了時刻
        transformText.localPosition = new Vector3(82.5f - (hukidashiWidth * 82.5f), transformText.localPosition.y - (GetLineAjustCount(text) * 35) , transformText.localPosition.z);//暗記上昇終了時刻調整後のLiheCountをかける
        //-------

        Transform transformText2 = transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent/" + ajustCount + "/KidokuText");
        transformText2.localPosition = new Vector3(82.5f - (hukidashiWidth * 82.5f), transformText2.localPosition.y - (GetLineAjustCount(text) * 35), transformText2.localPosition.z);//暗記未完成調整後のLineCountをかける


        AjustPosition(GetLineAjustCount(text));
        newOne.SetActive(true);

        //変更部分

        ajustMostUnderPosiotion = 40 * GetLineAjustCount(text);

        maxYPosition = -mostUnderPosiotion - 365 + ajustMostUnderPosiotion;
        Find("TalkValueBase/TalkValue").GetComponent<ScrollController>().maxY = maxYPosition;
        //-------------

        if (maxYPosition > 0 && firstFlag == false) {
            MoveTalkImageByMessage(maxYPosition);
        }

        // During the rebuild no countdown starts here; SetImage starts one itself in
        // "waitReceive".
        if (firstFlag == false) {
            StartCoroutine(SetImageTimeCoutdownGauge(TalkSetting.GetRealTalkData(realTalkData.niceGuyId, realTalkData.stage, realTalkData.step + 1)));
        }
    }

    /// <summary>
    /// Each frame it moves the meter x from -448 toward 21.6 by elapsed over total wait: a wait of
    /// 100 with 25 left gives -448 + 469.6 * 0.75 = -95.8. A wait of 0 ends the loop before any
    /// ratio is computed, and so does a finished wait or stopFlag, which also lowers a raised
    /// panel.
    /// </summary>
    IEnumerator SetImageTimeCoutdownGauge(RealTalkData realTalkData) {
        Transform TF = transform.Find("MessageInput/Receive/CountDownGauge/CountdownMeterValue");

        while (true) {
            int timeValue = TalkManager.GetTimeUntilSend(realTalkData);

            //最終体だった時は動かないようにする
            if(realTalkData.waitTimeSecond == 0) {
                break;
            }
            TF.localPosition = new Vector3(GetGuageValue(-448, 21.6f, realTalkData.waitTimeSecond - timeValue,realTalkData.waitTimeSecond), TF.localPosition.y, TF.localPosition.z);

            if (timeValue <= 0 || stopFlag == true) {
                //もし下のレイアウトが見えてたら隠す
                if(upFlag == true) {
                    MoveMessageInput();
                }
                break;
            }

            yield return null;
        }
    }

    //送信する時に反応する用
    IEnumerator SetImageAlreadyRead(int number, float setSecond) {
        transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent/" + number + "/KidokuText").gameObject.SetActive(false);
        SaveData.SetMidokuTime(talkingGuy.id, TimeManager.GetUnixTime() + (int)setSecond);
        while (true) {
            if (SaveData.GetMidokuTime(talkingGuy.id) - TimeManager.GetUnixTime() <= 0 || stopFlag == true) {//ステージ数
                transform.Find("TalkValueBase/TalkValue/SelfMessageManager/MessageParent/" + number + "/KidokuText").gameObject.SetActive(true);
                break;
            }
            yield return null;
        }
    }
                        
    //下の動くパーツの切り替え
    void SetImageMessageInput(string status) {
        if (status == "waitSend") {
            transform.Find("MessageInput/Receive").gameObject.SetActive(false);
            transform.Find("MessageInput/Send").gameObject.SetActive(true);
            transform.Find("MessageInput/Retry").gameObject.SetActive(false);
        } else if (status == "waitReceive") {
            transform.Find("MessageInput/Receive").gameObject.SetActive(true);
            transform.Find("MessageInput/Send").gameObject.SetActive(false);
            transform.Find("MessageInput/Retry").gameObject.SetActive(false);
        } else {// == "end"
            transform.Find("MessageInput/Receive").gameObject.SetActive(false);
            transform.Find("MessageInput/Send").gameObject.SetActive(false);
            transform.Find("MessageInput/Retry").gameObject.SetActive(true);
        }
    }

    // 推しの感度値をハートにして表示する
    void SetImageHeartValue(string niceGuyId, int stageNumber, bool waitFlag = false)
    {
        StartCoroutine(HeartSetText(niceGuyId, stageNumber, waitFlag));
    }

    /// <summary>
    /// The 1.5 second delay applies after a choice so the grade shows first; the initial build
    /// passes true and waits only one frame.
    /// </summary>
    IEnumerator HeartSetText (string niceGuyId, int stageNumber, bool waitFlag)
    {
        if (waitFlag == false)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return null;
        }
        
        // The ratio from HeartRatioTotal becomes a whole percentage and moves the black mask
        // between 590 and 691 local height. Example: 0.42 gives 42 percent and 632.42.
        int heartValue = (int)(TalkManager.HeartRatioTotal(niceGuyId, stageNumber) * 100);
        Transform TF = transform.Find("Header/EnjoyMent/HeartBaseBlack");
        // GetGuageValue caps the mask at 691, so ratios above 1 show past 100 percent but leave
        // the mask at the top.
        TF.localPosition = new Vector3(TF.localPosition.x, GetGuageValue(590, 691, heartValue, 100), TF.localPosition.z);
        transform.Find("Header/EnjoyMent/Number").GetComponent<TextMeshPro>().text = heartValue + "<size=200>%";
    }

    //hurryUpを押した時に3分間上昇するように
    static IEnumerator SetImageTapEffectUp() {
        thisTF.Find("MessageInput/Receive/WatchMovieButton").gameObject.SetActive(false);
        //--------------⇧イこれまでの上に付け足す感じ 分かりやすくするためにこことめてる
        thisTF.Find("MessageInput/Receive/TapEffectUpTime").gameObject.SetActive(true);
        HeartPS.Play();
        upTapEffectflag = true;
        tapEffectUpFlag = true;
        TextMeshPro timeText = thisTF.Find("MessageInput/Receive/TapEffectUpTime/TextValue").gameObject.GetComponent<TextMeshPro>();
        while (true) {
            int time = (int)(SaveData.GetEffectUpMaxTime() - TimeManager.GetUnixTime());
            string minutes = "" + time / 60;
            string second = String.Format("{0:D2}", time % 60);
            timeText.text = minutes + ":" + second;
            if (SaveData.GetEffectUpMaxTime() - TimeManager.GetUnixTime() <= 0) {
                thisTF.Find("MessageInput/Receive/TapEffectUpTime").gameObject.SetActive(false);
                thisTF.Find("UpTapEffectMover").gameObject.SetActive(false);
                tapEffectUpFlag = false;
                break;
            }
            yield return null;
        }
    }

    int clickCount;
    /// <summary>
    /// Tutorial pages Tuto1-1 to Tuto1-4 open one per background tap and stay open; the fifth count
    /// saves the flag and closes the whole tutorial base.
    /// </summary>
    void SetTutorial1() {
        clickCount = 1;
        Transform tutoTF = transform.Find("TutoBase");
        tutoTF.gameObject.SetActive(true);
        tutoTF.Find("Tuto1").gameObject.SetActive(true);
        tutoTF.Find("Tuto1/Tuto1-1").gameObject.SetActive(true);
        L4_ClickEvent.SetOnClickEvent(tutoTF.Find("Tuto1/TutoBG"), () => {
            clickCount++;
            if (clickCount == 5) {
                SaveData.SetIsEnableWatchTutorial(1 , true);
                tutoTF.gameObject.SetActive(false);
                return;
            }
            tutoTF.Find("Tuto1/Tuto1-" + clickCount).gameObject.SetActive(true);
        }, true);
    }

    //チュートリアル2回目を作る
    static void SetTutorial2() {
        Transform tutoTF = thisTF.Find("TutoBase");
        tutoTF.gameObject.SetActive(true);
        tutoTF.Find("Tuto1").gameObject.SetActive(false);
        tutoTF.Find("Tuto2").gameObject.SetActive(true);
        tutoTF.Find("Tuto1/Tuto1-2").gameObject.SetActive(true);
        L4_ClickEvent.SetOnClickEvent(tutoTF.Find("Tuto2/TutoBG"), () => {
            tutoTF.gameObject.SetActive(false);
        }, true);
    }

    /// <summary>
    /// Sensitivity 3 shows "excellent", 2 shows "good", and any other value falls to "bad"; each
    /// shows for two seconds with its sound.
    /// </summary>
    IEnumerator SetImageResault(int sensitivityNumber) {
        {
            Transform resultTF;
            if (sensitivityNumber == 3) {
                resultTF = transform.Find("LikeLevel/excellent");
                L4_Sound.PlaySE("se_excellnet");
            } else if (sensitivityNumber == 2) {
                resultTF = transform.Find("LikeLevel/good");
                L4_Sound.PlaySE("se_good");
            } else {
                resultTF = transform.Find("LikeLevel/bad");
                L4_Sound.PlaySE("se_bad");
            }
            resultTF.gameObject.SetActive(true);
            yield return new WaitForSeconds(2);
            resultTF.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the restart confirmation if it is open and plays the out animation only when the
    /// panel is visible, blocking reselection meanwhile; after one second the panel is turned off
    /// in every case.
    /// </summary>
    IEnumerator AnimationStatReselection() {
        if(Popup_ConfirmMovieRestart.isViewing == true) {
            Popup_ConfirmMovieRestart.Hide();
        }

        if (transform.Find("WatchMovieReselect").gameObject.activeSelf == true) {
            _anim.Play("movieOutRestart", 0, 0.0f);
            isEnableReselection = false;
        }
        yield return new WaitForSeconds(1);
        transform.Find("WatchMovieReselect").gameObject.SetActive(false);
    }
    //----------------------ここからゲージ調整ように

    float GetGuageValue(float min, float max, int nowValueNumber, int maxNumber) {
        // 増減値を求める ex 2.3
        float increaceAmount = max - min;
        // どれだけ増加するか
        float ratio = (float)nowValueNumber / maxNumber;
        float addValue = increaceAmount * ratio;
        if(min + addValue >= max) {
            return max;
        }
        //もし普通の値
        return min + addValue;
    }

    /// <summary>
    /// Counts newline characters, meaning lines beyond the first: "a\nb" gives 1, and a single line
    /// or an empty string gives 0.
    /// </summary>
    int GetLineAjustCount(string textValue) {
       return textValue.Split('\n').Length - 1;
    }


    /// <summary>
    /// Each extra line lowers every later bubble by 35, so two extra lines add -70.
    /// </summary>
    void AjustPosition(int newLineCount) {
        ajustPosition += newLineCount * -35;
    }

    int mostBiggestNumber = 0;
    /// <summary>
    /// Width bucket from 1 to 5, written by GetFukidashiImage and read by NewReceive and NewSend
    /// right after that call.
    /// </summary>
    int hukidashiWidth = 0;//大きさ調整用 トーク吹き出しサイズ

    /// <summary>
    /// Placeholders are replaced first so the measured widths match the shown text. The result is
    /// line count, "-", then the width bucket from the longest line, so "Hello\nHi" gives "2-2".
    /// Lines over 15 characters match no bucket, which leaves the previous width in place.
    /// </summary>
    string GetFukidashiImage(string textValue) {

        textValue = textValue.Replace("（名前）", SaveData.GetFirstName());
        textValue = textValue.Replace("（苗字）", SaveData.GetFamilyName());

        mostBiggestNumber = 0;
        string[] lines = textValue.Split('\n');
        int length = lines.Length;

        for (int i=0;i<length;i++) {
            if(mostBiggestNumber < lines[i].Length) {
                mostBiggestNumber = lines[i].Length;
            }
        }

        //-------- 横幅調整
        if (mostBiggestNumber <= 3) {
            hukidashiWidth = 1;
        } else if (3 < mostBiggestNumber && mostBiggestNumber <= 6) {
            hukidashiWidth = 2;
        } else if (6 < mostBiggestNumber && mostBiggestNumber <= 9) {
            hukidashiWidth = 3;
        } else if (9 < mostBiggestNumber && mostBiggestNumber <= 12) {
            hukidashiWidth = 4;
        } else if (12 < mostBiggestNumber && mostBiggestNumber <= 15) {
            hukidashiWidth = 5;
        }
        //--------
        return length + "-" + hukidashiWidth;
    }

    /// <summary>
    /// Clones the particle template under PSParent at the tapped position with unit scale, and
    /// destroys the clone after one second.
    /// </summary>
    IEnumerator SetEffect(Vector3 position) {
        GameObject psBase = transform.Find("MessageInput/Receive/HurryUpButton/PSBase").gameObject;
        Transform psParent = transform.Find("MessageInput/Receive/HurryUpButton/PSParent");
        GameObject newGO = Instantiate<GameObject>(psBase);
        newGO.transform.parent = psParent;
        newGO.transform.localPosition = position;
        newGO.transform.localScale = new Vector3(1, 1, 1);
        newGO.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        Destroy(newGO);
    }
}
