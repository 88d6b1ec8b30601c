// Stand-in for the rest of UnityEngine that the game calls (not Unity's code): values, time,
// logging, the application, PlayerPrefs in a file, assets as blank placeholders, renderers and sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// The upper bound is excluded here. Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always true, whereas Unity reports true only for development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Write(message, string.Empty, LogType.Log); }
        public static void LogWarning(object message) { Write(message, string.Empty, LogType.Warning); }
        public static void LogError(object message) { Write(message, Environment.StackTrace, LogType.Error); }

        internal static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Application.Output.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>Where logs and opened URLs are printed; the host may point it elsewhere.</summary>
        public static TextWriter Output = Console.Out;
        public static List<string> openedURLs = new List<string>();

        /// <summary>
        /// Platform, identifier and version are fixed in this stub. Unity reads them from the
        /// build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "jp.example.ikementalk"; } }
        public static string version { get { return "1.0"; } }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Output.WriteLine("OpenURL: " + url);
        }

        public static void Quit() { Engine.quitRequested = true; }

        internal static void RaiseLog(string text, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null) return;
            try { handler(text, stackTrace, type); }
            catch (Exception e) { Output.WriteLine("[Exception in log handler] " + e); }
        }
    }

    /// <summary>Kept in a JSON file in the working directory, so a second run is a returning player.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // The whole file is rewritten on every set. Unity writes preferences to disk on Save
            // or when the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(FilePath, "{}");
        }
    }

    public class HideInInspector : Attribute { }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class TextAsset : Object { }
    public class Font : Object { public Material material { get; } = new Material(); }

    /// <summary>Assets without files: a prefab is a placeholder template, anything else a blank asset named after its path.</summary>
    public static class Resources
    {
        /// <summary>
        /// Never returns null. Unity returns null when no asset exists at the path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Engine.LoadPrefab(path);
            return Blank(path, type);
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        internal static Object Blank(string path, Type type)
        {
            Object asset = type.IsAbstract || !typeof(Object).IsAssignableFrom(type) ? new Object() : (Object)Activator.CreateInstance(type);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }

    public class AssetBundle : Object
    {
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { return Resources.Load(name, type); }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    /// <summary>Asset bundles "download" at once as blank bundles; no asset server is needed.</summary>
    public class WWW : IDisposable
    {
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW { assetBundle = new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1) } };
        }

        public bool isDone { get { return true; } }
        public string error { get { return null; } }
        public AssetBundle assetBundle { get; private set; }
        public void Dispose() { }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the screen position unchanged. Unity projects it through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; }
    }

    public class Animator : Behaviour
    {
        public string playing;
        public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public abstract class Collider : Component { }
    public class BoxCollider : Collider { }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    /// <summary>A blank clip "plays" for one second of simulated time unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        float endTime;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get { return !destroyed && endTime > 0 && (loop || Time.time < endTime); } }
        public void Play() { endTime = Time.time + 1; }
    }

    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    /// <summary>Sign-in stand-in: one local user whose id is stable on this machine.</summary>
    internal class LocalUser : ILocalUser
    {
        public string id
        {
            get
            {
                int hash = 17;
                foreach (char c in Environment.MachineName + Environment.UserName) hash = hash * 31 + c;
                return "local" + (uint)hash;
            }
        }

        /// <summary>
        /// Reports success at once. The real sign-in answers later, after the platform responds.
        /// </summary>
        public void Authenticate(Action<bool> callback) { callback(true); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        /// <summary>Carried out at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text { get; set; } }
}

namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}
