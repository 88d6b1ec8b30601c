/*
 * Attaches a pointer handler component to an object and hands it the callback to run. Each Set
 * method has a Transform overload that forwards to the GameObject one. The GameObject version adds
 * a BoxCollider if the object has no Collider, reuses or adds the handler of its kind, then
 * overwrites that handler's action and enableChainClick. A repeat call on the same object
 * therefore replaces the earlier callback instead of adding a second one. The five kinds are
 * separate components, so one object may carry several, each with its own locks.
 */
using UnityEngine;

/// <summary>
/// クリックイベントのアクセスポイント
/// </summary>
public class L4_ClickEvent
{
    //===== ぱぶりっく 関数 =====//
    //デフォルトのクリック関数
    public static void SetOnClickEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnClickEvent(TF.gameObject, action, enableChainClick);
    }
    public static void SetOnClickEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        // Any existing collider is kept, whatever its shape. The box is added only so that the
        // object has something for pointer events to hit.
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
        L4_OnPointerClick L4_onPointerClick = obj.GetComponent<L4_OnPointerClick>();
        if (L4_onPointerClick == null)
        {
            L4_onPointerClick = obj.AddComponent<L4_OnPointerClick>();
        }
        // With enableChainClick false, the handler ignores further events for one second after
        // firing. Setting it true lifts only that lock; the three-frame lock and the blackout
        // check in L4_ClickEventBase still apply.
        L4_onPointerClick.action = action;
        L4_onPointerClick.enableChainClick = enableChainClick;
    }

    //マウスカーソルがﾆｭｯしたら発内容
    public static void SetOnEnterEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnEnterEvent(TF.gameObject, action, enableChainClick);
    }
    public static void SetOnEnterEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
        L4_OnPointerEnter L4_onPointerEnter = obj.GetComponent<L4_OnPointerEnter>();
        if (L4_onPointerEnter == null)
        {
            L4_onPointerEnter = obj.AddComponent<L4_OnPointerEnter>();
        }
        L4_onPointerEnter.action = action;
        L4_onPointerEnter.enableChainClick = enableChainClick;
    }

    //マウスカーソルがﾊﾅﾚたら発内容
    public static void SetOnExitEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnExitEvent(TF.gameObject, action, enableChainClick);
    }
    public static void SetOnExitEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
        L4_OnPointerExit L4_onPointerExit = obj.GetComponent<L4_OnPointerExit>();
        if (L4_onPointerExit == null)
        {
            L4_onPointerExit = obj.AddComponent<L4_OnPointerExit>();
        }
        L4_onPointerExit.action = action;
        L4_onPointerExit.enableChainClick = enableChainClick;
    }

    //ﾀｯﾁした時発動内容
    public static void SetOnPressEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnPressEvent(TF.gameObject, action, enableChainClick);
    }
    public static void SetOnPressEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
        L4_OnPointerPress L4_onPointerPress = obj.GetComponent<L4_OnPointerPress>();
        if (L4_onPointerPress == null)
        {
            L4_onPointerPress = obj.AddComponent<L4_OnPointerPress>();
        }
        L4_onPointerPress.action = action;
        L4_onPointerPress.enableChainClick = enableChainClick;
    }

    //ﾘﾘ--ｽしたら発動内容
    public static void SetOnReleaseEvent(Transform TF, System.Action action, bool enableChainClick = false)
    {
        SetOnReleaseEvent(TF.gameObject, action, enableChainClick);
    }
    public static void SetOnReleaseEvent(GameObject obj, System.Action action, bool enableChainClick = false)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
        // Press and release are separate components with separate locks. One object can take both,
        // and each runs its own action on its own event.
        L4_OnPointerUp L4_onPointerUp = obj.GetComponent<L4_OnPointerUp>();
        if (L4_onPointerUp == null)
        {
            L4_onPointerUp = obj.AddComponent<L4_OnPointerUp>();
        }
        L4_onPointerUp.action = action;
        L4_onPointerUp.enableChainClick = enableChainClick;
    }
}
