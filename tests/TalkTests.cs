using System;
using Xunit;

public class TalkTests
{
    static string Keys(Game game, string layoutOpen, params string[] keys)
    {
        string output = game.Run("tap " + layoutOpen, "wait 2");
        foreach (string key in keys) output += game.Run("tap CharaButtonParent/" + key, "wait 0.5");
        return output + game.Run("tap InputButton/OKButton", "wait 2", "screen");
    }

    [Fact]
    public void NameEntryThenOpeningStoryThenTalkList()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        Assert.Contains("Layout_InputName(Clone)", game.Start());
        game.Run("wait 0.5");
        string refused = Keys(game, "FamilyColider", "あ", "い", "う", "え", "お", "か");
        Assert.Contains("InputName/ErrorText", refused);
        Assert.Contains("Layout_InputName2(Clone)", refused);
        game.Run("tap InputButton/OneCharacterDelete", "wait 0.5");
        Assert.Contains("FamilyColider/Family \"あいうえお\"", game.Run("tap InputButton/OKButton", "wait 2", "screen"));
        Assert.Contains("FirstColider/First \"がく\"", Keys(game, "FirstColider", "か", "゛", "く"));

        Assert.Contains("TextValue \"ある日の午後。\"", game.Run("tap ok", "wait 3", "screen"));
        string story = game.Run("wait 0.5");
        for (int i = 0; i < 6; i++) story += game.Run("tap ClickTarget", "wait 1", "screen");
        Assert.Contains("TextValue \"はじめましてがく。これからよろしくね。\"", story);
        Assert.Contains("MassageListParent/Tamura/NameValue \"結城 陽向\"", game.Until("MassageListParent/Tamura/TextValue"));
        game.Run("wait 6", "tap Tamura/TalkUnit");
        Assert.Contains("MessageParent/1/TextValue \"がく、今ちょっといい？", game.Until("MessageParent/1/TextValue"));
        server.Stop();
    }
}

public class TalkRuleTests
{
    static Game LoggedIn()
    {
        Game game = new Game();
        game.Start();
        game.Call("SaveData", "SetOpenCharaFlag", "Tamura", true);
        game.Call("SaveData", "SetOpenStoryFlag", "Tamura", true);
        game.Call("TalkManager", "SetStatus");
        return game;
    }

    static int Sensitivity(Game game, int stage)
    {
        return (int)game.Call("SaveData", "GetSensitivityNumber", "Tamura", stage);
    }

    [Fact]
    public void ChoicesScoreFlooredAtZeroAndEightyPercentOpensTheStory()
    {
        GameServer server = Game.StartServer();
        Game game = LoggedIn();
        game.Call("SaveData", "SetPlayingStep", "Tamura", 1, 2);
        game.Call("TalkManager", "SelectChoice", "Tamura", 0);
        Assert.Equal(10, Sensitivity(game, 1));
        Assert.Equal(3, game.Call("SaveData", "GetPlayingStep", "Tamura", 1));
        game.Call("TalkManager", "SelectChoice", "Tamura", 1);
        Assert.Equal(15, Sensitivity(game, 1));
        Assert.False((bool)game.Call("TalkManager", "IsEnableGoStory", "Tamura", 1));
        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 1, 16);
        Assert.True((bool)game.Call("TalkManager", "IsEnableGoStory", "Tamura", 1));

        game.Call("SaveData", "SetPlayingStep", "Tamura", 1, 2);
        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 1, 2);
        game.Call("TalkManager", "SelectChoice", "Tamura", 2);
        Assert.Equal(0, Sensitivity(game, 1));
        server.Stop();
    }

    [Fact]
    public void AMessageArrivesWhenItsWaitLessTheRemindCountHasPassed()
    {
        GameServer server = Game.StartServer();
        Game game = LoggedIn();
        int now = (int)game.Call("TimeManager", "GetUnixTime");
        game.Call("SaveData", "SetWaitStartTime", "Tamura", now - 3);
        game.Call("TalkManager", "CheckStatus");
        Assert.Equal(0, game.Call("SaveData", "GetReceivedTime", "Tamura", 1, 1));

        game.Call("SaveData", "SetRemindCount", "Tamura", 2);
        game.Call("TalkManager", "CheckStatus");
        Assert.NotEqual(0, game.Call("SaveData", "GetReceivedTime", "Tamura", 1, 1));
        Assert.Equal(0, game.Call("SaveData", "GetRemindCount", "Tamura"));
        Assert.Equal(1, game.Call("SaveData", "GetNotReadNumber", "Tamura"));
        Assert.Equal(2, game.Call("SaveData", "GetPlayingStep", "Tamura", 1));
        server.Stop();
    }

    [Fact]
    public void NextStageUpMovesOnOrReturnsFromAReplay()
    {
        GameServer server = Game.StartServer();
        Game game = LoggedIn();
        object tamura = game.Call("NiceGuySetting", "GetRealNiceGuyData", "Tamura");
        game.Type("TalkManager").GetMethod("NextStageUp").Invoke(null, new[] { tamura });
        Assert.Equal(2, game.Call("SaveData", "GetOpenStage", "Tamura"));
        Assert.Equal(2, game.Call("SaveData", "GetPlayingStage", "Tamura"));

        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 2, 15);
        game.Call("SaveData", "SetPlayingStage", "Tamura", 1);
        game.Type("TalkManager").GetMethod("NextStageUp").Invoke(null, new[] { tamura });
        Assert.Equal(2, game.Call("SaveData", "GetOpenStage", "Tamura"));
        Assert.Equal(2, game.Call("SaveData", "GetPlayingStage", "Tamura"));
        Assert.Equal(0, Sensitivity(game, 2));
        Assert.Equal(1, game.Call("SaveData", "GetPlayingStep", "Tamura", 2));
        server.Stop();
    }
}

