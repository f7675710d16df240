using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a call later on the main thread: Add after a number of frames, AddTime after a number of
/// seconds. A call given an owner is dropped, without running, once the owner is destroyed.
/// onlyOne: when the same delegate with the same owner is already waiting, the waiting call is
/// kept and the new one is not added (replace: the waiting one is dropped and the new one added).
/// The frames are counted by a hidden object that is made on first use and kept across scenes.
/// </summary>
public static class FrameDelayCall
{
    public delegate void DelayCall();

    public class CallTimeObj
    {
        public DelayCall call;
        public MonoBehaviour owner;
        public bool hasOwner;
        public bool byTime;
        public int frame;
        public float time;
    }

    private static readonly List<CallTimeObj> calls = new List<CallTimeObj>();
    private static FrameDelayCallDriver driver;

    public static CallTimeObj Add(DelayCall call, int frames = 1, MonoBehaviour owner = null, bool onlyOne = false, bool replace = false)
    {
        CallTimeObj obj = newCall(call, owner, onlyOne, replace);
        obj.frame = Time.frameCount + frames;
        return obj;
    }

    public static CallTimeObj AddTime(DelayCall call, float seconds, MonoBehaviour owner = null, bool onlyOne = false, bool replace = false)
    {
        CallTimeObj obj = newCall(call, owner, onlyOne, replace);
        obj.byTime = true;
        obj.time = Time.time + seconds;
        return obj;
    }

    private static CallTimeObj newCall(DelayCall call, MonoBehaviour owner, bool onlyOne, bool replace)
    {
        if (onlyOne)
        {
            CallTimeObj waiting = calls.Find(c => c.call == call && c.owner == owner);
            if (waiting != null)
            {
                if (!replace)
                {
                    return waiting;
                }
                calls.Remove(waiting);
            }
        }
        if (driver == null)
        {
            // A new driver means a new world (the old one was torn down), so older calls go.
            calls.Clear();
            GameObject go = new GameObject("FrameDelayCall");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<FrameDelayCallDriver>();
        }
        CallTimeObj obj = new CallTimeObj();
        obj.call = call;
        obj.owner = owner;
        obj.hasOwner = owner != null;
        calls.Add(obj);
        return obj;
    }

    internal static void update()
    {
        foreach (CallTimeObj obj in calls.ToArray())
        {
            if (obj.hasOwner && obj.owner == null)
            {
                calls.Remove(obj);
                continue;
            }
            if (obj.byTime ? Time.time < obj.time : Time.frameCount < obj.frame)
            {
                continue;
            }
            if (!calls.Remove(obj))
            {
                continue;
            }
            try
            {
                obj.call();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}

/// <summary>
/// Drives FrameDelayCall once a frame.
/// </summary>
public class FrameDelayCallDriver : MonoBehaviour
{
    void Update()
    {
        FrameDelayCall.update();
    }
}
