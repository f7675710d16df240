/*
 * Fetches today's lottery list over HTTP. listCallBack decodes the JSON, formats todaysum with
 * commas and fills the name and value labels row by row.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 彩金榜面板：今日中彩金的玩家和今日彩金总额(/main/caijing.php?cmd=today)。
/// </summary>
public class Hall_TopLottoValue : MonoBehaviour
{
	public static Hall_TopLottoValue intance = null;

	public UILabel todaySum;
	public UILabel[] names;
	public UILabel[] values;

	void Awake()
	{
		intance = this;
	}

	public void getListData()
	{
		string url = Configs.HttpServerUrl + "/main/caijing.php?cmd=today";
		BGHttpRequest.simpleRequest(listCallBack, BGHttpRequest.RequestType.TEXT, url, false, false);
	}

	void listCallBack(object data)
	{
		// Returns without touching labels when the reply is missing or no instance has run Awake.
		if (data == null || intance == null)
			return;
		Hashtable json = MiniJSON.jsonDecode(data.ToString()) as Hashtable;
		if (json == null)
			return;
		// Non-numeric text passes through formatAddDou unchanged.
		todaySum.text = NumberUtil.formatAddDou(Convert.ToString(json["todaysum"]));
		ArrayList list = json["todaylist"] as ArrayList;
		// Runs over the shorter label array. Rows beyond the list are blanked: with 5 labels and 3
		// entries, the last two show empty.
		for (int i = 0; i < names.Length && i < values.Length; i++)
		{
			Hashtable item = list != null && i < list.Count ? list[i] as Hashtable : null;
			names[i].text = item == null ? string.Empty : Convert.ToString(item["nickname"]);
			values[i].text = item == null ? string.Empty : NumberUtil.formatAddDou(Convert.ToString(item["changes"]));
		}
	}
}
