/*
 * Renders one chat message as a label. setText builds the speaker prefix and text, keeps the
 * message for OnClick, then sizes lineHeight and the box collider for the list manager to stack
 * lines. A click opens the other party's user info.
 */
using Cyrador.Game;
using UnityEngine;

public class HallGameChatTextLine : MonoBehaviour
{
	public int lineHeight;

	public UILabel textLabel;

	public UILabel nameLabel;

	NChatMsg msg;
	public int type = 2;

	void Awake ()
	{
		// Lets dragging a line scroll the panel named ChatBPanel, which must exist when the line
		// is created.
		gameObject.GetComponent<UIDragPanelContents> ().draggablePanel = GameObject.Find ("ChatBPanel").GetComponent<UIDraggablePanel> ();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void setText (NChatMsg body)
	{
		msg = body;
		string name = body.fromnick + ":";
		string txt = body.msg;
		int type = 2;
		// Results 1 and 2 replace the text with a notice and set fromid to 0 on the passed
		// message, which pushText then colours by and OnClick later reads.
		if (body.result == 1) {
			//离线
			body.fromid = 0;

			txt = LangPack.getLang ("chatOffline", "對方当前不在線，請稍後聯繫");
		} else if (body.result == 2) {
			//被禁言
			body.fromid = 0;
			txt = LangPack.getLang ("chatPunish", "您已經被禁言，請稍後再試");
		} else {
			if (body.type == NChatMsg.TYPE_PRIVATE && body.result == 5) {
				name = LangPack.getLang ("chatOfflineSign", " [離線信息] ") + name;
			}
			if (body.type == NChatMsg.TYPE_PRIVATE && body.result != 5) {

				if (body.toid == HallInfo.instance.player.uid) {
					name = body.fromnick + LangPack.getLang ("chat_toyou", "對你說:");
				} else if (body.fromid == HallInfo.instance.player.uid) {
					name = string.Format (LangPack.getLang ("chat_tosome", "你對{0}說:"), body.tonick);
				}
			} else if (body.type == NChatMsg.TYPE_RESULT_SYSTEM || body.fromid == 0) {
				name = LangPack.getLang ("chat_system", "系統:");
			}
			type = body.type;
		}
		textLabel.text = name + txt;

		nameLabel.text = name;


		Bounds b = NGUIMath.CalculateRelativeWidgetBounds (textLabel.transform);
		// Example: label bounds 1.5 high at scale 20 give lineHeight 32; the collider becomes 42
		// high, centred at -21, so it hangs below the pivot.
		lineHeight = (int)(b.size.y * textLabel.transform.localScale.y) + 2;
		BoxCollider bdz = GetComponent<BoxCollider> ();
		if (bdz != null) {
			Vector3 vect = bdz.size;
			Vector3 cent = bdz.center;
			vect.y = lineHeight + textLabel.transform.localScale.y / 2;
			cent.y = -vect.y / 2;
			bdz.size = vect;
			bdz.center = cent;
		}
	}

	public void SetColor (Color col)
	{
		textLabel.color = col;
		nameLabel.color = col;
	}

	void OnClick ()
	{
		Debug.Log (msg.toid + msg.toname + msg.tonick + msg.fromid + msg.fromname + msg.fromnick);
		
		// A click on one's own private message opens the recipient; one's own other messages open
		// nothing.
		if (msg.fromid == HallInfo.instance.player.uid && msg.type == NChatMsg.TYPE_PRIVATE) {
			UserInfoPanel.newUserInfo (msg.toname, 0L);
		} else if (msg.fromid != HallInfo.instance.player.uid) {
			UserInfoPanel.newUserInfo (msg.fromname, 0L);

		}

	}
}
