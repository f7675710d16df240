/*
 * Opens the shop on its buy-chips page. It slides the shop in through its PositionTween, shows it,
 * then calls listener as if the buy-chips button had been clicked.
 */
using UnityEngine;

/// <summary>
/// 筹码不足时去充值：打开商城的买筹码页。
/// </summary>
public class HallsRechargeDr : MonoBehaviour
{
	public static void startRecharge()
	{
		HallShopManger.intance.GetComponent<PositionTween>().SetPositon();
		HallShopManger.intance.showPanel(true);
		HallShopManger.intance.listener(HallShopManger.intance.buyChipButt.gameObject);
	}
}
