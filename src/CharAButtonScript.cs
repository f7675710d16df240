/*
 * Toggles the hall between a small and an enlarged chat area each time this button is released.
 * Start caches the room list panel and both chat backgrounds by name. The private tmp field holds
 * the layout that the next release applies; it starts at chatA, the small layout.
 */
using UnityEngine;

public class CharAButtonScript : MonoBehaviour
{
	public GameObject chatBbackground;

	public enum State
	{
		chatA,
		chatB
	}

	public bool Isbig;
	private GameObject RoomselectPanel;
	private GameObject ChatBGameObject;
	private State tmp;

	private GameObject ChatAbackground;
	private GameObject ChatBbackground;

	// Use this for initialization
	void Start ()
	{
		RoomselectPanel = GameObject.Find ("RoomSelectPanel");

		ChatAbackground = GameObject.Find ("ChatAbackgroundSprite");
		ChatBbackground = GameObject.Find ("ChatBbackgroundSprite");

		// The B background is found while still active and only then hidden; GameObject.Find skips
		// inactive objects, so this cached reference is the only way back to it.
		ChatBbackground.SetActive (false);
	}

	void Awake ()
	{

	}
	// Update is called once per frame
	void Update ()
	{

	}

	void OnPress (bool pressed)
	{

		// Only the release (pressed false) acts, so one tap toggles once.
		if (!pressed) {
			GameObject bigTableList = GameObject.Find ("TableBigListSprite");
			switch (tmp) {
//一般聊天框放大位置设置
				case CharAButtonScript.State.chatA:

					Isbig = true;

					GameObject.Find ("ChatBGameObject").GetComponent<HallGameChatManager> ().show ();

					// Growing the chat shrinks the room list: its clip height drops from 198 to
					// 90, and the table list background drops from 253 to 143 high.
					RoomselectPanel.GetComponent<Transform> ().localPosition = new Vector3 (-110f, -72f, 0f);

					RoomselectPanel.GetComponent<UIPanel> ().clipRange = new Vector4 (118f, -40f, 537f, 90f);

					bigTableList.GetComponent<UISprite> ().spriteName = "hallScene_tableListSmall_background";

					bigTableList.GetComponent<Transform> ().localScale = new Vector3 (545f, 143f, 1f);

					this.gameObject.GetComponentInChildren<UISlicedSprite> ().spriteName = "hallScene_chatB_button";

					ChatAbackground.SetActive (false);

					ChatBbackground.SetActive (true);

					tmp = CharAButtonScript.State.chatB;
					break;
//正常位置设置（聊天框缩小位置设置）
				case CharAButtonScript.State.chatB:

					Isbig = false;

					GameObject.Find ("ChatBGameObject").GetComponent<HallGameChatManager> ().hide ();

					RoomselectPanel.GetComponent<Transform> ().localPosition = new Vector3 (-110f, -75f, 0f);

					RoomselectPanel.GetComponent<UIPanel> ().clipRange = new Vector4 (120f, -88f, 537f, 198f);

					bigTableList.GetComponent<UISprite> ().spriteName = "hallScene_tableListBig_background";

					bigTableList.GetComponent<Transform> ().localScale = new Vector3 (545f, 253f, 1f);

					this.gameObject.GetComponentInChildren<UISlicedSprite> ().spriteName = "hallScene_chatA_button";

					ChatAbackground.SetActive (true);

					ChatBbackground.SetActive (false);

					tmp = CharAButtonScript.State.chatA;
					break;
			}
		}
	}

}
