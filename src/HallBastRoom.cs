/*
 * Drives a hall button for a timed special room, switching it between a countdown before opening,
 * an enter state while open, and an idle state otherwise. Start fetches the open/close window
 * through RequireBastTimeUrl, and Update calls startValue every steptime seconds to re-evaluate
 * the state. In the pre-open state startValue starts a once-per-second countdown that formats the
 * remaining time through updateTimeShow. The window lives in static fields, so all instances share
 * it, and the server reply also overwrites HallInfo.instance.systime. OnClick acts on whichever
 * state startValue last chose.
 */
using Cyrador.Game;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HallBastRoom : MonoBehaviour
{
    public Text timeLabel; 
    public UUIEventListener boxColl;
    public Image no_Startbast;

    /// <summary>
    /// Remaining seconds at or below which countdown tints the label red.
    /// </summary>
    private int Min_time = 10;
    /// <summary>
    /// Window bounds in the same units as HallInfo.instance.systime, filled by AnalyBeginTimeData;
    /// open_time starts at 0 until a reply arrives.
    /// </summary>
    public static int open_time = 0;
    public static int close_time;
    public static int join_time;

    /// <summary>
    /// totaltime is the moment the countdown runs toward, and lasttime is the seconds left,
    /// recomputed on each tick.
    /// </summary>
    private int totaltime;
    private int lasttime;
	/// <summary>
	/// Seconds between re-evaluations in Update; _lasttime holds the Time.time of the last one.
	/// </summary>
	private float steptime = 3f;
	private float _lasttime;
    /// <summary>
    /// The label's parent is shown and hidden as a whole, so the label and its backdrop appear
    /// together.
    /// </summary>
    private GameObject timeParent;
    private bool is_InBastRoom = false;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static HallBastRoom intance;
    private void Awake()
    {
        intance = this;
    }
    void Start()
    {
		FPanelHelper.ButtEnlargeAnim(boxColl.gameObject, new Vector3(0.9f,0.9f,0.9f),0.07f);
        boxColl.onClick += delegate(GameObject go) { OnClick(); };
        timeParent = timeLabel.transform.parent.gameObject;
        timeParent.SetActive(false);
        timeLabel.color = new UnityEngine.Color(240.0f / 255, 207.0f / 255, 67.0f / 255,1.0f);
        startValue();
		_lasttime = Time.time;
        // This AnalyBeginTimeData does not call startValue, so fetched times take effect at the
        // next Update re-evaluation, within steptime seconds.
        RequireBastTimeUrl();
    }

    void Update()
    {
        // For example, with steptime 3 and a last run at Time.time 10.0, the next run happens once
        // Time.time reaches 13.0.
        if (Time.time >= steptime + _lasttime)
        {
			_lasttime = Time.time;
            startValue();
        }
    }

    public void SetBastUI(int rIdx)
    {
        is_InBastRoom = BJGameSceneManager.intance.is_EnterBastRoom;
        // Inside the room the whole object is hidden; elsewhere only the button is hidden.
        if (is_InBastRoom)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (boxColl != null)
                boxColl.gameObject.SetActive(false);
        }
        Debug.LogError("gameBastButt:" + is_InBastRoom + "//" + HallInfo.instance.currentRoomInfo.roomidx);
    }
    
    public enum TimeState
    {
        none,
        startTime,
        endTime,
    }
    public TimeState _timeState;

    void startValue()
    {
        // Stopping any running countdown first means the repeated calls from Update never stack
        // repeating invokes.
        CancelInvoke();
        // The pre-open countdown applies only when opening is 1 to 1800 seconds away. At 600
        // seconds before opening it shows; at 3600 seconds before, it falls to the idle branch.
        if (open_time - HallInfo.instance.systime > 0 && open_time - HallInfo.instance.systime<=1800)
        {
            InvokeRepeating("countdown", 0, 1);
            totaltime = open_time;
            _timeState = TimeState.startTime;
            boxColl.gameObject.SetActive(true);
            boxColl.enabled = true;
            no_Startbast.enabled = false;
            timeLabel.text = string.Empty;
        } 
        else if (HallInfo.instance.systime > open_time && close_time - HallInfo.instance.systime > 0)
        {
            totaltime = close_time;
            _timeState = TimeState.endTime;
            boxColl.gameObject.SetActive(true);
            boxColl.enabled = true;
            timeParent.SetActive(Global.isInGame());
            no_Startbast.enabled = true;
            timeLabel.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1f);
            timeLabel.text = Localization.instance.Get("bast"); 
        }
        else
        {
            // Leaving the open state asks the server for the next window once. The state then
            // becomes none, so later idle passes make no further request.
            if (_timeState == TimeState.endTime)
            {
                RequireBastTimeUrl();
            }
            _timeState = TimeState.none;
            boxColl.gameObject.SetActive(Global.isInHall());
            timeLabel.text = string.Empty;
            timeParent.SetActive(false);
        }
        lasttime = open_time - HallInfo.instance.systime;
    }

    void countdown()
    {
        // Reads systime on each tick; at zero or below, the invoke stops and the label keeps its
        // last text until startValue runs again.
        lasttime = totaltime - HallInfo.instance.systime;
        if (lasttime <= 0)
        {
            CancelInvoke();
        }
        else
        {
            timeParent.SetActive(true);
            if (lasttime <= Min_time)
            {
                timeLabel.color = new UnityEngine.Color(1, 48 / 255f, 48 / 255f, 1f);
            }
            else
            {
                timeLabel.color = new UnityEngine.Color(240.0f / 255, 207.0f / 255, 67.0f / 255, 1.0f);
            }
            updateTimeShow();
        }
    }
    void updateTimeShow()
    {
        if (lasttime == 0)
        {
            return;
        }
        else if (lasttime > 3600)
        {
            // Over an hour this gives H:MM:SS, so 3725 becomes 1:02:05; otherwise it gives MM:SS,
            // so 125 becomes 02:05.
            timeLabel.text = string.Empty + lasttime / 60 / 60 + ":" + (lasttime / 60 % 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
        }
        else
        {
            timeLabel.text = string.Empty + (lasttime / 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
        }
    }

    void OnClick()
    {
		Transform reportItem = transform.parent.parent;
        // Before opening, a tap only shows a notice; while open, it leaves the current game and
        // flags the hall scene to move to the room.
        if (_timeState == TimeState.startTime)
        {
            GameIPHONEMessageShowBoard.showBoard(Localization.instance.Get("start_bast"));
        }
        else if (_timeState == TimeState.endTime)
        {
            BJGameSceneManager.intance.QuitGame();
            HallSceneManager.is_MoveBastRoom = true;
        }
    }

    public void RequireBastTimeUrl()
    {
        // The session key goes in the query string, and the logged URL leaves it out.
        string url = Configs.HttpServerUrl + "/main/special_rooms.php?ac=freshenTime&sessionKey="+UserData.sessionKey;
        Debug.Log("RequireBastTimeUrl:" + Configs.HttpServerUrl + "/main/special_rooms.php?ac=freshenTime");
        BJRequestURL.RequestTextUrl(url, delegate(object data)
        {
            // A null or empty reply is ignored and leaves the current window unchanged.
            if (data == null)
                return;
            string str = data.ToString();        
            if (string.IsNullOrEmpty(str))
                return;
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(str);
            AnalyBeginTimeData(ht);
        });
    }
    private void AnalyBeginTimeData(Hashtable data)
    {
        if (data == null)
        {
            return;
        }
        int ret = System.Convert.ToInt32(data["ret"]);
        // Only ret 0 updates the window and the server time; any other code leaves all three
        // values as they were.
        if (ret == 0)
        {
            open_time = System.Convert.ToInt32(data["open_time"]);
            close_time = System.Convert.ToInt32(data["close_time"]);
            HallInfo.instance.systime = Convert.ToInt32(data["systime"].ToString());
            Debug.Log("***解析爆庄开始时间数据*****:"+HallInfo.instance.systime +"/"+ MiniJsonExtensions.toJson(data));
        }
    }
}
