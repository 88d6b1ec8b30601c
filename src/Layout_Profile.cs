/*
 * Fills the profile screen with the data of the character whose id is in the static niceGuyId,
 * loads its character, icon and background sprites, and makes the back button return to the layout
 * named in the static beforeLayout.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class Layout_Profile : L4_LayoutController
{
    /// <summary>
    /// Key for both the RealNiceGuyData lookup and the character sprite's asset name.
    /// </summary>
    public static string niceGuyId = "Vikuter";
    /// <summary>
    /// Static, so the value set by whichever screen opened this one stays until it is reassigned.
    /// </summary>
    public static string beforeLayout = "Layout_TalkHistory";

    public override IEnumerator OnActiveLayout()
    {
        if (L4.forceDisableDebugMode == false)
        {
            SubLayout_Debug.View();
        }

        AdController.HideBanner();

        RealNiceGuyData data = NiceGuySetting.GetRealNiceGuyData(niceGuyId);
        transform.Find("Base/name").GetComponent<TextMeshPro>().text = data.fullName;
        transform.Find("Base/nameHurigana").GetComponent<TextMeshPro>().text = data.hurigana;
        transform.Find("Base/Value").GetComponent<TextMeshPro>().text = data.profile;
        transform.Find("Base/age").GetComponent<TextMeshPro>().text = string.Empty + data.age + "歳";
        transform.Find("Base/profession").GetComponent<TextMeshPro>().text = data.profession;
        transform.Find("Base/bloodType").GetComponent<TextMeshPro>().text = data.bloodType + "型";
        transform.Find("Base/height").GetComponent<TextMeshPro>().text = string.Empty + data.height + "cm";
        transform.Find("Base/height").GetComponent<TextMeshPro>().text = string.Empty + data.height + "cm";
        // A loaded asset that is not a Sprite becomes null through the as cast.
        transform.Find("charaImage").GetComponent<SpriteRenderer>().sprite = L4_Asset.Load(niceGuyId, typeof(Sprite)) as Sprite;
        transform.Find("Icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + data.iconImageName);
        transform.Find("Background").GetComponent<SpriteRenderer>().sprite = L4_Asset.Load(data.backGroundImage, typeof(Sprite)) as Sprite;

        L4_ClickEvent.SetOnClickEvent(Find("back"), () =>
        {
            ChangeLayout(beforeLayout);
            L4_Sound.PlaySE("se_tap", 1);
        });

        yield return null;
    }

}
