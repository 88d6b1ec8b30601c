/*
 * Passes each pointer release that follows a press on this object to MainAction, under the same
 * locks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// クリックイベントの基底クラスを継承しないといろいろめんどいよ！　馬鹿鰤！
/// </summary>
public class L4_OnPointerUp : L4_ClickEventBase, IPointerUpHandler
{
    //=Release
    public void OnPointerUp(PointerEventData eventData)
    {
        MainAction(eventData);
    }
}
