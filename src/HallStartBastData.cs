/*
 * Tracks a time window given by the server and keeps the hall's activity badge in step with it.
 * RequireBastTimeUrl fetches open_time and close_time, and the server time into
 * HallInfo.instance.systime. startValue then decides the state: before the window it counts down
 * to open_time, and inside it adds one to activePointNum and counts down to close_time. After a
 * window it had entered, it takes that point back, and it asks the server once for the next
 * window. countdown runs every second through InvokeRepeating and re-enters startValue once
 * HallInfo.instance.systime reaches the current target.
 */
using UnityEngine;
using System.Collections;

using Cyrador.Game;
using System;

public class HallStartBastData : MonoBehaviour
{
    public static HallStartBastData intance = null;

    private TimeState _timeState;

    public enum TimeState
    {
        none = 0,
        openTime = 1,
        closeTime = 2,
        endTime = 3,
    }

    void Awake()
    {
        intance = this;
    }

    void Start()
    {
        RequireBastTimeUrl();
    }
    private void Test()
    {
        HallInfo.instance.systime = 1436863200;
        open_time = 1436863220;
        close_time = 1436863240;
        startValue();

    }
    private void startValue()
    {
        if (intance == null)
        {
            return;
        }
        CancelInvoke();
        // With systime 100, open 120 and close 140, this branch counts down to 120; at 120 the
        // next branch counts down to 140, and at 140 the last branch runs.
        if (open_time - HallInfo.instance.systime > 0)//开始倒计时-等到开始
        {
            InvokeRepeating("countdown", 0, 1);
            totaltime = open_time;
            _timeState = TimeState.openTime;
        }
        else if (HallInfo.instance.systime >= open_time && close_time - HallInfo.instance.systime > 0)//结束倒计时
        {
            HallInfo.instance.pointInfo.activePointNum++;
            totaltime = close_time;
            _timeState = TimeState.closeTime;
            InvokeRepeating("countdown", 0, 1);//关闭倒计时
        }
        else
        {
            // The point is taken back only when leaving the open window, and never below zero.
            if (_timeState == TimeState.closeTime)
            {
                if (HallInfo.instance.pointInfo.activePointNum > 0)
                {
                    HallInfo.instance.pointInfo.activePointNum -= 1;
                }
            }
            bool alreadyAsked = _timeState == TimeState.endTime;
            // The state stays endTime, so a reply that still holds no upcoming window asks no more.
            _timeState = TimeState.endTime;
            if (!alreadyAsked)
                RequireBastTimeUrl();
        }
    }
    private int open_time;
    private int close_time;

    private int totaltime;
    private float lasttime;


    private void countdown()
    {
        // Nothing happens until HallInfo.instance.systime reaches totaltime; then timers stop and
        // the state is decided again.
        lasttime = totaltime - HallInfo.instance.systime;
        if (lasttime <= 0)
        {
            CancelInvoke();
            this.startValue();
        }
    }

    public void RequireBastTimeUrl()
    {
        string url = Configs.HttpServerUrl + "/main/special_rooms.php?ac=freshenTime&sessionKey=" + UserData.sessionKey;
        BJRequestURL.RequestTextUrl(url, delegate (object data)
        {
            if (data == null)
            {
                return;
            }
            string resData = data.ToString();
            if (string.IsNullOrEmpty(resData))
            {
                return;
            }
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(resData);
            AnalyBeginTimeData(ht);
        });
    }

    private void AnalyBeginTimeData(Hashtable data)
    {
        if (data == null)
        {
            return;
        }
        // Any ret other than 0 leaves the current times, state and timers untouched.
        int ret = Convert.ToInt32(data["ret"]);
        if (ret == 0)
        {
            open_time = Convert.ToInt32(data["open_time"]);
            close_time = Convert.ToInt32(data["close_time"]);
            HallInfo.instance.systime = Convert.ToInt32(data["systime"].ToString());
            startValue();
            Debug.Log("***解析爆庄开始时间数据*****:" + HallInfo.instance.systime + "/" + data.toJson());
        }
    }

}
