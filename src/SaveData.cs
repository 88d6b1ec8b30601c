/*
 * Saves player progress and settings through UserData, with one static getter and setter per
 * value. Each pair builds the same key string from a fixed prefix joined by underscores to a
 * character id, stage, step or tutorial id. Flags are stored as longs: setters write 1 or 0, and
 * getters treat only 1 as true. Numbers are widened to long on save, and most are narrowed back to
 * int on read. Some getters turn a stored 0 into a default: stage, step and open stage become 1,
 * and notifications count as on. SaveDataFirstInit seeds several defaults, including the
 * start-dash deadline, which only this class can write.
 */
using UnityEngine;

public class SaveData
{
    /// <summary>
    /// Day start computed by SaveDataFirstInit; within this class it is used only to derive the
    /// start-dash deadline.
    /// </summary>
    private static int todayStartTime;

    /// <summary>
    /// Writes first-run defaults. Calling it again recomputes the day start and moves the
    /// start-dash deadline to 604800 past the new value.
    /// </summary>
    public static void SaveDataFirstInit()
    {
        SetNotificationSoundFlag(true);
        // Rounds the current time down so that (result + 32400) is a multiple of 86400. For a time
        // of 100000: (100000 + 32400) % 86400 = 46000, so the result is 54000.
        todayStartTime = ServerTime.GetUnixTime() - (ServerTime.GetUnixTime() + 32400) % 86400;
        // The deadline is 604800 (7 × 86400) past that day start; with the example above it is
        // 658800.
        SetStartDashEndTime(todayStartTime + 604800);
        // Seeds the own-ad output rate with 2, on the 1-to-10 scale described at its getter.
        SetMyAdOutPutNumber(2);
    }

    /////////////////////////////////////////////////////////////////////////

    #region  家族名や名前の保存系メソッド

    //家族名や名前の保存
    public static void SetFamilyName(string setFamilyName)
    {
        UserData.SetString("FamilyName", setFamilyName);
    }
    public static string GetFamilyName()
    {
        return UserData.GetString("FamilyName");
    }

    public static void SetFirstName(string setFirstName)
    {
        UserData.SetString("FirstName", setFirstName);
    }
    public static string GetFirstName()
    {
        return UserData.GetString("FirstName");
    }

    #endregion
    #region  リプライプロモーション関係セーブデータ

    /// <summary>
    /// Reads the promotion reply purchase flag; only a stored 1 counts as bought.
    /// </summary>
    public static bool GetBuyPromotionReplyFlag()
    {
        return UserData.GetLong("BuyPromotionReplyFlag") == 1;
    }

    public static void SetOnPromotionReplyFlag(bool onPromotionReplyFlag)
    {
        // Writes true as 1 and false as 0, so the getter's == 1 test reads the value back
        // unchanged.
        UserData.SetLong("OnPromotionReplyFlag",
                          onPromotionReplyFlag == true ? 1 : 0);
    }
    public static bool GetOnPromotionReplyFlag()
    {
        return UserData.GetLong("OnPromotionReplyFlag") == 1;
    }

    #endregion リプライプロモーション関係セーブデータここまで
    #region スタミナ関係セーブデータ

    //スタミナ回復購入済みフラグの取得
    public static bool GetBuyRecoveryActionFlag()
    {
        return UserData.GetLong("BuyRecoveryActionFlag") == 1;
    }

    /// <summary>
    /// Returns the raw long count without narrowing it to int.
    /// </summary>
    public static long GetBuyRecoveryActionMaxUpCount()
    {
        return UserData.GetLong("BuyRecoveryActionMaxUpCount");
    }

    //すぐ送る購入済みフラグの取得
    public static bool GetBuyHurryUpReplyFlag()
    {
        return UserData.GetLong("BuyHurryUpReplyFlag") == 1;
    }

    //スタミナMAXタイム保存
    public static void SetStaminaMaxTime(long staminaMaxTime)
    {
        UserData.SetLong("StaminaMaxTime", staminaMaxTime);
    }

    //スタミナMAXタイム取得
    public static long GetStaminaMaxTime()
    {
        return UserData.GetLong("StaminaMaxTime");
    }
    #endregion スタミナ関係セーブデータ
    #region　クリア系メソッド


    /// <summary>
    /// 現在プレイ中のステージ番号取得
    /// </summary>
    public static int GetPlayingStage(string niceGuyId)
    {
        // The key is "Stage_" plus the character id; id "X" gives "Stage_X".
        long receiveStage = UserData.GetLong("Stage_" + niceGuyId);
        // A stored 0 means no stage was saved yet, so play starts at stage 1. Stages are therefore
        // 1-based, and a stage of 0 cannot be stored.
        if(receiveStage == 0)
        {
            receiveStage = 1;
        }
        return (int)receiveStage;
    }

