/*
 * Drives whole game runs through the Game harness and checks three things. Boot passes through the
 * initializer to the title screen and writes the prefs file on quit. L4_PlayerPrefs values survive
 * Save and a fresh load by a second Game on the same file. An exception thrown by a coroutine on
 * the first layout replaces the screen with the exception scene.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTitleThroughInitializerAndBootScene()
    {
        Game game = new Game();
        // Two simulated seconds take boot through to the title, whose buttons, looping title music
        // and debug sublayout all appear in one screen dump.
        string screen = game.Run("wait 2", "screen");
        Assert.Contains("Layout_Title(Clone)/Animator/Button_Talk", screen);
        Assert.Contains("Layout_Title(Clone)/Animator/AccountLink", screen);
        Assert.Contains("sound: bgm_taitle (loop)", screen);
        Assert.Contains("SubLayout_Debug(Clone)/errorStatus", screen);
        game.Run("quit");
        // The file is read only after quit, and the check is just that a UserData key appears in
        // the JSON.
        Assert.Contains("\"UserData\"", File.ReadAllText(game.PrefsPath));
    }

    [Fact]
    public void PlayerPrefsValuesSurviveSaveAndAFreshLoad()
    {
        Game first = new Game();
        first.Call("L4_PlayerPrefs", "Initialize", true);
        // The key and value mix colons, semicolons, spaces and backslashes, ending in a backslash,
        // so any delimiter or escape slip in the saved form breaks the round trip.
        first.Call("L4_PlayerPrefs", "SetString", "a:b;c", "x : y ; z \\ end\\");
        first.Call("L4_PlayerPrefs", "SetString", "empty", string.Empty);
        first.Call("L4_PlayerPrefs", "SetLong", "long", -1234567890123L);
        first.Call("L4_PlayerPrefs", "SetDouble", "double", 2.5);
        first.Call("L4_PlayerPrefs", "Save");

        // Passing first.PrefsPath makes the second Game, with its own fresh static state, read the
        // file the first one saved.
        Game second = new Game(first.PrefsPath);
        second.Call("L4_PlayerPrefs", "Initialize", true);
        second.Call("L4_PlayerPrefs", "UnitTest_Load");
        Assert.Equal("x : y ; z \\ end\\", second.Call("L4_PlayerPrefs", "GetString", "a:b;c"));
        Assert.Equal(string.Empty, second.Call("L4_PlayerPrefs", "GetString", "empty"));
        Assert.Equal(-1234567890123L, second.Call("L4_PlayerPrefs", "GetLong", "long"));
        Assert.Equal(2.5, second.Call("L4_PlayerPrefs", "GetDouble", "double"));
        // Equal serialized text on both sides means loading and then serializing reproduces the
        // stored form exactly.
        Assert.Equal(first.Call("L4_PlayerPrefs", "UnitTest_Serialize"), second.Call("L4_PlayerPrefs", "UnitTest_Serialize"));
    }

    /// <summary>
    /// Yields once so the throw happens on a later coroutine step rather than inside StartCoroutine
    /// itself.
    /// </summary>
    static IEnumerator Throwing()
    {
        yield return null;
        throw new InvalidOperationException("broken layout");
    }

    [Fact]
    public void ExceptionInALayoutCoroutineOpensExceptionScene()
    {
        Game game = new Game();
        game.Run("wait 2");
        dynamic root = game.Get("L4_LayoutRoot", "TF");
        // The layout root's first child is the live title layout. Component only peeks, so no
        // controller is added when there is none.
        dynamic layout = game.Component(root.GetChild(0).gameObject, "L4_LayoutController");
        layout.StartCoroutine(Throwing());
        string screen = game.Run("wait 1", "screen");
        Assert.Contains("ExceptionSceneController/Text \"InvalidOperationException: broken layout", screen);
        Assert.DoesNotContain("Layout_Title", screen);
    }
}
