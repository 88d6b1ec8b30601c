/*
 * Runs the shop screen: each activation stores its transform in the static TF, sets the scroll
 * range and wires the buttons. Purchase buttons check the diamond balance with
 * DiaModel.IsEnableBuy and open either the lack-of-diamonds popup or a confirmation popup; no
 * purchase is made in this class. Static SetImage redraws the diamond count and item states from
 * saved data through TF, so it works from outside only after an activation has set TF.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

public class Layout_Shop : L4_LayoutController
{
    /// <summary>
    /// Set on every activation; every lookup in the static SetImage and SetCampainImage goes
    /// through it.
    /// </summary>
    public static Transform TF;
    static Sprite buttonSplite;
    static Sprite onOffbuttonSplite;

    public override IEnumerator OnActiveLayout()
    {
        SubLayout_Footer.View();
        if (L4.forceDisableDebugMode == false)
        {
            SubLayout_Debug.View();
        }

        TF = transform;

        Find("ScrollObjects").GetComponent<ScrollController>().minY = 0;
        Find("ScrollObjects").GetComponent<ScrollController>().maxY = 520;

        // Runs before the handlers are wired, so the screen shows the saved purchase state as soon
        // as it opens.
        SetImage();

         L4_ClickEvent.SetOnClickEvent(Find("DiaNumber/Plus"), () =>
        {
            ChangeLayout("Layout_DiaShop");
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/HelpAplyFunction/Buy/daia100Button"), () =>
        {
            if(DiaModel.IsEnableBuy(200) == false)
            {
                Popup_LackDia.View();
                L4_Sound.PlaySE("se_tap", 1);
                return;
            }

            Popup_ConfirmBuyPromotionReply.View();
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/HurrupAply2Times/daia100Button"), () =>
        {
            // Once hurry-up reply has been bought the tap does nothing at all, not even a sound;
            // SetImage shows that button with the already-bought sprite.
            if (SaveData.GetBuyHurryUpReplyFlag() == true) return;

            if(DiaModel.IsEnableBuy(TapEffectSetting.tapEffectPrime) == false)
            {
                Popup_LackDia.View();
                L4_Sound.PlaySE("se_tap", 1);
                return;
            }

            Popup_ConfirmBuyHurryUpReply.View();
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/MaxUpAction/daia100Button"), () =>
        {
            // Ignores taps only when the saved count exceeds 5: at a count of 5 the confirmation
            // can still open, at 6 the tap returns silently.
            if(SaveData.GetBuyRecoveryActionMaxUpCount() > 5) return;

            if(DiaModel.IsEnableBuy(100) == false)
            {
                Popup_LackDia.View();
                L4_Sound.PlaySE("se_tap", 1);
                return;
            }

            Popup_ConfirmBuyRecoveryActionMaxUp.View();
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/RecoveryAction/daia100Button"), () =>
        {
            if(DiaModel.IsEnableBuy(100) == false)
            {
                Popup_LackDia.View();
                L4_Sound.PlaySE("se_tap", 1);
                return;
            }

            Popup_ConfirmBuyRecoveryAction.View();
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/HelpAplyFunction/OnOff/OnButton"), () =>
        {
            SaveData.SetOnPromotionReplyFlag(true);
            SetImage();
            L4_Sound.PlaySE("se_tap", 1);
        });

        L4_ClickEvent.SetOnClickEvent(Find("ScrollObjects/HelpAplyFunction/OnOff/OffButton"), () =>
        {
            // Unlike the On button, this returns without sound or redraw when the flag is already
            // false.
            if(SaveData.GetOnPromotionReplyFlag() == false) return;
            SaveData.SetOnPromotionReplyFlag(false);
            SetImage();
            L4_Sound.PlaySE("se_tap", 1);
        });


        // Overwrites any handler assigned before, so while this layout is the last to assign it,
        // received messages are only logged.
        TalkManager.receivedAction = ReceiveAction;

        yield return null;
    }

    private void ReceiveAction(string niceGuyId,int stage,int step)
    {
        Debug.Log(niceGuyId + "　←のIDからメッセージ届きました");
    }


    /// <summary>
    /// The hurry-up, max-up and promotion sections are switched to their bought or maxed look when
    /// their condition holds; nothing here switches them back.
    /// </summary>
    public static void SetImage()
    {
        Debug.Log("ここ経由したか？"+DiaModel.diaCount);
        TF.Find("DiaNumber/TextValue").GetComponent<TextMeshPro>().text = string.Empty+DiaModel.diaCount;

        buttonSplite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Shop/Image/AlreadyButton");

        if (SaveData.GetBuyHurryUpReplyFlag())
        {
            TF.Find("ScrollObjects/HurrupAply2Times/daia100Button").GetComponent<SpriteRenderer>().sprite = buttonSplite;
            TF.Find("ScrollObjects/HurrupAply2Times/daia100Button/TextValue").gameObject.SetActive(false);
        }

        if(StaminaModel.IsStaminaBuyable() == true)
        {
            TF.Find("ScrollObjects/MaxUpAction/before").GetComponent<TextMeshPro>().text = string.Empty + StaminaModel.GetStaminaMax();
            // Shows the current maximum and the maximum plus one level's increase, e.g. a maximum
            // of 10 with an increase of 5 shows 10 and 15.
            TF.Find("ScrollObjects/MaxUpAction/after").GetComponent<TextMeshPro>().text = string.Empty + (StaminaModel.GetStaminaMax() + StaminaModel.staminaMaxIncreaseAtOneLevel);
        }
        else
        {
            TF.Find("ScrollObjects/MaxUpAction/daia100Button").GetComponent<SpriteRenderer>().sprite = buttonSplite;
            TF.Find("ScrollObjects/MaxUpAction/before").gameObject.SetActive(false);
            TF.Find("ScrollObjects/MaxUpAction/after").gameObject.SetActive(false);
            TF.Find("ScrollObjects/MaxUpAction/maxBase").gameObject.SetActive(true);
        }

        // After the promotion reply is bought, the Buy group is hidden and the on/off toggle is
        // shown in its place.
        if (SaveData.GetBuyPromotionReplyFlag())
        {
            TF.Find("ScrollObjects/HelpAplyFunction/Buy").gameObject.SetActive(false);
            TF.Find("ScrollObjects/HelpAplyFunction/OnOff").gameObject.SetActive(true);
        }

        if (SaveData.GetOnPromotionReplyFlag())
        {
            TF.Find("ScrollObjects/HelpAplyFunction/OnOff/OffButton").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Shop/Image/OffButton");
            TF.Find("ScrollObjects/HelpAplyFunction/OnOff/OnButton").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Shop/Image/OnButton");
        }
        else
        {
            TF.Find("ScrollObjects/HelpAplyFunction/OnOff/OffButton").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Shop/Image/OffGaOn");
            TF.Find("ScrollObjects/HelpAplyFunction/OnOff/OnButton").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/Shop/Image/OnGaOff");
        }

        SetCampainImage();
    }

    private static void SetCampainImage()
    {
        // Seconds left divided by 86400 seconds per day, rounded up: 90000 seconds left gives
        // 1.04, so 2 days; an end time already passed gives 0 or less.
        var remainingDays = Math.Ceiling((SaveData.GetStartDashEndTime() - ServerTime.GetUnixTime()) / 86400f);
        // The campaign badge appears only while days remain and GetIsEnabelStartDash is false; it
        // is never hidden here.
        if(remainingDays <= 0 || SaveData.GetIsEnabelStartDash() == true)
        {
            return;
        }

        TF.Find("DiaNumber/Campaign").gameObject.SetActive(true);
    }

}
