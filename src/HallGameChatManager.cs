/*
 * Keeps the hall chat list. pushText builds a line from the prefab under the grid, colours it by
 * message type and lays the list out again. show and hide switch the grid between the enlarged and
 * the collapsed clip area and position. Start collapses the grid and makes the three channel
 * buttons act as one selection group. checkListSize trims and positions the lines.
 */
using UnityEngine;
using System.Collections;
using Cyrador.Game;
using System;

public class HallGameChatManager : MonoBehaviour
{
	// Use this for initialization
	public GameObject chatTextLinePerfab;
	public GameObject chatTextPanelGridObject;

	public ArrayList chatText = new ArrayList ();
	public int allMaxLine = 30;
	public int subMaxLine = 15;

	public GameObject personChannelButton;
	public GameObject publicChannelButton;
	public GameObject worldChannelButton;

	byte tmpIndex;

	void Awake ()
	{
	}

	void Start ()
	{
		hide ();
		// A channel button's click selects its channel and sets the other two back.
		HallChatChannelButton[] buttons = { personChannelButton.GetComponent<HallChatChannelButton> (), publicChannelButton.GetComponent<HallChatChannelButton> (), worldChannelButton.GetComponent<HallChatChannelButton> () };
		foreach (HallChatChannelButton button in buttons) {
			// The handler closes over the shared buttons array, so a button whose channelIndex
			// equals the clicked index is selected and all others are reset.
			button.clicked = (index) => {
				foreach (HallChatChannelButton other in buttons) {
					if (other.channelIndex == index)
						other.toSelected ();
					else
						other.toNormal ();
				}
			};
		}
	}


	public void show ()
	{
		chatTextPanelGridObject.GetComponent<UIPanel> ().clipRange = new Vector4 (200f, -59f, 400f, 120f);
		if (Global.isInGame ()) {
			chatTextPanelGridObject.transform.localPosition = new Vector3 (-2f, -204f, -1f);
		}
		// The two checks are separate, so if both hold, the hall position wins.
		if (Global.isInHall ()) {
			chatTextPanelGridObject.transform.localPosition = new Vector3 (-190, -181f, -1f);
		}

		checkListSize ();
	}

	public void hide ()
	{
		chatTextPanelGridObject.GetComponent<UIPanel> ().clipRange = new Vector4 (200f, -15f, 400f, 34f);
		if (Global.isInGame ()) {
			chatTextPanelGridObject.transform.localPosition = new Vector3 (-2f, -304f, -15f);
		}
		if (Global.isInHall ())
			chatTextPanelGridObject.transform.localPosition = new Vector3 (-196f, -282f, -1f);
			
		checkListSize ();
	}

	public void pushText (NChatMsg body)
	{

		GameObject tmpTextObject = NGUITools.AddChild (chatTextPanelGridObject, chatTextLinePerfab);

		// setText runs before the colour is picked because it may reset fromid to 0, which keeps
		// the own-message colour from applying.
		tmpTextObject.GetComponent<HallGameChatTextLine> ().setText (body);

		UnityEngine.Object.Destroy (tmpTextObject.GetComponent<UIPanel> ());
		int frameType = 2;
		if (body.result != 1 && body.result != 2) {
			frameType = body.type;
		}

		chatText.Add (tmpTextObject);

		Color col = new Color ();
		if (body.type == NChatMsg.TYPE_WORLD || body.type == NChatMsg.TYPE_ALL || body.type == NChatMsg.TYPE_RESULT_BROADCAST) {
			col = NGUIMath.HexToColor (4294921727);
		} else if (body.type == NChatMsg.TYPE_PRIVATE) {
			col = NGUIMath.HexToColor (4285373951);
		} else {
			col = NGUIMath.HexToColor (0xffffffff);
			if (body.fromid == HallInfo.instance.player.uid)
				col = NGUIMath.HexToColor (3220176895);
		}
		tmpTextObject.GetComponent<HallGameChatTextLine> ().SetColor (col);
		checkListSize ();
	}

	public void checkListSize ()
	{
		// Keeps at most the newest 60 lines: with 65, entries 0 to 4 are destroyed and removed
		// from the list.
		if (chatText.Count > 60) {
			for (int i = 0; i < chatText.Count - 60; i++) {
				UnityEngine.Object.Destroy (chatText [i] as GameObject);
			}
			chatText.RemoveRange (0, chatText.Count - 60);
		}

		int h = 0;
		// Lays out from the newest line at y 0 downward, each older line lower by its lineHeight
		// plus 2: with heights 20 and 18, the next two sit at -22 and -42.
		for (int i = chatText.Count - 1; i >= 0; i--) {
			GameObject a1 = chatText [i] as GameObject;
			Vector3 tmpPositon = new Vector3 (0, h, -2);
			h -= a1.GetComponent<HallGameChatTextLine> ().lineHeight;
			//行间距+2
			h -= 2;
			a1.transform.localPosition = tmpPositon;
		}

	}
}
