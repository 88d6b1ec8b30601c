using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
