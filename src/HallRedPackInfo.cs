/*
 * Runs the hall's red-packet claim button, using HallInfo.instance.systime as the current time.
 * RequireRedPackTimeUrl fetches the activity state, and AnalyRedPackBeginTimeData then enables the
 * button, greys it out, or greys it and calls startValue to begin a countdown. The countdown runs
 * once a second until open_time is reached, then enables the button and shows the hot marker. A
 * click goes through receiveRedPackageUrl, which sends the claim, credits any golds won, shows a
 * localized tip, clears the marker and lowers the active point count. open_time, totaltime,
 * lasttime and nextTime are shared between these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using BestHTTP;

public class HallRedPackInfo : MonoBehaviour {


    public HallActiveButtPanel hallActivePanel;

    /// <summary>
    /// Target timestamp copied from open_time when a countdown starts; countdown subtracts the
    /// current systime from it on every tick.
    /// </summary>
    private int totaltime;

    /// <summary>
    /// Seconds left, recomputed on each tick and formatted by updateTimeShow.
    /// </summary>
    private int lasttime;

    /// <summary>
    /// Start time taken from the server's redpack.stime, on the same scale as systime.
    /// </summary>
    private int open_time;

    /// <summary>
    /// Seconds until the next red packet, read from next_redpack.countdown; after a successful
    /// claim the data is requested again only when this is positive.
    /// </summary>
    private int nextTime;

    public Text redPackTime;

    public Text redpackTimeTips;

    public UUIEventListener receiveButt;

    public Text msg;

    /// <summary>
    /// Seconds left at or below which the countdown text turns red.
    /// </summary>
    private int Min_time = 10;

    // Use this for initialization
    void Start () {
        receiveButt.onClick += receiveButtClick;
    }

    //测试领取
    void Test()
    {
        //测试倒计时
        Cyrador.Game.HallInfo.instance.systime = 1436863200;
        // open_time is 20 above systime, so startValue's future-time check passes and the
        // countdown starts with 20 seconds left.
        open_time = 1436863220;
        startValue();
    }

    public void Data(HallActiveButtPanel.ActiveButtInfo activeInfo)
    {
        msg.text = activeInfo.info;
		receiveButt.transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = activeInfo.receiveName;
		// Called after the text is set, so the message's height is recalculated for the new
		// content.
		msg.GetComponent<TextWidth>().refashGridHight();
    }

    private void receiveButtClick(GameObject obj)
    {
        SoundsManager.Tap();
        receiveRedPackageUrl();
    }

    //领取红包
    private void receiveRedPackageUrl()
    {
        string url = Configs.HttpServerUrl + "/activity/redpack/mobile.php?ac=get_redpack&sessionKey=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(new HttpRequestCallBack((object data) =>
        {
            // On a null response nothing changes, and the marker and point count are left as they
            // were.
            if (data == null)
            {
                return;
            }
            string resp = data.ToString();
            Hashtable table = (Hashtable)MiniJSON.jsonDecode(resp);
            // State 1 is a successful claim paying "num" golds; states 2 and 4 show their own
            // localized tips; any other value shows nothing but still reaches the cleanup below.
            int state = Convert.ToInt32(table["state"]);
            // The shared start data is refreshed for every non-null response, whatever the state.
            HallStartRedPackData.intance.RequireRedPackTime_Url();
            if (state == 1)
            {
                long golds = Convert.ToInt64(table["num"]);
                // Golds are added to the locally held player total.
                Cyrador.Game.HallInfo.instance.player.golds += golds;
                string tips = string.Format(Localization.instance.Get("redpack_tip1"), golds);
                FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, tips, true);
                //再次出现红包活动
                if (nextTime>0)
                {
                    // Both the shared start data and this panel's own time info are requested
                    // again, so AnalyRedPackBeginTimeData can re-arm the button for the next
                    // packet.
                    HallStartRedPackData.intance.RequireRedPackTime_Url();
                    RequireRedPackTimeUrl();
                }
                
            }
            else if (state == 2)
            {
                string tips = Localization.instance.Get("redpack_tip2");
                FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, tips, true);
               
            }
            else if (state == 4)
            {
                string tips = Localization.instance.Get("redpack_tip3");
                FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, tips, true);
             
            }

            // After any non-null response the marker is cleared and the active point count is
            // lowered, but only while it is positive, so it never drops below zero.
            if (hallActivePanel != null)
            {
				hallActivePanel.hotImage.enabled = false;
            }

            if(Cyrador.Game.HallInfo.instance.pointInfo.activePointNum>0)
            Cyrador.Game.HallInfo.instance.pointInfo.activePointNum -= 1;
            
        }), BGHttpRequest.RequestType.TEXT, url, false, false);
    }

    //开始倒计时
    public void startValue()
    {
        // Earlier invokes are cancelled first so that repeated calls never stack several ticking
        // countdowns.
        this.CancelInvoke();
        // Only an open time still in the future starts a countdown; otherwise the labels are left
        // untouched.
        if (open_time > Cyrador.Game.HallInfo.instance.systime)
        {
            totaltime = open_time;
            redPackTime.text = "00:00:00";
			redpackTimeTips.text = Localization.instance.Get("bastActiveStart");
            // countdown runs at once and then every second until it cancels itself.
            InvokeRepeating("countdown", 0, 1f);
        }
    }

    //倒计时
    private void countdown()
    {
        // Example: totaltime 1436863220 and systime 1436863200 give lasttime 20.
        lasttime = totaltime - Cyrador.Game.HallInfo.instance.systime;
        // When the time is reached or passed, the button is enabled and drawn white, the marker is
        // shown, both labels are cleared and the repeating invoke is stopped.
        if (lasttime<=0)
        {
            receiveButt.enabled = true;

            receiveButt.GetComponent<Image>().color = new Color(1f, 1f, 1f);

            receiveButt.transform.FindChild("Text").GetComponent<Text>().color = Color.white;
            //红点提示
			if (hallActivePanel != null)
            {
				hallActivePanel.hotImage.enabled = true;
            }
            redPackTime.text = string.Empty;
            redpackTimeTips.text = string.Empty;
            CancelInvoke();
        }
        else
        {
            //改变文字颜色
            if (lasttime <= Min_time)
            {
                redPackTime.color = new Color(1f, 48.0f / 255, 48.0f / 255, 1);
            }
            else {
                redPackTime.color = new Color(239 / 255f, 207 / 255f, 67 / 255f, 1);
             }
            updateTimeShow();
        }
    }



    //自定义显示倒计时方式
    private void updateTimeShow()
    {
        if (lasttime == 0) {
            
        }
        else if (lasttime > 3600) //大于1小时
        {
            // Hours are unpadded and minutes wrap at 60, e.g. 3725 gives "1:02:05".
            redPackTime.text = string.Empty + (lasttime / 60 / 60) + ":" + ((lasttime / 60) % 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
        }
        else
        {
            // Hours are padded to two digits here, e.g. 125 gives "00:02:05".
            redPackTime.text = string.Empty + (lasttime / 60 / 60).ToString("00") + ":" + (lasttime / 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
        }
    }

    //请求活动时间信息
    public void RequireRedPackTimeUrl()
    {
        string url = Configs.HttpServerUrl + "/activity/redpack/mobile.php?&sessionKey=" + UserData.sessionKey;
        BJRequestURL.RequestTextUrl(url, new HttpRequestCallBack((object data) =>
        {
            if (data == null)
            {
                return;
            }
            string resp = data.ToString();
            //没有数据，直接返回

            if (string.IsNullOrEmpty(resp))
            {
                return;
            }
            Hashtable table = (Hashtable)MiniJSON.jsonDecode(resp);
            AnalyRedPackBeginTimeData(table);
        }));
    }



    /// <summary>
    /// 解析活动物品数据
    /// </summary>
    /// <param name="data"></param>
    private void AnalyRedPackBeginTimeData(Hashtable data)
    {
        if (data == null)
        {
            return;
        }
        int state = Convert.ToInt32(data["state"]);
        Hashtable redPackInfo = (Hashtable)data["redpack"];
        Hashtable my_redpack = (Hashtable)data["my_redpack"];
        Hashtable next_redpack = (Hashtable)data["next_redpack"];
        int can_total_redpack = Convert.ToInt32(redPackInfo["can_total"]);
         //下一次红包开启的倒计时
        nextTime = Convert.ToInt32(next_redpack["countdown"]);

        // Only state 0 changes the button; for any other state only nextTime is updated.
        if (state == 0)
        {
            open_time = Convert.ToInt32(redPackInfo["stime"]);
            //不是已领取，并且有红包可领取
            if (my_redpack == null && can_total_redpack != 0)
            {
                // Already open: the button is enabled and coloured as claimable, and the marker is set.
                if (open_time - Cyrador.Game.HallInfo.instance.systime <= 0)
                {
                    receiveButt.enabled = true;

                    receiveButt.GetComponent<Image>().color = new Color(1f, 1f, 1f);

                    receiveButt.transform.FindChild("Text").GetComponent<Text>().color = Color.white;
                    //有红点
					if (hallActivePanel != null)
                    {
						hallActivePanel.hotImage.enabled = true;
                    }
					
                }
                else
                {
                    //没有红点
					if (hallActivePanel != null)
                    {
						hallActivePanel.hotImage.enabled = false;
                    }
					// Not open yet: the button is disabled and tinted cyan with a grey label, and
					// startValue begins the countdown that will re-enable it.
					receiveButt.enabled = false;

					receiveButt.GetComponent<Image> ().color = new Color(0, 1f, 1f);

					receiveButt.transform.FindChild ("Text").GetComponent<Text> ().color = Color.grey;

					startValue();
                }
            }
            else
            {
                //没有红点
				if (hallActivePanel != null)
                {
					hallActivePanel.hotImage.enabled = false;
                }

                // Already claimed or none left: once the marker is cleared, the button is disabled
                // and greyed, provided receiveButt is set.
                if (receiveButt == null)
                {
                    return;
                }
                receiveButt.enabled = false;

                receiveButt.GetComponent<Image>().color = new Color(0, 1f, 1f);

                receiveButt.transform.FindChild("Text").GetComponent<Text>().color = Color.grey;
            }
            // Logs the current systime together with the raw response for this state.
            Debug.Log("***领取红包*****:" + Cyrador.Game.HallInfo.instance.systime + "/" + MiniJsonExtensions.toJson(data));
        }
    }

   


}
