/*
 * Shared gate for the pointer handler components. Each handler passes its event to MainAction,
 * which runs action only when no lock is held and no blackout is in progress. Three
 * coroutine-driven flags form the locks, and OnDisable resets all of them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// クリックイベントの基底クラス
/// </summary>
public class L4_ClickEventBase : MonoBehaviour
{
    public System.Action action;
    public bool enableChainClick;

    //タップ連打防止用
    private bool antiChainClick = false;
    private bool antiHighSpeedClick = false;
    private static WaitForSeconds antiChainClickWait = new WaitForSeconds(1f);

    //オブジェクトのEnable時に初期ウェイトをかける。
    private bool firstClickWait = false;
    private static WaitForSeconds firstClickWaitWait = new WaitForSeconds(0.3f);

    private Coroutine antiChainClickCoroutine;
    private Coroutine antiHighSpeedClickCoroutine;
    private Coroutine firstClickWaitCoroutine;

    public L4_ClickEventBase()
    {
        // An empty default lets MainAction call action before any setter has assigned one.
        action = delegate()
        {

        };
    }

    public void MainAction(PointerEventData eventData)
    {
        if (firstClickWait)
        {
            Debug.LogWarning("初期タップウェイト");
            return;
        }

        if (antiChainClick)
        {
            Debug.LogWarning("連続タップ防止");
            return;
        }

        if (antiHighSpeedClick)
        {
            Debug.LogWarning("高速タップ防止");
            return;
        }

        if (L4_BlackOutController.isBlackOuting)
        {
            Debug.LogWarning("ブラックアウト中のタップ防止");
            return;
        }

        // The locks start before action runs, so if the action disables this object, OnDisable
        // still clears them. Example with chaining off: a tap at 0 s runs, a tap at 0.5 s is
        // dropped, and a tap at 1.1 s runs.
        if (!enableChainClick)
        {
            antiChainClickCoroutine = StartCoroutine(AntiChainClick());
        }

        antiHighSpeedClickCoroutine = StartCoroutine(AntiHighSpeedClick());

        action();
    }

    private void OnEnable()
    {
        // Every enable starts a 0.3 s window in which events are dropped, so taps on a freshly
        // shown object are ignored.
        firstClickWaitCoroutine = StartCoroutine(FirstClickWait());
    }

    private void OnDisable()
    {
        // A stopped coroutine never reaches its reset line, so the flags are cleared here too.
        // Without this, the object would stay locked when it is enabled again.
        if (antiChainClickCoroutine != null) StopCoroutine(antiChainClickCoroutine);
        if (antiHighSpeedClickCoroutine != null) StopCoroutine(antiHighSpeedClickCoroutine);
        if (firstClickWaitCoroutine != null) StopCoroutine(firstClickWaitCoroutine);

        antiChainClick = false;
        antiHighSpeedClick = false;
        firstClickWait = false;
    }

    private IEnumerator AntiChainClick()
    {
        antiChainClick = true;

        yield return antiChainClickWait;

        antiChainClick = false;
    }

    private IEnumerator AntiHighSpeedClick()
    {
        antiHighSpeedClick = true;

        yield return null;
        yield return null;
        yield return null;

        antiHighSpeedClick = false;
    }

    private IEnumerator FirstClickWait()
    {
        firstClickWait = true;

        yield return firstClickWaitWait;

        firstClickWait = false;
    }
}
