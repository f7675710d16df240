/*
 * Watches the turntable activity schedule in HallInfo and raises the active-point counter while a
 * session is open. AnalyTurnPlateTimeData finds the window holding the current systime and calls
 * startValue. startValue then does one of three things: counts down to an opening at most 1800
 * ahead; raises the counter and counts down to the close; or lowers the counter again after a
 * session and falls back to re-reading the schedule every 5 seconds. countdown re-enters
 * startValue when its target is reached, so the component cycles through these phases.
 */
using Cyrador.Game;
using System;
using UnityEngine;
using System.Collections;

public class HallStartTurnPlateData : MonoBehaviour
{
    public static HallStartTurnPlateData intance = null;
    private int open_time;
    private int close_time;
    /// <summary>
    /// Target of the running countdown: open_time before a session, close_time during it.
    /// </summary>
    private int totaltime;
    private float lasttime;
    /// <summary>
    /// Records that the counter was raised for this session, so it is lowered once at the end.
    /// </summary>
    private bool isStart = false;

    private void Awake()
    {
        intance = this;
    }
    void Start()
    {
        AnalyTurnPlateTimeData();
    }
    private void Test()
    {
        // Example: opening 20 and closing 40 after systime give a countdown to open, then the
        // running branch, then the closing branch.
        HallInfo.instance.systime = 1436863200;
        open_time = 1436863220;
        close_time = 1436863240;
        startValue();
    }
    private void startValue()
    {
        // Cancels all repeating calls here, the 5-second poll included, so only one timer is left.
        CancelInvoke();
        if ((open_time - HallInfo.instance.systime) <= 1800 && open_time > HallInfo.instance.systime)//开始倒计时
        {
            totaltime = open_time;
            InvokeRepeating("countdown", 0, 1);
        }
        else if (HallInfo.instance.systime >= open_time && ((close_time - HallInfo.instance.systime) > 0)) //表示本场活动已经开始
        {
            isStart = true;
            if (HallInfo.instance.pointInfo != null)
            {
                HallInfo.instance.pointInfo.activePointNum++;
            }
            totaltime = close_time;
            InvokeRepeating("countdown", 0, 1);
        }
        else
        {
            if (isStart)
            {
                isStart = false;
                // Lowered only while positive, so the counter stays at zero or above.
                if (HallInfo.instance.pointInfo.activePointNum > 0)
                {
                    HallInfo.instance.pointInfo.activePointNum--;//更新红点
                }
            }
            InvokeRepeating("AnalyTurnPlateTimeData", 0, 5);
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
    public void AnalyTurnPlateTimeData()
    {
        if (intance == null)
        {
            return;
        }
        bool _isTrue = false;
        // Schedule not loaded yet: retries through FrameDelayCall with 200 and exits.
        if (HallInfo.instance.player.activity_time == null)
        {
            FrameDelayCall.Add(delegate
            {
                AnalyTurnPlateTimeData();
            }, 200);
            return;
        }

        int currenttime = HallInfo.instance.systime;
        ArrayList timelist = HallInfo.instance.player.activity_time;
        for (int i = 0; i < timelist.Count; i++)
        {
            Hashtable time = timelist[i] as Hashtable;
            open_time = Convert.ToInt32(time["start_time"]);
            close_time = Convert.ToInt32(time["end_time"]);
            // Both ends are inclusive; at exactly close_time startValue takes its last branch,
            // since close_time minus systime is 0.
            if (currenttime >= open_time && currenttime <= close_time)
            {
                _isTrue = true;
                startValue();
                break;
            }
            
        }

        // With no open window found, the check repeats after 5 and stops once the instance is
        // gone. The repeat is skipped while the 5-second poll is already running.
        if (!_isTrue && !IsInvoking("AnalyTurnPlateTimeData"))
        {
            FrameDelayCall.AddTime(delegate
            {
                if (intance == null)
                {
                    return;
                }
                AnalyTurnPlateTimeData();
            }, 5);
        }
    }

   
}
