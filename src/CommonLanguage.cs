/*
 * When the popup list's selection changes, sends the phrase shown in the child label to world
 * chat, through ChatDataHandler or, on the task server, through BJTaskServerSocketHandler.
 */
using UnityEngine;

public class CommonLanguage : MonoBehaviour
{
	private UILabel CommonText;

	// Use this for initialization
	void Start ()
	{
		CommonText = this.gameObject.GetComponentInChildren<UILabel> ();

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnSelectionChange ()
	{
		if (CommonText != null) {
			string text = CommonText.text;
			Debug.Log ("9999999999999999999999999999999" + text);
			if (!LoginSceneManager.IsTaskSever) {
				GameObject.Find ("Socket").GetComponent<ChatDataHandler> ().CHAT_SEND_MESSAGE (text, 3);
			} else {
				GameObject.Find ("Socket").GetComponent<BJTaskServerSocketHandler> ().sendWorldChat (text);
			}

		}

	}
}
