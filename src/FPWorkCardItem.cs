using obtarix.framework.utils;

/// <summary>
/// Time-limited cards and emotes: every member is a string named as its JSON key.
/// </summary>
public class FPWorkCardItem
{
	public string deaddate;
	public string icon;
	public string money;
	public string name;
	public string omoney;
	public string payway;
	public string pchips;
	public string pid;
	public string porichips;
	public string poristones;
	public string productid;
	public string pstones;
	public string purpose;
	public string symbol;
	public string timelen;
	public string today;
	public string upid;

	/// <summary>
	/// Fills the members from one parsed JSON object; keys that are absent leave their member as it is.
	/// </summary>
	public void fromObject(object obj)
	{
		ObjectUtils.copyValues(obj, this, ObjectUtils.getMapList(this));
	}
}
