// The example host that does Unity's part (not Unity's code): registers what the scenes and the
// L4_Layout prefab hold, loads the first scene, runs frames and takes typed commands:
// tap PATH, drag PATH DY, wait SECONDS, screen, pause, resume, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class Player
{
    /// <summary>
    /// One frame at 60 frames per second; `wait` turns seconds into frames with it, so "wait 0.5"
    /// gives 0.5 / (1/60) = 30 frames, and "wait 0" is raised to 1 frame by Math.Max.
    /// </summary>
    public const float FrameSeconds = 1f / 60f;
    readonly TextWriter output;

    public Player(TextWriter output, string[] args)
    {
        this.output = output;
        // Set before any scene is built, so output written through Application during the first
        // scene's build (LoadScene below) already goes to this writer.
        Application.Output = output;

        // Each builder runs later, when EndOfFrame loads that scene; activeScene is set just
        // before the call, so every root object made here belongs to the new scene.
        Engine.RegisterScene("BootScene", () =>
        {
            new GameObject("Initializer").AddComponent<Initializer>();
            new GameObject("BootSceneController").AddComponent<BootSceneController>();
        });
        Engine.RegisterScene("MainScene", () => new GameObject("L4_LayoutRoot").AddComponent<L4_LayoutRoot>());
        Engine.RegisterScene("ExceptionScene", () =>
        {
            GameObject controller = new GameObject("ExceptionSceneController");
            // The Text child is made and parented before the controller is added, because
            // AddComponent runs Awake and OnEnable at once, so the child already exists when those
            // run.
            new GameObject("Text").AddComponent<TextMesh>().transform.parent = controller.transform;
            controller.AddComponent<ExceptionSceneController>();
            // A null parent leaves the layout as a root object of this scene.
            SceneLayout("Layout_Exception", null);
            new GameObject("L4_LayoutRoot").AddComponent<L4_LayoutRoot>();
        });
        Engine.RegisterScene("DeveropScene", () =>
        {
            new GameObject("Initializer").AddComponent<Initializer>();
            new GameObject("DeveropSceneController").AddComponent<DeveropSceneController>();
            GameObject root = new GameObject("L4_LayoutRoot");
            root.AddComponent<L4_LayoutRoot>();
            // The layout to show comes from the second command-line argument, so DeveropScene can
            // only be loaded when one is given; without it args[1] throws.
            SceneLayout(args[1], root.transform);
        });

        // The prefab object is a placeholder, so Find creates the Camera, BlackOut and FPSCounter
        // children that the components are put on.
        Engine.RegisterPrefab("L4_Layout", prefab =>
        {
            prefab.transform.Find("Camera").gameObject.AddComponent<Camera>();
            GameObject blackOut = prefab.transform.Find("BlackOut").gameObject;
            blackOut.AddComponent<SpriteRenderer>();
            blackOut.AddComponent<L4_BlackOutController>();
            prefab.transform.Find("FPSCounter").gameObject.AddComponent<L4_FPSCounter>();
        });

        // What the layout prefabs carry: a ScrollTrigger under the content that scrolls, and the
        // stamina gauge on the screens where stamina is spent.
        var scrolled = new Dictionary<string, string> {
            { "Layout_TalkList", "TalkList" }, { "Layout_Talk", "TalkValueBase/TalkValue" },
            { "Layout_PastTalk", "TalkValueBase/TalkValue" }, { "Layout_TalkHistory", "TalkHistoryList" },
            { "Layout_List", "TalkList" }, { "Layout_Shop", "ScrollObjects" }, { "Layout_Setting", "ScrollObjects" },
            { "Layout_DiaShop", "DiaDataManager" }, { "Layout_InputName2", "CharaButtonManager" }, { "Layout_TimeLine", "TimeLine" },
        };
        var stamina = new HashSet<string> { "Layout_TalkList", "Layout_Talk", "Layout_Shop" };
        // The parts they hold hidden, which the game's code shows when they apply (and hides only
        // after that): panels, offers, effects, error text and tutorial pages.
        var hidden = new Dictionary<string, string[]> {
            { "Layout_Talk", new[] { "TalkValueBase/TalkValue/WatchStory", "UpTapEffectMover", "MessageInput/Receive/TapEffectUpTime",
                "MessageInput/Receive/HurryUpButton/Ring_white", "LikeLevel/excellent", "LikeLevel/good", "LikeLevel/bad", "TutoBase",
                "TutoBase/Tuto1/Tuto1-1", "TutoBase/Tuto1/Tuto1-2", "TutoBase/Tuto1/Tuto1-3", "TutoBase/Tuto1/Tuto1-4", "TutoBase/Tuto2" } },
            { "Layout_TalkList", new[] { "TalkList/MassageListBase/numberBase", "TalkList/MassageListBase/enabaleStoryBase" } },
            { "Layout_Shop", new[] { "DiaNumber/Campaign", "ScrollObjects/MaxUpAction/maxBase", "ScrollObjects/HelpAplyFunction/OnOff" } },
            { "Layout_DiaShop", new[] { "DiaDataManager/DaiaDataBase/LimitedTime" } },
            { "Layout_List", new[] { "TutoBase", "TutoBase/Tuto3/Tuto3-1", "TutoBase/Tuto3/Tuto3-2" } },
            { "Layout_InputName2", new[] { "InputName/ErrorText" } },
            { "Layout_Story", new[] { "BlackEffect" } },
            { "Layout_Exception", new[] { "End" } },
            { "SubLayout_Footer", new[] { "Campaign" } },
        };
        // Union registers each layout once even when it is in both maps; Layout_Talk, for example,
        // gets its ScrollTrigger, its Stamina gauge and its hidden parts from one registration.
        foreach (string name in scrolled.Keys.Union(hidden.Keys))
        {
            // The foreach variable is fresh on each pass, so each lambda keeps its own layout name
            // when the prefab is later loaded.
            Engine.RegisterPrefab(name, prefab =>
            {
                if (scrolled.TryGetValue(name, out string content)) prefab.transform.Find(content + "/ScrollTrigger").gameObject.AddComponent<ScrollTrigger>();
                if (stamina.Contains(name)) prefab.transform.Find("Stamina").gameObject.AddComponent<StaminaChecker>();
                // The inactive flag is copied when the prefab is cloned, so every instance starts
                // with these parts hidden.
                if (hidden.TryGetValue(name, out string[] parts)) foreach (string part in parts) prefab.transform.Find(part).gameObject.SetActive(false);
            });
        }

        // With no argument the game starts at BootScene; LoadScene builds the scene at once
        // instead of waiting for a frame.
        Engine.LoadScene(args.Length > 0 ? args[0] : "BootScene");
    }

    /// <summary>A layout placed in a scene: named exactly as the prefab, as a scene object is.</summary>
    static void SceneLayout(string name, Transform parent)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        // The prefab is inactive while it is cloned, so the clone is built inactive and none of
        // its behaviours wake under the "(Clone)" name or without a parent. Making the prefab
        // active again keeps it as it was for later loads.
        prefab.SetActive(false);
        GameObject layout = UnityEngine.Object.Instantiate(prefab);
        prefab.SetActive(true);
        layout.name = name;
        layout.transform.parent = parent;
        // Awake and OnEnable of the layout's behaviours run only here, after the name and parent
        // are final.
        layout.SetActive(true);
    }

    public static void Main(string[] args)
    {
        Player player = new Player(Console.Out, args);
        string line;
        // Each input line is one command; a false result means the game has quit and nothing more
        // is read.
        while ((line = Console.ReadLine()) != null)
        {
            if (!player.Execute(line)) return;
        }
        // When input ends without "quit", this still runs the quit callbacks and destroys all
        // objects.
        player.Execute("quit");
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces are fine, and a blank line returns before
        // anything is echoed.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        output.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "wait":
                // A missing or non-numeric argument throws here; it is not caught, so it ends
                // Main.
                return Run(Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameSeconds)));
            case "tap":
                GameObject target = FindTarget(words[1]);
                // Tap fails on an inactive object or one without a Collider. The frame still runs
                // either way.
                if (target == null || !Engine.Tap(target)) output.WriteLine("nothing to tap at " + words[1]);
                // One frame lets what the handlers did take effect, such as deferred Destroy calls
                // and a requested scene load.
                return Run(1);
            case "drag":
                return Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
            case "screen":
                Screen();
                return true;
            case "pause":
                Engine.Pause(true);
                return true;
            case "resume":
                Engine.Pause(false);
                return true;
            case "quit":
                Engine.Shutdown();
                output.WriteLine("quit");
                return false;
            default:
                output.WriteLine("commands: tap PATH, drag PATH DY, wait SECONDS, screen, pause, resume, quit");
                return true;
        }
    }

    /// <summary>Runs frames of simulated time, letting real time pass too so that network answers arrive.</summary>
    bool Run(int frames)
    {
        // The game's own quit is checked after every frame, so a long wait stops at the frame that
        // asked to quit.
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(FrameSeconds);
            if (Engine.quitRequested)
            {
                Engine.Shutdown();
                output.WriteLine("quit");
                return false;
            }
            // Each frame also takes at least a millisecond of real time, so "wait 1" takes 60
            // frames and at least 60 ms of wall time.
            Thread.Sleep(1);
        }
        return true;
    }

    bool Drag(string path, float dy)
    {
        GameObject target = FindTarget(path);
        if (target == null)
        {
            output.WriteLine("nothing to drag at " + path);
            return true;
        }
        // The pointer goes down at y 0. Each of the five frames then sees the position set before
        // it: with DY 100, the frames see 0, 20, 40, 60 and 80. The pointer goes up at 100, and
        // one more frame runs at that position.
        Input.mousePosition = new Vector3(0, 0, 0);
        Engine.Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
        for (int i = 1; i <= 5; i++)
        {
            if (!Run(1)) return false;
            Input.mousePosition = new Vector3(0, dy * i / 5, 0);
        }
        Engine.Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData()));
        return Run(1);
    }

    /// <summary>The topmost active object whose path ends with the given one.</summary>
    static GameObject FindTarget(string path)
    {
        // The walk is depth-first in root and child order, and each match overwrites the last. The
        // result is therefore the last match, the one later in the hierarchy.
        GameObject found = null;
        foreach (GameObject root in Engine.RootObjects())
        {
            Walk(root.transform, root.name, (tf, full) =>
            {
                // A match is the whole path or a suffix starting after a "/", so "Button" matches
                // "A/Button" but not "A/MyButton".
                if ((full == path || full.EndsWith("/" + path)) && tf.gameObject.activeInHierarchy) found = tf.gameObject;
            });
        }
        return found;
    }

    static void Walk(Transform tf, string path, Action<Transform, string> visit)
    {
        // Pre-order: a parent is visited before its children, and each path is the root's name
        // joined to the child names with "/".
        visit(tf, path);
        for (int i = 0; i < tf.childCount; i++)
        {
            Transform child = tf.GetChild(i);
            Walk(child, path + "/" + child.gameObject.name, visit);
        }
    }

    /// <summary>Active objects under the layout root with their texts and sprites, then the sounds playing.</summary>
    void Screen()
    {
        StringBuilder text = new StringBuilder();
        List<string> sounds = new List<string>();
        foreach (GameObject root in Engine.RootObjects())
        {
            Walk(root.transform, root.name, (tf, full) =>
            {
                GameObject go = tf.gameObject;
                if (!go.activeInHierarchy) return;
                // Sounds are gathered before the L4 filter below, so a clip playing anywhere under
                // the L4 root is still listed.
                AudioSource audio = Engine.Peek<AudioSource>(go);
                if (audio != null && audio.isPlaying && audio.clip != null) sounds.Add(audio.clip.name + (audio.loop ? " (loop)" : string.Empty));
                // Under the root named L4, only objects whose path contains FPSCounter are
                // printed.
                if (root.name == "L4" && !full.Contains("FPSCounter")) return;
                // The prefix is removed from paths under L4_LayoutRoot; the root itself prints as
                // "L4_LayoutRoot", since its path has no slash.
                text.Append(full.StartsWith("L4_LayoutRoot/") ? full.Substring("L4_LayoutRoot/".Length) : full);
                TMP_Text tmp = Engine.Peek<TMP_Text>(go);
                TextMesh mesh = Engine.Peek<TextMesh>(go);
                SpriteRenderer sprite = Engine.Peek<SpriteRenderer>(go);
                // When an object has both a TMP_Text and a TextMesh, the TMP_Text text is shown.
                string value = tmp != null ? tmp.text : mesh != null ? mesh.text : null;
                // Newlines are escaped, so each object stays on one output line.
                if (value != null) text.Append(" \"" + value.Replace("\n", "\\n") + "\"");
                if (sprite != null && sprite.sprite != null) text.Append(" [" + sprite.sprite.name + "]");
                if (Engine.Peek<ScrollController>(go) != null) text.Append(" y=" + tf.localPosition.y.ToString(CultureInfo.InvariantCulture));
                text.AppendLine();
            });
        }
        output.Write(text);
        foreach (string sound in sounds) output.WriteLine("sound: " + sound);
        // Printed after the sounds when the plugin's bannerVisible flag is set.
        if (IMobileSdkAdsUnityPlugin.bannerVisible) output.WriteLine("banner ad shown");
    }
}
