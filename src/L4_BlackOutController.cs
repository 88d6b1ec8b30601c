/*
 * Fades a full-screen black sprite in and out so that layout swaps happen hidden. isBlackOuting
 * stays true while the screen is covered, and the click handlers drop taps while it is set. The
 * single instance copies itself into static fields in Awake and hides itself, so the static calls
 * need that Awake to have run. ToBlack and FromBlack each start a coroutine, and ForceDisable
 * stops both and hides the sprite at once.
 */
using UnityEngine;
using System.Collections;

public class L4_BlackOutController : MonoBehaviour
{
    private static GameObject GO;
    private static SpriteRenderer SR;
    private static L4_BlackOutController blackOutController;

    private static Coroutine blackOutCoroutine;
    private static Coroutine blackInCoroutine;

    /// <summary>
    /// Each fade lasts 18 frames, with alpha moving by 1/18 per frame; frame 9 gives 0.5. The count
    /// is in frames, so the real duration follows the frame rate.
    /// </summary>
    private const float fadeFrameCount = 18f;

    public static bool isBlackOuting = false;

    private void Awake()
    {
        GO = gameObject;
        SR = GetComponent<SpriteRenderer>();
        blackOutController = GetComponent<L4_BlackOutController>();

        GO.SetActive(false);
    }

    public static void ToBlack(System.Action finishAction)
    {
        //擬似黒抜き開始
        SR.color = new Color(0, 0, 0, 0);
        GO.SetActive(true);
        blackOutCoroutine = blackOutController.StartCoroutine(blackOutController.BlackOutCoroutine(finishAction));
    }

    private IEnumerator BlackOutCoroutine(System.Action finishAction)
    {
        isBlackOuting = true;

        for (float i = 1; i <= fadeFrameCount; i++)
        {
            SR.color = new Color(0, 0, 0, i / fadeFrameCount);
            yield return null;
        }

        // Runs in the frame where alpha reaches 1. isBlackOuting stays true until the fade-in or
        // ForceDisable clears it.
        finishAction();
    }

    public static void DirectBlack()
    {
        //直接黒抜き開始
        SR.color = new Color(0, 0, 0, 1);
        GO.SetActive(true);
        isBlackOuting = true;
    }

    public static void FromBlack()
    {
        //擬似黒抜き終了
        SR.color = new Color(0, 0, 0, 1);
        GO.SetActive(true);
        blackInCoroutine = blackOutController.StartCoroutine(blackOutController.BlackInCoroutine());
    }

    private IEnumerator BlackInCoroutine()
    {
        //画面に表示される1フレームを保証するために3フレーム遅らせている
        //遅らせないと画面更新フレームにaとbのレイアウトが同時に映ってしまう
        yield return null;
        yield return null;
        yield return null;

        for (int i = 1; i <= fadeFrameCount; i++)
        {
            // fadeFrameCount is a float, so the int i divides exactly: i = 6 gives 1 - 0.333 =
            // 0.667 alpha.
            SR.color = new Color(0, 0, 0, (1 - i / fadeFrameCount));
            yield return null;
        }

        isBlackOuting = false;
        GO.SetActive(false);
    }

    public static void ForceDisable()
    {
        if (blackOutCoroutine != null) blackOutController.StopCoroutine(blackOutCoroutine);
        if (blackInCoroutine != null) blackOutController.StopCoroutine(blackInCoroutine);
        isBlackOuting = false;
        GO.SetActive(false);
    }
}
