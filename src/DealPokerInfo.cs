/// <summary>
/// Carries a dealt card's type, string index and seat position; type and position default to -1.
/// </summary>
public class DealPokerInfo
{
    public int cardType = -1;
    public string index;
    public int pos = -1;
}
