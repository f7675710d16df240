/// <summary>
/// One product of the shop lists. Filled by ObjectUtils.copyValues from the shop JSON, so
/// every member is named as its JSON key; ID is the 1-based place in its list.
/// </summary>
public class FPPayItem
{
	public int ID;
	public string money;
	public string omoney;
	public string golds;
	public string stones;
	public string name;
	public string purpose;
	public string icon;
	public string payway;   // "0" 游戏币, "1" 现金
	public string productId;
	public string paykey;
	public string plan;
	public string currency;
	public string hot;      // "1" 热卖
	public string symbol;
	public string channel;
	public string return_url;
	public string cancel_url;
	public string confirm_url;
	public int bankrupt;    // 1, 2: 破产优惠
}
