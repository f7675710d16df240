/*
 * Builds and fills the five-cell daily sign-in panel. Awake clones five day cells into grid in a
 * row and labels them. The opener then sets day, islogin and DailyRewardStones, and assigning
 * reward lays out the cells from those values. With islogin "0" the current day is marked now and
 * the claim is sent through freeBt; with "1" the previous day is marked again. Closing destroys
 * the panel and calls the hall scene manager's OpenOtherDialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPFreeGoldsDr : MonoBehaviour
{
    public Transform grid;
    private string _day;
    private string _islogin;
    private ArrayList _reward;
    private List<FPDayDr> fpdayItemlist = new List<FPDayDr>();

    public FPFreeBtDr freeBt { get; set; }

    public Text buttTxt;

    public UUIEventListener sureButt;

    public UUIEventListener closeButt;

    public string islogin
    {
        set
        {
            _islogin = value;
        }
    }

    public string day
    {
        get
        {
            return _day;
        }
        set
        {
            _day = value;
        }
    }

    /**
     * Daily reward Stones
     */
    private int dailyRewardStones = -1;

    /**
     * Daily reward Stones
     */
    public int DailyRewardStones
    {
        get
        {
            return dailyRewardStones;
        }
        set
        {
            dailyRewardStones = value;
        }
    }

    public ArrayList reward
    {
        get
        {
            return _reward;
        }
        set
        {
            _reward = value;
            // day, islogin and DailyRewardStones must already be set before reward is assigned,
            // since the layout below reads them, and _day must parse as an int.
            int dayIndex = System.Convert.ToInt32(_day);


            // From day 4 on, the fifth cell (index 4) also shows the stone bonus; for example, day
            // "4" shows dailyRewardStones on the last cell.
            if (System.Convert.ToInt32(_day) >= 4)
            {
                fpdayItemlist[4].showPrizeInfo.SetActive(true);    //* 用作显示钻石
                fpdayItemlist[4].stoneValue.transform.parent.gameObject.SetActive(true);
                fpdayItemlist[4].stoneValue.text = dailyRewardStones.ToString();
            }

            if (_islogin == "0")
            {
                // For an unclaimed day the index is clamped to 4, so day 7 still marks the last
                // cell; the gold text of that cell shows reward[dayIndex].
                if (dayIndex > 4)
                {
                    dayIndex = 4;
                }

                //* 显示获得金币
                fpdayItemlist[dayIndex].goldtext.text = NumberUtil.formatAddDou(_reward[dayIndex].ToString());

                // Cells before the current one become had and the rest none, then the current cell
                // is switched to now. For example, day "2" gives cells 0–1 had, cell 2 now, and
                // cells 3–4 none.
                for (int i = 0; i < 5; i++)
                {
                    FPDayDr dayItem = fpdayItemlist[i];
                    dayItem.dayNum = i;
                    if (i < dayIndex)
                    {
                        dayItem.dayType = FPDayDr.DayType.had;
                    }
                    else
                    {
                        dayItem.dayType = FPDayDr.DayType.none;
                    }
                }
                FPDayDr nowItem = fpdayItemlist[dayIndex];
                nowItem.dayNum = dayIndex;
                nowItem.dayType = FPDayDr.DayType.now;
                // The claim is sent as soon as the layout is built, so opening the panel while
                // unclaimed claims the reward with no button press; the reply reassigns reward
                // with islogin "1".
                signPrizeUrl();
            }
            else if (_islogin == "1")
            {
                if (dayIndex > 5)
                {
                    dayIndex = 5;
                }
                // For a claimed day, day already points past the claimed cell, so the clamp is 5
                // and lastIndex is day - 1. For example, day "3" marks cells 0–2 had, then cell 2
                // again with reward[2] shown.
                int lastIndex = dayIndex - 1;

                //* 显示获得金币
                fpdayItemlist[lastIndex].goldtext.text = NumberUtil.formatAddDou(_reward[lastIndex].ToString());

                for (int j = 0; j < 5; j++)
                {
                    FPDayDr dayItem = fpdayItemlist[j];
                    dayItem.dayNum = j;
                    if (j < dayIndex)
                    {
                        dayItem.dayType = FPDayDr.DayType.had;
                    }
                    else
                    {
                        dayItem.dayType = FPDayDr.DayType.none;
                    }
                }
                FPDayDr againItem = fpdayItemlist[lastIndex];
                againItem.dayNum = lastIndex;
                againItem.dayType = FPDayDr.DayType.again;
            }
        }
    }

    private void Awake()
    {
        // QQ and Facebook logins label the button "share"; other login types label it "sure".
        if (UserData.loginType == UserData.LoginType.QQ || UserData.loginType == UserData.LoginType.FACEBOOK)
        {
            buttTxt.text = Localization.instance.Get("share");
        }
        else
        {
            buttTxt.text = Localization.instance.Get("sure");
        }

        // Cells are placed left to right from x = -300 in 150-unit steps (-300, -150, 0, 150,
        // 300), all at y = 60.
        float posX = -300f;
        float posY = 60f;
        for (int i = 1; i < 6; i++)
        {
            GameObject itemObj = CloneObj(grid, "signPrizeItemPrefab");
            itemObj.transform.localPosition = new Vector3(posX, posY, 0f);
            FPDayDr component = itemObj.GetComponent<FPDayDr>();
            component.daytxt.text = Localization.instance.Get("prizeday_" + i);
            // Each cell enables the light's child at index i-1, one child per cell.
            component.light.transform.GetChild(i - 1).gameObject.SetActive(true);

            fpdayItemlist.Add(component);

            posX += 150f;
        }
    }

    private void Start()
    {
        sureButt.gameObject.SetActive(false);
        closeButt.onClick += new UUIEventListener.VoidDelegate(destroy);
    }

    public static void changeSprite(UISprite spr, UIAtlas atlas, string spriteName)
    {
        spr.atlas = atlas;
        spr.spriteName = spriteName;
        spr.MakePixelPerfect();
    }

    public void signPrizeUrl()
    {
        if (freeBt != null)
        {
            freeBt.GetComponent<FPFreeBtDr>().againSignPrizeUrl();
        }
    }

    private void destroy(GameObject obj)
    {
        // Destroy takes effect at the end of the frame, so the dialog-manager call below still
        // runs.
        GameObject.Destroy(gameObject);
        if (HallSceneManager.intance != null)
        {
            HallSceneManager.intance.OpenOtherDialog(HallSceneManager.HallDialog.register);
        }
    }

    private GameObject CloneObj(Transform parent, string name)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;
        // Setting transform.parent keeps the world position, so local scale and position are reset
        // afterwards.
        gameObject.transform.parent = parent;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;
        return gameObject;
    }
}
