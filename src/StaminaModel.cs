/*
 * Derives stamina from one stored timestamp plus an extra count, both kept in SaveData.
 * Regenerated stamina is never stored; it is computed from how far now is before the stored time,
 * one point per 30 seconds, capped at max. Spending, refilling and raising the cap all work by
 * moving that timestamp or changing the extra count.
 */
using UnityEngine;
using System;


public class StaminaModel {
    //初期化スタミナ
    static private long DefaultStamina = 50;
    //最大までの回復時間「DefaultStamina * staminaRepairTime」で最大時間
    static private long staminaRepairTime = 30;
    //スタミナ増加効果
    static public long staminaMaxIncreaseAtOneLevel = 10;

    //会話時に消費するスタミナ
    static public int useStaminaCountAtChoices = 8;
    //ストーリー追加時に消費するスタミナ
    static public int useStaminaCountAtGoStory = 30;
    //動画を見てかいふくさせる場合
    static public int repairStaminaByWatchMovieNumber = 10;
    //動画が見れる最低保証
    static public int enableWatchMovieStamina = 10;
    //前回終了から動画を見れるようになるまでにかかる秒数
    static public int enableWatchMovieTime = 3600;
    //復元時間短縮を終了した時間
    static public int enableEffectWatchMovieTime = 3600;

    //最大値の取得
    static public long GetStaminaMax()
    {
        return DefaultStamina + SaveData.GetBuyRecoveryActionMaxUpCount() * staminaMaxIncreaseAtOneLevel;
    }

    //最大値を取得する際にかかる時間
    static public long GetStaminaMaxTime()
    {
        return GetStaminaMax() * staminaRepairTime;
    }

    //使用できるかどうかの確認
    static public bool IsUsableStamina(int useCount)
    {
        return GetCurrentStamina() >= useCount;
    }

    //使用する場合
    static public void UseStamina(int useStamina, Action systemAction)
    {
        if(!IsUsableStamina(useStamina))
        {
            return;
        }

        //追加アクションが存在する場合
        if (SaveData.GetExtraStaminaNumber() > 0)
        {
            //追加アクションから引き算
            SaveData.SetExtraStaminaNumber(SaveData.GetExtraStaminaNumber() - useStamina);
            //追加アクションが有り余った場合
            if (SaveData.GetExtraStaminaNumber() >= 0)
            {
                Debug.Log("kokokainas4" + useStamina);
                useStamina = 0;
            //足りなかった場合
            } else {
                // Here the extra count is negative, so its negation is the part still owed from
                // regen stamina. For example, extra 3 with a cost of 8 leaves -5, so 5 is still
                // owed.
                useStamina = -SaveData.GetExtraStaminaNumber();
                SaveData.SetExtraStaminaNumber(0);
            }
        }
        
        Debug.Log("kokokainas0" + useStamina);

        //最大以上だった場合
        if (GetCurrentStamina() - SaveData.GetExtraStaminaNumber() >= GetStaminaMax()){
            //現在時刻を起点に回復完了時間を設定する
            Debug.Log("kokokainas2");
            // When regen stamina is full, the countdown restarts from the current time. The -1
            // matches the -1 in GetCurrentStamina, so the result lands exactly on max −
            // useStamina.
            SaveData.SetStaminaMaxTime(TimeManager.GetUnixTime() +  useStamina * staminaRepairTime - 1);
        } else {
            Debug.Log("kokokainas");
            // Pushes the full time later by useStamina × 30 seconds; for example, 8 points push it
            // 240 s later, which lowers the computed regen by exactly 8.
            SaveData.SetStaminaMaxTime( SaveData.GetStaminaMaxTime() + useStamina * staminaRepairTime);
        }
        //onについた側の処理
        systemAction.Invoke();
    }

    //映像でかいふくさせる場合
    static public void RepairStaminaByWatchMovie()
    {
        //追加スタミナを増やす
        SaveData.SetExtraStaminaNumber( SaveData.GetExtraStaminaNumber() + repairStaminaByWatchMovieNumber);
        // When the total reaches twice max, extra is cut back to max; for example, with max 50,
        // regen 50 and extra 55 (105 in total), extra becomes 50, leaving 100.
        if(GetCurrentStamina() >= GetStaminaMax() * 2)
        {
            SaveData.SetExtraStaminaNumber((int)GetStaminaMax());
        }
    }

    //現在のスタミナ値を取得する
    static public long GetCurrentStamina()
    {
        // With max 50, the full time is 1500 s. If the stored time is 300 s ahead, (1500 − 300 −
        // 1) / 30 = 39. At 0 s ahead the value is 49, and one second later it is 50. If the stored
        // time is more than 1499 s ahead, the numerator goes negative and the value can drop below
        // zero.
        long current = (GetStaminaMaxTime() - (SaveData.GetStaminaMaxTime() - TimeManager.GetUnixTime()) - 1) / staminaRepairTime; 
        //最大値を超えた場合は最大値を返す。
        if (current > GetStaminaMax())
        {
            current = GetStaminaMax();
        }
        return current + SaveData.GetExtraStaminaNumber();
    }

    //スタミナ購入の可不可
    static public bool IsStaminaBuyable()
    {
        return SaveData.GetBuyRecoveryActionMaxUpCount() <= 5;
    }

    //スタミナ最大値アップ
    static public void StaminaMaxUp()
    {
        // When the cap rises by 10, GetStaminaMaxTime gains 300 s; adding the same 300 s here
        // leaves the computed regen unchanged.
        SaveData.SetStaminaMaxTime(SaveData.GetStaminaMaxTime() + staminaRepairTime * staminaMaxIncreaseAtOneLevel);
    }

    //スタミナの画面に出す文字列取得
    static public string GetStaminaString()
    {
        return GetCurrentStamina() + "/" + GetStaminaMax();
    }


    //スタミナを回復させる場合
    static public void SetMaxStamina()
    {
        int currentStamina = (int)GetCurrentStamina();
        // One second in the past yields exactly max regen, and the old total moves into extra; for
        // example, 20 of 50 becomes 70.
        SaveData.SetStaminaMaxTime(TimeManager.GetUnixTime() - 1);
        SaveData.SetExtraStaminaNumber(currentStamina);
        if (GetCurrentStamina() >= GetStaminaMax() * 2)
        {
            SaveData.SetExtraStaminaNumber((int)GetStaminaMax());
        }
    }

    //回復待ちの時間取得
    static public string GetWaitTime()
    {
        if (GetCurrentStamina() >= GetStaminaMax())
        {
            return "00:00";
        }

        // Remaining time modulo 30, plus one to match the -1 in GetCurrentStamina; for example, 95
        // s remaining gives 5 + 1, shown as 00:06.
        int nowTime = (int)((SaveData.GetStaminaMaxTime() - TimeManager.GetUnixTime()) % staminaRepairTime);
        nowTime++;
        int minute = nowTime / 60;
        int second = nowTime % 60;
        return string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);

    }

    //共通項の抽出
    static public float SetGuageValue(float min, float max, long nowValueNumber, long maxNumber)
    {
        //幅
        float width = max - min;
        //今この割合
        float nowRateValue = (float)nowValueNumber/maxNumber;
        //幅の割合
        float addValue = width * nowRateValue;

        //もし終わらせすぎていたら
        if(min + addValue >= max){
            return max;
        }

        return min + addValue;
    }
}
