/*
 * Runs each character's message timeline. Per-character state is kept as waitReceive, waitSend or
 * end in a static dictionary, and progress (stage, step, times, sensitivity) is kept in SaveData.
 * Initialize creates a persistent host whose coroutine waits for login, save flags and downloaded
 * talk data, builds the states with SetStatus, then polls CheckStatus every frame. CheckStatus
 * delivers messages whose wait has elapsed and advances steps. SelectChoice records the player's
 * answer, changes sensitivity and advances, and the restart methods roll progress back. Status
 * reads and writes need SetStatus to have run first, since it creates the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalkManager : MonoBehaviour
{

	/// <summary>
	/// Keyed by character id and replaced wholesale by SetStatus, so only ids in the enabled list
	/// at that moment have entries.
	/// </summary>
	static Dictionary<string, string> talkStatus;

	/// <summary>
	/// Component used to run this class's coroutines from static methods.
	/// </summary>
	public static TalkManager talkManager;

	/// <summary>
	/// Sensitivity as it stood before the latest SelectChoice for any character; TalkRestartStep
	/// uses it to undo that choice.
	/// </summary>
	static int beforeSensitivityNumber;

	static string storyID;

	//ローカル通知もここで一旦管理するようにした
	static int localNoticeKey;

	public static void Initialize()
	{
		GameObject gameObject = new GameObject("TalkManager");
		talkManager = gameObject.AddComponent<TalkManager>();
		// The status map exists only after the coroutine started here has waited through its
		// conditions and run SetStatus.
		InstancenInitialize();

		L4.DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 会話を初期化
	/// </summary>
	public static void TalkRestart(string niceGuyId, int stageNumber)
	{
		// The stage being played, read here, may differ from stageNumber; its steps up to the
		// current one get their times cleared first.
		int playingStageNumber = SaveData.GetPlayingStage(niceGuyId);
		int playingStepNumber = SaveData.GetPlayingStep(niceGuyId, playingStageNumber);

		Debug.Log("初期化" + playingStageNumber + ":   " + playingStepNumber);

		//現在のステップ数までのすべてのメールのすべての情報を初期化
		for (int i = 1; i <= playingStepNumber; i++)
		{
			SaveData.SetReceivedTime(niceGuyId, playingStageNumber, i, 0);
			if (SaveData.GetSendTime(niceGuyId, playingStageNumber, i) != 0)
			{
				SaveData.SetSendTime(niceGuyId, playingStageNumber, i, 0);
			}
		}

		// For stageNumber the story flag, sensitivity, step (0) and wait start are reset.
		storyID = "Stage" + stageNumber;
		SaveData.SetIsEnableWatchStory(niceGuyId, storyID, false);
		SaveData.SetSensitivityNumber(niceGuyId, stageNumber, 0);
		SaveData.SetPlayingStep(niceGuyId, stageNumber, 0);
		SaveData.SetWaitStartTime(niceGuyId, TimeManager.GetUnixTime());

		// Step 1's data supplies the stage-wide maxStepCount, as in SetStatus, and the message
		// whose notification is scheduled below.
		RealTalkData realTalkData = TalkSetting.GetRealTalkData(niceGuyId, stageNumber, 1);

		// The open stage gets the same sensitivity and step reset, which touches a second stage
		// only when stageNumber is not the open one.
		SaveData.SetSensitivityNumber(niceGuyId, SaveData.GetOpenStage(niceGuyId), 0);
		SaveData.SetPlayingStep(niceGuyId, SaveData.GetOpenStage(niceGuyId), 0);

		//適当にルームメールも初期化、、
		for (int i = 1; i <= realTalkData.maxStepCount; i++)
		{
			SaveData.SetReceivedTime(niceGuyId, stageNumber, i, 0);
			if (SaveData.GetSendTime(niceGuyId, stageNumber, i) != 0)
			{
				SaveData.SetSendTime(niceGuyId, stageNumber, i, 0);
			}
		}

		// With the wait start just set to now, the delay works out to the first message's
		// waitTimeSecond minus the remind count.
		LocalNotificationSet(realTalkData);
		talkStatus[niceGuyId] = "waitReceive";
	}

	/// <summary>
	/// 一つ前の選択肢を選びなおせるようにする
	/// </summary>
	public static void TalkRestartStep(string niceGuyId)
	{
		int playingStageNumber = SaveData.GetPlayingStage(niceGuyId);
		int playingStepNumber = SaveData.GetPlayingStep(niceGuyId, playingStageNumber);

		SaveData.SetPlayingStep(niceGuyId, playingStageNumber, playingStepNumber - 1);
		// The saved choice for the previous step is converted to +10, +5 or -3, as SelectChoice
		// applied it.
		int sensitivityNumber = ConvertSensitivityNumber(TalkSetting.GetRealTalkData(niceGuyId, playingStageNumber, playingStepNumber - 1).choiceSettingBase[SaveData.GetSendChooseNumber(niceGuyId, playingStageNumber, playingStepNumber - 1)].sensitivity);
		Debug.Log(sensitivityNumber + "     " + SaveData.GetSensitivityNumber(niceGuyId, playingStageNumber));

		// SelectChoice floors totals at 0, so plain subtraction can overshoot after a -3 answer:
		// before 2, the answer gives 0, and 0 - (-3) is 3, not 2. Every start of 3 or less reaches
		// 0 with -3, so those cases restore the saved earlier value instead.
		if (beforeSensitivityNumber <= 3 && sensitivityNumber < 0)
		{
			SaveData.SetSensitivityNumber(niceGuyId, playingStageNumber, beforeSensitivityNumber);
		}
		else
		{
			SaveData.SetSensitivityNumber(niceGuyId, playingStageNumber, SaveData.GetSensitivityNumber(niceGuyId, playingStageNumber) - sensitivityNumber);
		}

		SaveData.SetWaitStartTime(niceGuyId, TimeManager.GetUnixTime());

		// The notification is rescheduled for the step now current, and waitSend keeps CheckStatus
		// away until SelectChoice runs again.
		RealTalkData realTalkData = TalkSetting.GetRealTalkData(niceGuyId, playingStageNumber, playingStepNumber - 1);
		LocalNotificationSet(realTalkData);
		talkStatus[niceGuyId] = "waitSend";
	}

	/// <summary>
	/// 選択肢を送信し、選択に応じて好感度を変化させる
	/// </summary>
	/// <param name="niceGuyId">Nice guy identifier.</param>
	/// <param name="choiceNumber">Choice number.</param>
	public static void SelectChoice(string niceGuyId, int choiceNumber)
	{
		int playingStageNumber = SaveData.GetPlayingStage(niceGuyId);
		int playingStepNumber = SaveData.GetPlayingStep(niceGuyId, playingStageNumber);

		// choiceNumber indexes choiceSettingBase of this current step's data directly.
		RealTalkData realTalkData = TalkSetting.GetRealTalkData(niceGuyId, playingStageNumber, playingStepNumber);

		SaveData.SetSendTime(niceGuyId, playingStageNumber, playingStepNumber, TimeManager.GetUnixTime());
		// Saved before the answer is added, for TalkRestartStep.
		beforeSensitivityNumber = SaveData.GetSensitivityNumber(niceGuyId, playingStageNumber);
		SaveData.SetSensitivityNumber(niceGuyId,
									  playingStageNumber,
									  SaveData.GetSensitivityNumber(niceGuyId, playingStageNumber) + ConvertSensitivityNumber(realTalkData.choiceSettingBase[choiceNumber].sensitivity));
		Debug.Log(SaveData.GetSensitivityNumber(niceGuyId, playingStageNumber) + "==============");
		// Totals at or below zero are floored to 0; e.g. 2 plus a -3 answer stores 0.
		if (SaveData.GetSensitivityNumber(niceGuyId, playingStageNumber) <= 0)
		{
			SaveData.SetSensitivityNumber(niceGuyId, playingStageNumber, 0);
		}
		SaveData.SetSendChooseNumber(niceGuyId, playingStageNumber, playingStepNumber, choiceNumber);
		// The answer to the last step ends the stage, as SetStatus reads it.
		if (playingStepNumber >= realTalkData.maxStepCount)
		{
			talkStatus[niceGuyId] = "end";
			return;
		}
		// Otherwise the next step starts its wait now and gets its notification.
		SaveData.SetPlayingStep(niceGuyId, playingStageNumber, playingStepNumber + 1);
		SaveData.SetWaitStartTime(niceGuyId, TimeManager.GetUnixTime());
		LocalNotificationSet(TalkSetting.GetRealTalkData(niceGuyId, playingStageNumber, playingStepNumber + 1));

		talkStatus[niceGuyId] = "waitReceive";
	}

	/// <summary>
	/// Maps a choice's sensitivity setting to a score change: 3 gives +10, 2 gives +5, and any
	/// other value, including 1, 0 or negatives, gives -3.
	/// </summary>
	private static int ConvertSensitivityNumber(int sensitivityNumber)
	{
		Debug.Log("これがきます" + sensitivityNumber);

		if (sensitivityNumber == 3)
		{
			//最終系の値
			return 10;
		}
		else if (sensitivityNumber == 2)
		{
			return 5;
		}
		else
		{
			return -3;
		}


	}
	/// <summary>
	/// 現在のタイムラインの状態を取得
	/// </summary>
	/// <returns>The status.</returns>
	/// <param name="niceGuyId">Nice guy identifier.</param>
	public static string GetStatus(string niceGuyId)
	{
		// Throws KeyNotFoundException for an id SetStatus did not include, and fails on the null
		// dictionary before SetStatus runs.
		return talkStatus[niceGuyId];
	}

	public static float HeartRatioTotal(string niceGuyId, int stageNumber)
	{
		// Float division of the saved score by the stage total; e.g. 12 of 15 gives 0.8.
		return (float)SaveData.GetSensitivityNumber(niceGuyId, stageNumber) / TalkSetting.TotalOfSensitivity(niceGuyId, stageNumber);
	}

	public static float FinalHeartRatioTotal(string niceGuyId, int stageNumber)
	{
		return (float)SaveData.GetFinalSensitivityNumber(niceGuyId, stageNumber) / TalkSetting.TotalOfSensitivity(niceGuyId, stageNumber);
	}

	public static int GetTimeUntilSend(RealTalkData realTalkData)
	{

		// Seconds left until the message is due, with each remind count unit taking one second off
		// the wait. E.g. start 1000, wait 600, remind 100, now 1200 gives 300; the result goes
		// negative once overdue.
		return SaveData.GetWaitStartTime(realTalkData.niceGuyId)
			+ realTalkData.waitTimeSecond
			- SaveData.GetRemindCount(realTalkData.niceGuyId) - TimeManager.GetUnixTime();
	}

	public static bool IsEnableGoStory(string niceGuyId, int stageNumber)
	{
		// The story opens at 80 percent or more: 12 of 15 passes, while 11 of 15 (about 0.73) does
		// not.
		if (HeartRatioTotal(niceGuyId, stageNumber) >= 0.8)
		{
			return true;
		}
		return false;
	}

	public static void NextStageUp(RealNiceGuyData realNiceGuyData)
	{
		Debug.Log("開放済み" + SaveData.GetOpenStage(realNiceGuyData.id) + "             今プレイしている" + SaveData.GetPlayingStage(realNiceGuyData.id));

		// When the playing stage has caught up with the open one, both move up together: open 2
		// and playing 2 become 3 and 3.
		if (SaveData.GetOpenStage(realNiceGuyData.id) <= SaveData.GetPlayingStage(realNiceGuyData.id))
		{
			SaveData.SetPlayingStage(realNiceGuyData.id, SaveData.GetPlayingStage(realNiceGuyData.id) + 1);
			SaveData.SetOpenStage(realNiceGuyData.id, SaveData.GetPlayingStage(realNiceGuyData.id));

		}
		else
		{
			// Otherwise play is behind the open stage, so it returns there, and that stage's score
			// and message times are cleared.
			SaveData.SetPlayingStage(realNiceGuyData.id, SaveData.GetOpenStage(realNiceGuyData.id));

			SaveData.SetSensitivityNumber(realNiceGuyData.id, SaveData.GetOpenStage(realNiceGuyData.id), 0);

			RealTalkData realTalkData = TalkSetting.GetRealTalkData(realNiceGuyData.id, SaveData.GetOpenStage(realNiceGuyData.id), 1);
			//現在のステップ数までのすべてのメールのすべての情報を初期化
			for (int i = 1; i <= realTalkData.maxStepCount; i++)
			{
				SaveData.SetReceivedTime(realNiceGuyData.id, SaveData.GetOpenStage(realNiceGuyData.id), i, 0);
				if (SaveData.GetSendTime(realNiceGuyData.id, SaveData.GetOpenStage(realNiceGuyData.id), i) != 0)
				{
					SaveData.SetSendTime(realNiceGuyData.id, SaveData.GetOpenStage(realNiceGuyData.id), i, 0);
				}
			}
		}
		// In both branches the new playing stage starts at step 1, waiting for its first message.
		SaveData.SetPlayingStep(realNiceGuyData.id, SaveData.GetPlayingStage(realNiceGuyData.id), 1);
		talkStatus[realNiceGuyData.id] = "waitReceive";
	}

	//local通知専用ここを占有したいな
	static void LocalNotificationSet(RealTalkData realTalkData)
	{
		if (!SaveData.IsEnableNotification()) { return; }

		//システム通知の一意性を保つためのkeyを定義
		int position = 0;
		// position ends as the character's 1-based index in the enabled list; if the character is
		// absent, the key keeps its value from the previous call.
		foreach (RealNiceGuyData realNiceGuyData in NiceGuyModel.GetEnableNiceGuyList())
		{
			position++;
			if (realTalkData.niceGuyId == realNiceGuyData.id)
			{
				localNoticeKey = position;
			}
		}

		// Key layout: position 2, stage 3, step 5 gives 20305, distinct per message while stage
		// and step stay below 100.
		localNoticeKey = localNoticeKey * 10000 + realTalkData.stage * 100 + realTalkData.step;

		// The delay is GetTimeUntilSend for this message, so it counts from the saved wait start.
		L4_LocalNotificationController
			.SetLocalNotificationByAfterTime(GetTimeUntilSend(realTalkData),
														   localNoticeKey,
														   NiceGuySetting.GetRealNiceGuyData(realTalkData.niceGuyId).fullName +
														   "から新着メッセージがあります");
	}

	/// <summary>
	/// Set only after SetStatus has built the status map.
	/// </summary>
	public static bool isInitialized = false;
	/// <summary>
	/// No-op by default; CheckStatus calls it after each delivery with the id, stage and step
	/// delivered.
	/// </summary>
	public static Action<string, int, int> receivedAction = (string s, int x, int y) => { };
	public static void InstancenInitialize()
	{
		// Needs talkManager, which Initialize sets just before calling this.
		talkManager.StartCoroutine(InitializeCoroutine());
	}

	public static IEnumerator InitializeCoroutine()
	{
		// Each condition is polled once per frame in this order, with no timeout, so the map is
		// not built until all of them hold.
		while (!UserData.IsLogin)
		{
			yield return null;
		}
		while (!SaveData.GetTalkManagerStartFlag())
		{
			yield return null;
		}
		while (!SaveData.GetIsFirstStartFlag())
		{
			yield return null;
		}

		while (!TalkSetting.downLoadTalkFlag)
		{
			yield return null;
		}

		//ここで遅延させる必要はそんなにない
		yield return new WaitForSeconds(1);

		SetStatus();

		isInitialized = true;

		// The listener starts only after the map exists, since CheckStatus indexes it.
		talkManager.StartCoroutine(TalkListener());
	}

	public static void SetStatus()
	{
		RealNiceGuyData[] realNiceGuyList = NiceGuyModel.GetEnableNiceGuyList();

		// A fresh dictionary drops states set earlier, including those written by the restart or
		// choice methods.
		talkStatus = new Dictionary<string, string>();

		foreach (RealNiceGuyData realNiceGuyData in realNiceGuyList)
		{
			//受信中のstageの取得
			int stageNumber = SaveData.GetPlayingStage(realNiceGuyData.id);

			//受信ステップの取得
			int stepNumber = SaveData.GetPlayingStep(realNiceGuyData.id, stageNumber);

			// maxStepCount is read from step 1's data as a stage-wide value.
			RealTalkData beforeRealTalkData = TalkSetting.GetRealTalkData(realNiceGuyData.id, stageNumber, 1);

			//ここのからステップ目が現在のステップ数と同じかつ最終ステップの受信時間が0以上の時終了とする
			if (stepNumber >= beforeRealTalkData.maxStepCount && SaveData.GetReceivedTime(realNiceGuyData.id, stageNumber, stepNumber) != 0)
			{
				//最終ステップが3択かどうか判定するため取得
				RealTalkData realTalkData = TalkSetting.GetRealTalkData(realNiceGuyData.id, stageNumber, beforeRealTalkData.maxStepCount);
				//3択でない場合终了とする
				if (realTalkData.choiceSettingBase == null)
				{
					talkStatus[realNiceGuyData.id] = "end";

					//End 特典で使ってます
					SaveData.SetTalkEndStage(realNiceGuyData.id, stageNumber, true);

				}
				//最終ステップの3択が送信済みの場合も終了とする
				else if (SaveData.GetSendTime(realNiceGuyData.id, stageNumber, beforeRealTalkData.maxStepCount) != 0)
				{
					talkStatus[realNiceGuyData.id] = "end";
				}
				//3択の場合送信待機とする
				else
				{
					talkStatus[realNiceGuyData.id] = "waitSend";
				}
			}
			//現在のステップの受信時刻が0の場合受信待機中とする
			else if (SaveData.GetReceivedTime(realNiceGuyData.id, stageNumber, stepNumber) == 0)
			{
				talkStatus[realNiceGuyData.id] = "waitReceive";
			}
			//それ以外の場合送信待機中とする
			else
			{
				Debug.Log("ここでwaitsendにしてる");
				talkStatus[realNiceGuyData.id] = "waitSend";
			}
		}
	}

	public static IEnumerator TalkListener()
	{
		WaitForSeconds wait = new WaitForSeconds(1);
		while (true)
		{
			// Runs CheckStatus once a frame; frames during an ad are skipped, so deliveries due
			// then wait until it ends.
			yield return null;
			if (AdController.viewingAdd)
			{
				continue;
			}

			CheckStatus();
		}
	}

	public static void CheckStatus()
	{
		RealNiceGuyData[] realNiceGuyList = NiceGuyModel.GetEnableNiceGuyList();

		foreach (RealNiceGuyData realNiceGuyData in realNiceGuyList)
		{
			if (!realNiceGuyData.isAlreadyOpStpry)
			{
				continue;
			}
			// Only states other than end and waitSend go on; the indexer assumes SetStatus gave
			// every enabled id an entry.
			if (talkStatus[realNiceGuyData.id] == "end")
			{
				continue;
			}
			if (talkStatus[realNiceGuyData.id] == "waitSend")
			{
				continue;
			}

			int watingStage;
			int watingStep;

			//受信待機中のstage、stepを取得
			watingStage = SaveData.GetPlayingStage(realNiceGuyData.id);
			watingStep = SaveData.GetPlayingStep(realNiceGuyData.id, watingStage);

			RealTalkData realTalkData = TalkSetting.GetRealTalkData(realNiceGuyData.id, watingStage, watingStep);

			// With no data for the saved stage and step, the character is left untouched this
			// frame.
			if (realTalkData == null)
			{
				continue;
			}

			int currentTime = TimeManager.GetUnixTime();

			// This is the same due time that GetTimeUntilSend measures, but as an absolute time in
			// seconds.
			int nextTime = SaveData.GetWaitStartTime(realNiceGuyData.id)
				+ realTalkData.waitTimeSecond
				- SaveData.GetRemindCount(realNiceGuyData.id);

			if (currentTime < nextTime)
			{
				//設定時刻が経過していない場合は次のループに回す
				continue;
			}

			// Delivery is stamped with the current time, not the due time.
			SaveData.SetReceivedTime(realNiceGuyData.id, watingStage, watingStep, currentTime);

			//返信があるかどうかで二つの動作に分けないといけないです、
			//返信があれば送信待機中になります、
			if (realTalkData.choiceSettingBase != null)
			{
				// The step stays as it is; SelectChoice advances it after the answer.
				talkStatus[realNiceGuyData.id] = "waitSend";
				Debug.Log("3択送信待機へ移行します");
			}
			else
			{
				// A message without choices advances the step at once, or ends the stage on its
				// last step.
				if (watingStep < realTalkData.maxStepCount)
				{
					SaveData.SetPlayingStep(realNiceGuyData.id, watingStage, watingStep + 1);
				}
				else
				{
					talkStatus[realNiceGuyData.id] = "end";
					SaveData.SetWaitStartTime(realNiceGuyData.id, currentTime);
				}

				Debug.Log(currentTime - nextTime + "　　　　ここの値はいくらなりよ");

				// A late delivery outside the talk screen starts the next wait from the time this
				// message was due (due 1000, now 1030 gives 1000). Otherwise the wait restarts from
				// now.
				if (currentTime - nextTime > 0
				   && L4_LayoutController.activeLayoutName != "Layout_Talk")
				{
					//余った時間をwaitstarttimeに投げつける
					SaveData.SetWaitStartTime(realNiceGuyData.id, nextTime);
				}
				else
				{
					SaveData.SetWaitStartTime(realNiceGuyData.id, currentTime);
				}
				// The reminder is for the next message; the last step has none.
				if (watingStep < realTalkData.maxStepCount)
				{
					LocalNotificationSet(TalkSetting.GetRealTalkData(realNiceGuyData.id, watingStage, watingStep + 1));
				}
				//ここでの値の確認

				Debug.Log("kurumade" + GetTimeUntilSend(realTalkData));
				Debug.Log("3択が無いので次のステップへ移行します");
			}

			//ここで終わり
			Notification(realNiceGuyData);
			// The remind count resets so the next wait is full length, and the unread count rises
			// by one.
			SaveData.SetRemindCount(realNiceGuyData.id, 0);
			SaveData.SetNotReadNumber(realNiceGuyData.id, SaveData.GetNotReadNumber(realNiceGuyData.id) + 1);
			// Handlers get the stage and step just delivered, not the new current step.
			receivedAction(realNiceGuyData.id, watingStage, watingStep);
		}
	}

	public static void Notification(RealNiceGuyData realNiceGuyData)
	{
		// No popup is shown on the title or story screens, nor on the talk screen for the
		// character already open there.
		if (L4_LayoutController.activeLayoutName == "Layout_Title" || L4_LayoutController.activeLayoutName == "Layout_Story") { return; }
		if (L4_LayoutController.activeLayoutName == "Layout_Talk" && realNiceGuyData.id == Layout_Talk.talkingGuy.id) { return; }

		Popup_Notification.View(realNiceGuyData);
	}
}
