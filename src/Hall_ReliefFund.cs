/*
 * Handles the bankruptcy relief bonus in the hall. getGift asks the server for the relief
 * configuration (tag 1). A state of 1 shows the claim button, stores the bonus and the wait in
 * seconds, and starts a one-second timer that counts lastTime down and shows Free at zero.
 * Clicking the button sends a claim (tag 2), and a ret of 0 adds the stored bonus to the player's
 * golds and hides the button.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;

public class Hall_ReliefFund : MonoBehaviour,BGIRequestResult
{
    public const int MIN_TIME = 10;
    public static long maxTime = 0;
    public static long totalTime;
    /// <summary>
    /// Seconds left, static and shared; updateTimeShow lowers it by one per tick.
    /// </summary>
    public static long lastTime;
    public static long nextGold;
    public GameObject AlmsButton;

    public static int seq = 0;

    public static Hall_ReliefFund intance;

    public Image timebg1;
    public Image timebg2;
    public Text timeLabel;
	// Use this for initialization
	private void Start () 
    {
        FPanelHelper.ButtEnlargeAnim(AlmsButton, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);
        UUIEventListener.Get(AlmsButton).onClick += delegate(GameObject go)
        {
            GetChipsUrl();
        };
	}


    public void analyse(string responeStr)
    {
        Hashtable ht = MiniJSON.jsonDecode(responeStr) as Hashtable;

        if (ht == null)
        {
            return;
        }
        Hashtable bankrupt = ht["bankrupt"] as Hashtable;

        if (bankrupt == null) return;

        int state = Convert.ToInt32(bankrupt["state"].ToString());
        if (state == 1)
        {
            AlmsButton.SetActive(true);
            long time = Convert.ToInt64(bankrupt["time"]);
            lastTime = time;
            timeLabel.color = new Color(1f, 1f, 0.3019608f, 1f);
            timebg1.enabled = true;
            timebg2.enabled = false;
            long money = long.Parse(bankrupt["bonus"].ToString());
            nextGold = money;
            // Any running countdown is cancelled first, so only one tick runs per second.
            CancelInvoke("countdown");
            InvokeRepeating("countdown", 0, 1);
        }
        else
        {
            AlmsButton.SetActive(false);
        }

    }

    public void AmlesAnalyseList(string responeStr)
    {
        Hashtable ht = MiniJSON.jsonDecode(responeStr) as Hashtable;

        if (ht == null)
        {
            return;
        }

        // ret 0 means success; the client makes no check of lastTime, so the server decides
        // whether the claim is allowed.
        int state = Convert.ToInt32(ht["ret"].ToString());
        if (state == 0)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("getGiftText", string.Empty) + nextGold);
            AlmsButton.SetActive(false);
            // The amount comes from the last config response, not from this reply.
            Cyrador.Game.HallInfo.instance.player.golds += nextGold;
        }
        else
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("getGiftText1", string.Empty));
        }

    }
    /// <summary>
    /// Tag 1 comes from getGift, tag 2 from GetChipsUrl.
    /// </summary>
    void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
    {
        if (requestTag == 1)
        {
            analyse(responeStr);
        }
        else if (requestTag==2)
        {
            AmlesAnalyseList(responeStr);
        }
    }
    void BGIRequestResult.requestFail(int requestTag)
    {

    }

    void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
    {

    }

    private void Awake()
    {
        intance = this;
        // Hidden until a config response reports state 1.
        AlmsButton.SetActive(false);
    }

    void countdown()
    {
        // Checked before updateTimeShow decrements, so the colour changes on the tick that shows
        // 10.
        if (lastTime <= MIN_TIME)
        {
            timeLabel.color = new Color(0.6156863f, 0.10980392f, 0.28235295f, 1f);
        }
        // At zero the timer stops and updateTimeShow shows Free.
        if (lastTime <= 0)
        {
            CancelInvoke();
            lastTime = 0;
        }
        updateTimeShow();
    }

    private void updateTimeShow()
    {
        if (lastTime > 0)
        {
            if (lastTime > 3600)
            {
                // Example: 3725 shows as 1:02:05.
                timeLabel.text = string.Concat(string.Empty, lastTime / 60 / 60, ":", (lastTime / 60 % 60).ToString("00"), ":", (lastTime % 60).ToString("00"));               
            }
            else
            {
                // Under an hour only minutes and seconds are shown: 65 shows as 01:05.
                timeLabel.text = string.Concat(string.Empty, (lastTime / 60).ToString("00"), ":", (lastTime % 60).ToString("00"));               
            }           
            // Shown first and decremented after, so the first tick shows the full time from the
            // response.
            lastTime--;
        }
        else
        {
            timeLabel.color = new Color(1f, 1f, 0.3019608f, 1f);
            timeLabel.text = "Free";
            timebg1.enabled = false;
            timebg2.enabled = true;
            return;
        }
    }

    public void getGift()
    {
        string url = Configs.HttpServerUrl + "/main/daily.php?ac=bankruptConfig&sk=" + UserData.sessionKey;

        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, 1);

        Debug.Log("getGift_______" + Configs.HttpServerUrl + "/main/daily.php?ac=bankruptConfig");

    }


    public void GetChipsUrl()
    {
        // A random value from 100 to 9998 is added to the query; this local hides the static seq.
        int seq = UnityEngine.Random.Range(100, 9999);
        string url = Configs.HttpServerUrl + "/main/daily.php?ac=bankruptBonus&sk=" + UserData.sessionKey + "&" + seq;

        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, 2);

        Debug.Log("GetChipsUrl=" + Configs.HttpServerUrl + "/main/daily.php?ac=bankruptBonus");
    }
}
