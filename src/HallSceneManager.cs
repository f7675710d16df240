/*
 * Sets up the hall scene when it loads. Start slides the top and bottom panels in, sends external
 * and stat calls, claims the relief gift and rebinds the socket handlers when a "Socket" object
 * exists. It then fetches the special-room list, polls email every 5 seconds and schedules delayed
 * checks for the turntable, rating and best-room steps. Dialogs wait in dialoglst and are shown
 * one at a time by SelectDialog. OpenOtherDialog drops a finished dialog and shows the next one.
 * The delayed callbacks check the static intance first, because Unity's == reports a destroyed
 * object as null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cyrador.Game;

public class HallSceneManager : MonoBehaviour
{
	public RectTransform bottomPanel;//下部panel
	public RectTransform topPanel;//上部panel

	public HallShopManger shopmanger;//商城panel

	public GameObject AlmsButton;
	
	public enum HallDialog
	{
		turnTable,
		active,
		register,
		rate,
	}
	
	/// <summary>
	/// Dialogs waiting to be shown, one per kind, since every add checks ContainsKey first. Each
	/// entry is added inactive and only SelectDialog turns it on.
	/// </summary>
	public Dictionary<HallDialog,GameObject> dialoglst=new Dictionary<HallDialog,GameObject>();
	 

	/// <summary>
	/// Read and cleared by ShowTips, so the dismiss message appears once each time the flag is set.
	/// </summary>
	public static bool isDismiss;
	public Hashtable HallBastData;
	
	public static HallSceneManager intance;
	/// <summary>
	/// Consumed by ShowBastPanel, which clears it before acting so it fires once.
	/// </summary>
	public static bool is_MoveBastRoom;
	void Awake()
	{
		intance=this;
	}
	private void OnDestroy()
	{
		if (GameObject.Find("Socket") != null)
		{
			
			ChatDataHandler.OnlinePlayer = null;
		}
		// -1 clears the carousel's remembered position when the hall goes away.
		newcoverflow.currentIndex = -1; 
	}
	// Use this for initialization
	void Start()
	{
        showHallAllButtsAnim();
		
		ExternalInterface.callExtern(47, "registration");
		
		AlmsButton.GetComponent<Hall_ReliefFund>().getGift();
		
		CyradorStat.setPoint("PlayProgress","EnterHall","登录游戏");
		
		if (GameObject.Find ("Socket") != null) {
			
			GameObject.Find("Socket").GetComponent<ChatDataHandler>().findHallObject();
			GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().reAwake();

			SoundsManager.PlayHallBg();
		}
		ShowTips();


        RequireBastUrl();
        // Unity calls RequireEmailUrl by name, starting at once and then every 5 seconds. The
        // string must match the method name.
        InvokeRepeating("RequireEmailUrl", 0f, 5f); 
		
		HallStartAllPointUrl.DiamondListUrl();//红钻 
		HallStartAllPointUrl.DianZanUrl();//点赞 

        FrameDelayCall.AddTime(()=> {
            if (intance == null)
                return;
            if (UserData.new_user_login == 1)//新用户
            {
                HallPlayerInfoManger.intance.turnTableClick(null);
            }

        }, 0.2f);
		
        FrameDelayCall.AddTime(()=> {
            if (intance == null)
                return;
            // The rating prompt is tried only while the saved flag is 0. The flag is set to 1
            // first, so later hall visits go to SelectDialog and show whatever dialog is queued.
            int rateFlag = PlayerPrefs.GetInt("fiveStarRate", 0);
            if (rateFlag==0)
            {

                PlayerPrefs.SetInt("fiveStarRate", 1);
                ShowRatingPanel();
            }
            else
            {
                SelectDialog();
            }
				
		}, 1.6f);
		 
		// The best-room step waits 20 units of FrameDelayCall.Add, later than the 0.2 s and 1.6 s
		// timed checks.
		FrameDelayCall.Add(() =>
		{
		    if (intance == null)
		        return;
		    ShowBastPanel();
		}, 20);
	}

    void RequireEmailUrl()
    {
        HallStartAllPointUrl.StartEmailUrl();
    }

    void ShowBastPanel()
	{
        if (is_MoveBastRoom)
        {
            is_MoveBastRoom = false;
            if (HallButtEvent.intance)
            {
                HallButtEvent.intance.listener(HallButtEvent.intance.activeButt.gameObject);
            }
        } 
	}
	 
	void ShowTips ()
	{
		
		if (isDismiss)
		{
			// The message template is filled with the static nickName field.
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Message, System.String.Format(LangPack.getLang("DismissResult_0"),nickName),true);
			
			isDismiss = false;
		}
	}
	
	public static string nickName = "";

    // animation of buttons in hall scene 
    void showHallAllButtsAnim()
    {
        FrameDelayCall.Add(() =>
        {
            BGTools.MoveYPanel(bottomPanel, new Vector2(0, 150), new Vector2(0, 320), 0.3f);
            BGTools.MoveYPanel(topPanel, new Vector2(0, -200), new Vector2(0, -370), 0.3f);
        }, 5);

        
    }
	// Update is called once per frame
	void Update()
	{
		
	}

	void ShowRatingPanel()
    {
        // "RateStar" builds the rate prefab 10 units later; any other non-empty text becomes a
        // plain alert. In both cases the dialog is queued under rate, and the key is removed at
        // once so the notice is not shown again.
        if (UserData.configs.ContainsKey("mobile_notice"))
        {
            string message = (string)UserData.configs["mobile_notice"];
            if (!string.IsNullOrEmpty(message))
            {
                if (message == "RateStar")
                {
                    FrameDelayCall.Add(() =>
                    {
                        var p = GameObject.Find("HallPanel");
                        if (p != null)
                        {
                            GameObject panel = Instantiate(Resources.Load("FP_RateUsPrefab")) as GameObject;

                            panel.transform.parent = GameObject.Find("Canvas/HallPanel").transform;
                            panel.transform.localScale = Vector3.one;
                            panel.transform.localPosition = Vector3.zero;
                            float width = UGUI_RootHelper.intance.mRootWidth;
                            float height = UGUI_RootHelper.intance.mRootHight;
                            panel.GetComponent<RectTransform>().sizeDelta=new Vector2(width,height);
                            FPanelHelper.OpenPanelAnim(panel);
                            // If a rate entry is already queued, this new panel stays active and
                            // is not tracked.
                            if (!intance.dialoglst.ContainsKey(HallDialog.rate))
                            {
                                intance.dialoglst.Add(HallDialog.rate, panel);
                                panel.SetActive(false);
                                SelectDialog();
                            }
						}
					}, 10);
                }
                else
                {
                    if (intance == null)
                        return;

                    GameObject tips = FPAlertDialog.showDialog(intance.gameObject, null, FPAlertDialog.AlertStyle.Message, message, true);
                    if (!intance.dialoglst.ContainsKey(HallDialog.rate))
                    {
                        intance.dialoglst.Add(HallDialog.rate, tips);
                        tips.SetActive(false);
                        SelectDialog();
                    }
                }
                UserData.configs.Remove("mobile_notice");
            }
        }
    }

	void ShowThanksTable()
	{
		// The dialog opens only when ActiveNew is 2, and it is queued under the active kind.
		if (HallInfo.instance.player.ActiveNew==2)
		{
			GameObject dialog = Instantiate(UnityEngine.Resources.Load("ThankGivingDay")) as GameObject;
			dialog.transform.parent = GameObject.Find("Panel").transform.FindChild("HallPanel").transform;
			dialog.transform.localScale = new Vector3(1f, 1f, 1f);
			dialog.transform.localPosition = new Vector3(0, 0, -500f);
			TweenFunc.OpenDaskAnimation(dialog, 0.3f, 0.8f);
			if (!intance.dialoglst.ContainsKey(HallDialog.active))
			{
				intance.dialoglst.Add(HallDialog.active, dialog);
				dialog.SetActive(false);
				SelectDialog();
			}
		}
	}

	void RequireBastUrl()
	{
		string url=Configs.HttpServerUrl + "/main/special_rooms.php?ac=list"+"&sessionKey="+UserData.sessionKey;
		// The logged URL leaves out the session key that the real request carries.
		Debug.Log ("RequireBastUrl:" + Configs.HttpServerUrl + "/main/special_rooms.php?ac=list");
		BJRequestURL.RequestTextUrl (url, delegate (object data) {
			if (data == null){
				return;
			}
			string msgobj = data.ToString(); 
			if (string.IsNullOrEmpty (msgobj)) {
				return;
			}
			Hashtable json = (Hashtable)MiniJSON.jsonDecode(msgobj);

			// Each reply replaces the whole table. Empty or null replies leave the old value in
			// place.
			HallBastData=json;
			Debug.Log ("HallBastData:"+MiniJsonExtensions.toJson(HallBastData));
		});
	}
	
	void CheckAD()
	{
		AppCenter.CheckNewApp();
	}
	/// <summary>
	/// Shows only the first queued dialog in the fixed order turnTable, active, register, rate. For
	/// example, with rate and active both queued, only active appears until it is removed.
	/// </summary>
	public void SelectDialog(){
		if (dialoglst.ContainsKey(HallDialog.turnTable))
		{
			dialoglst[HallDialog.turnTable].SetActive(true);
		}else if(dialoglst.ContainsKey(HallDialog.active)){
			dialoglst[HallDialog.active].SetActive(true);
		}else if(dialoglst.ContainsKey(HallDialog.register))
		{
			dialoglst[HallDialog.register].SetActive(true);
		}else if(dialoglst.ContainsKey(HallDialog.rate))
		{
			dialoglst[HallDialog.rate].SetActive(true);	
		}
		
	}
	/// <summary>
	/// Expected to be called when a dialog closes: it drops that kind and shows the next one. A
	/// kind that is not queued changes nothing.
	/// </summary>
	public void OpenOtherDialog(HallDialog state)
	{
		if (dialoglst.ContainsKey(state))
		{
			dialoglst.Remove(state);
			SelectDialog();
		}
	}

	public static void loading()
	{
		// The loading object is created but not kept, so nothing here removes it.
		GameObject obj = Instantiate(UnityEngine.Resources.Load("Loading")) as GameObject;
		Debug.LogError ("loading----");
	}
}