    /// <summary>
    /// 現在プレイ中のステージ番号保存
    /// </summary>
    public static void SetPlayingStage(string niceGuyId, int setStage)
    {
        UserData.SetLong("Stage_" + niceGuyId, setStage);
    }

    /// <summary>
    /// 現在プレイ中のステップ番号取得
    /// </summary>
    public static int GetPlayingStep(string niceGuyId, int stage)
    {
        // Steps are tracked per stage: character X at stage 2 uses the key "Step_X_2". As with
        // stages, a stored 0 becomes step 1.
        long recieveStep = UserData.GetLong("Step_" + niceGuyId + "_" + stage);
        if (recieveStep == 0)
        {
            recieveStep = 1;
        }
        return (int)recieveStep;
    }

    /// <summary>
    /// 現在プレイ中のステップ番号保存
    /// </summary>
    public static void SetPlayingStep(string niceGuyId, int stage , int setStep)
    {
        UserData.SetLong("Step_" + niceGuyId + "_" + stage, setStep);
    }



    /// <summary>
    /// とーくエンドフラグ、新規に読み込める章数の取得
    /// </summary>
    public static int GetOpenStage(string niceGuyId)
    {
        // Uses the same 0-to-1 default as the playing stage, so a character with nothing saved
        // reports stage 1 as open.
        long recieveOpenStage = UserData.GetLong("OpenStage_" + niceGuyId);
        if (recieveOpenStage == 0)
        {
            recieveOpenStage = 1;
        }
        return (int)recieveOpenStage;
    }

    /// <summary>
    /// とーくエンドフラグ、新規に読み込める章数の保存
    /// </summary>
    public static void SetOpenStage(string niceGuyId , int setStage)
    {
        UserData.SetLong("OpenStage_" + niceGuyId, setStage);
    }

    public static bool GetTalkEndStage(string niceGuyId , int setStage)
    {
        // The key has an underscore followed by a space before the stage, as in "TalkEndStage_X_
        // 3". The getter and setter build the same string, so any change must be made to both.
        return UserData.GetLong("TalkEndStage_" + niceGuyId + "_ " + setStage) == 1;
    }

    public static void SetTalkEndStage(string niceGuyId, int setStage , bool flag)
    {
        UserData.SetLong("TalkEndStage_" + niceGuyId + "_ " + setStage , flag == true ? 1 : 0);
    }

    //届いた時間を取得
    public static int GetReceivedTime(string niceGuyId, int stage, int step)
    {
        // The key joins character, stage and step, as in "ReceivedTime_X_2_5". The stored long is
        // cast to int, so a stored time must fit in an int.
        return (int)UserData.GetLong("ReceivedTime_" + niceGuyId + "_" + stage + "_" + step);
    }

    /// <summary>
    /// 届いた時間を保存
    /// </summary>
    public static void SetReceivedTime(string niceGuyId, int stage, int step, int setTime)
    {
        UserData.SetLong("ReceivedTime_" + niceGuyId + "_" + stage + "_" + step, setTime);
    }

    /// <summary>
    /// 未読時間を取得する
    /// </summary>
    public static int GetMidokuTime(string niceGuyId)
    {
        return (int)UserData.GetLong("MidokuTime_" + niceGuyId);
    }
    /// <summary>
    /// 未読時間を保存する
    /// </summary>
    public static void SetMidokuTime(string niceGuyId ,int second)
    {
        UserData.SetLong("MidokuTime_" + niceGuyId, second);
    }

    /// <summary>
    /// 送信した時間を保存
    /// </summary>
    public static void SetSendTime(string niceGuyId, int stage, int step, int setTime)
    {
        // Uses the same character, stage and step key layout as the received time, under the
        // "SendTime_" prefix.
        UserData.SetLong("SendTime_" + niceGuyId + "_" + stage + "_" + step, setTime);
    }

    /// <summary>
    /// 送った時間を取得
    /// </summary>
    public static int GetSendTime(string niceGuyId, int stage, int step)
    {
        return (int)UserData.GetLong("SendTime_" + niceGuyId + "_" + stage + "_" + step);
    }

