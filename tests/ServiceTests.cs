/*
 * Plays each service through taps on the game's layouts, with each test against its own server.
 * Progress is forced through SaveData and TalkManager calls rather than played. Results are read
 * from the screen dump, the printed output and static fields such as the notification list and the
 * audio volume. The tests cover linking from two devices, scheduling on pause, video stamina
 * refills and the information, review and settings screens.
 */
using System;
using Xunit;

/// <summary>Account link, device notifications and rewarded videos, through the game's screens.</summary>
public class ServiceTests
{
    [Fact]
    public void TheFirstDeviceLinksAndASecondDeviceFindsItsData()
    {
        GameServer server = Game.StartServer();
        Game first = new Game();
        first.Start();
        first.Open("Layout_AccountLinkOriginal");
        // The first device links and gets the completion popup. The wait lasts until the popup's
        // peke element appears.
        Assert.Contains("Popup_ConpleteLinkData(Clone)", first.Run("tap DoLink") + first.Until("Popup_ConpleteLinkData(Clone)/peke"));

        Game second = new Game();
        second.Start();
        second.Open("Layout_AccountLinkOriginal");
        // A second device with fresh prefs on the same server is offered the other device's data
        // instead of a completed link.
        Assert.Contains("Layout_AccountLinkAhead(Clone)/AnotherTerminalDataButton", second.Run("tap DoLink") + second.Until("AnotherTerminalDataButton"));
        server.Stop();
    }

    [Fact]
    public void TheNextMessageIsHandedToTheDeviceOnPauseUnlessNotificationsAreOff()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        game.Start();
        game.OpenTamura();
        // Stage 1, step 2: choice 0 moves Tamura on, so a reminder is due when the app pauses.
        game.Call("SaveData", "SetPlayingStep", "Tamura", 1, 2);
        game.Call("TalkManager", "SelectChoice", "Tamura", 0);
        // The reminder is for the next message (step 3), and the last step announces none.
        Assert.Contains("notification scheduled 10103 at", game.Run("pause"));
        // Resuming cancels what the pause scheduled.
        Assert.Contains("notification cancelled", game.Run("resume"));
        game.Call("SaveData", "SetPlayingStep", "Tamura", 1, 4);
        // A wait start of 0 puts step 4's wait long in the past, so CheckStatus delivers it and
        // the talk ends.
        game.Call("SaveData", "SetWaitStartTime", "Tamura", 0);
        game.Call("TalkManager", "CheckStatus");
        Assert.Equal("end", game.Call("TalkManager", "GetStatus", "Tamura"));
        Assert.False(((System.Collections.IDictionary)game.Get("L4_LocalNotificationController", "notificationList")).Contains(10104));

        game.Open("Layout_Setting");
        // Turning notifications off in settings stops the next pause from scheduling anything.
        game.Run("tap Info/OFF", "wait 0.5");
        Assert.DoesNotContain("notification scheduled", game.Run("pause"));
        server.Stop();
    }

    [Fact]
    public void AVideoRefillsStaminaAndNoVideoSaysSo()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        game.Start();
        game.OpenTamura();
        game.Open("Layout_TalkList");
        // Opening Tamura's talk, then the lack-action popup, then the movie button plays a video,
        // and the recovery popup follows.
        game.Run("tap Tamura/TalkUnit", "wait 3", "tap Buttons/Button_Popup_LackAction", "wait 1", "tap ActionRecoveryByMovieButton");
        Assert.Contains("Popup_RecoveryAction(Clone)", game.Until("Popup_RecoveryAction(Clone)"));
        // The video grants 10 extra stamina.
        Assert.Equal(10, game.Call("SaveData", "GetExtraStaminaNumber"));

        // With Maio.available set to false no video can be shown, so ShowMovieAd opens the popup
        // that says so.
        game.Type("Maio").GetField("available").SetValue(null, false);
        game.Call("AdController", "ShowMovieAd");
        Assert.Contains("Popup_NotEnableWatchMovie(Clone)", game.Run("wait 1", "screen"));
        server.Stop();
    }

    [Fact]
    public void InformationAndTheReviewPopupOpenTheirPagesAndSettingsSwitchSound()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        // Setting this count before boot makes the review popup show at the title, where its
        // button opens the store page.
        game.Call("UnityEngine.PlayerPrefs", "SetInt", "GetWatchOuenPopupSetCount", 2);
        Assert.Contains("OpenURL: market://details?id=", game.Run("wait 2", "tap ReviewButton"));
        game.Start();
        string userId = (string)game.Get("UserData", "userId");
        game.Open("Layout_Informaition");
        // Tapping Fuguai opens the error report page with the logged-in user's ID in its query.
        Assert.Contains("error_report/index.html?user_id=" + userId, game.Run("tap Fuguai"));

        Assert.Contains("ScrollObjects/userID \"ユーザーID : " + userId, game.Open("Layout_Setting"));
        game.Run("tap Sound/BGM/OFF", "wait 0.5");
        // Turning BGM off sets AudioListener.volume to 0.
        Assert.Equal(0f, game.Get("UnityEngine.AudioListener", "volume"));
        // The name change button returns to name entry.
        Assert.Contains("Layout_InputName(Clone)", game.Run("tap name/change", "wait 3", "screen"));
        server.Stop();
    }
}
