/// <summary>
/// 购买的特殊表情: the emote's pid and the server time (seconds) until which it may be used.
/// </summary>
public class SmileObj
{
	public int pid;
	public int deadline;
}
