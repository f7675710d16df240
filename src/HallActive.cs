/*
 * Builds and drives the hall activity panel. On Start, HallActiveManger hides Panel and requests
 * the activity list behind a loading dialog. A response with ret 0 rebuilds the grid with one
 * HallActiveButtPanel per entry, hands each button of ids 1–5 to the matching detail script, and
 * auto-selects the first button. Selecting a button highlights it and shows one detail script
 * chosen by the entry's id. HallActiveButtPanel shows a title and type marker and loads an image,
 * retrying on failure. HallActiveInfoContral fills a text row and attaches a click callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
/// <summary>
/// One activity button. Assigning activeButtInfo updates its title, type marker and image.
/// </summary>
public class HallActiveButtPanel :MonoBehaviour {

	public Image hotImage;
	public RawImage headImage;
	public GameObject selectItem;
	public Text buttName;
    public Transform activeType;

    ActiveButtInfo _activeButtInfo;
    public class ActiveButtInfo
    {
        public int buttType;
        public string buttName = string.Empty;
        public int id = -1;
        public string info = string.Empty;
        public string receiveName = string.Empty;
        public string currTime = string.Empty;
        public string imageUrl = string.Empty;
    }
    public Button buttClick;

    public ActiveButtInfo activeButtInfo
    {
        get { return _activeButtInfo; }
        set
        {
            _activeButtInfo = value;
            if (_activeButtInfo == null) return;

            buttName.text = WWW.UnEscapeURL(value.buttName);
            // A buttType of 0 or less hides the marker container. A buttType from 1 to childCount
            // turns on child buttType-1, so type 2 shows child index 1. Larger values show the
            // container without switching any child on.
            activeType.gameObject.SetActive(value.buttType > 0);
            int count = activeType.childCount;
            if(value.buttType>0&&value.buttType<=count)
            {
               activeType.GetChild(value.buttType - 1).gameObject.SetActive(true);
            }

            if (!string.IsNullOrEmpty(value.imageUrl))
            {
                RequirePhotoUrl(value.imageUrl);
            }

        }


    }

    // Use this for initialization
    void Start()
    {

    }

    void RequirePhotoUrl(string url) 
    {
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(photoCallBack), BGHttpRequest.RequestType.IMAGE, url, false, false);
    }

    void photoCallBack(object data)
    {
        if (data == null)
        {

            // The retry re-reads _activeButtInfo.imageUrl when it fires, so if the info was
            // replaced in the meantime, the new URL is requested.
            FrameDelayCall.Add(delegate()
            {
                if (_activeButtInfo != null)
                {
                    RequirePhotoUrl(_activeButtInfo.imageUrl);
                }

            }, 200, null);
            return;

        }


        if (headImage == null)
            return;
        Texture2D tx = data as Texture2D;

        headImage.texture = tx;
    }


}

public class HallActiveInfoContral : MonoBehaviour {

	public Text textTip;
    public Text time;
    public EventTriggerListener butt;
    public ActiveInfo _activeInfo;

    public class ActiveInfo
    {
        public int id = -1;
        public string textTip = string.Empty;
        public string time = string.Empty ;
        public EventTriggerListener.VoidDelegate function;
    }

    public ActiveInfo activeInfo
    {
        get { return _activeInfo; }
        set
        {
            _activeInfo = value;

            if (_activeInfo == null)
                return;

            textTip.text = value.textTip;
            // The text width component is refreshed right after the text is set, so its grid
            // height matches the new content.
            textTip.GetComponent<TextWidth>().refashGridHight();
            if (string.IsNullOrEmpty(value.time))
            {
                this.time.text = string.Empty;
            }
            else
            {
                this.time.text = value.time;
            }

            if (value.function != null)
            {
                // Each assignment that carries a function adds it to onClick without removing
                // earlier handlers.
                butt.onClick += value.function;
            }
        }


    }

	// Use this for initialization
    void Start()
    {

    }

	void OnDestroy () 
    {
	}
}


public class HallActiveManger :MonoBehaviour {

    /// <summary>
    /// These numbers match the activity ids compared in ActiveButtClick and cloneActiveButtObj: 1
    /// is the bast room, 2 the red pack, 3 the turn plate and 4 the point-zan panel.
    /// </summary>
    public enum ActiveType
    {
        none = 0,
        redPackType = 2,
        bastType = 1,
        spinType = 3,
        pointZan = 4,
		rechargeActive=5,
    }
    public ActiveType activeType;

	public HallRedPackInfo redPackScrip;
	public HallTurnPlateTimeInfo turnPlateScrip;
	public HallBastRoomEvent bastRoomScrip;
    public HallDianZanInfoPanel dianZanScrip;
	public NormalActiveInfoPanel normScrip;
	public Transform grid;
	HallActiveButtPanel selectItem;

    public static HallActiveManger intance = null;

    Text currTime;
    public UUIEventListener closeButt;
    string bastTimeTips;

    void Awake()
    {
        // The last instance to wake becomes intance, and nothing here resets it when that instance
        // is destroyed.
        intance = this;
    }
	// Use this for initialization
	void Start () {
		// Panel stays hidden until the first non-null response arrives.
		Panel.SetActive(false);
		activeUrl(null);
        closeButt.onClick += CloseClick;
	}


    public HallFanYeAnim FanyeAnim;
    public GameObject Panel;
	public void CloseClick(GameObject obj)
    {
        SoundsManager.Tap();
        Destroy(gameObject);
    }



    void ActiveButtClick(GameObject obj)
    {
        SoundsManager.Tap();
        if(selectItem != null)
        {
            selectItem.selectItem.SetActive(false);
        }

        selectItem = obj.GetComponent<HallActiveButtPanel>();
        selectItem.selectItem.SetActive(true);

        if(selectInfoObj != null)
        {
            selectInfoObj.SetActive(false);
        }


        // The detail object is chosen by id. Ids 1–4 get their dedicated scripts, and every other
        // id, including 5, falls through to normScrip. Only the bast room also gets
        // ShowMainPanel(true).
        if(selectItem.activeButtInfo.id == 1)
        {
            selectInfoObj = bastRoomScrip.gameObject;
            selectInfoObj.SetActive(true);
            bastRoomScrip.Data(selectItem.activeButtInfo);
            bastRoomScrip.ShowMainPanel(true);
        }
        else if (selectItem.activeButtInfo.id == 2)
        {
            selectInfoObj = redPackScrip.gameObject;
            selectInfoObj.SetActive(true);
            redPackScrip.Data(selectItem.activeButtInfo);
        }
        else if (selectItem.activeButtInfo.id == 3)
        {
            selectInfoObj = turnPlateScrip.gameObject;
            selectInfoObj.SetActive(true);
            turnPlateScrip.Data(selectItem.activeButtInfo);
        }
        else if(selectItem.activeButtInfo.id == 4)
        {
            selectInfoObj = dianZanScrip.gameObject;
            selectInfoObj.SetActive(true);
            dianZanScrip.Data(selectItem.activeButtInfo);
        }
        else
        {
            selectInfoObj = normScrip.gameObject;
            selectInfoObj.SetActive(true);
            normScrip.Data(selectItem.activeButtInfo);
        }
    }

    List<HallActiveButtPanel> activeItemlist = new List<HallActiveButtPanel>();
    void cloneActiveButtObj(ArrayList list)
    {

        // The existing buttons are destroyed and the list is cleared, so a repeated response
        // replaces the grid instead of appending to it.
        HallActiveButtPanel[] oldButtPanel = grid.GetComponentsInChildren<HallActiveButtPanel>();
        foreach (HallActiveButtPanel h in oldButtPanel)
        {
            Destroy(h.gameObject);
        }


        activeItemlist.Clear();


        bool isShow = false; 
        for (int i = 0; i < list.Count; i++)
        {
            Hashtable activeInfo = list[i] as Hashtable;


            GameObject activeObj = FPanelHelper.CloneObj(grid, "activeButtPanel");
            HallActiveButtPanel.ActiveButtInfo activeButtInfo = new HallActiveButtPanel.ActiveButtInfo();

            HallActiveButtPanel activePanel = activeObj.GetComponent<HallActiveButtPanel>();

            if (activeObj == null) return;

            activeButtInfo.id = Convert.ToInt32(activeInfo["ac_id"]);
            // Ids 1, 2 and 3 also start their own time requests through their detail scripts,
            // while ids 4 and 5 only receive the button panel.
            if (activeButtInfo.id == 1)
            {
				bastRoomScrip.hallActivePanel = activePanel;
				bastRoomScrip.RequireBastTimeUrl();
            }
            else if (activeButtInfo.id == 4)
            {
				dianZanScrip.hallActivePanel = activePanel;
            }
            else if (activeButtInfo.id == 2)
            {
				redPackScrip.hallActivePanel = activePanel;
				redPackScrip.RequireRedPackTimeUrl();
            }
            else if (activeButtInfo.id == 3)
            {
				turnPlateScrip.hallActivePanel = activePanel;
				turnPlateScrip.AnalyTurnPlateTimeData();
            }
			else if (activeButtInfo.id == 5)
			{
				normScrip.hallActivePanel = activePanel;

				// GetInt returns 0 for a missing key, so the hot image shows when "recharge" was
				// never set or is 0. Finding an id-5 entry also sets "Ishave" to 1.
				int alreadyRecharge = PlayerPrefs.GetInt("recharge");
				PlayerPrefs.SetInt ("Ishave",1);
				isShow = true;
				normScrip.hallActivePanel.hotImage.enabled = (alreadyRecharge == 0);


			}

            activeButtInfo.buttType = Convert.ToInt32(activeInfo["type"]);
            activeButtInfo.buttName = Convert.ToString(activeInfo["title"]);
            activeButtInfo.receiveName = Convert.ToString(activeInfo["button"]);
            activeButtInfo.currTime = Convert.ToString(activeInfo["time"]);
            activeButtInfo.info = Convert.ToString(activeInfo["content"]);
            activeButtInfo.imageUrl = Convert.ToString(activeInfo["img"]);
            // activeObj is declared inside the loop, so each lambda captures its own button.
            activePanel.buttClick.onClick.AddListener(() =>
            {
                ActiveButtClick(activeObj);
            });

            activePanel.activeButtInfo = activeButtInfo;
            activeItemlist.Add(activePanel);

        }

        // When no id-5 entry came back, "Ishave" is cleared and "recharge" is set to 1, so the hot
        // image stays off the next time the list is loaded.
        if(!isShow)
        {
            PlayerPrefs.SetInt("Ishave", 0);
            PlayerPrefs.SetInt("recharge", 1);
        }

        UpdateGrid_WidthOrHight gridControl = grid.GetComponent<UpdateGrid_WidthOrHight>();
	    gridControl.refashGrid(0);

        // Selecting the first item automatically also shows its detail panel.
        if (activeItemlist.Count > 0)
        {
            ActiveButtClick(activeItemlist[0].gameObject);
        }

    }

	int handlerid;
	GameObject load;
 
	public void activeUrl(GameObject obj)
	{
		string activeUrl = Configs.HttpServerUrl + "/activity/activity_common.php?sessionKey=" + UserData.sessionKey;

		string failMessage = Localization.instance.Get("NetworkAnomaly");

	    // The loading dialog is given this method as its delegate, which is why activeUrl takes a
	    // GameObject parameter. It is also passed the handlerid from any previous request.
	    load = FPAlertDialog.showloading(this.transform,Vector2.zero,new EventTriggerListener.VoidDelegate(this.activeUrl),failMessage,false,handlerid);


		handlerid = BJRequestURL.RequestTextUrl(activeUrl, new HttpRequestCallBack((object data) => 
		    {
				// A null result returns without removing the loading dialog. The (Hashtable) cast
				// throws if the JSON top level is not an object.
				if (data == null) return;
				Panel.SetActive(true);
				deletLoading();
				string jsonStr = data.ToString();
				
				if (string.IsNullOrEmpty(jsonStr)) return;
				
				Hashtable resultTable = (Hashtable)MiniJSON.jsonDecode(jsonStr);
				int ret = Convert.ToInt32(resultTable["ret"]);

				if (ret == 0) 
				{
					ArrayList itemList = (ArrayList)resultTable["data"];
                    cloneActiveButtObj(itemList);
				}
		}));
    }

	/// <summary>
	/// 关闭网络加载
	/// </summary>
	void deletLoading()
	{
		// Both fields are reset after use, so a second call does nothing.
		if(load != null)
		{
			DestroyImmediate(load);
			load = null;
		}
		
		if(handlerid > 0)
		{
			BGHttpRequest.cancelRequest(handlerid);
			handlerid = 0;
		}
	}

    GameObject selectInfoObj;

    public void FanYeAnim()
    {
        SoundsManager.FANYE();
        // Only the flag is set here. FanyeAnim reads it to start the page-turn animation.
        FanyeAnim.isStart = true;
    }
}