    /// <summary>
    /// プレイヤーの選んだ選択肢番号を取得
    /// </summary>
    public static int GetSendChooseNumber(string niceGuyId, int stage, int step)
    {
        // Returns the stored choice number as it is; unlike the stage and step getters, no default
        // is applied here.
        return (int)UserData.GetLong("SendChooseNumber_" + niceGuyId + "_" + stage + "_" + step);
    }

    /// <summary>
    /// プレイヤーの選んだ選択肢番号を保存
    /// </summary>
    public static void SetSendChooseNumber(string niceGuyId, int stage, int step, int sendChooseNumber)
    {
        UserData.SetLong("SendChooseNumber_" + niceGuyId + "_" + stage + "_" + step, sendChooseNumber);
    }

    /// <summary>
    /// 好感度数値を取得
    /// </summary>
    public static int GetSensitivityNumber(string niceGuyId, int stageNumber)
    {
        // The affection value is kept per character and stage, apart from the
        // FinalSensitivityNumber keys written by the reward methods.
        return (int)UserData.GetLong("SensitivityNumber_" + niceGuyId + "_" + stageNumber);
    }

    /// <summary>
    /// 好感度数値を保存
    /// </summary>
    public static void SetSensitivityNumber(string niceGuyId, int stageNumber, int sensitivityNumber)
    {
        UserData.SetLong("SensitivityNumber_" + niceGuyId + "_" + stageNumber, sensitivityNumber);
    }

    /// <summary>
    /// 待機開始時間を取得
    /// </summary>
    public static int GetWaitStartTime(string niceGuyId)
    {
        return (int)UserData.GetLong("WaitStartTime_" + niceGuyId);
    }

    /// <summary>
    /// 待機開始時間を保存
    /// </summary>
    public static void SetWaitStartTime(string niceGuyId ,int setTime)
    {
        UserData.SetLong("WaitStartTime_" + niceGuyId, setTime);
    }

    /// <summary>
    /// ステップリマインドの値を取得(アラーム識別子として)
    /// </summary>
    public static int GetRemindCount(string niceGuyId)
    {
        // Only reads the value; any counting up has to be stored by callers through
        // SetRemindCount.
        return (int)UserData.GetLong("RemindCount_" + niceGuyId);
    }

    /// <summary>
    /// ステップリマインドの値を保存
    /// </summary>
    public static void SetRemindCount(string niceGuyId ,int remindCount)
    {
        UserData.SetLong("RemindCount_" + niceGuyId, remindCount);
    }

    /// <summary>
    /// 未読個数の取得
    /// </summary>
    public static int GetNotReadNumber(string niceGuyId)
    {
        return (int)UserData.GetLong("NotReadNumber_" + niceGuyId);
    }

    /// <summary>
    /// 未読個数の保存
    /// </summary>
    public static void SetNotReadNumber(string niceGuyId ,int notReadNumber)
    {
        UserData.SetLong("NotReadNumber_" + niceGuyId, notReadNumber);
    }


    #endregion クリア系メソッド ここまで
    #region ツトムアキル再生フラグ関係

    /// <summary>
    /// 再生フラグの取得
    /// </summary>
    public static bool GetIsEnableWatchStory(string niceGuyId , string stage)
    {
        // The stage is a string here, unlike the int stages above, so the key holds the stage text
        // exactly as it is passed in.
        return UserData.GetLong("WatchStory_" + niceGuyId + "_" + stage) == 1;
    }

    /// <summary>
    /// 再生フラグの保存
    /// </summary>
    public static void SetIsEnableWatchStory(string niceGuyId , string stage , bool flag)
    {
        UserData.SetLong("WatchStory_" + niceGuyId + "_" + stage, flag == true ? 1 : 0);
    }


    //エフェクト効果MAXタイム保存
    public static void SetEffectUpMaxTime(long effectUpMaxTime)
    {
        UserData.SetLong("EffectUpMaxTime", effectUpMaxTime);
    }

    //エフェクト効果MAXタイム取得
    public static long GetEffectUpMaxTime()
    {
        return UserData.GetLong("EffectUpMaxTime");
    }
    #endregion ツトムアキル再生フラグ関係ここまで


    #region チュートリアル関係


    /// <summary>
    /// 見たかどうかのフラグの取得
    /// </summary>
    public static bool GetIsEnableWatchTutorial(int tutoId)
    {
        // Tutorial flags are keyed by tutorial id alone, as in "WatchTutorial_3", so they are
        // shared across all characters.
        return UserData.GetLong("WatchTutorial_" + tutoId) == 1;
    }

