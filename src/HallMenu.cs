/*
 * Drives the hall menu button and its red dots. Awake binds the email, prop and activity counts of
 * HallInfo.instance.pointInfo one-way to the three setters. Each setter shows its own dot while
 * its count is above 0 and recomputes the menu dot. listener toggles the panel and plays "DOWN" on
 * open or "UP" on close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyrador.Game;
using obtarix.framework.data.binding;

/// <summary>
/// 大厅菜单：菜单按钮展开/收起菜单栏(flag 1=展开)，选了某项后收起；按钮上的红点跟随 pointInfo。
/// </summary>
public class HallMenu : MonoBehaviour
{
	public static HallMenu intance = null;
	/// <summary>
	/// Static, so every HallMenu shares it. Awake seeds it from whether the panel starts active.
	/// </summary>
	public static int flag = 0;
	/// <summary>道具红点数变化时回调(商城"我的道具"红点)</summary>
	public static Action<int> _callBack;

	public EventTriggerListener menuButt;
	public GameObject menuPanel;
	public Image menuPoint;
	public Image emailPoint;
	public Image propPoint;
	public Image activePoint;

	private int emailNum, propNum, activeNum;

	public int SetEmailPoint
	{
		set { emailNum = value; emailPoint.enabled = value > 0; refashMenuPoint(); }
	}

	public int SetPropPoint
	{
		set
		{
			propNum = value;
			propPoint.enabled = value > 0;
			refashMenuPoint();
			// The raw count is passed on even when it is 0, so the listener can also hide its dot.
			if (_callBack != null)
				_callBack(value);
		}
	}

	public int SetActivePoint
	{
		set { activeNum = value; activePoint.enabled = value > 0; refashMenuPoint(); }
	}

	void Awake()
	{
		intance = this;
		flag = menuPanel.activeSelf ? 1 : 0;
		Binding.bind(HallInfo.instance.pointInfo, this, DataUtil.Hash("emailAllPointNum", "SetEmailPoint", "propPointNum", "SetPropPoint", "activePointNum", "SetActivePoint"), BindingMode.ONE_WAY);
	}

	void Start()
	{
		menuButt.onClick += listener;
	}

	/// <summary>
	/// flag 为 1 时收起(播放 "UP")，否则展开。
	/// </summary>
	public void listener(GameObject obj)
	{
		// A null obj means code called it rather than a click, so no tap sound plays.
		if (obj != null)
			SoundsManager.Tap();
		bool open = flag != 1;
		flag = open ? 1 : 0;
		menuPanel.SetActive(open);
		Animation anim = GetComponent<Animation>();
		if (anim != null)
			anim.Play(open ? "DOWN" : "UP");
	}

	private void refashMenuPoint()
	{
		// The menu dot is lit when any count is positive. For example, 0 + 2 + 0 gives 2, so it
		// stays on.
		menuPoint.enabled = emailNum + propNum + activeNum > 0;
	}
}
