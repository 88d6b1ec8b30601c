/*
 * Plays the talk system through taps and direct calls. It covers name entry and the opening story,
 * stage endings above and below the 80% score needed for a story, and character unlocks. It also
 * covers TalkManager and SaveData rules for choice scores, message timing by wait and remind
 * count, and moving up a stage. The helpers build the start in order: log in, open Tamura, mark
 * the tutorials seen, open the talk list. Tests then force steps, wait times and scores through
 * SaveData before running simulated time.
 */
using System;
using Xunit;

public class TalkTests
{
    /// <summary>
    /// Taps the field to open its keyboard, taps one key per character with a short wait between,
    /// then taps OK, returning everything printed.
    /// </summary>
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
        // Six characters are one too many for the family name: the error text shows and the
        // keyboard layout is still on screen.
        string refused = Keys(game, "FamilyColider", "あ", "い", "う", "え", "お", "か");
        Assert.Contains("InputName/ErrorText", refused);
        Assert.Contains("Layout_InputName2(Clone)", refused);
        // Deleting one character leaves five, which OK accepts.
        game.Run("tap InputButton/OneCharacterDelete", "wait 0.5");
        Assert.Contains("FamilyColider/Family \"あいうえお\"", game.Run("tap InputButton/OKButton", "wait 2", "screen"));
        // The voicing mark joins the か before it, so three keys give two characters.
        Assert.Contains("FirstColider/First \"がく\"", Keys(game, "FirstColider", "か", "゛", "く"));

        Assert.Contains("TextValue \"ある日の午後。\"", game.Run("tap ok", "wait 3", "screen"));
        string story = game.Run("wait 0.5");
        // Six taps advance the opening story's lines, each followed by a second for the text to
        // show.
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
    /// <summary>
    /// Logs in and opens Tamura without touching the tutorials.
    /// </summary>
    static Game LoggedIn()
    {
        Game game = new Game();
        game.Start();
        game.OpenTamura();
        return game;
    }

    /// <summary>Logged in with Tamura's opening seen and the tutorials done, on the talk list.</summary>
    static Game AtTalkList()
    {
        Game game = LoggedIn();
        for (int tutorial = 1; tutorial <= 3; tutorial++) game.Call("SaveData", "SetIsEnableWatchTutorial", tutorial, true);
        game.Open("Layout_TalkList");
        game.Until("Tamura/TalkUnit");
        return game;
    }

    static string Choose(Game game, int choice)
    {
        // Opens the send panel, picks the numbered choice and waits 7 seconds for the reply,
        // returning the screen.
        return game.Run("tap MessageInput/button_Send", "wait 1", "tap Send/base_ChooseValue" + choice, "wait 7", "screen");
    }

    static string Story(Game game)
    {
        // Waits for the story scene, taps through six lines, then waits for the return.
        string seen = game.Run("wait 3", "screen");
        for (int i = 0; i < 6; i++) seen += game.Run("tap ClickTarget", "wait 1", "screen");
        return seen + game.Run("wait 3", "screen");
    }

