/*
 * Fills one row of the shop or my-items list. Assigning fpPropInfo sets the name through nameKeys
 * and Localization, falling back to the raw pid. It also sets the amount and the red dot. For
 * daily diamonds in MyProp, it compares the Usertime date with today's date and writes the result
 * into the given object's Usestate. A click on the row is forwarded to _click.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商城/我的物品列表里的一行(ProplistPrefab)：名称、数量、红点，点击回调 _click。
/// </summary>
public class HallProplistInfo : MonoBehaviour
{
	public enum propType
	{
		MallProp,//物品商城
		MyProp,//我的物品
	}

	public propType _propType;
	public Text cardName;
	public Text amount;
	public GameObject selectItem;
	public Image hot;
	public Action<HallProplistInfo> _click;

	private FPPropInfo _fpPropInfo;

	// 道具名称的语言 key，按 pid
	private static readonly Hashtable nameKeys = DataUtil.Hash("18", "diamond_blue_name", "19", "diamond_green_name", "20", "diamond_orange_name",
		"21", "diamond_purple_name", "8", "diamond_expression1_name", "7", "diamond_expression2_name", "31", "diamond_paoguancard_name",
		"30", "diamond_caizhuangcard_name", "39", "dismissCard_name");

	public FPPropInfo fpPropInfo
	{
		get { return _fpPropInfo; }
		set
		{
			_fpPropInfo = value;
			// Pids 18 to 21 are the daily diamonds.
			bool daily = value.Pid == "18" || value.Pid == "19" || value.Pid == "20" || value.Pid == "21";
			// 每日领取的钻石：今天已领过为 "1"，其余都是可用的 "0"
			bool takenToday = _propType == propType.MyProp && daily
				&& FPDateUtils.getTime(value.Usertime).Date >= FPDateUtils.getTime(FPDateUtils.getCurTimestamp().ToString()).Date;
			// This writes into the caller's FPPropInfo itself. Rows of the MallProp type always
			// get "0".
			value.Usestate = takenToday ? "1" : "0";

			cardName.text = nameKeys.ContainsKey(value.Pid) ? Localization.instance.Get((string)nameKeys[value.Pid]) : value.Pid;
			// An empty amount or "0" shows nothing; "3" shows "x3".
			amount.text = string.IsNullOrEmpty(value.Amount) || value.Amount == "0" ? string.Empty : "x" + value.Amount;
			selectItem.SetActive(false);
			// A red dot only appears in MyProp rows: always for pid 31, or for a daily diamond not
			// yet taken today.
			hot.enabled = _propType == propType.MyProp && (value.Pid == "31" || (daily && !takenToday));
		}
	}

	void Start()
	{
		// Registered once in Start; _click is read at click time, so it may be set later.
		UUIEventListener.Get(gameObject).onClick += (go) =>
		{
			if (_click != null)
				_click(this);
		};
	}
}
