// Stand-in for FingerGestures' static gesture events: OnFingerTap, raised through Tap by the host's input (EngineHost.Click).
using UnityEngine;

public static class FingerGestures
{
    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);

    public static event FingerTapEventHandler OnFingerTap;

    // One finger, one tap.
    internal static void Tap(Vector2 pos)
    {
        if (OnFingerTap != null)
        {
            OnFingerTap(0, pos, 1);
        }
    }
}
