/*
 * Builds a persistent root object named L4 and gives static access to its camera, a debug-mode
 * switch, a platform setting and a holder for objects that must outlive scene loads. Initialize
 * must run before the rest. It creates the root, the holder and the layout clone, then starts
 * sound and notification setup. The root's own component saves L4_PlayerPrefs when the app pauses
 * or the root is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class L4 : MonoBehaviour
{
    public enum PlatformMode
    {
        Auto,
        Editor,
        Android,
        iOS,
    }

    //ゲームオブジェクト
    private static GameObject GO;

    //DontDestroyOnLoadの一時箱
    private static Transform dontDestroyOnLoadParent;

    //カメラ
    private static Camera _camera;
    public static Camera camera
    {
        get
        {
            return _camera;
        }
    }

    public static bool forceDisableDebugMode = false;

    public static void Initialize()
    {
        GO = new GameObject("L4");
        // Only this root is marked persistent. The holder, the layout clone and anything
        // reparented under them survive scene loads as its children.
        UnityEngine.Object.DontDestroyOnLoad(GO);
        GO.AddComponent<L4>();

        GameObject dummyParent = new GameObject("DontDestroyOnLoad");
        dontDestroyOnLoadParent = dummyParent.transform;
        dontDestroyOnLoadParent.parent = GO.transform;

        GameObject cloneObj = Instantiate(Resources.Load("L4_Layout", typeof(GameObject))) as GameObject;
        cloneObj.transform.parent = GO.transform;
        _camera = cloneObj.transform.Find("Camera").GetComponent<Camera>();

        // These setups run after the holder exists, because notification setup reparents its own
        // object into the holder through DontDestroyOnLoad.
        L4_Sound.Initialize();

        L4_LocalNotificationController.Initialize();
    }

    public static bool isDebugMode
    {
        get
        {
            if (Debug.isDebugBuild == false || forceDisableDebugMode)
            {
                return false;
            }
            return true;
        }
    }

    public static void DontDestroyOnLoad(GameObject obj)
    {
        obj.transform.parent = dontDestroyOnLoadParent;
    }

    public static void DestroyAllDontDestroyOnLoad()
    {
        // Destroy is deferred to the end of the frame. A fresh holder is therefore made at once,
        // so later reparenting goes to it and not to the dying one.
        Destroy(dontDestroyOnLoadParent.gameObject);

        GameObject dummyParent = new GameObject("DontDestroyOnLoad");
        dontDestroyOnLoadParent = dummyParent.transform;
        dontDestroyOnLoadParent.parent = GO.transform;
    }

    private static PlatformMode _platformMode;
    public static PlatformMode platformMode
    {
        set
        {
            _platformMode = value;
        }
        get
        {
            return _platformMode;
        }
    }

    //===== Unity 関数 =====//
    void OnDestroy()
    {
        L4_PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            L4_PlayerPrefs.Save();
        }
    }
}
