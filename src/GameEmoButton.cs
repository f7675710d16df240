/*
 * Handles a click on one emote. A usable emote is sent by its index through GameEmoManager, and an
 * unusable one opens the buy option instead. toDark greys every Image beneath the button, inactive
 * ones included.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 表情面板里的一个表情按钮：index 是表情编号（从 1 开始），isBuyEmo 表示能否使用（没买的变暗）。
/// </summary>
public class GameEmoButton : MonoBehaviour, IPointerClickHandler
{
    public int index = -1;

    public bool isBuyEmo = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        // 没买（或已过期）的表情不发送，交给表情面板处理购买
        if (!isBuyEmo)
        {
            GameEmoManager.intance.showBuyButton();
            return;
        }
        GameEmoManager.intance.emoClicked(index);
    }

    /// <summary>
    /// 变暗：未购买的表情显示为灰色
    /// </summary>
    public void toDark()
    {
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            image.color = Color.grey;
        }
    }
}
