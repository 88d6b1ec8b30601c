/*
 * Passes each pointer entry onto the object to MainAction, so hover obeys the same locks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// クリックイベントの基底クラスを継承しないといろいろめんどいよ！　馬鹿鰤！
/// </summary>
public class L4_OnPointerEnter : L4_ClickEventBase, IPointerEnterHandler
{
    //=MouseOver
    public void OnPointerEnter(PointerEventData eventData)
    {
        MainAction(eventData);
    }
}
