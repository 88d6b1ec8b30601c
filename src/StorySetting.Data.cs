using System.Collections.Generic;

/// <summary>
/// The story data: "OP" and "Stage1" to "Stage10" for every character. Each line is text,
/// speaker, show-character flag, expression, background, BGM and SE, separated by commas.
/// </summary>
public partial class StorySetting
{
    static StorySetting()
    {
        var guys = new Dictionary<string, string[]> {
            {"Tamura", new string[] {"陽向", "旅行代理店"}},
            {"Yasu", new string[] {"正宗", "昼の四乃森の部屋"}},
            {"Kubo", new string[] {"修", "昼の公園"}},
            {"Kurihara", new string[] {"縁", "夜のカフェ"}},
            {"Vikuter", new string[] {"クリフ", "記者会見場"}},
        };
        foreach (var guy in guys)
        {
            var stories = new Dictionary<string, StorySettingBase[]>();
            stories["OP"] = Lines(guy.Value[0], guy.Value[1], "はじめまして（名前）。これからよろしくね。");
            for (int stage = 1; stage <= 10; stage++)
            {
                stories["Stage" + stage] = Lines(guy.Value[0], guy.Value[1], "第" + stage + "章も一緒にいてくれてありがとう。");
            }
            storySetting[guy.Key] = stories;
        }
    }

    static StorySettingBase[] Lines(string name, string place, string words)
    {
        return new StorySettingBase[] {
            new StorySettingBase { data = "ある日の午後。,,,微笑," + place + ",noBGM,noSE" },
            new StorySettingBase { data = words + "," + name + ",1,笑," + place + ",noBGM,noSE" },
            new StorySettingBase { data = "うん。こちらこそ！,（名前）,1,照," + place + ",noBGM,noSE" },
        };
    }
}
