/*
 * Fills a two-option chip offer panel from two server hashtables and runs its countdown. setInfo
 * shows each option's all_golds amount and rate tip. It binds the shop chip items flagged bankrupt
 * 1 and 2 to the two buy buttons with those gold amounts. For a positive end time it ticks once
 * per second against HallInfo.instance.systime. Clicking the box while time remains hides this
 * panel and hands the same end time to the scene manager's BJPreferChipInfo button. When time runs
 * out, the panel destroys itself and clears the scene manager's reference.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrador;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;
public class BJPreferentialValuePanel : MonoBehaviour
{
    //元宝按钮obj
    public GameObject boxImage;

    //充值按钮obj
    public GameObject buyButt_1;
    public GameObject buyButt_2;
    //筹码显示Label
    public Text chipValue_1;
    public Text chipValue_2;
    //价格
    public Text priceValue_1;
    public Text priceValue_2;
    //tip显示Label
    public Text tipTxt_1;
    public Text tipTxt_2;

    //倒计时显示Label
    public Text timeTxt;
    //倒计时秒数
    int lasttime;

    /// <summary>
    /// End time on the systime clock, set by setInfo; lasttime holds the distance to it and is only
    /// updated by the tick.
    /// </summary>
    int totaltime;

    /// <summary>
    /// 倒计时秒数
    /// </summary>
    public int CountdownTime = 0;

    static Dictionary<string, int> hr = new Dictionary<string, int>();

    // Use this for initialization
    void Start()
    {
        UUIEventListener.Get(boxImage).onClick += listener;
    }

    public void setInfo(int _countdown,Hashtable hash1,Hashtable hash2)
    {
        // These stay 0 when a hashtable is null, so the matching buy button still gets a golds
        // value of "0".
        long goldOne = 0;
        long goldTwo = 0;
        if (hash1 != null)
        {
            goldOne = System.Convert.ToInt64(hash1["all_golds"]);
            chipValue_1.text = NumberUtil.formatAddDou(goldOne.ToString());

            string rate = System.Convert.ToString(hash1["rate"]);
            tipTxt_1.text = "(" + string.Format(Localization.instance.Get("preferTip"), rate) + ")";
        }
        if (hash2 != null)
        {
            goldTwo = System.Convert.ToInt64(hash2["all_golds"]);
            chipValue_2.text = NumberUtil.formatAddDou(goldTwo.ToString());

            string rate = System.Convert.ToString(hash2["rate"]);
            tipTxt_2.text = "(" + string.Format(Localization.instance.Get("preferTip"), rate) + ")";
        }

        System.Collections.ArrayList payItems = FPanelData.shopChipsItems;
        for (int i = 0; i < payItems.Count; i++)
        {
            FPPayItem pPitem = (FPPayItem) payItems[i];
            // Items are matched by their bankrupt value, 1 to the first button and 2 to the
            // second; if several items share a value, the last one in the list wins.
            if (pPitem.bankrupt==1)
            {
                HallShopItem hallShopPItem = buyButt_1.GetComponent<HallShopItem>();
                priceValue_1.text = pPitem.symbol + pPitem.money;
                hallShopPItem.fpPayItem = pPitem;
                // Overwrites the bound item's golds with the amount from the hashtable instead of
                // keeping the shop's own value.
                hallShopPItem.fpPayItem.golds = goldOne.ToString();
            }
            else if(pPitem.bankrupt==2)
            {
                HallShopItem hallShopPItem = buyButt_2.GetComponent<HallShopItem>();
                priceValue_2.text = pPitem.symbol + pPitem.money;
                hallShopPItem.fpPayItem = pPitem;
                hallShopPItem.fpPayItem.golds = goldTwo.ToString();
            }
        }

        ((FPPayItem)FPanelData.PayPalChipsItems[0]).golds = goldOne.ToString();
        ((FPPayItem)FPanelData.PayPalChipsItems[1]).golds = goldTwo.ToString(); 

        // A non-positive value leaves lasttime at 0, so a later click on the box destroys the
        // panel instead of minimising it.
        if (_countdown > 0)
        {
            CancelInvoke();
            CountdownTime = _countdown;
            totaltime = _countdown;
            InvokeRepeating("countdown", 0.0f, 1.0f);
        }
        else
        {
            timeTxt.text = string.Empty;
        }
    }

    private void countdown()
    {
        lasttime = totaltime - HallInfo.instance.systime;
        if (lasttime <= 0)
        {
            CancelInvoke();
            // Clears the scene manager's reference along with destroying the object, matching what
            // BJPreferChipInfo does on expiry.
            BJGameSceneManager.intance.PreferValuePanel = null;
            Destroy(this.gameObject);
        }
        else
        {
            updateTimeShow();
        }
    }

    private void updateTimeShow()
    {
        if (lasttime > 0)
        {
            if (lasttime > 3600)
            {
                timeTxt.text = string.Empty + lasttime / 60 / 60 + ":" + (lasttime / 60 % 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
            }
            else
            {
                timeTxt.text = string.Empty + (lasttime / 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
            }
        }
    }

    private void listener(GameObject obj)
    {
        // Dispatch is by GameObject name, so the box must be named exactly boxImage to reach its
        // case.
        switch (obj.name)
        {
            case "boxImage":
                if (lasttime > 0)
                {
                    BJGameSceneManager.intance.PreferChipButt.SetActive(true);
                    BJGameSceneManager.intance.PreferChipButt.GetComponent<BJPreferChipInfo>()
                        .setCountTimeInfo(CountdownTime);
                    // The panel is only deactivated, not destroyed, so BJPreferChipInfo can
                    // reactivate it through the scene manager's reference.
                    this.gameObject.SetActive(false);
                }
                else
                {
                    BJGameSceneManager.intance.PreferValuePanel = null;
                    Destroy(this.gameObject);
                }
                break;

            case "buyChipButt_1"://购买元宝

                break;

            case "buyChipButt_2":
                break;
        }
    }
}
