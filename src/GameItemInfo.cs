/// <summary>
/// 礼物道具 from the server list's items (UserData.analyzeItems). Prices are in stones or in chips.
/// </summary>
public class GameItemInfo
{
	public string name;
	public int pid;
	public int stonePrice;
	public int chipPrice;
	public string purpose;
	public int bonuscharms;
	public int bonuschips;
	// true when the item is paid with stones, false when paid with chips
	public bool isStoneItem;

	public void checkType()
	{
		isStoneItem = stonePrice > 0;
	}
}
