/*
 * Keeps the Unix time from the server together with the realtimeSinceStartup at which it arrived.
 * The current time is worked out by adding the real time elapsed since then, so changes to the
 * device clock have no effect. Only the first nonzero SetTime counts. GetDateTime shifts the
 * result by nine hours, and each calendar property reads it separately.
 */
using System;
using UnityEngine;

/// <summary>
/// サーバー時間を管理する
/// </summary>
public class ServerTime {    
    /// <summary>
    /// サーバー時間（Unix Time）
    /// </summary>
    static int serverTime = 0;
    /// <summary>
    /// サーバー時間を取得した時のゲーム時間
    /// </summary>
    static float timeCheckTime = 0f;

    /// <summary>
    /// 0 means not synced, so a server time of exactly 0 would also count as not synced.
    /// </summary>
    public static bool IsSynced {
        get {
            return (serverTime != 0) ? true : false;
        }
    }

    /// <summary>
    /// サーバー時刻をセット（起動時間やアプリ時間ではユーザーによって時間が変更されてしまい認識できないため）
    /// </summary>
    /// <param name="unixTime">Unix time.</param>
    public static void SetTime(int unixTime) {
        // The first sync wins, and later server times are ignored even if they differ.
        if (serverTime != 0) {
            // 2回目が来た時はスルーする
            return;
        }
        serverTime = unixTime;
        timeCheckTime = Time.realtimeSinceStartup;
        Debug.Log("ServerTime.SetTime() 同期成功\n" + "ゲーム時間 " + Year + "年" + Month + "月" + Day + "日 " + Hour + "時" + Minute + "分" + Second + "秒");
    }

    /// <summary>
    /// サーバー時刻をUnix Time形式で取得
    /// </summary>
    /// <returns>The unix time.</returns>
    public static int GetUnixTime() {
        // Fractions are truncated: with serverTime 1000 set at realtime 5.0, a read at 7.9 gives
        // 1000 + (int)2.9 = 1002. Before any sync it returns the seconds since startup.
        return serverTime + (int)(Time.realtimeSinceStartup - timeCheckTime);
    }

    /// <summary>
    /// サーバー時刻をDateTime形式で取得
    /// </summary>
    /// <returns>The date time.</returns>
    public static DateTime GetDateTime() {
        // The epoch is moved to 09:00, so the result is the wall time at UTC+9 while its Kind
        // stays Utc; GetUnixTime 0 gives 09:00:00 on the epoch day.
        var l = new DateTime(1970, 1, 1, 9, 0, 0, DateTimeKind.Utc);
        return l.AddSeconds(GetUnixTime());
    }

    /// <summary>
    /// サーバー時刻をUnix Time形式で取得（小数点以下までを反映した現在の秒単位時刻）
    /// </summary>
    /// <returns>The unix time.</returns>
    public static double GetMicroUnixTime() {
        // Same as GetUnixTime, but keeps the fractional seconds.
        return serverTime + (Time.realtimeSinceStartup - timeCheckTime);
    }

    public static int Ymd {
        get {
            // Eight digits for year, month and day, which fits in an int.
            return int.Parse(GetDateTime().ToString("yyyyMMdd"));
        }
    }

    /// <summary>
    /// Each property calls GetDateTime again, so reading several of them one after another can
    /// cross a second or day boundary between reads.
    /// </summary>
    public static int Year {
        get {
            return GetDateTime().Year;
        }
    }

    public static int Month {
        get {
            return GetDateTime().Month;
        }
    }

    public static int Day {
        get {
            return GetDateTime().Day;
        }
    }

    public static int Hour {
        get {
            return GetDateTime().Hour;
        }
    }

    public static int Minute {
        get {
            return GetDateTime().Minute;
        }
    }

    public static int Second {
        get {
            return GetDateTime().Second;
        }
    }
}