    [Fact]
    public void AStageAtEightyPercentOpensItsStoryTheNextStageAndYasu()
    {
        GameServer server = Game.StartServer();
        Game game = AtTalkList();
        game.Run("wait 0.5", "tap Tamura/TalkUnit", "wait 3");
        // One choice does not end the stage, so no story button shows yet.
        Assert.DoesNotContain("WatchStory", Choose(game, 0));
        // Two choice-0 answers give 10 + 10 = 20, the full score, so stage 1 ends at 100% and
        // offers its story.
        string ended = Choose(game, 0) + game.Run("wait 6", "screen");
        Assert.Contains("EnjoyMent/Number \"100<size=200>%\"", ended);
        Assert.Contains("TalkValue/WatchStory/WatchMovieButton", ended);
        string story = game.Run("tap WatchStory/WatchMovieButton") + Story(game);
        Assert.Contains("nameNiceGuy \"陽向\"", story);
        Assert.Contains("TextValue \"第1章も一緒にいてくれてありがとう。\"", story);
        // Watching stage 1's story opens Yasu, whose row shows the opening-story marker, and moves
        // Tamura to stage 2.
        Assert.Contains("MassageListParent/Yasu/TextValue \"<color=red>オープニングストーリー発生\"", story + game.Until("Yasu/TextValue"));
        Assert.Equal(2, game.Call("SaveData", "GetOpenStage", "Tamura"));

        // Yasu's opening story runs on its noon room background, and Yasu's first message arrives
        // afterwards.
        Assert.Contains("BG [roomYasuNoon]", game.Run("wait 0.5", "tap Yasu/TalkUnit") + Story(game));
        Assert.Contains("MassageListParent/Yasu/TextValue \"今日は何してたの？\"", game.Until("Yasu/TextValue \"今日"));

        game.Run("tap IconColiders/IconList", "wait 3");
        Assert.Contains("Tamura/StateProgress/ChapterNumber \"2章\"", game.Run("screen"));
        // The history keeps stage 1's score and messages, and the profile is reached by going back
        // from it.
        Assert.Contains("TalkHistoryParent/1/EnjoyMent/HeartNumber \"100<size=200>%\"", game.Run("tap Tamura/HistoryTalk", "wait 3", "screen"));
        Assert.Contains("SelfMessageManager/MessageParent/5/TextValue \"空いてるよ！\"", game.Run("tap TalkHistoryParent/1/SeeTalk", "wait 3", "screen"));
        Assert.Contains("Base/age \"23歳\"", game.Run("tap FromHistory/BackButton", "wait 3", "tap Profile/Butoon_Profile", "wait 3", "screen"));
        game.Run("quit");
        // A new Game on the saved prefs still lists Yasu, so the unlock survives a restart.
        Game again = new Game(game.PrefsPath);
        again.Start();
        Assert.Contains("MassageListParent/Yasu/NameValue", again.Until("Yasu/NameValue"));
        server.Stop();
    }

    [Fact]
    public void AStageBelowEightyPercentOffersARestart()
    {
        GameServer server = Game.StartServer();
        Game game = AtTalkList();
        game.Run("wait 0.5", "tap Tamura/TalkUnit", "wait 3");
        // Choice 2 lowers the score, so two of them end the stage under 80% and the restart popup
        // shows.
        Choose(game, 2);
        Choose(game, 2);
        Assert.Contains("Popup_RegretTalkEnd(Clone)/RestartButton", game.Run("wait 6", "screen"));
        string restarted = game.Run("tap RestartButton", "wait 2", "screen");
        Assert.DoesNotContain("Popup_RegretTalkEnd(Clone)", restarted);
        // Restarting clears the message list and puts the stage back at step 1.
        Assert.DoesNotContain("MessageParent/1", restarted);
        Assert.Equal(1, game.Call("SaveData", "GetPlayingStep", "Tamura", 1));
        server.Stop();
    }

    /// <summary>Tamura's step, which was far off, falls due now.</summary>
    static void TamuraDue(Game game, int step)
    {
        // The due time is set 1000 seconds ahead so SetStatus and one frame see a waiting step.
        // Moving it 10 seconds into the past then makes the message arrive on the next check.
        int now = (int)game.Call("TimeManager", "GetUnixTime");
        game.Call("SaveData", "SetPlayingStep", "Tamura", 1, step);
        game.Call("SaveData", "SetWaitStartTime", "Tamura", now + 1000);
        game.Call("TalkManager", "SetStatus");
        game.Run("wait 1");
        game.Call("SaveData", "SetWaitStartTime", "Tamura", now - 10);
    }

