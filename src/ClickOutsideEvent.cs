using System;
using UnityEngine;

/// <summary>
/// 挂在面板根（全屏遮罩）上：点在内容之外时点中的是遮罩本身，NGUI 的 OnClick 到这里就触发 OnReceive。
/// </summary>
public class ClickOutsideEvent : MonoBehaviour
{
	public event Action OnReceive;

	void OnClick()
	{
		if (OnReceive != null)
			OnReceive();
	}
}
