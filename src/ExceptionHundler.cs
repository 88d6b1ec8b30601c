/*
 * Sends unhandled exceptions to an error scene. Initialize creates a GameObject, passes it to
 * L4.DontDestroyOnLoad and adds this component, which subscribes HandleException to
 * Application.logMessageReceived while enabled. Only logs of type Exception are handled: the
 * message and stack trace are stored on ExceptionSceneController, then ExceptionScene is loaded.
 * OnDisable unsubscribes using a separately cached delegate, and this works because two delegates
 * to the same static method compare equal.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExceptionHundler : MonoBehaviour
{
    public static void Initialize()
    {
        GameObject exceptionHundler = new GameObject("ExceptionHundler");
        L4.DontDestroyOnLoad(exceptionHundler);

        exceptionHundler.AddComponent<ExceptionHundler>();
    }

    private void OnEnable()
    {
        if (mHandler == null)
            mHandler = HandleException;
        Application.logMessageReceived += mHandler;
    }

    private void OnDisable()
    {
        if (exceptionHundlerDelegate == null)
            exceptionHundlerDelegate = HandleException;
        Application.logMessageReceived -= exceptionHundlerDelegate;
    }

    private static Application.LogCallback mHandler;
    private static Application.LogCallback exceptionHundlerDelegate;
    private static void HandleException(string logString, string stackTrace, LogType type )
    {
        if (type == LogType.Exception)
        {
            //app通常が出す例外は全てここに処理が飛んでくるようになっているので、危険な箇所はtry-catchを仕込むと良い
            L4.DestroyAllDontDestroyOnLoad();

            ExceptionSceneController.logString = logString;
            ExceptionSceneController.stackTrace = stackTrace;
            SceneManager.LoadScene("ExceptionScene");
        }
    }
}
