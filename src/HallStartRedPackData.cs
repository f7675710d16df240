/*
 * Asks the server for the red-packet activity when the component starts, and raises the hall's
 * active-point counter when an unclaimed packet can be taken. The response's stime becomes
 * totaltime. If HallInfo's systime has already reached it, the counter rises at once; otherwise
 * startValue runs a one-second check until systime passes it and then raises the counter. Awake
 * stores the instance in the static intance, which countdown requires.
 */
using Cyrador.Game;
using System;
using System.Collections;
using UnityEngine;

public class HallStartRedPackData : MonoBehaviour
{
    public static HallStartRedPackData intance = null;
    private float lasttime;
    private int nextTime;
    private Hashtable MyRedpack;
    /// <summary>
    /// Set while a countdown runs; startValue raises the counter only when it finds this set, so
    /// once per countdown.
    /// </summary>
    private bool isStart;
    /// <summary>
    /// Activity start from the response, compared against HallInfo.instance.systime.
    /// </summary>
    private float totaltime;
    private void Awake()
    {
        intance = this;
    }
    /// <summary>
    /// Example: totaltime is 23 ahead of systime, so startValue takes the countdown branch.
    /// </summary>
    private void Test()
    {
        HallInfo.instance.systime = 1436863200;
        totaltime = 1436863223;
        startValue();
    }
    private void Start()
    {
        RequireRedPackTime_Url();
    }

    public void RequireRedPackTime_Url()
    {
        string url = Configs.HttpServerUrl + "/activity/redpack/mobile.php?" + "&sessionKey=" + UserData.sessionKey;
        Debug.LogError("RequireRedPackTimeUrl:" + Configs.HttpServerUrl + "/activity/redpack/mobile.php");
        BJRequestURL.RequestTextUrl(url, delegate(object data)
        {
            if (data == null) return;
            string str = data.ToString();
            if (string.IsNullOrEmpty(str))
                return;
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(str);
            int state = Convert.ToInt32(ht["state"]);
            MyRedpack = (Hashtable)ht["my_redpack"];
            Hashtable RedPackInfo = (Hashtable)ht["redpack"];
            Hashtable nextRedPackInfo = (Hashtable)ht["next_redpack"];
            nextTime = Convert.ToInt32(RedPackInfo["countdown"]);
            totaltime = Convert.ToInt32(RedPackInfo["stime"]);
            int can_total = Convert.ToInt32(RedPackInfo["can_total"]);//可以领取总数
            // Needs state 0, no packet already held and a nonzero claimable total; Convert.ToInt32
            // turns a missing key into 0.
            if (state == 0 && MyRedpack == null && can_total != 0)
            {
                if ((totaltime - HallInfo.instance.systime) <= 0)
                {
                    HallInfo.instance.pointInfo.activePointNum++;
                    Debug.LogError("activePointNum---" + HallInfo.instance.pointInfo.activePointNum);
                }
                else
                {
                    startValue();
                }
            }
        });
    }
    private void startValue()
    {
        // Stops an earlier repeating countdown so only one runs.
        CancelInvoke();
        if (totaltime > HallInfo.instance.systime)
        {
            InvokeRepeating("countdown", 0, 1);
            isStart = true;
        }
        else
        {
            if (isStart)
            {
                isStart = false;
                HallInfo.instance.pointInfo.activePointNum++;//更新红点
            }

        }
    }

    void countdown()
    {
        if (intance == null)
        {
            return;
        }
        lasttime = totaltime - HallInfo.instance.systime;
        if (lasttime <= 0)
        {
            CancelInvoke();
            startValue();
        }

    }
}
