/*
 * Runs a once-per-second countdown label toward a shared close time. The close time comes either
 * from an HTTP response parsed in AnalyBeginTimeData or directly from requireCloseTime. Both store
 * it in the static fields, overwrite HallInfo.instance.systime and call startValue, which restarts
 * the repeating countdown. Each tick subtracts the current systime from the stored close time, so
 * the label changes only as that shared clock is advanced.
 */
using UnityEngine;
using System.Collections;
using Cyrador.Game;
using UnityEngine.UI;

public class BJBastGameTime : MonoBehaviour {
	void Start () 
	{
        lottButt.enabled = false;
        timeLabel.color = new Color(239 / 255.0f, 207 / 255.0f, 67 / 255.0f);
        timeLabel.text = "00:00";
        title.text = Localization.instance.Get("bast_CountDown");
    }

    int totaltime;
    int lasttime;

    /// <summary>
    /// Remaining seconds at or below this value turn the label red.
    /// </summary>
    int Min_time = 10;
    public Text timeLabel;
    public Text title;

    public UUIEventListener lottButt;
    
    /// <summary>
    /// Static, so every instance of this component shares the same open and close times.
    /// </summary>
    public static int open_time = 0;
    public static int close_time;

    void startValue()
    {
        // Clears any earlier countdown on this component, so repeated calls never run two tickers
        // at once.
        CancelInvoke();

        if (close_time - HallInfo.instance.systime > 0)
        {
            InvokeRepeating("countdown", 0.0f, 1.0f);
            // totaltime snapshots close_time, so a later change to close_time takes effect only on
            // the next startValue call.
            totaltime = close_time;
            timeLabel.color = Color.white;
        }
        else
        {
            timeLabel.color = new Color(239 / 255.0f, 207 / 255.0f, 67 / 255.0f);
            timeLabel.text = "00:00";
        }
        Debug.Log("______lasttime_______" + HallInfo.instance.systime + "/" + close_time);
    }
    void countdown()
    {
        lasttime = totaltime - HallInfo.instance.systime;
        if (lasttime <= 0)
        {
            CancelInvoke();
            timeLabel.color = new Color(239 / 255.0f, 207 / 255.0f, 67 / 255.0f);
            timeLabel.text = "00:00";
        }
        else
        {
            if (lasttime <= Min_time)
            {
                timeLabel.color = new Color(255 / 255.0f, 48 / 255.0f, 48 / 255.0f);
            }
            else
            {
                timeLabel.color = new Color(239 / 255.0f, 207 / 255.0f, 67 / 255.0f);
            }
            updateTimeShow();
        }
    }
    void updateTimeShow()
    {
        if (lasttime > 0)
        {
            // Past one hour the hours are unpadded: 3725 seconds shows 1:02:05, while 125 shows
            // 02:05 and exactly 3600 shows 60:00.
            if (lasttime > 3600)
            {
                timeLabel.text = string.Empty + lasttime / 60 / 60 + ":" + (lasttime / 60 % 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
            }
            else
            {
                timeLabel.text = string.Empty + (lasttime / 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
            }
        }
    }

    public void RequireBastTimeUrl()  //请求爆庄倒计时开始时间
    {
		string url = Configs.HttpServerUrl + "/main/special_rooms.php?ac=freshenTime&sessionKey=" + UserData.sessionKey;
		Debug.Log ("RequireBastTimeUrl:" + Configs.HttpServerUrl + "/main/special_rooms.php?ac=freshenTime");
        BJRequestURL.RequestTextUrl(url, (System.Object datatmp) => 
        {
		    // A null or empty response is ignored, and the previous countdown keeps running.
		    if (datatmp == null) return;
		    string txt = datatmp.ToString();
		    if (string.IsNullOrEmpty(txt)) return;
		    Hashtable data = (Hashtable)MiniJSON.jsonDecode(txt);
		    AnalyBeginTimeData(data);
		} );
	}

    public void requireCloseTime(int nowTime, int closeTime)
    {
        close_time = closeTime;
        HallInfo.instance.systime = nowTime;
        startValue();
    }

    void AnalyBeginTimeData(Hashtable data)   //解析爆庄 开始时间数据
    {
        if (data == null) return;
        // Only ret 0 is accepted; any other value leaves the times and the countdown unchanged.
        int ret = System.Convert.ToInt32(data["ret"]);
        if (ret == 0)
        {
            open_time = System.Convert.ToInt32(data["open_time"]);
            close_time = System.Convert.ToInt32(data["close_time"]);
            HallInfo.instance.systime = System.Convert.ToInt32(data["systime"].ToString());
            startValue();
            Debug.Log("***解析爆庄开始时间数据*****:" + HallInfo.instance.systime + "/" + MiniJsonExtensions.toJson(data));
        }
    }
}
