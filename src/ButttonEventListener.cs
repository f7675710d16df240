using UnityEngine;

/// <summary>
/// NGUI 按钮的点击监听：收到 NGUI 的 OnClick 消息后触发 click，参数是按钮自身。
/// </summary>
public class ButttonEventListener : MonoBehaviour
{
	public delegate void ClickDelegate(GameObject go);
	public event ClickDelegate click;

	void OnClick()
	{
		if (click != null)
			click(gameObject);
	}
}
