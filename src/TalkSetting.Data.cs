/*
 * Fills talkSetting once, on first use of the type, as character id to stage to step, giving every
 * character the same four steps per stage; Step builds each entry and Choices the reply lists, and
 * only step 1's text changes with the stage, e.g. stage 3 reads "第3章".
 */
using System.Collections.Generic;

/// <summary>
/// The talk data: for every character, stages 1 to 10 of four steps each. Steps 2 and 3 end in
/// the player's reply (sensitivity 3, 2, 1); the last step has no choices.
/// </summary>
public partial class TalkSetting {
  static TalkSetting() {
    talkSetting = new Dictionary<string, Dictionary<int, Dictionary<int, TalkSettingBase>>>();
    foreach (string id in new string[] { "Tamura", "Yasu", "Kubo", "Kurihara", "Vikuter" }) {
      var stages = new Dictionary<int, Dictionary<int, TalkSettingBase>>();
      for (int stage = 1; stage <= 10; stage++) {
        stages[stage] = new Dictionary<int, TalkSettingBase> {
          {1, Step(stage, 1, "（名前）、今ちょっといい？\n第" + stage + "章の話なんだけど", null)},
          {2, Step(stage, 2, "今日は何してたの？", Choices("家の用事をしてたよ", "のんびりしてた", "内緒"))},
          {3, Step(stage, 3, "そっか。じゃあ週末は空いてる？", Choices("空いてるよ！", "たぶん大丈夫", "忙しいかも"))},
          {4, Step(stage, 4, "じゃあまたね、（名前）。", null)},
        };
      }
      // This assigns by indexer, so a repeated id would replace the earlier stages instead of
      // throwing.
      talkSetting[id] = stages;
    }
  }

  static TalkSettingBase Step(int stage, int step, string body, ChoiceSettingBase[] choices) {
    // Every step gets the same fixed timings: wait 5 seconds, read 3 seconds.
    return new TalkSettingBase { stage = stage, step = step, body = body, choiceSettingBase = choices, waitTimeSecond = 5, readTimeSecond = 3 };
  }

  static ChoiceSettingBase[] Choices(string best, string good, string bad) {
    return new ChoiceSettingBase[] {
      new ChoiceSettingBase { body = best, sensitivity = 3 },
      new ChoiceSettingBase { body = good, sensitivity = 2 },
      new ChoiceSettingBase { body = bad, sensitivity = 1 },
    };
  }
}
