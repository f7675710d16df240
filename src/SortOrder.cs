/// <summary>
/// Pairs a name with an ASC (0) or DESC (1) direction.
/// </summary>
public struct SortOrder
{
    public enum Direction
    {
        ASC,
        DESC
    };

    public Direction direction;
    public string name;
}
