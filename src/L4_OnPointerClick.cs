/*
 * Passes each click on the object to MainAction, which applies the tap locks before acting.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// クリックイベントの基底クラスを継承しないといろいろめんどいよ！　馬鹿鰤！
/// </summary>
public class L4_OnPointerClick : L4_ClickEventBase, IPointerClickHandler
{
    //=Click
    public void OnPointerClick(PointerEventData eventData)
    {
        MainAction(eventData);
    }
}
