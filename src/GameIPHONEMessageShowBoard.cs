/*
 * Shows one message at a time: showBoard destroys the current board, clones a new one under the
 * Canvas and sets its text. Start fades the board in, and after showTime it fades out and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示条：在 UI 根（Canvas）中间淡入一条文字，停留后淡出并删除；新提示顶掉旧的。
/// </summary>
public class GameIPHONEMessageShowBoard : MonoBehaviour
{
	public Text textLabel;

	public float showTime = 1.5f;

	private static GameObject currentBoard = null;

	public static void showBoard(string messageStr)
	{
		if (currentBoard != null)
			Destroy(currentBoard);
		currentBoard = FPanelHelper.CloneObj(GameObject.Find("Canvas").transform, "GameIPHONEMessageShowBoard");
		currentBoard.GetComponent<GameIPHONEMessageShowBoard>().textLabel.text = messageStr;
	}

	void Start()
	{
		UGUI_TweenAlpha.Begin(textLabel.gameObject, 0.3f, 1f, 0f);
		Invoke("hide", showTime);
	}

	void hide()
	{
		UGUI_TweenAlpha.Begin(textLabel.gameObject, 0.5f, 0f).onFinished = delegate(UGUI_UITweener tween)
		{
			Destroy(gameObject);
		};
	}
}
