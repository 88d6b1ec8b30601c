/*
 * Shows the saved log message and stack trace on a TextMesh when enabled, splitting the text at
 * commas and wrapping each piece every 60 characters.
 */
using UnityEngine;

public class ExceptionSceneController : MonoBehaviour
{
   public static string logString = string.Empty;
   public static string stackTrace = string.Empty;

   void OnEnable(){
       string allLogText = logString + "\n" + stackTrace;
       string[] logLines = allLogText.Split(',');
       string logText = string.Empty;
       foreach(string line in logLines){
           string restOfLine = line;
           // A 130-character piece becomes lines of 60, 60 and 10 characters.
           for(; restOfLine.Length > 60; restOfLine = restOfLine.Substring(60)){
               logText += restOfLine.Substring(0, 60) + '\n';
           }
           logText += restOfLine + '\n';
       }

       transform.Find("Text").GetComponent<TextMesh>().text = logText;
   }
}
