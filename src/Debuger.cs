using UnityEngine;

/// <summary>
/// Debug output shared by the socket and shop code.
/// </summary>
public static class Debuger
{
    public static void log(object msg)
    {
        Debug.Log(msg);
    }
}
