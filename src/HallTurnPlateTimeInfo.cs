/*
 * Drives the turntable activity card in the hall: a countdown text, a tip line, a hot-image badge
 * and an enter button. startValue picks the phase from open_time, close_time and HallInfo's
 * systime, sets _timeState and the texts, and starts a one-second countdown. That countdown calls
 * startValue again when its target passes. After a session, AnalyTurnPlateTimeData is asked for
 * the next open window, and the enter button leads into the room only while the phase is
 * startTime.
 */
using System;
using System.Collections;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;

public class HallTurnPlateTimeInfo : MonoBehaviour
{
    /// <summary>
    /// Phase chosen by startValue: none before opening, startTime during a session, endTime after.
    /// </summary>
    private TimeState _timeState = TimeState.none;
    public enum TimeState
    {
        none,
        /// <summary>
        /// 开始时间
        /// </summary>
        startTime,
        /// <summary>
        /// 结束时间
        /// </summary>
        endTime
    }

    public HallActiveButtPanel hallActivePanel;

    private int totaltime;
    private int lasttime;
    private int close_time;
    private int open_time;
    /// <summary>
    /// Seconds left at or below which the countdown turns red.
    /// </summary>
    private int Min_time = 10;

    public Text turnTime;
    public Text turnPlateTimeTip;

    public UUIEventListener enterButt;
    public Text msg;
    void Start()
    {
        enterButt.onClick += EnterButtClick;
    }
    private void Test()
    {
        HallInfo.instance.systime = 1436863200;
        open_time = 1436863220;
        close_time = 1436863240;
        startValue();
    }
    /// <summary>
    /// Fills the message and button label from an ActiveButtInfo, then lets TextWidth resize the
    /// message.
    /// </summary>
    public void Data(HallActiveButtPanel.ActiveButtInfo activeInfo)
    {
        msg.text = activeInfo.info;
        enterButt.transform.FindChild("Text").GetComponent<Text>().text = activeInfo.receiveName;
        msg.GetComponent<TextWidth>().refashGridHight();
    }

    private void EnterButtClick(GameObject obj)
    {
        SoundsManager.Tap();
        if (_timeState == TimeState.startTime)
        {
            if (HallRoomManger.intance != null)
                HallRoomManger.intance.OnRoomClick(3);
            HallActiveManger.intance.CloseClick(null);
        }
        else
        {
            // Before opening or after closing, the click shows a warning instead.
            string tip = LangPack.getLang("BJRoomResult9", string.Empty);
            FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, tip, true);
        }
    }


    private void startValue()
    {
        CancelInvoke();
        if ((open_time - HallInfo.instance.systime) <= 1800 && open_time > HallInfo.instance.systime)//开始倒计时
        {
            _timeState = TimeState.none;
            totaltime = open_time;
            // Placeholder until the first tick, which InvokeRepeating runs at once with delay 0.
            turnTime.text = "00:00:00";
            InvokeRepeating("countdown", 0, 1);
            turnPlateTimeTip.text = Localization.instance.Get("bastActiveStart");
        }
        else if (HallInfo.instance.systime >= open_time && ((close_time - HallInfo.instance.systime) > 0)) //表示本场活动已经开始
        {
            _timeState = TimeState.startTime;
            if (hallActivePanel != null)
                hallActivePanel.hotImage.enabled = true;
            totaltime = close_time;
            turnTime.text = "00:00:00";
            turnPlateTimeTip.text = Localization.instance.Get("bastActiveEnd");
            InvokeRepeating("countdown", 0, 1);
        }
        else
        {
            _timeState = TimeState.endTime;
            if (hallActivePanel != null)
                hallActivePanel.hotImage.enabled = false;
            turnTime.text = string.Empty;
            turnPlateTimeTip.text = Localization.instance.Get("active_redpack");
            // AnalyTurnPlateTimeData calls back only for open <= now < close, which lands in the
            // running branch, so this does not recurse into itself.
            AnalyTurnPlateTimeData();         
        }
    }

    void countdown()
    {
        
        // Remaining seconds, recomputed from systime on each tick.
        lasttime = totaltime - HallInfo.instance.systime;
                
        if (lasttime <= 0)
        {
            turnTime.text = string.Empty;
            turnPlateTimeTip.text = string.Empty;
            CancelInvoke();
            startValue();
        }
        else
        {
            if (lasttime <= Min_time)
            {
                turnTime.color = new Color(1, 0.1882353f, 0.1882353f, 1);
            }
            else
            {
                turnTime.color = new Color(0.9372549f, 0.8117647f, 0.2627451f, 1f);
            }
            updateTimeShow();
        }
                
    }

    private void updateTimeShow()
    {
        if (lasttime == 0)
        {
        }
        else if (lasttime > 3600)
        {
            // Example: 3725 shows as 1:02:05, with the hours not padded.
            turnTime.text = string.Concat(string.Empty, lasttime / 60 / 60, ":", (lasttime / 60 % 60).ToString("00"), ":", (lasttime % 60).ToString("00"));
        }
        else
        {
            // Under an hour the hours read 00; 125 shows as 00:02:05.
            turnTime.text = string.Concat(string.Empty, (lasttime / 60 / 60).ToString("00"), ":", (lasttime / 60).ToString("00"), ":", (lasttime % 60).ToString("00"));
        }
      
    }

    public void AnalyTurnPlateTimeData()
    {
        // Schedule not loaded yet: retries through FrameDelayCall with 200.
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
            // Close is exclusive here, matching startValue's running-branch test.
            if (currenttime >= open_time && currenttime < close_time)
            {
                startValue();
                break;
            }
        }
    }
}
