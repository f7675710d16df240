/*
 * Shows one activity's text and optional button. Data stores the id and text, hides the button
 * when receiveName is empty, and resizes the text through TextWidth. A click on the recharge
 * activity stores "recharge" = 1 in PlayerPrefs, hides the hot dot and opens the shop's buy-chips
 * page. Every click then closes the activity panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 普通活动的说明页：活动内容和按钮；充值活动(id 5)的按钮打开商城并记下已看过("recharge")。
/// </summary>
public class NormalActiveInfoPanel : MonoBehaviour
{
	public HallActiveButtPanel hallActivePanel;
	public Text msg;
	public UUIEventListener receiveButt;

	/// <summary>
	/// Stays -1 until Data runs, which never matches the recharge id.
	/// </summary>
	private int activeId = -1;

	void Start()
	{
		receiveButt.onClick += receiveButtClick;
	}

	public void Data(HallActiveButtPanel.ActiveButtInfo activeInfo)
	{
		activeId = activeInfo.id;
		msg.text = activeInfo.info;
		receiveButt.gameObject.SetActive(!string.IsNullOrEmpty(activeInfo.receiveName));
		receiveButt.transform.FindChild("Text").GetComponent<Text>().text = activeInfo.receiveName;
		msg.GetComponent<TextWidth>().refashGridHight();
	}

	private void receiveButtClick(GameObject obj)
	{
		SoundsManager.Tap();
		if (activeId == (int)HallActiveManger.ActiveType.rechargeActive)
		{
			// Kept in PlayerPrefs, so it survives restarts.
			PlayerPrefs.SetInt("recharge", 1);
			if (hallActivePanel != null)
				hallActivePanel.hotImage.enabled = false;
			HallShopManger.intance.GetComponent<PositionTween>().SetPositon();
			HallShopManger.intance.showPanel(true);
			HallShopManger.intance.listener(HallShopManger.intance.buyChipButt.gameObject);
		}
		// Runs for every activity id, not only recharge.
		HallActiveManger.intance.CloseClick(null);
	}
}
