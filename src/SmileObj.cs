/// <summary>
/// The emote's pid and the server time (seconds) until which it may be used.
/// </summary>
public class SmileObj
{
	public int pid;
	public int deadline;
}
