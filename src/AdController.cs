/*
 * Shows an i-mobile banner and maio rewarded video ads, and turns a finished video into an in-game
 * reward chosen by movieAdId. Start registers the banner, keeps its view id for HideBanner and
 * ShowBanner, hooks the maio events and starts MainThreadRunner. The finish handler does not grant
 * the reward itself. It stores a lambda in mainThreadAction, which the runner coroutine invokes
 * from Unity's update loop and then clears. Callers set movieAdId before ShowMovieAd, and
 * viewingAdd stays true from when the video is shown until the queued reward runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AdController : MonoBehaviour {
    static string maio_mediaId = "YOUR_MAIO_MEDIA_ID"; // 固定

    ///<summary>バナーのid</summary>
    static int adViewId;
    /// <summary>
    /// Picks the reward for the next finished video: 1 and 4 restore stamina, 2 restarts the talk
    /// step and 3 raises the tap effect. Any other value queues nothing and leaves viewingAdd as it
    /// was.
    /// </summary>
    public static int movieAdId;

    /// <summary>
    /// Holds at most one pending reward; a newer assignment before the runner's next tick replaces
    /// the older one.
    /// </summary>
    static Action mainThreadAction;

    public static bool viewingAdd = false;

    static bool myadFlag;

    void Start () {
        IMobileSdkAdsUnityPlugin.registerInline("YOUR_IMOBILE_PUBLISHER_ID", "YOUR_IMOBILE_MEDIA_ID", "YOUR_IMOBILE_SPOT_ID");
        IMobileSdkAdsUnityPlugin.start("YOUR_IMOBILE_SPOT_ID");
        // The returned view id is the only handle HideBanner and ShowBanner use, so they need
        // Start to have run first.
        adViewId = IMobileSdkAdsUnityPlugin.show("YOUR_IMOBILE_SPOT_ID", IMobileSdkAdsUnityPlugin.AdType.IMOBILE_SDK_ADS_PLUGIN_AD_TYPE_RECTANGLE, IMobileSdkAdsUnityPlugin.AdAlignPosition.IMOBILE_SDK_ADS_PLUGIN_ALIGNMENT_CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.IMOBILE_SDK_ADS_PLUGIN_ADVALIGN_BOTTOM, true);
        ShowBanner();

        //maio動画広告
        //maioの準備ができた時のイベントを登録 
        Maio.OnChangedCanShow += delegate (string zoneId, bool newValue)
        {
            Debug.Log("maioの準備ができました zoneId:" + zoneId + " newValue:" + newValue);
        };
        // Reads movieAdId at the moment the ad finishes, so changing it while a video plays
        // changes the reward.
        Maio.OnFinishedAd += delegate (string zoneId, int playtime, bool skipped, string rewardParam)
        {
            Debug.Log(string.Format("Maio.OnFinishedAd('{0}', {1}, {2}, '{3}')", zoneId, playtime, skipped, rewardParam));
            Debug.Log("動画ちゃんと見ました");

            if (movieAdId == 1) {
                mainThreadAction = () => {
                    SaveData.SetWatchMovieTime(TimeManager.GetUnixTime() + StaminaModel.enableWatchMovieTime);

                    // 動画をみたら回復する
                    StaminaModel.RepairStaminaByWatchMovie();
                    Popup_RecoveryAction.View();

                    Layout_Talk.DeleteMoviButton();

                    viewingAdd = false;
                };

            } else if (movieAdId == 2) {
                mainThreadAction = () => {
                    Layout_Talk.RestartStep();

                    viewingAdd = false;
                };
            } else if (movieAdId == 3) {
                mainThreadAction = () => {
                    //タップ効果アップ！
                    Layout_Talk.TapEffectUp("ByMovie");

                    SaveData.SetEffectWatchMovieTime(TimeManager.GetUnixTime() + StaminaModel.enableEffectWatchMovieTime);

                    viewingAdd = false;
                };
            
            } else if (movieAdId == 4) {
                // Same as case 1, except it sets Popup_RecoveryAction.adFlag before opening the
                // popup and leaves the movie button in place.
                mainThreadAction = () => {
                    SaveData.SetWatchMovieTime(TimeManager.GetUnixTime() + StaminaModel.enableWatchMovieTime);

                    // 動画をみたら回復する
                    StaminaModel.RepairStaminaByWatchMovie();
                    Popup_RecoveryAction.adFlag = true;
                    Popup_RecoveryAction.View();

                    viewingAdd = false;
                };
            }
        };

        // SDK開始時に呼ぶ
        Maio.Start(maio_mediaId);

        StartCoroutine(MainThreadRunner());
    }

    /// <summary>
    /// If maio has a video ready, the save data goes to the server first and the video starts only
    /// in that callback. Otherwise a popup says no video can be watched now.
    /// </summary>
    public static void ShowMovieAd() {
        // 広告視聴準備ができているか確認
        if (Maio.CanShow()) {
            UserData.SendSaveData(() => { // サーバにsave送る
                Maio.Show();
                viewingAdd = true;
            });
        } else {
            Debug.Log("今みれないらしい");
            // もう見れないとポップ開く
            Popup_NotEnableWatchMovie.View();
        }
    }

    /// <summary>
    /// Polls every 0.5 seconds for the life of this component, so a reward runs up to half a second
    /// after the ad finishes. The action is cleared after it runs, so it fires once.
    /// </summary>
    IEnumerator MainThreadRunner() {
        var wait = new WaitForSeconds(0.5f);
        while (true) {
            yield return wait;

            if (mainThreadAction != null) {
                mainThreadAction();
                mainThreadAction = null;
            }
        }
    }

    /// <summary>
    /// バナーを非表示にする
    /// </summary>
    public static void HideBanner() {
        IMobileSdkAdsUnityPlugin.setVisibility(adViewId, false);
    }

    /// <summary>
    /// バナーを表示する
    /// </summary>
    public static void ShowBanner() {
        IMobileSdkAdsUnityPlugin.setVisibility(adViewId, true);
    }

    /// <summary>
    /// 広告を見たことにする
    /// </summary>
    public static void UnityEditorAdd() {
        // Queues the same reward lambdas as the maio finish handler for the current movieAdId
        // without playing any video, so the reward flow can run without an ad.
        if (movieAdId == 1) {
            mainThreadAction = () => {
                SaveData.SetWatchMovieTime(TimeManager.GetUnixTime() + StaminaModel.enableWatchMovieTime);

                // 動画をみたら回復する
                StaminaModel.RepairStaminaByWatchMovie();
                Popup_RecoveryAction.View();

                Layout_Talk.DeleteMoviButton();

                viewingAdd = false;
            };

        } else if (movieAdId == 2) {
            mainThreadAction = () => {
                Layout_Talk.RestartStep();

                viewingAdd = false;
            };

        } else if (movieAdId == 3) {
            mainThreadAction = () => {
                //タップ効果アップ！
                Layout_Talk.TapEffectUp("ByMovie");

                SaveData.SetEffectWatchMovieTime(TimeManager.GetUnixTime() + StaminaModel.enableEffectWatchMovieTime);

                viewingAdd = false;
            };
        
        } else if (movieAdId == 4) {
            mainThreadAction = () => {
                SaveData.SetWatchMovieTime(TimeManager.GetUnixTime() + StaminaModel.enableWatchMovieTime);

                // 動画をみたら回復する
                StaminaModel.RepairStaminaByWatchMovie();
                Popup_RecoveryAction.adFlag = true;
                Popup_RecoveryAction.View();

                viewingAdd = false;
            };
        }
    }

    //他社の広告も自社の広告も出すためのフラグ
    //フラグにしたがってどちらの広告を出すかのメソッド
    public static void MyAdOutPut() {
        //タイトル・プロフィール・スタートダッシュポップ・名前入力画面では広告は出さない
        if (L4_LayoutController.activeLayoutName == ("Layout_Title") || L4_LayoutController.activeLayoutName == ("Layout_Story") || L4_LayoutController.activeLayoutName == ("Layout_InputName2") || L4_LayoutController.activeLayoutName == ("Layout_Profile")) {
            // On these layouts only the own-ad sublayout is hidden; the i-mobile banner keeps
            // whatever visibility it had.
            Debug.Log("自社広告ださない");
            SubLayout_MyAd.Hide();
            return;
        }

        // Range with int bounds excludes the upper one, so rand is 1 to 100. Values up to 20,
        // about one time in five, give the own-ad banner and hide the i-mobile one; the rest show
        // it and hide the own ad.
        int rand = UnityEngine.Random.Range(1, 101);
        if (rand <= 20) {
            myadFlag = true;

            //他社広告非表示
            AdController.HideBanner();

            Debug.Log("自社広告バナーを出す");

            SubLayout_MyAd.View();
        } else {
            myadFlag = false;

            Debug.Log("他社広告バナーを出す");

            //他社広告表示
            AdController.ShowBanner();

            //自社広告非表示
            SubLayout_MyAd.Hide();
        }
    }
}
