/*
 * Records the chosen room in currentIndex, then enters it through HallRoomManger.OnRoomClick.
 */
using UnityEngine;

/// <summary>
/// 旧版大厅的牌桌项：记下选中的桌(currentIndex，-1 为未选)，进入与新版大厅的房间按钮相同。
/// </summary>
public class TableInfoItem : MonoBehaviour
{
	public static int currentIndex = -1;

	public static void activeItem(int index)
	{
		currentIndex = index;
		HallRoomManger.intance.OnRoomClick(index);
	}
}
