/*
 * Runs once on Start to bring up the app's services in a fixed order and then removes its own
 * GameObject. It resets the time scale to 1, calls each initializer, and applies base settings,
 * which include choosing the server address from a debug flag. Finally it creates an AdController
 * object and registers it with L4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Initializer : MonoBehaviour
{
    public static bool isInitialized;
    private void Start()
    {
        Time.timeScale = 1;

        //DornetroUnityPluginを利用する場合は有効にして下さい
        DornetroUnityPlugin5.Initialize();

        //L4を利用している場合は有効にして下さい
        L4.Initialize();

        //ExceptionHundlerを利用する場合は有効にして下さい
        ExceptionHundler.Initialize();

        //DiaAPIを利用する場合は有効にして下さい
        DiaAPI.Initialize();

        //L4_Assetを利用する場合は有効にして下さい
        L4_Asset.Initialize();

        //初期設定を行います
        SetBasicSettings();

        // This is set before TalkManager.Initialize runs, so code that checks isInitialized from
        // that call onward already sees true.
        isInitialized = true;

        //TalkManagerを利用する場合は有効にして下さい
        TalkManager.Initialize();

        GameObject adController = new GameObject("AdController");
        adController.AddComponent<AdController>();

        L4.DontDestroyOnLoad(adController);

        // Destroying the host object means this component's Start never runs a second time.
        Destroy(gameObject);
    }

    public static void SetBasicSettings()
    {
        //L4_PlayerPrefsを利用する場合は有効にして下さい
        //引数は、多重起動防止機能を利用するかどうかのBoolです
        L4_PlayerPrefs.Initialize(false);

        L4.platformMode = L4.PlatformMode.iOS;

        if (L4.isDebugMode)
        {
            API.serverURL = "http://test.example/test/IkemenTalk/";
        }
        else
        {
            API.serverURL = "https://api.example/IkemenTalkServer/";
        }

        AssetList.Initialize();
    }
}
