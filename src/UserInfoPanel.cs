/*
 * Shows one player's profile from a prefab under the 3D UI camera panel. Chips are filled at once
 * from the caller, and the rest arrives when the user-info request answers; a new panel destroys
 * the previous one.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 旧版大厅的玩家信息面板(NGUI)：按用户名向服务器取资料，点一下关闭；同一时间只有一个(insance)。
/// </summary>
public class UserInfoPanel : MonoBehaviour
{
	public static UserInfoPanel insance = null;

	public string _nickname = string.Empty;
	public string _username = string.Empty;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel chipLabel;
	public UILabel winRatioLabel;

	public static void newUserInfo(string username, long chip)
	{
		if (insance != null)
			Destroy(insance.gameObject);
		GameObject panel = Instantiate(Resources.Load("UserInfoPanel")) as GameObject;
		// This needs a GameObject named UI Root (3D) with a Camera/Panel child; without it, Find
		// returns null and this line throws.
		panel.transform.parent = GameObject.Find("UI Root (3D)").transform.FindChild("Camera/Panel");
		panel.transform.localPosition = new Vector3(0f, 0f, -30f);
		panel.transform.localScale = Vector3.one;
		insance = panel.GetComponent<UserInfoPanel>();
		insance._username = username;
		insance.chipLabel.text = NumberUtil.formatAddDou(chip.ToString());
		BGHttpRequest.simpleRequest(insance.infoCallBack, BGHttpRequest.RequestType.TEXT, Configs.UserInfo + "?type=username&username=" + username, false, false);
	}

	void infoCallBack(object data)
	{
		// this == null uses Unity's overloaded equality. The panel may be destroyed, clicked away
		// or replaced, before the reply arrives, and its labels must not be touched then.
		if (data == null || this == null)
			return;
		Hashtable json = MiniJSON.jsonDecode(data.ToString()) as Hashtable;
		if (json == null)
			return;
		_nickname = Convert.ToString(json["nickname"]);
		nameLabel.text = _nickname;
		levelLabel.text = "Lv." + Convert.ToString(json["level"]);
		chipLabel.text = NumberUtil.formatAddDou(Convert.ToString(json["golds"]));
		int rounds = Convert.ToInt32(json["rounds"]);
		// The win ratio is a percentage with two decimals: 7 wins in 20 rounds gives 35.00%, and
		// zero rounds show 0.00% instead of dividing by zero.
		winRatioLabel.text = (rounds == 0 ? 0f : Convert.ToInt32(json["wins"]) * 100f / rounds).ToString("0.00") + "%";
	}

	void OnClick()
	{
		Destroy(gameObject);
	}
}
