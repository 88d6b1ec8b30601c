/*
 * Runs the game against a local GameServer, reached as its HTTP proxy, and checks the server
 * protocol end to end. A returning run on the same prefs logs back in as the same user.
 * SendSaveData detects a replayed update count and fails once another device has changed the
 * update key. A value set mid-save goes out with the next save. UseDia refuses a short balance and
 * spends a repeated key only once. A retry after a server error goes on. Each test starts its own
 * server and stops it at the end.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class ServerTests
{
    static string UserId(string output)
    {
        // Returns an empty string when the output holds no login line.
        return Regex.Match(output, "ログイン成功 ユーザーID:(\\w+)").Groups[1].Value;
    }

    [Fact]
    public void FirstStartLogsInAndAReturningRunGetsItsDataBack()
    {
        GameServer server = Game.StartServer();
        Game first = new Game();
        // Eight seconds reach the title. The tap starts loading, and the counter shows the
        // downloads at 0 of 10.
        Assert.Contains("AntiClick/TextValue \"Loading...\\n0/10\"", first.Run("wait 8", "tap Animator/Button_Talk", "screen"));
        string output = first.Until("Layout_InputName(Clone)");
        Assert.Contains("Layout_InputName(Clone)/FamilyColider", output);
        first.Run("quit");

        Game second = new Game(first.PrefsPath);
        string again = second.Start();
        // The second run uses the first run's prefs file, so it logs in as the same user ID. After
        // that start, MyAdOutPutNumber must read 2.
        Assert.Equal(UserId(output), UserId(again));
        Assert.Equal(2L, second.Call("UserData", "GetLong", "MyAdOutPutNumber"));
        server.Stop();
    }

    [Fact]
    public void SaveAlreadyProcessedKeepsDataAndAChangedUpdateKeyIsAnException()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        game.Start();
        game.Call("UserData", "SendSaveData", (Action)(() => { }));
        // Seeing nextUpdateCount in the output marks the first save's answer.
        game.Until("nextUpdateCount");
        // Rewinding updateCallCount to 0 replays the count of the save just made. The answer is
        // "already processed", the pending SendWaitSaveData is cleared, and the count ends at 1.
        game.Call("L4_PlayerPrefs", "SetLong", "updateCallCount", 0L);
        game.Call("UserData", "SetString", "FamilyName", "stale");
        game.Call("UserData", "SendSaveData", (Action)(() => { }));
        Assert.Contains("SendSaveData : 処理済みでした", game.Until("nextUpdateCount"));
        Assert.Equal(string.Empty, game.Call("L4_PlayerPrefs", "GetString", "SendWaitSaveData"));
        Assert.Equal(1L, game.Call("L4_PlayerPrefs", "GetLong", "updateCallCount"));

        // A second Game on the same prefs logs in again, changing the server's update key, so the
        // first game's next save no longer matches.
        Game otherDevice = new Game(game.PrefsPath);
        otherDevice.Start();
        game.Call("UserData", "SetString", "FamilyName", "new");
        game.Call("UserData", "SendSaveData", (Action)(() => { }));
        Assert.Contains("ExceptionSceneController/Text \"Exception: SendSaveData : Update key was changed", game.Until("ExceptionSceneController"));
        // Reports reach the server in real time, so this polls for up to 40 quarter seconds until
        // the first one is recorded.
        for (int i = 0; i < 40 && server.reports.Count == 0; i++) game.Run("wait 0.25");
        Assert.Contains("Update key was changed", Assert.Single(server.reports));
        // Tapping send on the exception screen files a second report, giving two in total.
        Assert.Contains("Layout_Exception/End", game.Run("wait 0.5", "tap First/ClickSend") + game.Until("Layout_Exception/End"));
        Assert.Equal(2, server.reports.Count);
        server.Stop();
    }

    [Fact]
    public void AValueSetWhileASaveIsOutIsSentByTheNextSave()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        game.Start();
        game.Call("UserData", "SetString", "FamilyName", "sent");
        game.Call("UserData", "SendSaveData", (Action)(() => { }));
        // Both values are set while the first save is still out. They must stay local and go with
        // the next save.
        game.Call("UserData", "SetString", "FamilyName", "later");
        game.Call("UserData", "SetString", "FirstName", "later");
        game.Until("nextUpdateCount");
        Assert.Equal("later", game.Call("UserData", "GetString", "FamilyName"));

        game.Call("UserData", "SendSaveData", (Action)(() => { }));
        game.Until("nextUpdateCount");
        Assert.Equal(string.Empty, game.Call("L4_PlayerPrefs", "GetString", "SendWaitSaveData"));
        // Reloading from the server shows the later values were stored there and are not only held
        // locally.
        game.Call("UserData", "ReloadUserData", (Action)(() => { }));
        game.Until("mode[reloadUserData]");
        Assert.Equal("later", game.Call("UserData", "GetString", "FamilyName"));
        Assert.Equal("later", game.Call("UserData", "GetString", "FirstName"));
        server.Stop();
    }

    static void UseDia(Game game, int count)
    {
        game.Type("DiaAPI").GetMethod("UseDia").Invoke(null, new object[] {
            count, new Dictionary<string, string> { { "BuyHurryUpReplyFlag", "1" } }, "test", (Action)(() => { }), "", "", "", "", "" });
    }

    [Fact]
    public void UseDiaRefusesTooLittleDiaAndARepeatedKey()
    {
        GameServer server = Game.StartServer();
        server.startDia = 300;
        Game game = new Game();
        game.Start();
        // 400 is more than the 300 the server starts with, so the use is refused: the balance
        // stays 300 and the flag stays unset.
        UseDia(game, 400);
        game.Until("mode[reloadUserData]");
        Assert.Equal(300L, game.Get("DiaAPI", "diaCount"));
        Assert.False((bool)game.Call("SaveData", "GetBuyHurryUpReplyFlag"));

        // The answer is lost (the game's own debug switch spoils its decoding), so the retry sends the same key.
        game.Call("API", "ChangeErrorStatus");
        game.Call("API", "ChangeErrorStatus");
        UseDia(game, 200);
        Assert.Contains("Popup_ServerError(Clone)/Button_Retry", game.Until("Popup_ServerError(Clone)"));
        // The third toggle comes before the retry, which is answered as already processed. 300 -
        // 200 leaves 100, so the dia were taken once, and the flag is now set.
        game.Call("API", "ChangeErrorStatus");
        Assert.Contains("UseDia : 処理済みでした", game.Run("wait 0.5", "tap Button_Retry") + game.Until("mode[reloadUserData]"));
        Assert.Equal(100L, game.Get("DiaAPI", "diaCount"));
        Assert.True((bool)game.Call("SaveData", "GetBuyHurryUpReplyFlag"));
        server.Stop();
    }

    [Fact]
    public void ServerErrorThenRetryGoesOn()
    {
        // Starting and then stopping a server leaves the proxy pointing at a port with nothing
        // listening, so the first start ends in the server error popup.
        Game.StartServer().Stop();
        Game game = new Game();
        Assert.Contains("Popup_ServerError(Clone)/Button_Retry", game.Start());
        // A new server on a free port resets the proxy, so the retry reaches it and name entry
        // follows.
        GameServer server = Game.StartServer();
        Assert.Contains("Layout_InputName(Clone)", game.Run("wait 0.5", "tap Button_Retry") + game.Until("Layout_InputName(Clone)"));
        server.Stop();
    }
}
