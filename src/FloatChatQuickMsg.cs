/*
 * When clicked, sends the text of its label through the open chat panel and sets the static
 * Quickchat flag and chatstr for other code to read. Nothing happens if no chat panel exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 快捷聊天语：点一下把这句话当世界聊天发出去，并记下它，下一个座位气泡显示这句（ChatDataHandler.ShowDialogOnSeat）。
/// </summary>
public class FloatChatQuickMsg : MonoBehaviour
{
    public static bool Quickchat = false;
    public static string chatstr = string.Empty;

    public Text msgText;

    void Start()
    {
        UUIEventListener.Get(gameObject).onClick += QuickClick;
    }

    void QuickClick(GameObject obj)
    {
        if (FloatChatManager.intance == null)
            return;
        chatstr = msgText.text;
        Quickchat = true;
        FloatChatManager.intance.sendText(chatstr);
    }
}
