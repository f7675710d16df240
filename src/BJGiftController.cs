/*
 * Timed bonus box: analyse reads the next bonus, its end time and a sequence number from
 * HallInfo.fourhour, and checkMaxTime turns that into seconds remaining against HallInfo.systime.
 * startCount then ticks a once-a-second countdown label. When the remaining time reaches zero, the
 * box lights up and becomes clickable. A click sends an HTTP request whose response, handled
 * through BGIRequestResult, credits the bonus chips or reports the next bonus, and reloads the
 * timer data. The timing values are static, so every instance shares them.
 */
using System.Collections;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;

public class BJGiftController : MonoBehaviour, BGIRequestResult
{
    public const int MIN_TIME = 10;
    public static long totalTime;
    public static long lastTime;
    public static long nextGold;
    public static int seq;
    /// <summary>
    /// Set true when the countdown ends or a request fails, and cleared on each click that sends a
    /// request. Further clicks before then only show the next-bonus message.
    /// </summary>
    public bool enableClick;
    public UnityEngine.UI.Image lightBackground;
    public UnityEngine.UI.Image bgImage;
    public UnityEngine.UI.Text timeLabel;
    public UGUI_TweenRotation tweenRotation;

    void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
    {
        Hashtable j = MiniJSON.jsonDecode(responeStr) as Hashtable;
        Debug.Log("_______领取宝箱______:" + j.toJson());
        int state = int.Parse(j["state"].ToString()); //0：可领取，1：未到时间
        // A fresh fourhour block restarts the timer for the next box before the reward message is
        // shown.
        if (j.ContainsKey("fourhour"))
        {
            HallInfo.instance.fourhour = j["fourhour"] as Hashtable;
            if (j.ContainsKey("systime"))
            {
                HallInfo.instance.systime = int.Parse(j["systime"].ToString());
            }

            analyse();
            checkMaxTime();
            startCount();
        }

        if (state == 0)
        {
            long bonuschips = long.Parse(j["bonuschips"].ToString());
            HallInfo.instance.player.golds += bonuschips;
            // Only seats 0 to 5 exist in seatList, so the head's gold display is updated only
            // while the player is seated.
            if (BJPlayerManager.selfPlayer.pos >= 0 && BJPlayerManager.selfPlayer.pos < 6)
            {
                var me = BJPlayerManager.instance.seatList[BJPlayerManager.selfPlayer.pos] as GameObject;
                me.GetComponent<BJGamePlayer>().head.playerInfo.golds = HallInfo.instance.player.golds;
                me.GetComponent<BJGamePlayer>().head.updateGold();
                me.GetComponent<BJGamePlayer>().head.Addchip();
            } 
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("getGiftText") + bonuschips);
        }
        else
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("getNextGiftText") + nextGold);
        }
    }

    void BGIRequestResult.requestFail(int requestTag)
    {
        enableClick = true;
    }

    void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
    {
    }

    public static void setTotalTime(long inTotalTime)
    {
        totalTime = inTotalTime;
    }

    public static long maxTime = 0;

    public static void checkMaxTime()
    {
        // Seconds remaining. For example, time 1000 and timelen 600 give totalTime 1600, and
        // systime 1300 leaves 300, shown as 05:00.
        lastTime = totalTime - HallInfo.instance.systime;
    }

    public static void analyse()
    {
        long tt = long.Parse(HallInfo.instance.fourhour["time"].ToString());
        Hashtable hp = (Hashtable) HallInfo.instance.fourhour["idx"];
        int timelen = int.Parse(hp["timelen"].ToString());
        nextGold = int.Parse(hp["bonus"].ToString());
        totalTime = tt + timelen;
        seq = int.Parse(HallInfo.instance.fourhour["seq"].ToString());
    }

    private void Awake()
    {
        FPanelHelper.ButtEnlargeAnim(gameObject, new Vector3(0.93f, 0.93f, 0.93f), 0.07f);

        UUIEventListener.Get(gameObject).onClick += delegate(GameObject go)
        {
            onGiftBoxClick();
        };
    }

    private void Start()
    {
        analyse();
        checkMaxTime();
        startCount();
    }

    public void startCount()
    {
        // With seq 8 or above there is no countdown; the object is hidden instead.
        if (seq < 8)
        {
            tweenRotation.enabled = false;
            lightBackground.enabled = false;
            bgImage.enabled = true;
            timeLabel.color = new Color(1f, 1f, 0.3019608f, 1f);
            // countdown runs at once and then every second until it cancels itself.
            InvokeRepeating("countdown", 0, 1);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void countdown()
    {
        // Remaining time is recomputed from totalTime and systime on each tick rather than
        // decremented, so the label follows whatever those values hold.
        checkMaxTime();
        if (lastTime <= 0)
        {
            CancelInvoke();
            // Clamped at zero so updateTimeShow blanks the label.
            lastTime = 0;
            enableClick = true;
            tweenRotation.enabled = true;
            lightBackground.enabled = true;
            bgImage.enabled = false;
        }

        updateTimeShow();
    }

    private void onGiftBoxClick()
    {
        if (enableClick)
        {
            SoundsManager.BONUS();
            getGift();
            enableClick = false;
        }
        else
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("getNextGiftText") + nextGold);
        }
    }

    private void updateTimeShow()
    {
        if (lastTime == 0)
        {
            timeLabel.text = string.Empty;
        }
        else
        {
            // For example, 3725 shows 1:02:05 and 125 shows 02:05; exactly 3600 falls to the
            // minutes form as 60:00.
            if (lastTime > 3600) //大于一个小时
            {
                timeLabel.text = string.Empty + lastTime / 60 / 60 + ":" + (lastTime / 60 % 60).ToString("00") + ":" +
                                 (lastTime % 60).ToString("00");
            }
            else
            {
                timeLabel.text = string.Empty + (lastTime / 60).ToString("00") + ":" + (lastTime % 60).ToString("00");
            }
        }
    }

    public void getGift()
    {
        string url = Configs.HttpServerUrl + "/main/purpose.php?ac=fourhour&gametype=10&sessionKey=" +
                     UserData.sessionKey;
        // Tag 1 comes back as requestTag, and the result arrives in requestSuccessed or
        // requestFail.
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, 1);
        Debug.LogError("getGiftUrl--" + Configs.HttpServerUrl + "/main/purpose.php?ac=fourhour&gametype=10");
    }
}
