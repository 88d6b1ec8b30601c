/*
 * Name entry screen. It shows the saved family and first names, each in a collider that sets
 * nameType and opens Layout_InputName2 for that name, and it enables the OK button once both names
 * are filled. Once the first-start flag is set, OK leads to the settings layout. The first time,
 * it plays the opening story instead and sets that flag, so later confirmations go to settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Layout_InputName : L4_LayoutController
{
   public override IEnumerator OnActiveLayout()
   {
       L4_Sound.StopBGM(0.5f);
       if(!L4.forceDisableDebugMode) SubLayout_Debug.View(); // デバックボタン表示

       // The OK button is hidden until both the family and first names are non-empty, and shown
       // again once they are.
       if(SaveData.GetFamilyName() == string.Empty || SaveData.GetFirstName() == string.Empty){
           transform.Find("ok").gameObject.SetActive(false);
       }else{
           transform.Find("ok").gameObject.SetActive(true);
       }

       #region FamilyColider

       L4_ClickEvent.SetOnClickEvent(Find("FamilyColider"), () => {
           Debug.Log("苗字です");
           // The static nameType is set before the switch, marking which of the two names the next
           // screen is for.
           Layout_InputName2.nameType = "Family";
           L4_LayoutController.ChangeLayout("Layout_InputName2");
           L4_Sound.PlaySE("se_tap");
       }, false);

       #endregion

       #region FirstColider

       L4_ClickEvent.SetOnClickEvent(Find("FirstColider"), () => {
           Debug.Log("名前です");
           Layout_InputName2.nameType = "First";
           L4_LayoutController.ChangeLayout("Layout_InputName2");
           L4_Sound.PlaySE("se_tap");
       }, false);

       #endregion

       #region okボタン

       L4_ClickEvent.SetOnClickEvent(Find("ok"), () => {
           Debug.Log("ok");

           if(SaveData.GetIsFirstStartFlag()){
               L4_LayoutController.ChangeLayout("Layout_Setting");
            } else {
                // Sets the talking guy and story ID on Layout_Story's statics before switching, so
                // the story screen has them when it opens.
                Layout_Story.talkingGuy = NiceGuySetting.GetRealNiceGuyData("Tamura");
                Layout_Story.storyID = "OP";
                L4_LayoutController.ChangeLayout("Layout_Story");
                //オープニングを再生する

                SaveData.SetIsFirstStartFlag(true);
           }
           L4_Sound.PlaySE("se_tap");
       }, false);

       #endregion

       Find("FamilyColider/Family").GetComponent<TextMeshPro>().text = SaveData.GetFamilyName();
        Find("FirstColider/First").GetComponent<TextMeshPro>().text = SaveData.GetFirstName();
       
       yield return null;
   }
}
