using Cyrador.Game;

/// <summary>
/// The bank is open to VIP and senior VIP players.
/// </summary>
public static class BankButton
{
	public static bool CheckConfirm()
	{
		return HallInfo.instance.player.vip > 0 || HallInfo.instance.player.seniorVip > 0;
	}
}
