using System;
using UnityEngine;

/// <summary>
/// NGUI 按钮：收到 OnClick 消息后触发 clickListener。
/// </summary>
public class UIButtonHelper : MonoBehaviour
{
	public event Action clickListener;

	void OnClick()
	{
		if (clickListener != null)
			clickListener();
	}
}
