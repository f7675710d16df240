/*
 * Runs the special-room event panel in the hall: it fills four room buttons from the server's room
 * list, lets the player select and enter one, and counts down the event window. Room data comes
 * from HallSceneManager.intance.HallBastData, which is polled until present, and is parsed into
 * the buttons' HallBastRoomInfo components. Selection goes through Bastlistener, which also shows
 * the description text. Once RequireBastTimeUrl is called, AnalyBeginTimeData passes its reply to
 * startValue, which picks openTime, closeTime or endTime and starts a once-per-second countdown
 * whose expiry calls startValue again. The static is_BastTimeOut is true only in closeTime and
 * gates EnterRoomClick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;

public class HallBastRoomEvent : MonoBehaviour
{
	/// <summary>
	/// Optional; when assigned, its hotImage is shown while the event is open and hidden after it
	/// ends.
	/// </summary>
	public HallActiveButtPanel hallActivePanel;

	/// <summary>
	/// openTime counts down to opening, closeTime counts down to closing, and endTime means there
	/// is no current or upcoming window; none is only the field's initial value.
	/// </summary>
	public enum TimeState
    {
        none,
        openTime,
        closeTime,
        endTime,
    }
    public TimeState _timeState;
    private int totaltime;
    private int lasttime;

    /// <summary>
    /// The last this many seconds are drawn in red by countdown.
    /// </summary>
    private int Min_time = 10;
    private int close_time;
    private int open_time;

    /// <summary>
    /// Set true only in the closeTime branch of startValue and false in the others.
    /// </summary>
    public static bool is_BastTimeOut = false;
    public UUIEventListener bastFangButt;
    public UUIEventListener bastCaoButt;
    public UUIEventListener bastHotButt;
    public UUIEventListener bastHeiButt;

    public UUIEventListener bastEnterButt;//进入房间按钮
    public UUIEventListener bastRankButt;
    public UUIEventListener openBastInfoButt;
    public Text bastInfoTxt;//说明
    public Text bastCountDownTxt;//倒计时
    public Text bastCountDownTip;
    /// <summary>
    /// SelectBastRoom is the highlighted room button; rooms holds the four button components in the
    /// order built in Awake.
    /// </summary>
    private HallBastRoomInfo SelectBastRoom;
    private HallBastRoomInfo[] rooms;

    /// <summary>
    /// Rebuilt on each successful parse, with one entry per parsed room, in server order.
    /// </summary>
    public static List<HallBastRoomInfo.BastRoomInfo> Bast_RoomInfo = new List<HallBastRoomInfo.BastRoomInfo>();
    public static HallBastRoomEvent intance = null;

    public Text msg;
    public GameObject bastInfoObj;
    public GameObject infoObj;
    void Awake()
    {
        intance = this;
        // This fixed order decides which button each server entry fills: entry 0 fills
        // bastFangButt and entry 3 fills bastHeiButt.
        rooms = new HallBastRoomInfo[]{bastFangButt.GetComponent<HallBastRoomInfo>(),bastCaoButt.GetComponent<HallBastRoomInfo>(),
                                        bastHotButt.GetComponent<HallBastRoomInfo>(),bastHeiButt.GetComponent<HallBastRoomInfo>()};
    }

    void Start()
    {
        // Starts with infoObj shown and bastInfoObj hidden; OpenBastInfoClick swaps them.
        ShowMainPanel(true);
        openBastInfoButt.onClick += OpenBastInfoClick;
        bastEnterButt.onClick += EnterRoomClick;
        bastRankButt.onClick += bastRankClick;
        bastFangButt.onClick += Bastlistener;
        bastCaoButt.onClick += Bastlistener;
        bastHotButt.onClick += Bastlistener;
        bastHeiButt.onClick += Bastlistener;
        StartBastData(); 
    }

    void Test()
    {
        // Sets a window that opens 20 seconds after the assigned server time and closes 20 seconds
        // after that, then evaluates it.
        HallInfo.instance.systime = 1436863200;
        open_time = 1436863220;
        close_time = 1436863240;
        startValue();
    }

    void StartBastData()
    {
        // Retries through FrameDelayCall, with 200 as the delay argument, until the hall scene
        // holds room data, then parses it once.
        if (HallSceneManager.intance.HallBastData != null)
        {
            roomInfo(HallSceneManager.intance.HallBastData);
        }
        else
        {
            FrameDelayCall.Add(delegate
            {
                StartBastData();
            }, 200);
        }
    }
    
    public void Data(HallActiveButtPanel.ActiveButtInfo activeInfo)
    {
        msg.text = activeInfo.info;
        // Relabels the info button's child named Text with the receive name, then calls
        // refashGridHight on the message's TextWidth after the text changes.
        openBastInfoButt.transform.FindChild("Text").GetComponent<Text>().text = activeInfo.receiveName;
        msg.GetComponent<TextWidth>().refashGridHight();
    }

    public void ShowMainPanel(bool isShow)
    {
        bastInfoObj.SetActive(!isShow);
        infoObj.SetActive(isShow);
    }

    void OpenBastInfoClick(GameObject obj)
    {
        SoundsManager.Tap();
		HallActiveManger.intance.FanYeAnim();
        // The panel swap waits behind FrameDelayCall with 10, so it follows the start of
        // FanYeAnim.
        FrameDelayCall.Add(delegate
        {
            ShowMainPanel(false);
        }, 10);
    }

    void bastRankClick(GameObject obj)
    {
        SoundsManager.Tap();
        // Creates the ranking panel under the scene's Canvas and sizes it to the root width and
        // height from UGUI_RootHelper.
        GameObject go = FPanelHelper.CloneObj(UnityEngine.GameObject.Find("Canvas").transform, "HallBastRankPanel");
        float w = UGUI_RootHelper.intance.mRootWidth;
        float h = UGUI_RootHelper.intance.mRootHight;
        go.GetComponent<RectTransform>().sizeDelta= new Vector2(w, h);
    }

    void EnterRoomClick(GameObject obj)
    {
        SoundsManager.Tap();
        if (SelectBastRoom == null)
            return;
        HallBastRoomInfo bastInfo = SelectBastRoom;
        // roomtype is 1-based here and is passed on 0-based, so roomtype 3 becomes 2; a roomtype
        // of 0 or below does nothing.
        if (bastInfo.roomtype - 1 >= 0)
        {
            // Outside the open window, a warning dialog is shown instead of entering.
            if (is_BastTimeOut)
            {
                HallRoomManger.intance.OnBastRoomClick(bastInfo.roomtype - 1, bastInfo.roomidx);
            }
            else
            {
                string info = LangPack.getLang("BJRoomResult9", string.Empty);
                FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Warnning, info, true);
            }
        }
    }
    void Bastlistener(GameObject obj)
    {
        SoundsManager.Tap();
        // Only one room stays highlighted: the previous button is reset before the tapped one is
        // marked.
        if (SelectBastRoom != null)
        {
            FPanelHelper.changeButtColor(SelectBastRoom.gameObject, false);
        }
        FPanelHelper.changeButtColor(obj, true);
        SelectBastRoom = obj.GetComponent<HallBastRoomInfo>();
        // Shows the tapped room's info, which the HallBastRoomInfo.roomInfo setter composed during
        // parsing.
        bastInfoTxt.text = SelectBastRoom.info;
        bastInfoTxt.GetComponent<TextWidth>().refashGridHight();
    }

    void roomInfo(Hashtable data)
    {
        if (data == null)
        {
            return;
        }
        int ret = System.Convert.ToInt32(data["ret"]);
        if (ret == 0)
        {
            // data.openingRooms is a list of room objects, and entry i is written to
            // this.rooms[i].
            Hashtable hash = (Hashtable)data["data"];
            ArrayList rooms = (ArrayList)hash["openingRooms"];
            // Cleared before parsing, so after a full pass it holds exactly the rooms parsed from
            // this reply.
            Bast_RoomInfo.Clear();
            for (int i = 0; i < rooms.Count; i++)
            {
                Hashtable hashtable = rooms[i] as Hashtable;
                // A non-object entry ends the whole parse, so later buttons keep their old data
                // and no default selection is made.
                if (hashtable == null)
                    return;
                if (this.rooms != null)
                {
                    HallBastRoomInfo bastRoom = this.rooms[i].GetComponent<HallBastRoomInfo>();
                    HallBastRoomInfo.BastRoomInfo roomInfo = new HallBastRoomInfo.BastRoomInfo();
                    roomInfo.minGoldValue = System.Convert.ToString(hashtable["min_golds"]);
                    roomInfo.bossGoldValue = System.Convert.ToString(hashtable["boss_golds"]);
                    roomInfo.roomidx = System.Convert.ToInt32(hashtable["room_ridx"]);
                    roomInfo.roomtype = System.Convert.ToInt32(hashtable["room_type"]);
                    // The requirement text is URL-unescaped; min_golds and boss_golds stay strings
                    // so the info setter can format them.
                    roomInfo.roomidValue = WWW.UnEscapeURL(hashtable["require"].ToString());
                    // Each bonus fills the matching numValues slot. Type 2 is unescaped text, 0
                    // appends the chips label, 1 appends the gem label, and other types leave the
                    // slot unset.
                    ArrayList bonus = (ArrayList)hashtable["bonus"];
                    for (int B = 0; B < bonus.Count; B++)
                    {
                        Hashtable bouustable = bonus[B] as Hashtable;
                        // A non-object bonus entry also ends the parse.
                        if (bouustable == null)
                            return;
                        int type = System.Convert.ToInt32(bouustable["type"]);
                        if (type == 2)
                        {
                            string cardStr = WWW.UnEscapeURL(bouustable["value"].ToString());
                            roomInfo.numValues[B] = cardStr;
                        }
                        else if (type == 0)
                        {
                            roomInfo.numValues[B] = System.Convert.ToString(bouustable["value"]) + " " + Localization.instance.Get("chips");
                        }
                        else if (type == 1)
                        {
                            roomInfo.numValues[B] = System.Convert.ToString(bouustable["value"]) + " " + Localization.instance.Get("bastGem");
                        }
                    }
                    // Assigning through the property builds the button's info text and copies
                    // roomtype and roomidx onto it.
                    bastRoom.roomInfo = roomInfo;
                    Bast_RoomInfo.Add(roomInfo);
                }

            }
            // After parsing, the first button is selected so its description shows.
            Bastlistener(bastFangButt.gameObject);
        }
    }

    void startValue()
    {
        // Stopping any running countdown first keeps at most one repeating countdown alive.
        CancelInvoke();
        // Any future open_time, however far away, starts the pre-open countdown; 90 seconds before
        // opening it shows 00:01:30.
        if (open_time - HallInfo.instance.systime > 0)
        {
            is_BastTimeOut = false;
            InvokeRepeating("countdown", 0, 1);
            totaltime = open_time;
            _timeState = TimeState.openTime;
            // Placeholder until the first tick, which runs at once because the repeat starts with
            // no delay.
            bastCountDownTxt.text = "00:00:00";
            bastCountDownTip.text = Localization.instance.Get("bastActiveStart");
            bastCountDownTip.transform.localPosition = new Vector3(-53f, -170f, 0f);
        }
        else if (HallInfo.instance.systime >= open_time && close_time - HallInfo.instance.systime > 0)
        {
            if (hallActivePanel != null)
                hallActivePanel.hotImage.enabled = true;
            is_BastTimeOut = true;
            totaltime = close_time;
            _timeState = TimeState.closeTime;
            bastCountDownTip.text = Localization.instance.Get("bastActiveEnd");
            bastCountDownTip.transform.localPosition = new Vector3(-53f, -170f, 0f);
            InvokeRepeating("countdown", 0, 1);
        }
        else
        {
            if (hallActivePanel != null)
                hallActivePanel.hotImage.enabled = false;
            is_BastTimeOut = false;
            bool alreadyAsked = _timeState == TimeState.endTime;
            // The state stays endTime, so a reply that still holds no upcoming window asks no more.
            _timeState = TimeState.endTime;
            bastCountDownTxt.text = string.Empty;
            bastCountDownTip.text = LangPack.getLang("BJRoomResult9", string.Empty);
            bastCountDownTip.transform.localPosition = new Vector3(-4f, -170f, 0f);
            // The reply comes back into startValue through AnalyBeginTimeData.
            if (!alreadyAsked)
                RequireBastTimeUrl();
        }
    }

    void countdown()
    {
        lasttime = totaltime - HallInfo.instance.systime;
        // Expiry advances the state: openTime leads to closeTime or endTime, and closeTime leads
        // to endTime.
        if (lasttime <= 0)
        {
            CancelInvoke();
            if (_timeState != TimeState.endTime)
            {
                startValue();
            }
        }
        else
        {
            // At 10 seconds or fewer the text is drawn red; otherwise it is drawn yellow.
            if (lasttime <= Min_time)
            {
                bastCountDownTxt.color = new UnityEngine.Color(255 / 255f, 48 / 255f, 48 / 255f,1.0f);
            }
            else
            {
                bastCountDownTxt.color = new UnityEngine.Color(240.0f / 255, 207.0f / 255, 67.0f / 255, 1.0f);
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
            // Over an hour this gives H:MM:SS, so 3725 becomes 1:02:05; below an hour the hours
            // part is 00, so 125 becomes 00:02:05.
            bastCountDownTxt.text = string.Empty + (lasttime / 60 / 60) + ":" + (lasttime / 60 % 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
        }
        else
        {
            bastCountDownTxt.text = string.Empty + (lasttime / 60 / 60).ToString("00") + ":" + (lasttime / 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
        }
    }

    public void RequireBastTimeUrl()
    {
        // The session key is sent as a query parameter.
        string url = Configs.HttpServerUrl + "/main/special_rooms.php?ac=freshenTime&sessionKey=" + UserData.sessionKey;
        BJRequestURL.RequestTextUrl(url, delegate(object data)
        {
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
        // On success it stores the window and the server time, then startValue re-evaluates at
        // once; any other ret shows the no-event tip and leaves the state unchanged.
        if (ret == 0)
        {
            open_time = System.Convert.ToInt32(data["open_time"]);
            close_time = System.Convert.ToInt32(data["close_time"]);
            HallInfo.instance.systime = Convert.ToInt32(data["systime"].ToString());
            startValue();
            Debug.Log("***解析爆庄开始时间数据*****:" + HallInfo.instance.systime + "/" + MiniJsonExtensions.toJson(data));
        }
        else
        {
            bastCountDownTip.text = LangPack.getLang("BJRoomResult9", string.Empty);
            bastCountDownTip.transform.localPosition = new Vector3(-4f, -170f, 0f);
        }
    }
}
