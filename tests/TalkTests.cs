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