    /// <summary>
    /// 見たかどうかのフラグの保存
    /// </summary>
    public static void SetIsEnableWatchTutorial(int tutoId, bool flag)
    {
        UserData.SetLong("WatchTutorial_" + tutoId, flag == true ? 1 : 0);
    }


    /// <summary>
    /// Returns the raw count as a long, with no default and no clamping.
    /// </summary>
    public static long GetWatchOuenPopupSetCount()
    {
        return UserData.GetLong("WatchOuenPopupSetCount");
    }

    public static void SetWatchOuenPopupSetCount(long count)
    {
        UserData.SetLong("WatchOuenPopupSetCount", count);
    }
    #endregion チュートリアル関係ここまで

    #region 初期起動フラグ管理
    /// <summary>
    /// 初回起動時にtrueが返り、それ以降はfalseが返るフラグを取得
    /// </summary>
    public static bool GetIsFirstStartFlag()
    {
        // Returns true only when 1 was saved. No default is applied here, so the first-launch
        // behaviour depends on callers storing the flag.
        return UserData.GetLong("IsFirstStart") == 1;
    }
    /// <summary>
    /// 初回起動時にtrueが返り、それ以降はfalseが返るフラグを保存
    /// </summary>
    public static void SetIsFirstStartFlag(bool flag)
    {
        UserData.SetLong("IsFirstStart", flag == true ? 1 : 0);
    }
    #endregion

    #region ストーリー初期起動フラグ管理
    /// <summary>
    /// 初回起動時にtrueが返り、それ以降はfalseが返るフラグを取得
    /// </summary>
    public static bool GetTalkManagerStartFlag()
    {
        return UserData.GetLong("TalkManagerStartFlag") == 1;
    }
    /// <summary>
    /// 初回起動時にtrueが返り、それ以降はfalseが返るフラグを保存
    /// </summary>
    public static void SetTalkManagerStartFlag(bool flag)
    {
        UserData.SetLong("TalkManagerStartFlag", flag == true ? 1 : 0);
    }
    #endregion

    #region ストーリー追加フラグ管理

    public static bool GetOpenCharaFlag(string charaId)
    {
        // The key puts the character id first, and the getter and setter share the
        // "_GetOpenCharaFlag" suffix. NiceGuySetting reads this flag as isEnable.
        return UserData.GetLong(charaId + "_GetOpenCharaFlag") == 1;
    }

    public static void SetOpenCharaFlag(string charaId, bool flag)
    {
        UserData.SetLong(charaId + "_GetOpenCharaFlag", flag == true ? 1 : 0);
    }

    public static bool GetOpenStoryFlag(string charaId)
    {
        // NiceGuySetting reads this flag as isAlreadyOpStpry.
        return UserData.GetLong(charaId + "_OpenStoryFlag") == 1;
    }

    public static void SetOpenStoryFlag(string charaId, bool flag)
    {
        UserData.SetLong(charaId + "_OpenStoryFlag", flag == true ? 1 : 0);
    }
    #endregion

    #region アラーム通知関係




    /// <summary>
    /// 真が返ると通知がON、偽が返ると通知がOFF
    /// </summary>
    public static bool IsEnableNotification()
    {
        // The value is stored inverted as a disable flag: a stored 0 means on, and any other value
        // means off.
        return UserData.GetLong("DisableNotification") == 0;
    }

    /// <summary>
    /// 真を渡すと通知がON、偽を渡すと通知がOFF
    /// </summary>
    public static void SetEnableNotification(bool flag)
    {
        // true writes 0 and false writes 1, the reverse of the other flag setters.
        UserData.SetLong("DisableNotification", flag == true ? 0 : 1);
    }
    #endregion

    #region ミュート管理

    public static bool GetIsSoundMuteFlag()
    {
        return UserData.GetLong("IsSoundMuteFlag") == 1;
    }

    public static void SetIsSoundMuteFlag(bool flag)
    {
        UserData.SetLong("IsSoundMuteFlag", flag == true ? 1 : 0);
    }

    #endregion

    #region 通知音管理

    //通知音フラグのGetter
    public static bool GetNotificationSoundFlag()
    {
        // Unlike notifications, a stored 0 means off here; SaveDataFirstInit writes true, so the
        // sound starts out on.
        return UserData.GetLong("NotificationFlag") == 1;
    }

    //通知音フラグのSetter( true = On , false = Off)
    public static void SetNotificationSoundFlag(bool flag)
    {
        UserData.SetLong("NotificationFlag", flag == true ? 1 : 0);
    }

    #endregion

