/*
 * Passes each pointer press on the object to MainAction, firing before release, under the same
 * locks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// クリックイベントの基底クラスを継承しないといろいろめんどいよ！　馬鹿鰤！
/// </summary>
public class L4_OnPointerPress : L4_ClickEventBase, IPointerDownHandler
{
    //=Press
    public void OnPointerDown(PointerEventData eventData)
    {
        MainAction(eventData);
    }
}
