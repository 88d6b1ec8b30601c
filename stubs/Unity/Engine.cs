// Stand-in for the Unity engine's object model and frame loop (not Unity's code): objects,
// components, hierarchy, lifecycle callbacks, coroutines, scenes and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name in this stub; Unity's Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.scene = Engine.DontDestroyOnLoadScene;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so setting it calls neither OnEnable nor OnDisable until a
        /// later Refresh of the object; in Unity, setting enabled calls them at once.
        /// </summary>
        public bool enabled = true;
        internal bool awoken, started, enabledState;
        public bool isActiveAndEnabled { get { return !destroyed && enabled && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPlaceholder, isAsset;
        internal string scene;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            if (root)
            {
                scene = Engine.activeScene;
                Engine.roots.Add(this);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform parent = transform.parent;
                return parent == null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.behaviours.Add(m);
            Engine.Refresh(this, false);
            return c;
        }

        /// <summary>
        /// On a placeholder (an object made from a prefab that has no file), a missing concrete
        /// component is added, standing in for what the prefab would have carried.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) return t;
            }
            // Unity's GetComponent gives null when the object lacks the component. On a
            // placeholder, this stub instead adds a concrete component of that type and returns
            // it.
            if (isPlaceholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                return (T)(object)AddComponent(typeof(T));
            }
            return default(T);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTF;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// Unity's position is the world position, combined through all parents; this stub gives
        /// the local position and ignores the parents.
        /// </summary>
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform parent
        {
            get { return parentTF; }
            set { Engine.SetParent(this, value); }
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part && !child.destroyed) { next = child; break; }
                }
                if (next == null)
                {
                    // Unity's Find gives null for a missing child. Under a placeholder, this stub
                    // creates the missing child as a new placeholder and goes on down the path.
                    if (!current.gameObject.isPlaceholder) return null;
                    GameObject made = new GameObject(part, false) { isPlaceholder = true };
                    Engine.SetParent(made.transform, current);
                    next = made.transform;
                }
                current = next;
            }
            return current;
        }
    }

    /// <summary>
    /// The host's side of the engine: the player and the tests drive frames, scenes and input here.
    /// </summary>
    public static class Engine
    {
        public const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        internal static string activeScene = string.Empty;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> pendingDestroy = new List<Object>();
        static string pendingScene;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Action<GameObject>> prefabContents = new Dictionary<string, Action<GameObject>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        /// <summary>What a scene holds, built when it loads.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>What a prefab named so holds beside its own class, since no prefab file exists.</summary>
        public static void RegisterPrefab(string name, Action<GameObject> contents) { prefabContents[name] = contents; }

        public static void LoadScene(string name) { pendingScene = name; EndOfFrame(); }

        internal static void RequestScene(string name) { pendingScene = name; }

        public static IEnumerable<GameObject> RootObjects() { return roots.ToArray(); }

        /// <summary>A component the object holds, without a placeholder adding one.</summary>
        public static T Peek<T>(GameObject go) where T : Component
        {
            return (T)go.components.Find(c => c is T && !c.destroyed);
        }

        /// <summary>One frame: Start, Update, coroutines, then the frame's Destroy calls and scene load.</summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.resumeFrame > frameCount || Time.time < c.resumeTime) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                c.waitFor = null;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in roots.ToArray())
                {
                    if (go.scene != DontDestroyOnLoadScene) DestroyNow(go);
                }
                activeScene = name;
                scenes[name]();
            }
        }

        /// <summary>Sends the application pause or resume to every behaviour.</summary>
        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, "OnApplicationPause", pause);
        }

        /// <summary>Quit callbacks, then every object is destroyed.</summary>
        public static void Shutdown()
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, "OnApplicationQuit");
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
        }

        /// <summary>A tap: pointer down, up and click to the object's handlers.</summary>
        public static bool Tap(GameObject go)
        {
            if (!go.activeInHierarchy || go.GetComponent<Collider>() == null) return false;
            Send<EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(new EventSystems.PointerEventData()));
            Send<EventSystems.IPointerUpHandler>(go, h => h.OnPointerUp(new EventSystems.PointerEventData()));
            Send<EventSystems.IPointerClickHandler>(go, h => h.OnPointerClick(new EventSystems.PointerEventData()));
            return true;
        }

        public static void Send<T>(GameObject go, Action<T> action)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is T handler && !c.destroyed)
                {
                    try { action(handler); }
                    catch (Exception e) { LogException(e); }
                }
            }
        }

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject cached)) return cached;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject prefab = new GameObject(name, false) { isAsset = true, isPlaceholder = true };
            foreach (Assembly assembly in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).Assemblies)
            {
                Type type = assembly == typeof(Engine).Assembly ? null : assembly.GetType(name);
                if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    prefab.AddComponent(type);
                    break;
                }
            }
            if (prefabContents.TryGetValue(name, out Action<GameObject> contents)) contents(prefab);
            prefabs[path] = prefab;
            return prefab;
        }

        internal static Object Clone(Object original)
        {
            if (original is Component component)
            {
                GameObject copy = (GameObject)Clone(component.gameObject);
                return copy.components[component.gameObject.components.IndexOf(component)];
            }
            GameObject go = CloneTree((GameObject)original, null);
            go.name = original.name + "(Clone)";
            Refresh(go);
            return go;
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject go = new GameObject(source.name, parent == null)
            {
                active = source.active,
                isPlaceholder = source.isPlaceholder,
            };
            if (parent != null)
            {
                go.transform.parentTF = parent;
                parent.children.Add(go.transform);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                CopyFields(c, copy);
                copy.owner = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour m) behaviours.Add(m);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform);
            return go;
        }

        /// <summary>Copies what Unity serializes: the engine's own component state, and the game's plain public fields.</summary>
        static void CopyFields(Component from, Component to)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    // Unity also serializes object references, arrays, lists and non-public fields
                    // marked for serialization. Here only the game's public primitive, enum and
                    // string fields are copied; the rest keep the values a fresh instance starts
                    // with.
                    if (engineType || (f.IsPublic && (ft.IsPrimitive || ft.IsEnum || ft == typeof(string))))
                    {
                        f.SetValue(to, f.GetValue(from));
                    }
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        internal static void SetParent(Transform tf, Transform parent)
        {
            if (tf.parentTF == parent) return;
            GameObject go = tf.gameObject;
            if (tf.parentTF != null) tf.parentTF.children.Remove(tf);
            else roots.Remove(go);
            tf.parentTF = parent;
            if (parent != null)
            {
                parent.children.Add(tf);
            }
            else
            {
                go.scene = activeScene;
                roots.Add(go);
            }
            Refresh(go);
        }

        /// <summary>
        /// Brings every behaviour under go up to date with its active state: Awake once, then
        /// OnEnable or OnDisable on a change (coroutines stop when the object goes inactive).
        /// </summary>
        internal static void Refresh(GameObject go, bool recurse = true)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (b.isActiveAndEnabled)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    if (!b.enabledState && b.isActiveAndEnabled)
                    {
                        b.enabledState = true;
                        Call(b, "OnEnable");
                    }
                }
                else if (b.enabledState)
                {
                    b.enabledState = false;
                    if (!go.activeInHierarchy) StopCoroutines(b);
                    Call(b, "OnDisable");
                }
            }
            if (!recurse) return;
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        static void StopCoroutines(Behaviour b)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == b) c.done = true;
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!(obj is null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // Unity refuses to destroy a Transform and logs an error; this stub destroys its whole
            // GameObject instead.
            if (obj is Transform) obj = ((Transform)obj).gameObject;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Transform)) DestroyNow(c);
                }
                go.transform.destroyed = true;
                if (go.transform.parentTF != null) go.transform.parentTF.children.Remove(go.transform);
                else roots.Remove(go);
                go.destroyed = true;
                return;
            }
            Component component = (Component)obj;
            if (component is Behaviour b)
            {
                if (b.enabledState)
                {
                    b.enabledState = false;
                    Call(b, "OnDisable");
                }
                StopCoroutines(b);
                if (b.awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour m) behaviours.Remove(m);
            }
            component.owner.components.Remove(component);
            component.destroyed = true;
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    c.done = true;
                    LogException(e);
                    return;
                }
                if (!moved) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeFrame = frameCount + 1;
                c.resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                c.waitFor = current as Coroutine;
                return;
            }
        }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static object Call(Behaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == args.Length) { method = m; break; }
                    }
                }
                methods[(type, name)] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>As Unity does with an uncaught exception: logged as LogType.Exception.</summary>
        public static void LogException(Exception e)
        {
            Debug.Write(e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty, LogType.Exception);
        }
    }
}