    #region スタートダッシュ獲得管理
    //スタートダッシュ獲得期限のGetter
    public static int GetStartDashEndTime()
    {
        // The value is in the units of ServerTime.GetUnixTime, which SaveDataFirstInit derives it
        // from, narrowed to int.
        return (int)UserData.GetLong("StartDashEndTime");
    }

    //スタートダッシュ獲得期限のSetter
    private static void SetStartDashEndTime(int startDashEndTime)
    {
        // This setter is private, so only SaveDataFirstInit can reach it.
        UserData.SetLong("StartDashEndTime", startDashEndTime);
    }

    //スタートダッシュフラグのGetter
    public static bool GetIsEnabelStartDash()
    {
        // The key is spelled "IsEnabelStartDash" and must stay exactly that, or saved values will
        // no longer match.
        return UserData.GetLong("IsEnabelStartDash") == 1;
    }

    //スタートダッシュフラグのSetter(true = Onにする , false = Offにする)
    public static void SetIsEnabelStartDash(bool flag)
    {
        UserData.SetLong("IsEnabelStartDash", flag == true ? 1 : 0);
    }
    #endregion

    #region 動画再生系メソッド
    //ツトムアキル再生制限時間関係
    //動画を再生できる時間のgetter
    public static int GetWatchMovieTime()
    {
        // The time is stored and returned as given; any limit has to be worked out by callers
        // before they pass it in.
        return (int)UserData.GetLong("WatchMovieTime");
    }

    //動画を再生できる時間のsetter の直接のセットのメソッド
    public static void SetWatchMovieTime(int watchMovieTime)
    {
        UserData.SetLong("WatchMovieTime", watchMovieTime);
    }

    //エフェクトの動画の再生タイムの取得
    public static int GetEffectWatchMovieTime()
    {
        // Kept under its own key, separate from WatchMovieTime.
        return (int)UserData.GetLong("EffectWatchMovieTime");
    }

    //エフェクトの動画の再生タイムの保存
    public static void SetEffectWatchMovieTime(int watchMovieTime)
    {
        UserData.SetLong("EffectWatchMovieTime", watchMovieTime);
    }

    #endregion

    #region リワード系メソッド

    public static int GetFinalSensitivityNumber(string niceGuyId, int stageNumber)
    {
        // The key is "FinalSensitivityNumber_" plus id, an underscore and the stage. It is kept
        // apart from the SensitivityNumber_ key, so the two values are saved separately.
        return (int)UserData.GetLong("FinalSensitivityNumber" + "_" + niceGuyId + "_" + stageNumber);
    }

    public static void SetFinalSensitivityNumber(string niceGuyId, int stageNumber, int sensitivityNumber)
    {
        UserData.SetLong("FinalSensitivityNumber" + "_" + niceGuyId + "_" + stageNumber, sensitivityNumber);
    }

    //余剰スタミナ割合を取得する
    public static int GetExtraStaminaNumber()
    {
        // Returns the stored ratio narrowed to int, with no default applied.
        return (int)UserData.GetLong("ExtraStaminaNumber");
    }

    //余剰スタミナ割合を保存する
    public static void SetExtraStaminaNumber(int extraStaminaNumber)
    {
        UserData.SetLong("ExtraStaminaNumber", extraStaminaNumber);
    }


    #endregion

    #region 最終クリア状態管理
    //最終クリア状態を保存 (100%で最終クリアはfalse)
    public static bool GetFinalCleaCharaFlag(string charaId)
    {
        // Only a stored 1 reads as cleared; the key puts the character id first.
        return UserData.GetLong(charaId + "_FinalCleaCharaFlag") == 1;

    }
    public static void SetFinalCleaCharaFlag(string charaId, bool flag)
    {
        UserData.SetLong(charaId + "_FinalCleaCharaFlag", flag == true ? 1 : 0);
    }
    #endregion

    #region 全体広告出力設定

    //自分広告の出力率が取得( 1から10の数値が返る, 1――1/10, 2――2/10, 3--3/10 ... )
    public static int GetMyAdOutPutNumber()
    {
        // Returns the raw stored value without clamping it to 1 to 10; SaveDataFirstInit seeds it
        // with 2.
        return (int)UserData.GetLong("MyAdOutPutNumber");
    }

    //自分広告の出力率セット  (1から10の数値をセット, 1――1/10, 2――2/10, 3--3/10 ... )
    public static void SetMyAdOutPutNumber(int myAdOutPutNumber)
    {
        UserData.SetLong("MyAdOutPutNumber", myAdOutPutNumber);
    }
    #endregion
}
