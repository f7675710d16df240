/// <summary>
/// Three transport phases numbered from 1: readHead, readBody, then closed (3).
/// </summary>
public enum TransportState
{
    readHead = 1,
    readBody,
    closed
}
