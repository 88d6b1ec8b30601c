/*
 * Passes each pointer exit from the object to MainAction, so leaving obeys the same locks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// クリックイベントの基底クラスを継承しないといろいろめんどいよ！　馬鹿鰤！
/// </summary>
public class L4_OnPointerExit : L4_ClickEventBase, IPointerExitHandler
{
    //=MouseExit
    public void OnPointerExit(PointerEventData eventData)
    {
        MainAction(eventData);
    }
}
