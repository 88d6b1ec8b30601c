/*
 * Looks up talk entries in a static table keyed by character id, stage and step, and copies each
 * one into a RealTalkData along with the stage's step count. The download method only sets a flag
 * and runs its callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TalkSetting {
  public static bool downLoadTalkFlag = false; 
  private static Dictionary<string, string> keyChange;
  private static int totalNumber;
  private static Dictionary<string, Dictionary<int, Dictionary<int, TalkSettingBase>>> talkSetting;

  /// <summary>
  /// デバッグ用．
  /// </summary>
  public static void DownLoadTalkSetting(Action successAction) {
    downLoadTalkFlag = true;
    successAction();
  }
  
  public static RealTalkData GetRealTalkData(string name, int stage, int step)
  {
    var result = new RealTalkData();
    TalkSettingBase data;
    try {
      // If any key is absent, the exception is caught and the method returns null instead of
      // throwing.
      data = talkSetting[name][stage][step];
    } catch (Exception) {
      return null;
    }
    result.niceGuyId = name;
    result.stage = stage;
    result.step = step;
    result.body = data.body;
    result.choiceSettingBase = data.choiceSettingBase;
    result.waitTimeSecond = data.waitTimeSecond;
    result.readTimeSecond = data.readTimeSecond;
    result.maxStepCount = talkSetting[name][stage].Count;
    return result;
  }
  public static int TotalOfSensitivity(string niceGuyId, int stage) {
    // totalNumber is a static field, so it is reset on each call.
    totalNumber = 0;
    var maxStep = talkSetting[niceGuyId][stage].Count;
    // Steps are looked up as 1 through the stage's count.
    for (int i = 1; i <= maxStep; i++) {
      if (GetRealTalkData(niceGuyId, stage, i).choiceSettingBase != null) {
        // Each step with a choice adds 10, so three steps with two choices give 20.
        totalNumber += 10;
      }
    }
    return totalNumber;
  }
  public static int GetTotalStageCount(string niceGuyId) {
    return talkSetting[niceGuyId].Count;
  }
}
