/*
 * Error screen. On activation it sends the stored log and stack trace with the user ID once, with
 * an empty callback. The send button sends the same report again and swaps the First view for End
 * when that completes. The exit and OK buttons quit the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Layout_Exception : L4_LayoutController
{

   public override IEnumerator OnActiveLayout()
   {
       SendException.Send(UserData.userId, ExceptionSceneController.logString, ExceptionSceneController.stackTrace, () => {
            });

       L4_ClickEvent.SetOnClickEvent(Find("First/ClickSend"), () => {
            SendException.Send(UserData.userId, ExceptionSceneController.logString, ExceptionSceneController.stackTrace, () => {
                Hide("First");
                Show("End");
            });
       }, false);

       L4_ClickEvent.SetOnClickEvent(Find("First/ClickExit"), () => {
           Application.Quit();
       }, false);

       L4_ClickEvent.SetOnClickEvent(Find("BUttonOK"), () => {
           Application.Quit();
       }, false); 

       yield return null;
   }
}
