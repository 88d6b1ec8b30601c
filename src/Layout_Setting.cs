using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using System;

#if UNITY_IOS
using UnityEngine.iOS;
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class Layout_Setting : L4_LayoutController
{
    private TextMeshPro nameText;

    public override IEnumerator OnActiveLayout()
    {
        if (L4.forceDisableDebugMode == false)
        {
            SubLayout_Debug.View();
        }

        SubLayout_Footer.View();

        Find("ScrollObjects").GetComponent<ScrollController>().minY = 0;
        Find("ScrollObjects").GetComponent<ScrollController>().maxY = 0;

        Find("ScrollObjects/userID").GetComponent<TextMeshPro>().text = "ユーザーID : "+UserData.userId;
        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/name/change"), () =>
        {
            ChangeLayout("Layout_InputName");
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/akountLink"), () =>
        {
            Layout_AccountLinkOriginal.beforeLayout = "Layout_Setting";
            ChangeLayout("Layout_AccountLinkOriginal");
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/Info/ON"), () =>
        {
            SaveData.SetEnableNotification(true);
            Find("ScrollObjects/Info/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/ON");
            Find("ScrollObjects/Info/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OFF");
            L4_Sound.PlaySE("se_tap", 1);
        });
        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/Info/OFF"), () =>
        {
            SaveData.SetEnableNotification(false);
            L4_LocalNotificationController.CancelAllLocalNotification();
            Find("ScrollObjects/Info/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OnGaOff");
            Find("ScrollObjects/Info/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OffGaOn");
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/Sound/BGM/ON"), () =>
        {
            L4_Sound.SetSoundEnable();
            SaveData.SetIsSoundMuteFlag(false);
            Find("ScrollObjects/Sound/BGM/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/ON");
            Find("ScrollObjects/Sound/BGM/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OFF");
            L4_Sound.PlaySE("se_tap", 1);
        });
        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/Sound/BGM/OFF"), () =>
        {
            L4_Sound.SetSoundDisable();
            SaveData.SetIsSoundMuteFlag(true);
            Find("ScrollObjects/Sound/BGM/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OnGaOff");
            Find("ScrollObjects/Sound/BGM/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OffGaOn");
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/Sound/Notice/ON"), () =>
        {
            SaveData.SetNotificationSoundFlag(true);
            Find("ScrollObjects/Sound/Notice/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/ON");
            Find("ScrollObjects/Sound/Notice/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OFF");
            L4_Sound.PlaySE("se_tap", 1);
        });
        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/Sound/Notice/OFF"), () =>
        {
            SaveData.SetNotificationSoundFlag(false);
            Find("ScrollObjects/Sound/Notice/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OnGaOff");
            Find("ScrollObjects/Sound/Notice/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OffGaOn");
            L4_Sound.PlaySE("se_tap", 1);
        });

        // お問い合わせ
        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/information"), () => {
            Layout_Informaition.beforeLayout = "Layout_Setting";
            ChangeLayout("Layout_Informaition");
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/OsusumeApuri/Apuri1/IconImage"), () => {
            URL.OpenLosmemoliaStore();
            L4_Sound.PlaySE("se_tap", 1);
        });
        SetImage();        
       
        yield return null;
    }


    private void SetImage()
    {
        nameText = Find("ScrollObjects/name/TextValue").GetComponent<TextMeshPro>();
        nameText.text = SaveData.GetFamilyName() + "   " + SaveData.GetFirstName();
        int width = nameText.text.Length;
        if(width > 14)
        {
            nameText.fontSize = 250 - (width-10) * (width-10);
        }

        if (SaveData.IsEnableNotification())
        {
            Find("ScrollObjects/Info/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/ON");
            Find("ScrollObjects/Info/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OFF");
        }
        else
        {
            Debug.Log("こことおｙｙｒちおｈきｍｆｌ");
            Find("ScrollObjects/Info/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OnGaOff");
            Find("ScrollObjects/Info/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OffGaOn");
        }

        if (SaveData.GetIsSoundMuteFlag())
        {
            Find("ScrollObjects/Sound/BGM/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OnGaOff");
            Find("ScrollObjects/Sound/BGM/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OffGaOn");
        }
        else
        {
            Find("ScrollObjects/Sound/BGM/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/ON");
            Find("ScrollObjects/Sound/BGM/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OFF");
        }

        if (SaveData.GetNotificationSoundFlag())
        {
            Find("ScrollObjects/Sound/Notice/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/ON");
            Find("ScrollObjects/Sound/Notice/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OFF");
        }
        else
        {
            Find("ScrollObjects/Sound/Notice/ON").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OnGaOff");
            Find("ScrollObjects/Sound/Notice/OFF").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Setting/Image/OffGaOn");
        }

        TalkManager.receivedAction = ReceiveAction;
    } 

    private void ReceiveAction(string niceGuyId,int stage,int step)
    {
        Debug.Log(niceGuyId + "　←のIDからメッセージ届きました");
    }

}
