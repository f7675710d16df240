using Cyrador.Game;
using UnityEngine;

/// <summary>
/// The player whose values the base info tabs show; the VIP tab reads the rebate
/// (player.vipbonus) from here.
/// </summary>
public class FPBaseValueDriver : MonoBehaviour
{
	public static FPBaseValueDriver intance = null;
	public Player player;

	void Awake()
	{
		intance = this;
		player = HallInfo.instance.player;
	}
}
