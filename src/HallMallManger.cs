/*
 * Runs the mall panel, which has a shop tab and an owned-items tab. Awake binds the player's
 * golds, stones and seniorVip values to setter properties and hides the panel. Start wires the
 * buttons and loads the data. It decodes the prop JSON into diamondList and myDiamondList, then
 * clones one item prefab per entry into two grids. selectPropClick records the chosen item in
 * currentPropScript. The buy button and every request callback read that field to decide whether
 * to buy, activate or receive the item. Successful requests change the local balances, play
 * animations and re-request the owned list, and MyDiamondCallback rebuilds that grid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Cyrador.Game;
using obtarix.framework.data.binding;

/// <summary>
/// 商城Panel控制类
/// </summary>
public class HallMallManger : MonoBehaviour {

	public UUIEventListener backButt;

	public UUIEventListener propButt;
	public UUIEventListener myProp;
	public UUIEventListener BuySeniorVipButt;
	public UUIEventListener buyPropButt;

	/// <summary>
	/// The parents of the golds and stones texts also serve as anchors for the floating "+N" and
	/// "-N" texts that TextAnim creates.
	/// </summary>
	public Text golds, stones, discountPrice;

	public GameObject openSeniorVip;

    public Transform propGrid;//道具网格
    public Transform myPropGrid;//我的道具网格
	public Text currentStone;//道具价格
	public Text currentPropInfo;//道具介绍
	public Transform PropUI;//道具UI
    public GameObject panel;//道具的panel
    public Transform buyPropAnimation;//购买动画的Gird
    /// <summary>
    /// The item currently selected in either grid. It stays null until the first call to
    /// selectPropClick. buttState, buyPropAnim and the request callbacks dereference it, so an item
    /// must be selected before the buy button or those callbacks run.
    /// </summary>
    public HallProplistInfo currentPropScript;
    public Image myPropHot;//我的道具红点

    /// <summary>
    /// The loading overlay and the id of a pending HTTP request. deletLoading destroys the overlay
    /// and cancels the request, and a handlerid of 0 means there is nothing to cancel.
    /// </summary>
    private GameObject load;//网络连接
    private int handlerid = 0;

    /// <summary>
    /// Shop entries in grid order; diamondObj holds the clone for each entry at the same index.
    /// ProcessDiamondListData rebuilds the list, and FindPolishCard searches it for pid 31.
    /// </summary>
    private List<FPPropInfo> diamondList = new List<FPPropInfo>();//物品商城数据
	public List<FPPropInfo> myDiamondList = new List<FPPropInfo>();//我的物品商城数据
    /// <summary>
    /// Extra card details whose Purpose text is copied onto owned pid 30 items. The list is
    /// replaced only when a non-empty detail list arrives.
    /// </summary>
    public List<FPPropInfo> myCardsDetailList = new List<FPPropInfo>();//物品详情－带财运

    /// <summary>
    /// Each list holds the item scripts cloned into its grid. Element 0 is the default selection
    /// when a tab opens or data loads.
    /// </summary>
    public List<HallProplistInfo> diamondObj = new List<HallProplistInfo>();//物品商城
	public List<HallProplistInfo> myDiamondObj = new List<HallProplistInfo>();//我的物品

	/// <summary>
	/// Set to true whenever this panel hands over to the shop panel.
	/// </summary>
	public static bool IsRest;

    public static HallMallManger intance = null;

    /// <summary>
    /// The assignment replaces any earlier HallMenu._callBack, so the red-dot count reaches only
    /// this instance. With the ONE_WAY binding, changes to the player's golds, stones and seniorVip
    /// reach SetGolds, SetStones and SetSeniorVip.
    /// </summary>
    private void Awake() {
        intance = this;
        HallMenu._callBack = (int num) =>
        {
            SetPropPointNum = num;
        };

        Binding.bind(HallInfo.instance.player, this, DataUtil.Hash("golds", "SetGolds", "stones", "SetStones", "seniorVip", "SetSeniorVip"), BindingMode.ONE_WAY);
        discountPrice.text = string.Format(Localization.instance.Get("mall_tip"), 95);

		// The panel is deactivated right away. Unity runs Start only once the object is first
		// active, so the button wiring and the first data load wait until the panel is first
		// shown.
		intance.gameObject.SetActive (false);
    }

	void Start () {

		backButt.onClick += backlistener;
		propButt.onClick += proplistener;
		myProp.onClick += myProplistener;
		BuySeniorVipButt.onClick += buySeniorViplistener;
		buyPropButt.onClick += buyProplistener;
		// The buy button's container stays hidden until diamondCallback finds at least one shop
		// item.
		buyPropButt.transform.parent.gameObject.SetActive (false);
		panel.SetActive (false);
		diamondCallback ();
	}//--

	/// <summary>
	/// Each reference is null-checked because a destroyed Unity object compares equal to null, and
	/// unsubscribing through it would throw.
	/// </summary>
	void OnDestroy()
	{
		if(backButt != null)
		{
			backButt.onClick -= backlistener;
		}
		if(propButt != null)
		{
			propButt.onClick -= proplistener;
		}
		if(myProp != null)
		{
			myProp.onClick -= myProplistener;
		}
		if(BuySeniorVipButt != null)
		{
			BuySeniorVipButt.onClick -= buySeniorViplistener;
		}
		if(buyPropButt != null)
		{
			buyPropButt.onClick -= buyProplistener;
		}
	}
    
	//返回大厅
	void backlistener(GameObject obj)
    {
		SoundsManager.Tap();
        // Moving the panel back to its stored position is how it closes.
        transform.GetComponent<PositionTween>().ReturnPosition();
	}//--

	//道具
	public void proplistener(GameObject obj)
    {
		SoundsManager.Tap();
        BGTools.changeButtUI (obj.transform, true, Color.white);
		BGTools.changeButtUI (myProp.transform, false ,Color.grey);

        myPropGrid.parent.gameObject.SetActive(false);
        propGrid.parent.gameObject.SetActive(true);
        propGrid.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();
		if (diamondObj.Count > 0) {
			panel.SetActive(true);
			selectPropClick (diamondObj [0]);
		} else {
			panel.SetActive(false);
		}
	}//--

	//我的道具
	private void myProplistener(GameObject obj){
		SoundsManager.Tap();
		BGTools.changeButtUI (obj.transform, true, Color.white);
		BGTools.changeButtUI (propButt.transform, false ,Color.grey);

        myPropGrid.parent.gameObject.SetActive(true);
        propGrid.parent.gameObject.SetActive(false);
        myPropGrid.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();
		if (myDiamondObj.Count > 0) {
			panel.SetActive(true);
			selectPropClick (myDiamondObj [0]);
		} else {
			panel.SetActive(false);
		}
	}//--

	/// <summary>
	/// Nothing happens unless a HallShopManger instance exists. Otherwise it closes this panel,
	/// opens the shop panel and presses that panel's chip button, so the shop opens on its chip
	/// page.
	/// </summary>
	private void buySeniorViplistener(GameObject obj){
		SoundsManager.Tap();
		if (HallShopManger.intance) {
			transform.GetComponent<PositionTween>().ReturnPosition();
			HallShopManger.intance.GetComponent<PositionTween>().SetPositon();
			HallShopManger.intance.showPanel(true);
			HallShopManger.intance.listener(HallShopManger.intance.buyChipButt.gameObject);
			IsRest = true;
		}
	}//--

	//商店购买道具
	private void buyProplistener(GameObject obj){
		SoundsManager.Tap();
		if (currentPropScript != null) {
			if (currentPropScript._propType == HallProplistInfo.propType.MallProp) {
				BuyDiamondReq (currentPropScript.fpPropInfo);
			} else {
				Transform buttText = buyPropButt.transform.FindChild ("Text");
				string Prpoid = currentPropScript.fpPropInfo.Pid;
				if (Prpoid == "30") {
					//caitu
					BuyDiamondReq (FindPolishCard ());
				} else if (Prpoid == "31") {
					ActiveDiamondReq (currentPropScript.fpPropInfo);
                } else {
					ReceiveDiamondReq (currentPropScript.fpPropInfo);
				}
			}
		}
	}//--

	//商店换取宝石
	private void OpenShopPanel(GameObject obj) {
		
		if (HallShopManger.intance) {
			transform.GetComponent<PositionTween> ().ReturnPosition ();
			HallShopManger.intance.GetComponent<PositionTween> ().SetPositon ();
			HallShopManger.intance.showPanel (true);
			HallShopManger.intance.listener (HallShopManger.intance.buyStoneButt.gameObject);
			IsRest = true;
		}
	}//--

	/// <summary>
	/// Safe to call repeatedly, since both steps check their state first. Clearing handlerid makes
	/// a later call skip the cancel.
	/// </summary>
	private void deletLoading()
	{
		if (load != null) {
			DestroyImmediate (load);
			load = null;
		}
		if (handlerid > 0) {
			BGHttpRequest.cancelRequest(handlerid);
			handlerid = 0;
		}
	}//--

	/// <summary>
	/// 商城物品
	/// </summary>
	public void DiamondListReqUrl(){
		string url =Configs.HttpServerUrl +
            "/main/purpose.php?sessionKey=" + UserData.sessionKey;

        Debug.LogError("DiamondListReq----" + Configs.HttpServerUrl + "/main/purpose.php");
    }//--

	/// <summary>
	/// 我的物品
	/// </summary>
	public void RefashMyDiamondListReq(){
		string url = Configs.HttpServerUrl +
			"/main/purpose.php?sessionKey=" + UserData.sessionKey;
		Debug.LogError("myDiamondListUrl----" + Configs.HttpServerUrl + "/main/purpose.php");
		BGHttpRequest.simpleRequest(new HttpRequestCallBack(MyDiamondCallback), BGHttpRequest.RequestType.TEXT, url, false, false);
		// The previous overlay is destroyed first, so only one overlay stays referenced by load.
		if (load != null) {
			DestroyImmediate (load);
		}
		load = FPAlertDialog.showloading (myPropGrid.parent, Vector3.zero);
	}//--


	/// <summary>
	/// Polls FPanelData.ProplistStr until it is non-null, showing an overlay on each attempt. Then
	/// it decodes the JSON and builds both grids from it.
	/// </summary>
	private void diamondCallback()
	{
		// Removes the overlay left by the previous polling attempt before a new one is created.
		deletLoading ();
		if (intance == null) {
			return;
		}

		load = FPAlertDialog.showloading (intance.transform, Vector3.zero);
		// While the data is still null, the method schedules itself again with a delay argument of
		// 200 and returns. The overlay stays up until the next attempt clears it.
		if (FPanelData.ProplistStr == null) {
			FrameDelayCall.Add (()=> {
				diamondCallback ();
			}, 200);
			return;
		} 
        deletLoading ();
		string data = FPanelData.ProplistStr;
		// An empty string or a non-object JSON ends the load silently, and the grids keep whatever
		// they showed before.
		if (string.IsNullOrEmpty(data))
			return;
		
		Hashtable table = MiniJSON.jsonDecode(data) as Hashtable;
		
		if (table == null) {
			return;
		}
		panel.SetActive (true);
		//道具
		Hashtable table1 = table ["props_new"] as Hashtable;
		if (table1 == null) {
			return;
		}
		ArrayList cardList = table1 ["card"] as ArrayList;
		ArrayList packagelist = table1 ["package"] as ArrayList;
		ArrayList count_cardList = table1 ["count_card"] as ArrayList;
        ArrayList all_cardList = table1["all_card"] as ArrayList;//我的物品里关联的关联自己的物品列表
        // Shop items are built before owned items. ShowMyDiamondItems copies each Purpose text
        // from diamondObj, so it needs the current shop items in place.
        ProcessDiamondListData (cardList, packagelist, count_cardList);

		ArrayList myDiamondData = table ["diamond"] as ArrayList;
        ArrayList mysimle = table["smile"] as ArrayList;
        ArrayList mypaoguan = table["amount"] as ArrayList;
        ProcessMyDiamondListData (myDiamondData,mysimle,mypaoguan, all_cardList);

        // Shows the buy button and selects the first shop item only when the shop list is
        // non-empty.
        if (diamondObj.Count > 0) {
			buyPropButt.transform.parent.gameObject.SetActive (true);
			selectPropClick (diamondObj [0]);
		}
        
	}//--

	/// <summary>
	/// Callback for RefashMyDiamondListReq. A null response re-sends the request after a delay
	/// argument of 200, with no limit on retries. Any other response rebuilds the owned list from
	/// the "diamond", "smile" and "amount" arrays.
	/// </summary>
	private void MyDiamondCallback(object Data)
	{
		if (Data == null) {
			FrameDelayCall.Add (()=> {
				RefashMyDiamondListReq ();
			}, 200);
			return;
		}
		deletLoading ();

		string data = Data.ToString();
		
		Hashtable table = MiniJSON.jsonDecode(data) as Hashtable;
        
		if (table == null)
			return;

		var table1 = table["props_new"] as Hashtable;
		
		// This response must contain a "props_new" object.
		ArrayList all_cardList = table1["all_card"] as ArrayList;
		ArrayList myDiamondData = table ["diamond"] as ArrayList;
        ArrayList mysimle = table["smile"] as ArrayList;
        ArrayList mypaoguan = table["amount"] as ArrayList;
		ProcessMyDiamondListData (myDiamondData, mysimle, mypaoguan,all_cardList);
		// The same "smile" and "amount" arrays are passed on to HallStartAllPointUrl.
		HallStartAllPointUrl.SetOwnedItems(mysimle, mypaoguan);

		// Resets the selection only when an owned item is selected. After a shop purchase the
		// bought shop item stays selected, and buyPropAnim relies on that.
		if(currentPropScript._propType == HallProplistInfo.propType.MyProp)
		{
			if (myDiamondObj.Count > 0) {
				buyPropButt.transform.parent.gameObject.SetActive (true);
				selectPropClick (myDiamondObj [0]);
			}
		}
    }//--

	/// <summary>
	/// 处理钻石商城的数据
	/// </summary>
	private void ProcessDiamondListData(ArrayList cardList ,ArrayList packagelist, ArrayList count_cardlist) {
        
		diamondList.Clear ();

		//钻石篇的处理
		if (count_cardlist != null && count_cardlist.Count > 0) {
			for (int i = 0; i < count_cardlist.Count; i++) {
				FPPropInfo info = new FPPropInfo ();
				Hashtable table = count_cardlist[i] as Hashtable;
				info.Pid = table["pid"].ToString();
                // Only count_card entries with pid 31 or 39 are kept; all others are dropped.
                if (info.Pid == "31" || info.Pid == "39")
                {
                    info.Pid = table["pid"].ToString();
                    info.Pchips = table["pchips"].ToString();
                    info.Pstones = table["pstones"].ToString();
                    info.Poristones = table["poristones"].ToString();
                    info.Bonuscharms = table["bonuscharms"].ToString();
                    info.Bonuschips = table["bonuschips"].ToString();
                    info.Timelen = table["timelen"].ToString();
                    info.Purpose = table["purpose"].ToString();
                    diamondList.Add(info);
                }
			}
		}

		if (packagelist != null && packagelist.Count > 0) {
			for (int i = 0; i < packagelist.Count; i++) {
				Hashtable table = packagelist [i] as Hashtable;
				if(table != null)
				{
					FPPropInfo info = new FPPropInfo ();
					info.Pid = table ["pid"].ToString();
                    if (info.Pid == "7" || info.Pid == "8")
                    {
                        info.Pchips = table ["pchips"].ToString ();
                        info.Pstones = table ["pstones"].ToString ();
                        info.Poristones = table ["poristones"].ToString ();
                        info.Bonuscharms = table ["bonuscharms"].ToString ();
                        info.Bonuschips = table ["bonuschips"].ToString ();
                        info.Timelen = table ["timelen"].ToString ();
                        // Convert.ToString returns an empty string for a null purpose, where
                        // ToString would throw.
                        info.Purpose = Convert.ToString(table["purpose"]);
                        diamondList.Add(info);
                    }
				}
			}
		}
		if (cardList != null && cardList.Count > 0) {
			for (int i = 0; i < cardList.Count; i++) {
				Hashtable table = cardList [i] as Hashtable;
				if(table != null)
				{
					FPPropInfo info = new FPPropInfo ();
					info.Pid = table ["pid"].ToString ();
					info.Pchips = table ["pchips"].ToString ();
					info.Pstones = table ["pstones"].ToString ();
					info.Poristones = table ["poristones"].ToString ();
					info.Bonuscharms = table ["bonuscharms"].ToString ();
					info.Bonuschips = table ["bonuschips"].ToString ();
                    // Card entries without a first_bonus key get "0". These entries get no
                    // Purpose, so their description text is empty.
                    if (table.ContainsKey("first_bonus")) {
                        info.FirstBonus = table["first_bonus"].ToString();
                    } else {
                        info.FirstBonus = "0";
                    }
					info.Timelen = table ["timelen"].ToString ();
					diamondList.Add (info);
				}

			}
		}    
		ShowDiamondItems ();
	}

    /// <summary>
    /// 处理我的钻石商城数据
    /// </summary>
    private void ProcessMyDiamondListData(ArrayList myDiamondData, ArrayList mySimleData, ArrayList myPaoguanData,ArrayList _myCardsDetaillist) {
        myDiamondList.Clear();


        if (myPaoguanData != null && myPaoguanData.Count > 0)
        {
            for (int i = 0; i < myPaoguanData.Count; i++)
            {
                Hashtable table = myPaoguanData[i] as Hashtable;
                if (table != null && table.ContainsKey("amount"))
                {
                    // An amount entry counts only when its amount parses to more than zero and its
                    // pid is 31 or 39. For example, amount "0" is skipped, and amount "2" with pid
                    // 31 is added. int.Parse throws on a non-integer amount.
                    if (int.Parse(table["amount"].ToString()) > 0)
                    {
                        FPPropInfo info = new FPPropInfo();
                        info.Pid = table["pid"].ToString();
                        info.Amount = table["amount"].ToString();
                        if (info.Pid == "31" || info.Pid == "39")
                        {
                            myDiamondList.Add(info);
                        }
                    }
                    
                }
            }
        }

        if (mySimleData != null && mySimleData.Count > 0)
        {
            for (int i = 0; i < mySimleData.Count; i++)
            {
                FPPropInfo info = new FPPropInfo();
                var sm = (Hashtable)mySimleData[i];
                info.Pid = sm["pid"].ToString();
                info.Deadline = sm["deadline"].ToString();
                myDiamondList.Add(info);
            }
        }
        if (myDiamondData != null && myDiamondData.Count > 0)
        {
            for (int i = 0; i < myDiamondData.Count; i++)
            {
                Hashtable table = myDiamondData[i] as Hashtable;
                if(table != null)
                {
                    FPPropInfo info = new FPPropInfo();
                    info.Upid = table["upid"].ToString();
                    info.Uid = table["uid"].ToString();
                    info.Pid = table["pid"].ToString();
                    info.Bonuschips = table["bonuschips"].ToString();
                    info.Bonuscharms = table["bonuscharms"].ToString();
                    info.Type = table["type"].ToString();
                    info.Createdate = table["createdate"].ToString();
                    info.Deadline = table["deadline"].ToString();
                    info.Usertime = table["usetime"].ToString();
                    info.Amount = table["amount"].ToString();
                    info.Status = table["status"].ToString();
                    myDiamondList.Add(info);
                }
            }
        }

        if (_myCardsDetaillist != null && _myCardsDetaillist.Count > 0)
        {
            // The detail list is cleared only here, so a null or empty input keeps the previous
            // details.
            myCardsDetailList.Clear();
            int lend = _myCardsDetaillist.Count;
            for (int i = 0; i < lend; i++)
            {
                Hashtable table = _myCardsDetaillist[i] as Hashtable;
                if (table != null)
                {
                    FPPropInfo info = new FPPropInfo();
                    info.Pid = table["pid"].ToString();
                    info.Pchips = table["pchips"].ToString();
                    info.Pstones = table["pstones"].ToString();
                    info.Poristones = table["poristones"].ToString();
                    info.Bonuscharms = table["bonuscharms"].ToString();
                    info.Bonuschips = table["bonuschips"].ToString();
                    info.Purpose = table["purpose"].ToString();
                    myCardsDetailList.Add(info);
                }
            }
        }

        Debug.Log("myPaoguanData----->" + (myPaoguanData != null ? myPaoguanData.Count : 0) + "myDiamondData=" + (myDiamondData != null ? myDiamondData.Count : 0));
        ShowMyDiamondItems();
    }
    /// <summary>
    /// Selects the prop click.
    /// </summary>
    /// <param name="_propinfo">Fp property info.</param>
	private void selectPropClick(HallProplistInfo _propinfo)
	{
		SoundsManager.Tap();
		if (currentPropScript != null) {
            
			currentPropScript.cardName.color = new Color (201 / 255f, 38 / 255f, 89 / 255f);
			currentPropScript.selectItem.SetActive (false);
		}

		_propinfo.cardName.color = new Color (243 / 255f, 255 / 255f, 29 / 255f);
		_propinfo.selectItem.SetActive (true);
		currentPropScript = _propinfo;

		// The buy button is shown by default, and the pid branches below hide it where needed.
		Text buttText = buyPropButt.transform.FindChild ("Text").GetComponent<Text>();
		buyPropButt.gameObject.SetActive (true);
		if (_propinfo != null) {
			
			this.currentPropUI (PropUI, _propinfo.fpPropInfo.Pid);
		    FPPropInfo info = _propinfo.fpPropInfo;
			currentPropInfo.text = _propinfo.fpPropInfo.Purpose;
			currentPropInfo.GetComponent<TextWidth> ().refashGridHight ();
			// buttState sets the button's color, enabled state and label from Usestate first. The
			// branches below may then overwrite only the label.
			buttState(buyPropButt.gameObject ,_propinfo.fpPropInfo.Usestate);
		}
        
		List<HallProplistInfo> curScripts = new List<HallProplistInfo>();

		// Shop items show their stone price, so a Pstones value of "1200" is shown as
		// NumberUtil.formatAddDou("1200").
		if (_propinfo._propType == HallProplistInfo.propType.MallProp) {
			curScripts = diamondObj;
			buttText.text = Localization.instance.Get ("get");
			if (_propinfo != null) {
				currentStone.transform.parent.gameObject.SetActive (true);
				currentStone.text = NumberUtil.formatAddDou (_propinfo.fpPropInfo.Pstones);
			}
		}
        else
        {
            curScripts = myDiamondObj;
			if (_propinfo != null) {
				currentStone.transform.parent.gameObject.SetActive (false);
				string Prpoid = currentPropScript.fpPropInfo.Pid;
				// An owned pid 30 item hides the button when a pid 31 item is already owned.
				// Otherwise it shows the icon and price of the shop's pid 31 entry, if there is
				// one, which buyProplistener will buy.
				if (Prpoid == "30") {
					buttText.text = Localization.instance.Get ("get");
					if (findPolishCard ()) {
						buyPropButt.gameObject.SetActive (false);
					}else if (FindPolishCard () != null) {
						currentStone.transform.parent.gameObject.SetActive (true);
						this.currentPropUI (PropUI, FindPolishCard().Pid);
						currentStone.text = NumberUtil.formatAddDou (FindPolishCard ().Pstones);
					}
				} else if (Prpoid == "31") {
					buttText.text = Localization.instance.Get ("activation");
				} else if (Prpoid == "39" || Prpoid == "7" || Prpoid == "8") {
                    buyPropButt.gameObject.SetActive(false);
                } else {
					buttText.text = currentPropScript.fpPropInfo.Usestate == "0" ? Localization.instance.Get ("diamond_receive_btn") : Localization.instance.Get ("diamond_receive_success_button_name");
				}
			}
		}
	}//--

	/// <summary>
	/// Ignores the state argument and reads Usestate from currentPropScript, so currentPropScript
	/// must already point at the item. Usestate "0" gives a white, enabled button with the receive
	/// label; any other value gives a grey, disabled button with the received label.
	/// </summary>
	private void buttState(GameObject butt, string state){

		butt.GetComponent<Image> ().color = currentPropScript.fpPropInfo.Usestate == "0" ? Color.white : Color.grey;
		butt.GetComponent<Button> ().enabled = currentPropScript.fpPropInfo.Usestate == "0"? true : false;

		Text buttText = butt.transform.FindChild ("Text").GetComponent<Text>();
		buttText.color = currentPropScript.fpPropInfo.Usestate == "0" ? Color.white : Color.grey;
		buttText.text = currentPropScript.fpPropInfo.Usestate == "0" ? Localization.instance.Get("diamond_receive_btn") : Localization.instance.Get("diamond_receive_success_button_name");
	}//--

	/// <summary>
	/// Reports whether any owned item has pid 31, stopping at the first match.
	/// </summary>
	private bool findPolishCard() {

		bool b_Have = false;
		for (int i = 0; i < myDiamondObj.Count; i++) {
			if (myDiamondObj [i].fpPropInfo.Pid == "31") {
				b_Have = true;
				break;
			}
		}

		return b_Have;
	}//--

	/// <summary>
	/// Returns the first shop entry with pid 31, or null when there is none.
	/// </summary>
	private FPPropInfo FindPolishCard() {

		FPPropInfo _info = null;
		for (int i = 0; i < diamondList.Count; i++) {
			if (diamondList [i].Pid == "31") {
				_info = diamondList [i];
				break;
			}
		}

		return _info;
	}//--

    /// <summary>
    /// Destroys every existing shop clone right away, so none stays in the grid when it is laid out
    /// again. It then clones one item per diamondList entry and subscribes each clone's click to
    /// selectPropClick.
    /// </summary>
    private void ShowDiamondItems()
    {
        //删除已有的项目
        foreach (HallProplistInfo item in diamondObj)
        {
            DestroyImmediate(item.gameObject);
        }
        diamondObj.Clear();
        //开始添加所有的项目
        for (int i = 0; i < diamondList.Count; i++)
        {
            GameObject item = CloneObj(propGrid, "ProplistPrefab");
            HallProplistInfo script = item.GetComponent<HallProplistInfo>();
            script._propType = HallProplistInfo.propType.MallProp;
            script.fpPropInfo = diamondList[i];
            script._click += selectPropClick;
            diamondObj.Add(script);
        }
        propGrid.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();
    }
    /// <summary>
    /// Shows my diamond items.
    /// </summary>
    private void ShowMyDiamondItems()
    {
        //删除已有的项目
        foreach (HallProplistInfo item in myDiamondObj) {
            DestroyImmediate(item.gameObject);
        }
        myDiamondObj.Clear();
        //开始添加所有的项目
        for (int i = 0; i < myDiamondList.Count;i++ )
        {
            GameObject item = CloneObj(myPropGrid, "ProplistPrefab");
            HallProplistInfo script = item.GetComponent<HallProplistInfo>();
            script._propType = HallProplistInfo.propType.MyProp;
			script.fpPropInfo = myDiamondList[i];
            script._click += selectPropClick;
            myDiamondObj.Add(script);
        }
        myPropGrid.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();
		for (int i = 0; i < myDiamondObj.Count; i++) {
			
			FPPropInfo info = myDiamondObj [i].fpPropInfo;
			// The shop scan has no break, so when several shop entries share a pid, the last one's
			// Purpose wins.
			for (int j = 0; j < diamondObj.Count; j++) {
				
				FPPropInfo _info = diamondObj [j].fpPropInfo;
				if (info.Pid == _info.Pid) {
					info.Purpose = _info.Purpose;
				}
            }
            // pid 30 items then take the Purpose of the first matching detail entry, which
            // replaces any shop text copied above.
            if (info.Pid == "30")
            {
                for (int k = 0; k < myCardsDetailList.Count; k++)
                {
                    FPPropInfo _info = myCardsDetailList[k];
                    if (info.Pid == _info.Pid)
                    {
                        info.Purpose = _info.Purpose;
                        break;
                    }
                }
            }
		}

    }

    //克隆button
    private GameObject CloneObj(Transform parent, string name)
    {
		// Loads the named prefab from a Resources folder; a missing resource makes the later
		// transform calls throw.
		GameObject perfabObj = UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;
		// Assigning transform.parent keeps the world transform. The local scale and position are
		// reset next so the clone sits at the parent's origin at unit scale.
		perfabObj.transform.parent = parent;
		perfabObj.transform.localScale = Vector3.one;
        perfabObj.transform.localPosition = Vector3.zero;
        return perfabObj;
    }
	//道具UI
	private GameObject currentPropUI(Transform parent, string pid) {

		if (PropUI.childCount > 0 && parent.name == "propUI") {
			GameObject curpropObj = PropUI.GetChild (0).gameObject;
			DestroyImmediate (curpropObj);
			curpropObj = null;
		}
		string resName = "PropUIPrefab/propImage_" + pid;
		GameObject _propObj = CloneObj (parent, resName);
		_propObj.GetComponent<Image> ().SetNativeSize ();
		return _propObj;
	}//--

    /// <summary>
    /// Buys the diamond req.
    /// </summary>
    /// <param name="_propInfo">Fp property info.</param>
    private void BuyDiamondReq(FPPropInfo _propInfo) {
        if (_propInfo == null)
            return;

        // Pstones must parse as a 64-bit integer; for example, 300 stones against a Pstones of
        // "500" shows the dialog.
        if (HallInfo.instance.player.stones < Convert.ToInt64(_propInfo.Pstones))
        {
            //这里设置弹出框
            FPAlertDialog.showDialog(gameObject, OpenShopPanel, FPAlertDialog.AlertStyle.Message, LangPack.getLang("pay_fail", string.Empty), false);
            return;
        }

        string url = Configs.HttpServerUrl + "/main/stones_golds.php?ac=diamond&pid=" + _propInfo.Pid + "&sk=" + UserData.sessionKey;
        // The handler id is stored, so deletLoading and the overlay can cancel this request.
        handlerid = BGHttpRequest.simpleRequest(new HttpRequestCallBack((Data) =>
        {
            if(Data == null)
            {
                deletLoading();
                return;
            }

            // The overlay is removed before parsing, so a later early return does not leave it
            // showing.
            deletLoading();

            string data = Data.ToString();
            if (string.IsNullOrEmpty(data))
                return;

            Hashtable table = MiniJSON.jsonDecode(data) as Hashtable;
            if (table != null)
            {
                string status = table["ret"].ToString();
                if (status == "0")
                {
					// A purchase of pid 18, 19, 20, 21 or 31 raises the red-dot count by one.
					if (_propInfo.Pid == "18" || _propInfo.Pid == "19" || _propInfo.Pid == "20" || _propInfo.Pid == "21") {
						HallInfo.instance.pointInfo.propPointNum += 1;
					} else if (_propInfo.Pid == "31") {
						HallInfo.instance.pointInfo.propPointNum += 1;
					}
					
					RefashMyDiamondListReq();
                    GameObject buyPropObj = currentPropUI(buyPropAnimation, _propInfo.Pid);

                    buyPropAnim(buyPropObj, propGrid.localPosition);
                    // The local stone balance drops by the price, and the player binding updates
                    // the label. For example, Pstones "500" floats "-500" and subtracts 500.
                    string dedString = "-" + _propInfo.Pstones;
                    TextAnim(stones.transform.parent, new Vector3(150, -23, 0), new Vector3(150, 30, 0), dedString);
					HallInfo.instance.player.stones -= Convert.ToInt64(_propInfo.Pstones);

					GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("pay_success_props", string.Empty));
                }
                else if (status == "1")
                {
                    //这里设置弹出框
                    FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("pay_fail", string.Empty), false);
                }
            }

        }), BGHttpRequest.RequestType.TEXT, url, false, false);

        string text = Localization.instance.Get("NetworkAnomaly1");
        Transform _tf = GameObject.Find("Canvas").transform;
        // The overlay is created after simpleRequest returns, so it already knows the request's
        // handler id.
        load = FPAlertDialog.showloading(_tf,Vector2.zero, null, text, false, handlerid, true);


    }//--

    /// <summary>
    /// Clones a floating-number prefab chosen by whether the text contains "+" or "-". It moves the
    /// clone from startPos to endPos over 0.5 seconds, then after a delay argument of 20 moves it
    /// 30 units higher over another 0.5 seconds and destroys it.
    /// </summary>
    private void TextAnim(Transform parent,Vector3 startPos, Vector3 endPos, string text)
    {
        Transform anim = null;
        if(text.Contains("+"))
            anim = CloneObj(parent, "AddNumTextAnim").transform;
        else if(text.Contains("-"))
            anim = CloneObj(parent, "JianNumTextAnim").transform;
        anim.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        if(anim == null) return;

        anim.GetComponent<Text>().text = text;
        anim.localPosition = startPos;
        UGUI_TweenAlpha.Begin(anim.gameObject, 0.5f, 1f, 0f);
        anim.DOLocalMove(endPos, 0.5f).OnComplete(delegate()
        {
            FrameDelayCall.Add(delegate()
             {
                 // A Unity object destroyed with its parent compares equal to null, so these
                 // checks stop tweens on a removed object.
                 if (anim == null)
                     return;
                 anim.DOLocalMove(new Vector3(endPos.x, endPos.y + 30, 0), 0.5f).OnComplete(delegate() {
                     if (anim == null)
                         return;
                     DestroyImmediate(anim.gameObject);
                     anim = null;
                 });
                 UGUI_TweenAlpha.Begin(anim.gameObject, 0.4f, 0f, 1f);
             }, 20);
        });
    }//--

    /// <summary>
    /// Buys the prop anim.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="gridPos">Grid position.</param>
    private void buyPropAnim(GameObject obj, Vector3 gridPos) {

		buyPropAnimation.localPosition = gridPos;
		float _starY = currentPropScript.transform.localPosition.y + propGrid.parent.localPosition.y;
	    float _starX = currentPropScript.transform.localPosition.x + propGrid.parent.localPosition.x;
		Vector3 _toPos_Star = new Vector3(_starX, _starY,0);
		obj.transform.localPosition = _toPos_Star;
		// The clone's Text child is hidden during the flight.
		obj.transform.FindChild ("Text").GetComponent<Text> ().gameObject.SetActive (false);
		float _endX = myProp.transform.localPosition.x - buyPropAnimation.localPosition.x ;
		float _endY = myProp.transform.localPosition.y - buyPropAnimation.localPosition.y ;

		Vector3 _toPos_End = new Vector3(_endX, _endY,0);
        obj.transform.DOLocalMove(_toPos_End, 0.5f).OnComplete(delegate() {
            FrameDelayCall.Add(delegate() {
                if (obj != null)
                    DestroyImmediate(obj);
            }, 20);
        });
    }//--

	/// <summary>
	/// Claims an owned item's reward. On state "0", it adds bonuschips to the player's golds and
	/// marks the item used with Usestate "1". It also clears the item's red dot, lowers the count
	/// without going below zero, and greys the button. For example, bonuschips 2000 floats "+2000".
	/// </summary>
	private void ReceiveDiamondReq(FPPropInfo _propInfo) {
		if (_propInfo == null)
			return;
		string url = Configs.HttpServerUrl +
			"/main/purpose.php?ac=diamond&upid=" + _propInfo.Upid +
			"&pid=" + _propInfo.Pid + 
			"&sk=" + UserData.sessionKey;
		
		BGHttpRequest.simpleRequest (new HttpRequestCallBack ((Data) => {
			
			if(Data == null)
			{
				return;
			}
			string data = Data.ToString();
			
			if (string.IsNullOrEmpty(data))
				return;
			
			Hashtable table = MiniJSON.jsonDecode(data) as Hashtable;
			if (table != null) {
				string status = table ["state"].ToString();
				if ("0".Equals(status)) {
					long bonuschips = Convert.ToInt64 (table ["bonuschips"]);
					
					string chip = "+" + bonuschips;
                    TextAnim(golds.transform.parent, new Vector3(150, -23, 0), new Vector3(150, 30, 0), chip);
					HallInfo.instance.player.golds += bonuschips;
					_propInfo.Usestate = "1";
					currentPropScript.hot.enabled = false;
					if (HallInfo.instance.pointInfo.propPointNum >0) {
						HallInfo.instance.pointInfo.propPointNum -= 1;
					}
					buttState(buyPropButt.gameObject ,_propInfo.Usestate);
				}
			}
		}), BGHttpRequest.RequestType.TEXT, url, false, false);
	}//--

	/// <summary>
	/// Activates the owned pid 31 item. Any non-null response counts as success. The refresh at the
	/// end reselects the first owned item, because MyDiamondCallback sees a MyProp selection.
	/// </summary>
	private void ActiveDiamondReq(FPPropInfo _propInfo)
    {
		if (_propInfo == null)
			return;

		string url = Configs.HttpServerUrl +
            "/main/purpose.php?ac=activeCard" + 
			"&sk=" + UserData.sessionKey;
		BGHttpRequest.simpleRequest (new HttpRequestCallBack ((data) => {


			if(data == null)
			{
				return;
			}
            PolishingCard();
            currentPropScript.hot.enabled = false;
            if (HallInfo.instance.pointInfo.propPointNum >0)
            {
                HallInfo.instance.pointInfo.propPointNum -= 1;
            }

            RefashMyDiamondListReq();
		}), BGHttpRequest.RequestType.TEXT, url, false, false);

    }//--

    /// <summary>
    /// 打磨闪卡的动画
    /// </summary>
    public void PolishingCard()
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("ActiveCaiDiamondPrefab"));
        obj.transform.parent = this.transform.parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        float width = UGUI_RootHelper.intance.mRootWidth;
        float hight = UGUI_RootHelper.intance.mRootHight;
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(width, hight);
    }//--

    IEnumerator delaySound()
    {
        // WaitForSeconds uses scaled time, so changes to Time.timeScale change this delay.
        yield return new WaitForSeconds(1);
        SoundsManager.PolishCardSound();
    }//--

    /// <summary>
    /// Write-only property fed by HallMenu._callBack. The owned-items red dot shows only while the
    /// count is above zero.
    /// </summary>
    public int SetPropPointNum
    {
        set
        {
            if (myPropHot == null)
                return;

            myPropHot.enabled = value > 0;
        }
    }//--

    /// <summary>
    /// Binding target for the player's golds. It formats the value with NumberUtil.formatAddDou.
    /// </summary>
    public long SetGolds
    {
        set
        {
            golds.text = NumberUtil.formatAddDou(value.ToString());
        }
    }//--

    public long SetStones
    {
        set
        {
            stones.text = NumberUtil.formatAddDou(value.ToString());
        }
    }//--

    /// <summary>
    /// The open-VIP object is shown only when seniorVip is zero or less; for example, 0 shows it
    /// and 3 hides it.
    /// </summary>
    public long SetSeniorVip
    {
        set
        {
            openSeniorVip.SetActive(value <= 0);
        }
    }//--
}
