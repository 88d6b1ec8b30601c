/*
 * Runs the title screen: it starts the title music, hides the banner, shows the debug view unless
 * it is disabled, and wires taps for reset, popups, information, account link and the main talk
 * button. The talk button works in two phases, chosen by endAnimationFlag: a tap before the intro
 * animation ends jumps it to the end, and later taps start the game. Starting the game is a chain
 * of callbacks. GameStart shows the AntiClick overlay and logs in, GameStart_Step2 downloads talk
 * and story settings, GameStart_AssetBundle1 to 10 each fetch one bundle and call the next, and
 * GameStart_Step3 picks the next layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Layout_Title : L4_LayoutController
{
    public static bool SettingDataGetFlag;
    /// <summary>
    /// False until the intro animation has ended or been skipped. SetAnimationEndFlag sets it after
    /// 7 seconds, or the first talk tap sets it. The talk button reads it to choose between
    /// skipping and starting the game.
    /// </summary>
    bool endAnimationFlag = false;

    /// <summary>
    /// Animator on the child named "Animator". It is assigned at the top of OnActiveLayout, before
    /// the talk handler that uses it is registered.
    /// </summary>
    private Animator _anim;
    public override IEnumerator OnActiveLayout()
    {
        // The overlay stays hidden until GameStart shows it while loading.
        Hide("AntiClick");
        _anim = transform.Find("Animator").GetComponent<Animator>();
        L4_Sound.PlayBGM("bgm_taitle", 1f);
        AdController.HideBanner ();




        // The debug view appears unless L4.forceDisableDebugMode is set; the format handler below
        // is registered either way.
        if (!L4.forceDisableDebugMode)
        {
            SubLayout_Debug.View();

        }




        // Reset handler: it deletes every PlayerPrefs key, including the review-popup counter read
        // by SetImageOuenPopup, then quits the app.
        L4_ClickEvent.SetOnClickEvent(Find("Debug/format"), ()=>
			{
				Debug.Log("全リセットします");
				PlayerPrefs.DeleteAll();
				Application.Quit();

			});


        L4_ClickEvent.SetOnClickEvent(Find("Button_Popup_MustUpdate"), ()=>
            {
                Popup_MustUpdate.View();
            });
        L4_ClickEvent.SetOnClickEvent(Find("Button_Popup_OuenReview"), ()=>
            {
                Popup_OuenReview.View();
            });


        L4_ClickEvent.SetOnClickEvent(Find("Animator/Button_Talk"), ()=>
            {

                //アニメーションが終了してないときはスキップで終了させる
                if(endAnimationFlag == false){
                    // A normalized time of 100 is far past 1, so on layer 0 the state starts
                    // beyond the end of the clip instead of replaying from the start. Setting the
                    // flag makes the next tap call GameStart.
                    _anim.Play ("Title_anime" , 0, 100f);
                    endAnimationFlag = true;
                }else{
                    GameStart();
                }

            });

        // Runs login, then the story settings download, then the switch to Layout_Informaition.
        // beforeLayout is assigned before ChangeLayout is called.
        L4_ClickEvent.SetOnClickEvent(Find("Animator/Information"), ()=>
            {
                UserData.Login(()=>
                    {
                        Layout_Informaition.beforeLayout = "Layout_Title";
                        StorySetting.DownLoadStorySetting(()=>
                            {
                                L4_LayoutController.ChangeLayout("Layout_Informaition");
                            });

                    });
            });

        L4_ClickEvent.SetOnClickEvent(Find("Animator/AccountLink"), ()=>
            {
                AccountLink();
            });



        // The review-popup check and the 7-second timer run one frame after the handlers are
        // registered.
        yield return null;

        SetImageOuenPopup ();
        StartCoroutine (SetAnimationEndFlag ());
    }

    /// <summary>
    /// Ends the intro phase after 7 seconds even with no tap, so a single later tap goes straight
    /// to GameStart.
    /// </summary>
    IEnumerator SetAnimationEndFlag()
    {
        yield return new WaitForSeconds(7);
        endAnimationFlag = true;
    }

    void SetImageOuenPopup()
    {
        // A stored -1 turns the counter off. A missing key reads as 0, so the count goes 1, 2, 3
        // across title visits. The review popup shows whenever the new count is a multiple of 3;
        // for example, a stored 5 becomes 6 and it shows.
        if (PlayerPrefs.GetInt ("GetWatchOuenPopupSetCount") == -1) {
            return;
        }
        PlayerPrefs.SetInt ("GetWatchOuenPopupSetCount" , PlayerPrefs.GetInt ("GetWatchOuenPopupSetCount") + 1);
        if (PlayerPrefs.GetInt ("GetWatchOuenPopupSetCount") % 3 == 0) {
            Popup_OuenReview.View ();
        }
    }

    private void GameStart()
    {
        // AntiClick is shown here and not hidden again anywhere in this class; the chain ends by
        // changing layout.
        Show("AntiClick");

        // The progress text counts finished bundles out of ten. Each later step writes its own
        // count before it starts its download.
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n0/10";



        UserData.Login(()=>
			{
                GameStart_Step2();
			});
    }



    void GameStart_Step2()
    {
        // Talk settings are downloaded before story settings are requested, and both finish before
        // any bundle download starts.
        TalkSetting.DownLoadTalkSetting(()=>{
            StorySetting.DownLoadStorySetting (()=>{
                GameStart_AssetBundle1 ();
            });
        });
    }



    void GameStart_AssetBundle1()
    {
        // Only the second callback continues to the next step; the first and third do nothing
        // here.
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_1", ()=>{
            
        }, ()=>{
            GameStart_AssetBundle2();
        }, ()=>{
            
        }, 1);
    }


    void GameStart_AssetBundle2()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n1/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_2", ()=>{

    }, ()=>{
            GameStart_AssetBundle3();
        }, ()=>{

        }, 1);
    }


    void GameStart_AssetBundle3()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n2/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_3", ()=>{

        }, ()=>{
            GameStart_AssetBundle4();
        }, ()=>{

        }, 1);
    }

    void GameStart_AssetBundle4()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n3/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_4", ()=>{

        }, ()=>{
            GameStart_AssetBundle5();
        }, ()=>{

        }, 1);
    }


    void GameStart_AssetBundle5()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n4/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_Kubo", ()=>{

        }, ()=>{
            GameStart_AssetBundle6();
        }, ()=>{

        }, 1);
    }

    void GameStart_AssetBundle6()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n5/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_Kurihara", ()=>{

        }, ()=>{
            GameStart_AssetBundle7();
        }, ()=>{

        }, 1);
    }

    void GameStart_AssetBundle7()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n6/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_Profile", ()=>{

        }, ()=>{
            GameStart_AssetBundle8();
        }, ()=>{

        }, 1);
    }

    void GameStart_AssetBundle8()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n7/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_Tamura", ()=>{

        }, ()=>{
            GameStart_AssetBundle9();
        }, ()=>{

        }, 1);
    }

    void GameStart_AssetBundle9()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n8/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_Vikuter", ()=>{

        }, ()=>{
            GameStart_AssetBundle10();
        }, ()=>{

        }, 1);
    }

    void GameStart_AssetBundle10()
    {
        Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n9/10";
        L4_Asset.DownloadAssetBundle ("IkemenTalkAsset_Yasu", ()=>{

        }, ()=>{
            // Shows 10/10 and logs the first-start flag before GameStart_Step3 reads it.
            Find("AntiClick/TextValue").GetComponent<TextMeshPro>().text = "Loading...\n10/10";
            Debug.Log("ログイン処理後"+SaveData.GetIsFirstStartFlag());

            GameStart_Step3();
        }, ()=>{

        }, 1);
    }

    void GameStart_Step3()
    {
        // True sets myAdOutPutFlag and goes to Layout_TalkList. False goes to Layout_InputName and
        // calls SaveDataFirstInit after the layout change is requested.
        if(SaveData.GetIsFirstStartFlag() == true)
        {
            Layout_TalkList.myAdOutPutFlag = true;
            L4_LayoutController.ChangeLayout ("Layout_TalkList");

        } else
        {
            L4_LayoutController.ChangeLayout ("Layout_InputName");
            SaveData.SaveDataFirstInit();
        }
    }

    private void AccountLink()
    {
        // Uses the same login-then-story-settings order as the Information button, ending in
        // Layout_AccountLinkOriginal with Layout_Title recorded as its beforeLayout.
        UserData.Login(
            ()=>
            {
                StorySetting.DownLoadStorySetting(
                    ()=>
                    {
                        Layout_AccountLinkOriginal.beforeLayout = "Layout_Title";
                        ChangeLayout("Layout_AccountLinkOriginal");
                    }
                );
            }
        );
    }
}
