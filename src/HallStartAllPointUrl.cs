/*
 * Static requests that refresh the hall's badge counters in HallInfo.instance.pointInfo and
 * related player data. Each method sends one HTTP request with the session key and does its work
 * in the reply callback. The mail list sets the friend, system and total mail counts. The prop
 * list adds to propPointNum and refreshes owned emotes and dismiss cards through SetOwnedItems.
 * The like ranking can add one to activePointNum. The mail counts are overwritten on each call,
 * while propPointNum and activePointNum are only added to here.
 */
using Cyrador.Game;
using System;
using System.Collections;
using UnityEngine;

public class HallStartAllPointUrl : MonoBehaviour
{
    /// <summary>
    /// Empty; the class is used through its static methods.
    /// </summary>
    private void Start()
    {
    }

    public static void StartEmailUrl()
    {
        string url = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey;//邮件列表
        BGHttpRequest.simpleRequest(delegate (object data)
        {
            if (data == null)
            {
                return;
            }
            string str = data.ToString();
            Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(str);
            ArrayList list = (ArrayList)hashtable["maillist"];
            // The old list is emptied, then replaced by a new list built from maillist with each
            // entry converted to FPEmail.
            if (FPanelData.EmailList != null)
            {
                FPanelData.EmailList.Clear();
            }
            FPanelData.EmailList = obtarix.framework.utils.ObjectUtils.replaceArrayItems(list, typeof(FPEmail), obtarix.framework.utils.ObjectUtils.getMapList(new FPEmail()));
            int num = FPanelData.EmailList.Count;
            int num2 = 0;
            int num3 = 0;
            // A mail counts when it is unread (state "0") or still holds golds; fromid "0" puts it
            // in the system count and any other sender in the friend count. For a system mail in
            // state "0", a friend mail in state "1" with golds "10" and another with golds "0",
            // the result is one system, one friend and two in all. golds is parsed only when state
            // is not "0".
            for (int i = 0; i < num; i++)
            {
                FPEmail fPEmail = (FPEmail)FPanelData.EmailList[i];
                if (fPEmail.fromid != "0")
                {
                    if (fPEmail.state == "0" || Convert.ToInt64(fPEmail.golds) > 0L)
                    {
                        num3++;
                    }
                }
                else if (fPEmail.state == "0" || Convert.ToInt64(fPEmail.golds) > 0L)
                {
                    num2++;
                }
            }
            HallInfo.instance.pointInfo.emailFriPointNum = num3;
            HallInfo.instance.pointInfo.emailSysPointNum = num2;
            HallInfo.instance.pointInfo.emailAllPointNum = num3 + num2;
        }, BGHttpRequest.RequestType.TEXT, url, false, false);
    }
    public static void DiamondListUrl()
    {
        string url = Configs.HttpServerUrl + "/main/purpose.php?sessionKey=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(delegate (object data)
        {
            if (data == null)
            {
                // A failed request leaves an empty cached string rather than the previous one.
                FPanelData.ProplistStr = string.Empty;
                return;
            }
            FPanelData.ProplistStr = data.ToString();
            Hashtable ht = MiniJSON.jsonDecode(FPanelData.ProplistStr) as Hashtable;
            ArrayList list = ht["diamond"] as ArrayList;
            ArrayList list2 = ht["smile"] as ArrayList;
            ArrayList list3 = ht["amount"] as ArrayList;
            // Emote and amount data go to SetOwnedItems before the counting below, which reads the
            // same amount list.
            SetOwnedItems(list2, list3);

            // Only pid 31 with an amount above zero counts here, and it adds its whole amount: an
            // entry with amount 3 adds 3 to propPointNum.
            for (int i = 0; i < list3.Count; i++)
            {
                Hashtable ht3 = list3[i] as Hashtable;
                if (ht3 != null)
                {
                    if (ht3.ContainsKey("amount"))
                    {
                        if (int.Parse(ht3["amount"].ToString()) > 0)
                        {
                            FPPropInfo fp = new FPPropInfo();
                            fp.Pid = ht3["pid"].ToString();
                            fp.Amount = ht3["amount"].ToString();
                            if (fp.Pid == "31")
                            {
                                HallInfo.instance.pointInfo.propPointNum +=
                                      int.Parse(ht3["amount"].ToString());
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                Hashtable ht2 = list[i] as Hashtable;
                if (ht2 != null)
                {
                    FPPropInfo fp = new FPPropInfo();
                    fp.Upid = ht2["upid"].ToString();
                    fp.Uid = ht2["uid"].ToString();
                    fp.Pid = ht2["pid"].ToString();
                    fp.Bonuschips = ht2["bonuschips"].ToString();
                    fp.Bonuscharms = ht2["bonuscharms"].ToString();
                    fp.Type = ht2["type"].ToString();
                    fp.Createdate = ht2["createdate"].ToString();
                    fp.Deadline = ht2["deadline"].ToString();
                    fp.Usertime = ht2["usetime"].ToString();
                    fp.Amount = ht2["amount"].ToString();
                    fp.Status = ht2["status"].ToString();
                    // Horn items, pids 18 to 21, get a claim state by comparing their use time
                    // with the current timestamp, both read through FPDateUtils.getTime.
                    if ((fp.Pid == "18" || fp.Pid == "19" || fp.Pid == "20" || fp.Pid == "21"))//小喇叭
                    {
                        int resData = FPDateUtils.getTime(FPDateUtils.getCurTimestamp().ToString()).Day;
                        int resUserDay = FPDateUtils.getTime(fp.Usertime).Day;

                        var curTime = FPDateUtils.getTime(FPDateUtils.getCurTimestamp().ToString());
                        var userTime = FPDateUtils.getTime(fp.Usertime);
                        // Year times twelve plus month gives one number per calendar month:
                        // December of year Y gives Y*12+12, and January of Y+1 gives Y*12+13.
                        int resDataMonth = curTime.Year * 12 + curTime.Month;
                        int resUserMonth = userTime.Year * 12 + userTime.Month;

                        if (resUserMonth == resDataMonth)
                        {
                            // Within the same month, a use day earlier than today means claimable.
                            // Used on day 5 and checked on day 7 gives 2, so state "0"; used today
                            // gives 0, so state "1". A use month later than now sets no state at
                            // all.
                            if (resData - resUserDay > 0)
                            {
                                //可领取状态
                                fp.Usestate = "0";
                            }
                            else
                            {
                                //不可领取状态
                                fp.Usestate = "1";
                            }
                        }
                        else
                        {
                            // Months are compared together with their years, so a use time in
                            // December checked in January is treated as earlier.
                            if (resDataMonth > resUserMonth)
                                fp.Usestate = "0";
                        }
                        // 左上角提示图标
                        if (fp.Usestate == "0")
                        {
                            // Every claimable horn adds one to the badge count.
                            HallInfo.instance.pointInfo.propPointNum++;
                        }
                    }
                }
            }
        }, BGHttpRequest.RequestType.TEXT, url, false, false);
    }
    /// <summary>
    /// The owned items that the table reads: the bought emote sets (GameEmoManager.checkBuyButton)
    /// and the number of dismiss cards, pid 39 (BJGameUserInfoPanel). The mall calls this again
    /// after a purchase.
    /// </summary>
    public static void SetOwnedItems(ArrayList smiles, ArrayList amounts)
    {
        // Emotes are rebuilt from scratch on each call; a null list leaves smileArr empty.
        HallInfo.instance.smileArr.Clear();
        for (int i = 0; smiles != null && i < smiles.Count; i++)
        {
            Hashtable sm = (Hashtable)smiles[i];
            SmileObj smile = new SmileObj();
            smile.pid = Convert.ToInt32(sm["pid"]);
            smile.deadline = Convert.ToInt32(sm["deadline"]);
            HallInfo.instance.smileArr.Add(smile);
        }
        // Reset first, so the count is zero when no pid 39 entry exists; with several such
        // entries, the last one wins.
        HallInfo.instance.player.TcardNum = 0;
        for (int i = 0; amounts != null && i < amounts.Count; i++)
        {
            Hashtable am = amounts[i] as Hashtable;
            if (am != null && Convert.ToString(am["pid"]) == "39")
            {
                HallInfo.instance.player.TcardNum = Convert.ToInt32(am["amount"]);
            }
        }
    }
    /// <summary>
    /// Adds one to activePointNum when the server reports ret 0 and the player's own rank entry
    /// (uid equal to the player's) has can_get 1.
    /// </summary>
    public static void DianZanUrl()
    {
        string url = Configs.HttpServerUrl + "/main/rank_like.php?ac=getTopRank&sk=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(delegate (object data)
        {
            if (data == null)
            {
                return;
            }
            string str = data.ToString();
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(str);
            int ret = Convert.ToInt32(ht["ret"]);
            if (ret == 0)
            {
                Hashtable data2 = (Hashtable)ht["data"];
                Hashtable myRank = (Hashtable)data2["myRank"];
                int uid = Convert.ToInt32(myRank["uid"]);
                int can_get = Convert.ToInt32(myRank["can_get"]);
                if (uid == HallInfo.instance.player.uid)
                {
                    if (can_get == 1)
                    {
                        HallInfo.instance.pointInfo.activePointNum++;
                    }
                }
            }

        }, BGHttpRequest.RequestType.TEXT, url, false, false);
    }
}