    [Fact]
    public void TamurasMessageRebuildsYasusRowAndLeavesYasusTalkAlone()
    {
        GameServer server = Game.StartServer();
        Game game = AtTalkList();
        // Yasu is opened without its story, so the row shows the opening-story marker.
        game.Call("SaveData", "SetOpenCharaFlag", "Yasu", true);
        game.Open("Layout_TalkList");
        game.Until("Yasu/TalkUnit");
        TamuraDue(game, 3);
        // Tamura's step 3 message rebuilds the list, and Yasu's row must still show its marker
        // afterwards.
        game.Until("週末は空いてる");
        Assert.Contains("MassageListParent/Yasu/TextValue \"<color=red>オープニングストーリー発生\"", game.Run("wait 0.5", "screen"));

        // Tamura's stage ends at 100% while Yasu's talk is shown: no story panel for Yasu.
        game.Call("SaveData", "SetOpenStoryFlag", "Yasu", true);
        // A score of 20 is full, as two 10-point choices give.
        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 1, 20);
        game.Open("Layout_TalkList");
        game.Until("Yasu/TalkUnit");
        game.Run("tap Yasu/TalkUnit");
        game.Until("Send/base_ChooseValue0/TextValue");
        TamuraDue(game, 4);
        // The output confirms the message arrived during the talk, yet no story button appears
        // over Yasu's talk.
        Assert.Contains("Tamura　←のIDからメッセージ届きました in talk", game.Run("wait 3"));
        Assert.DoesNotContain("WatchStory/WatchMovieButton", game.Run("screen"));
        server.Stop();
    }

    [Fact]
    public void CharactersUnlockAsEarlierOnesReachTheirChapters()
    {
        GameServer server = Game.StartServer();
        Game game = LoggedIn();
        // Tamura at stage 5 unlocks Kurihara and Kubo but not Vikuter.
        game.Call("SaveData", "SetOpenStage", "Tamura", 5);
        game.Open("Layout_TalkList");
        string list = game.Until("Kurihara/TalkUnit");
        Assert.Contains("Kubo/TalkUnit", list);
        Assert.DoesNotContain("Vikuter", list);
        server.Stop();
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
        // Choice 0 adds 10 and moves step 2 to 3; choice 1 then adds 5, giving 15.
        Assert.Equal(10, Sensitivity(game, 1));
        Assert.Equal(3, game.Call("SaveData", "GetPlayingStep", "Tamura", 1));
        game.Call("TalkManager", "SelectChoice", "Tamura", 1);
        Assert.Equal(15, Sensitivity(game, 1));
        // Fifteen of 20 is 75%, under 80%; 16 is exactly 80% and opens the story.
        Assert.False((bool)game.Call("TalkManager", "IsEnableGoStory", "Tamura", 1));
        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 1, 16);
        Assert.True((bool)game.Call("TalkManager", "IsEnableGoStory", "Tamura", 1));

        game.Call("SaveData", "SetPlayingStep", "Tamura", 1, 2);
        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 1, 2);
        // Choice 2 from a score of 2 would go below zero, so the score stops at 0.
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
        // A wait that began 3 seconds ago is not over, so nothing is received.
        game.Call("SaveData", "SetWaitStartTime", "Tamura", now - 3);
        game.Call("TalkManager", "CheckStatus");
        Assert.Equal(0, game.Call("SaveData", "GetReceivedTime", "Tamura", 1, 1));

        // A remind count of 4 shortens the wait by 4, which the 3 seconds passed now cover, so the
        // message arrives.
        game.Call("SaveData", "SetRemindCount", "Tamura", 4);
        game.Call("TalkManager", "CheckStatus");
        Assert.NotEqual(0, game.Call("SaveData", "GetReceivedTime", "Tamura", 1, 1));
        // Delivered late, away from the talk screen: the next wait starts when this one was due.
        Assert.InRange((int)game.Call("SaveData", "GetWaitStartTime", "Tamura"), now - 3, now);
        // Delivery resets the remind count, adds one unread message and moves to step 2.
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
        // NextStageUp takes the character's data object, so it is fetched and passed by
        // reflection.
        object tamura = game.Call("NiceGuySetting", "GetRealNiceGuyData", "Tamura");
        // From stage 1 it opens stage 2 and plays it.
        game.Type("TalkManager").GetMethod("NextStageUp").Invoke(null, new[] { tamura });
        Assert.Equal(2, game.Call("SaveData", "GetOpenStage", "Tamura"));
        Assert.Equal(2, game.Call("SaveData", "GetPlayingStage", "Tamura"));

        game.Call("SaveData", "SetSensitivityNumber", "Tamura", 2, 15);
        // Going up from a replay of stage 1 after reaching 2 returns to stage 2 without opening 3.
        // It resets stage 2's score to 0 and its step to 1.
        game.Call("SaveData", "SetPlayingStage", "Tamura", 1);
        game.Type("TalkManager").GetMethod("NextStageUp").Invoke(null, new[] { tamura });
        Assert.Equal(2, game.Call("SaveData", "GetOpenStage", "Tamura"));
        Assert.Equal(2, game.Call("SaveData", "GetPlayingStage", "Tamura"));
        Assert.Equal(0, Sensitivity(game, 2));
        Assert.Equal(1, game.Call("SaveData", "GetPlayingStep", "Tamura", 2));
        server.Stop();
    }
}

