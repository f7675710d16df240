/// <summary>
/// Pair of integers, atype and btype, held in public mutable fields.
/// </summary>
public struct PokerPoint
{
    public int atype;
    public int btype;
}
