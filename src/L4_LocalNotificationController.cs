/*
 * Keeps a keyed list of timed text notifications and stores it in PlayerPrefs as JSON. The list is
 * handed to the OS scheduler only when the app pauses or quits. Initialize loads the saved list,
 * dropping past entries, and cancels each loaded key. Every public method reaches Initialize
 * first, and its body runs only once. On resume each listed key is cancelled, and the next pause
 * schedules the future ones again.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class L4_LocalNotificationController : MonoBehaviour
{
    private class Notification
    {
        /// <summary>
        /// Due time in whole seconds since the Unix epoch, UTC.
        /// </summary>
        public int unixTime;
        public string text;
    }

    //初期化判定
    static bool isInitialized = false;

    //登録リスト
    static Dictionary<int, Notification> notificationList = new Dictionary<int, Notification>();

    public static void Initialize()
    {
        if (isInitialized) return;

        // A component object is needed so that the pause and quit callbacks below are received.
        GameObject instance = new GameObject("L4_LocalNotificationController");
        instance.AddComponent<L4_LocalNotificationController>();
        L4.DontDestroyOnLoad(instance);

        //データの読み込み
        Load();

        //すべての通知をキャンセル
        //Androidで自動的に送られてくるのを防ぐためにキャンセルしておく
        foreach (var item in notificationList)
        {
            DornetroUnityPlugin5.CancelLocalNotification(item.Key);
        }

        isInitialized = true;
    }

    //n秒後にローカル通知プッシュ（プライマリキー指定）
    public static void SetLocalNotificationByAfterTime(int setAfterTimeSecond, int primaryKey, string setString)
    {
        Initialize();

        //UNIX時間計算
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // If now is T seconds since the epoch and the delay is 60, the entry is due at T + 60. A
        // repeated primaryKey replaces the earlier entry. Nothing is scheduled with the OS until
        // the next pause or quit.
        System.TimeSpan span = System.DateTime.UtcNow.AddSeconds(setAfterTimeSecond) - epoch;

        //予約
        notificationList[primaryKey] = new Notification()
        {
            unixTime = (int)span.TotalSeconds,
            text = setString
        };

        //データの書き込み
        Save();
        Debug.Log("ローカル通知をセット " + setAfterTimeSecond + "秒後 " + span.TotalSeconds + " " + setString);
    }

    //秒数指定UNIX時間指定でローカル通知プッシュ（プライマリキー指定）
    //セット予定時間(秒)
    public static void SetLocalNotificationByUnixTime(int unixTime, int primaryKey, string setString)
    {
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        //何秒後かを算出して
        int delay = unixTime - (int)(System.DateTime.UtcNow - epoch).TotalSeconds;

        //上のメソッドにぶん投げ
        SetLocalNotificationByAfterTime(delay, primaryKey, setString);
    }

    /// <summary>
    /// ローカル通知を全部キャンセル
    /// </summary>
    public static void CancelAllLocalNotification()
    {
        // Loads and cancels with the OS what an earlier session saved, before the list is dropped.
        Initialize();

        //新品登録リスト
        notificationList = new Dictionary<int, Notification>();
        //データの上書き
        Save();
    }


    //===== Local通知用 ===============================//

    public void OnApplicationPause(bool isPause)
    {
        if(isPause)
        {
            AndroidSet();
        }
        else
        {
            foreach (var item in notificationList)
            {
                DornetroUnityPlugin5.CancelLocalNotification(item.Key);
            }
        }
    }

    //アプリケーション終了するときに呼ばれる OnDestroyは通常発令しない
    public void OnApplicationQuit()
    {
        //通常は終了時にスケジュール
        AndroidSet();
    }

    //Android
    private void AndroidSet()
    {
        //UNIX時間計算
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int unixTime = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;

        foreach (var item in notificationList)
        {
            // Entries due now or earlier are skipped, so an entry due at exactly the current
            // second is not scheduled.
            if (item.Value.unixTime <= unixTime) continue;
            
            DornetroUnityPlugin5.SetLocalNotification(item.Value.unixTime, item.Key, item.Value.text);
        }
    }

    //iOS
    private void iOSSet()
    {

    }

    //データを読み込む
    private static void Load()
    {
        // The list is cleared first, so a failed parse leaves only the entries read before the
        // failure.
        notificationList = new Dictionary<int, Notification>();

        //文字列呼び出し
        var str = PlayerPrefs.GetString("L4_LocalNotificationController", string.Empty);

        //次回呼出予定の予定時間帯取得
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int unixTime = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;


        //非同期で仕事したりタスクフラグ作ったりできないので，
        //ファイルとスレッドの処理は保険程度に留め手早く逃げる
        try
        {
            //Jsonでデシリアライズ
            var itemList = Json.Deserialize(str) as List<object>;

            //1つづつの辞書について
            foreach (var item in itemList)
            {
                // Save writes every value as a string, which is why each value is cast to string
                // before parsing. Past entries are dropped here, so they are neither cancelled nor
                // rescheduled and are gone after the next Save.
                var itemDic = item as Dictionary<string, object>;

                //現在時刻より古い場合は削除
                if (int.Parse((string)itemDic["unixTime"]) <= unixTime)
                {
                    continue;
                }

                //辞書作成
                notificationList[int.Parse((string)itemDic["primaryKey"])] = new Notification()
                {
                    unixTime = int.Parse((string)itemDic["unixTime"]),
                    text = (string)itemDic["text"]
                };
            }
        }
        catch (System.Exception)
        {

            return;
        }
    }

    //データを保存する
    private static void Save()
    {
        //シリアル化用文字列
        List<Dictionary<string, string>> itemList = new List<Dictionary<string, string>>();

        //1つづつの辞書について
        foreach (var item in notificationList)
        {
            //書き込み用の辞書作成
            itemList.Add(new Dictionary<string, string>{
                {"unixTime", "" + item.Value.unixTime},
                {"primaryKey", "" + item.Key},
                {"text", item.Value.text}
            });
        }

        //記録
        PlayerPrefs.SetString("L4_LocalNotificationController", Json.Serialize(itemList));
    }

}
