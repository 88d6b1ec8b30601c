using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the player, in a load context of its own so that the game's
/// static state starts fresh, with its PlayerPrefs file.
/// </summary>
public sealed class Game
{
    static readonly string[] own = { "Unity", "Assembly-CSharp", "player", "BouncyCastle.Cryptography" };
    readonly Context context = new Context();
    readonly StringWriter output = new StringWriter();
    readonly object player;
    public readonly string PrefsPath;

    class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    /// <summary>A game server stand-in on a free loopback port, which the game reaches as its HTTP proxy.</summary>
    public static GameServer StartServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer server = new GameServer(port);
        server.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        return server;
    }

    /// <summary>From the title: start the game and wait for the chain of login and downloads.</summary>
    public string Start()
    {
        return Run("wait 8", "tap Animator/Button_Talk") + Until("Layout_InputName(Clone)", "Layout_TalkList(Clone)", "Popup_ServerError(Clone)");
    }

    /// <summary>After Start: Tamura opened and his opening story seen, as the talk list and the story leave them.</summary>
    public void OpenTamura()
    {
        Call("SaveData", "SetOpenCharaFlag", "Tamura", true);
        Call("SaveData", "SetOpenStoryFlag", "Tamura", true);
        Call("TalkManager", "SetStatus");
    }

    /// <summary>After Start: a returning player's game changes to the layout; returns the screen.</summary>
    public string Open(string layout)
    {
        Call("SaveData", "SetIsFirstStartFlag", true);
        Run("wait 1");
        Call("L4_LayoutController", "ChangeLayout", layout);
        return Run("wait 3", "screen");
    }

    /// <summary>
    /// Runs quarter seconds until the output or the screen shows one of the texts: the server
    /// answers in real time while the frames run in simulated time.
    /// </summary>
    public string Until(params string[] texts)
    {
        string seen = string.Empty;
        for (int i = 0; i < 400 && !texts.Any(seen.Contains); i++) seen += Run("wait 0.25", "screen");
        return seen;
    }

    public Game(string prefsPath = null, params string[] args)
    {
        PrefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Type("UnityEngine.PlayerPrefs").GetField("FilePath").SetValue(null, PrefsPath);
        player = Activator.CreateInstance(Type("Player"), TextWriter.Synchronized(output), args);
    }

    public Type Type(string name)
    {
        foreach (string assembly in own)
        {
            Type t = context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
            if (t != null) return t;
        }
        throw new ArgumentException(name);
    }

    /// <summary>Runs player commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            if (!(bool)Type("Player").GetMethod("Execute").Invoke(player, new object[] { command })) break;
        }
        return output.GetStringBuilder().ToString(start, output.GetStringBuilder().Length - start);
    }

    public object Call(string type, string method, params object[] args)
    {
        return Type(type).GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(null, args);
    }

    public object Get(string type, string member)
    {
        Type t = Type(type);
        FieldInfo field = t.GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        return field != null ? field.GetValue(null) : t.GetProperty(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
    }

    /// <summary>A component the object holds (without a placeholder adding one).</summary>
    public object Component(object gameObject, string type)
    {
        return Type("UnityEngine.Engine").GetMethod("Peek").MakeGenericMethod(Type(type)).Invoke(null, new[] { gameObject });
    }
}
