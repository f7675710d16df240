/*
 * Room entry check; it returns HallRoomManger's answer for the room index.
 */
using UnityEngine;

/// <summary>
/// 牌桌信息：能否进入某房间，规则就是 HallRoomManger.canEnter(按携带筹码上下限)。
/// </summary>
public class TabelInfoScript : MonoBehaviour
{
	public static bool canEnter(int roomIndex)
	{
		return HallRoomManger.intance.canEnter(roomIndex);
	}
}
