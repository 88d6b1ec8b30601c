/*
 * Starts the developer scene straight into Layout_TimeLine with a server running. It checks that
 * login is logged before the footer appears, then drags the timeline's scroll trigger. Positions
 * read from the screen dump show that it moves with the drag, keeps moving after release, and
 * clamps at 460 and 0.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class DeveloperTests
{
    static float Y(string screen)
    {
        // Takes the last match, because one run can dump the timeline several times and only the
        // latest position counts.
        MatchCollection found = Regex.Matches(screen, "TimeLine y=(-?[0-9.]+)");
        return float.Parse(found[found.Count - 1].Groups[1].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void TheDeveloperSceneLogsInThenShowsItsLayoutWhichScrollsWithinItsLimits()
    {
        GameServer server = Game.StartServer();
        Game game = new Game(null, "DeveropScene", "Layout_TimeLine");
        string opened = game.Until("SubLayout_Footer(Clone)");
        Assert.True(opened.IndexOf("ログイン成功") < opened.IndexOf("SubLayout_Footer(Clone)"));
        Assert.Contains("Layout_TimeLine/TimeLine/ScrollTrigger", opened);

        float dragged = Y(game.Run("wait 0.5", "drag TimeLine/ScrollTrigger 50", "screen"));
        Assert.InRange(dragged, 30f, 50f);
        Assert.True(Y(game.Run("wait 2", "screen")) > dragged + 30f);
        Assert.Equal(460f, Y(game.Run("drag TimeLine/ScrollTrigger 2000", "wait 2", "screen")));
        Assert.Equal(0f, Y(game.Run("drag TimeLine/ScrollTrigger -3000", "wait 2", "screen")));
        server.Stop();
    }
}
