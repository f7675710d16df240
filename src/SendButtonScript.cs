/*
 * Sends the typed text through ChatDataHandler on the "Socket" object. It sends privately to
 * UserInfoPanel's user when IsPrivateChat is set and that panel exists, and to world chat
 * otherwise. Empty input sends nothing.
 */
using Cyrador.Game;
using UnityEngine;

/// <summary>
/// 旧版聊天框(NGUI)的发送按钮：IsPrivateChat 时私聊 UserInfoPanel 里的玩家，否则发世界聊天。
/// </summary>
public class SendButtonScript : MonoBehaviour
{
	public bool IsPrivateChat = false;

	public UIInput chatInput;

	void OnClick ()
	{
		string text = chatInput.text;
		if (string.IsNullOrEmpty (text))
			return;
		ChatDataHandler chat = GameObject.Find ("Socket").GetComponent<ChatDataHandler> ();
		if (IsPrivateChat && UserInfoPanel.insance != null) {
			// 在线列表里按用户名找对方的 uid
			int toid = 0;
			// Every entry is checked and the last match wins. With no match, toid stays 0 and the
			// message is still sent.
			foreach (NChatInfo info in HallInfo.instance.onlineListSort.Values) {
				if (info.username == UserInfoPanel.insance._username)
					toid = info.uid;
			}
			chat.PRIVATE_SEND_MESSAGE (toid, UserInfoPanel.insance._username, UserInfoPanel.insance._nickname, text);
		} else {
			chat.CHAT_SEND_MESSAGE (text);
		}
		// Cleared only after a send; empty input returns early above.
		chatInput.text = string.Empty;
	}
}
