/*
 * Places the Record or RoomName UI element at a fixed local position on iPhone or iPad, and leaves
 * it where the scene put it on other platforms.
 */
using UnityEngine;

public class BJGameUIPosition : MonoBehaviour
{
    public enum ComponentName
    {
        Record,
        RoomName
    }

    public ComponentName compName;
    private Vector3 pos;

    private void Awake()
    {
        // Captured in Awake so that, on other platforms, Start writes back the scene-authored
        // position unchanged.
        pos = transform.localPosition;
    }

    private void Start()
    {
        switch (compName)
        {
            case ComponentName.Record:
                if (Base.IOS_IPHONE)
                {
                    pos = new Vector3(-398, 232, 0);
                }
                else if (Base.IOS_IPAD)
                {
                    pos = new Vector3(-398, 232, 0);
                }
                break;
            case ComponentName.RoomName:
                if (Base.IOS_IPHONE)
                {
                    pos = new Vector3(-418, 232, 0);
                }
                else if (Base.IOS_IPAD)
                {
                    // RoomName differs by device: (-418, 232) on iPhone but (220, 212) on iPad,
                    // while Record uses the same spot on both.
                    pos = new Vector3(220, 212, 0);
                }
                break;
        }
        transform.localPosition = pos;
    }
}
