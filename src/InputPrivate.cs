/*
 * Sets the private-chat prefix in front of the chat input, then shifts the input text to start
 * after that prefix.
 */
using UnityEngine;

public class InputPrivate : MonoBehaviour
{
	public GameObject ChatFont;

	public GameObject NameFont;

	public GameObject SendButton;
	string name;

	// Use this for initialization
	void Start ()
	{
	}

	public void PrivateChat ()
	{
		if (SendButton.GetComponent<SendButtonScript> ().IsPrivateChat) {
			name = "你對" + UserInfoPanel.insance._nickname + "說:";
		} else {
			name = string.Empty;
		}
		NameFont.GetComponent<UILabel> ().Text = name;

		// The reposition is handed to FrameDelayCall rather than run in this call.
		FrameDelayCall.Add (SetChatTextPosition, 3, this, false, false);
	}

	public void SetChatTextPosition ()
	{
		if (NameFont.GetComponent<UILabel> () != null) {
			UILabel uiLabel = NameFont.GetComponent<UILabel> ();
			// The text starts 9 past the name label's x scale and wraps within what is left of
			// 400: scale 120 gives x 129 and lineWidth 280.
			ChatFont.GetComponent<UILabel> ().cachedTransform.localPosition = new Vector3 (uiLabel.transform.localScale.x + 9, 0, -1);
            ChatFont.GetComponent<UILabel>().transform.localPosition = new Vector3(uiLabel.transform.localScale.x + 9, 0, -1);
            ChatFont.GetComponent<UILabel>().lineWidth = (int)(400 - uiLabel.transform.localScale.x);
            GetComponent<UIInput>().mPosition = ChatFont.GetComponent<UILabel>().transform.localPosition.x;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
