/*
 * Shows a hall ranking panel with at most ten players per list (lotto lists from the server are
 * not capped), for one of four rankings (wins, lotto, level, gold) in either a world or a friend
 * scope. A ranking button or the scope toggle sets _rantype and _all_fbType, clears the old rows
 * and detail panels, and calls CloneRanksGolds, which picks one of eight grids from those two
 * fields. Win, level and gold lists are read from FPanelData and retried on a delay while still
 * null. Lotto lists are fetched over HTTP and built in lottoCallback. Each row's
 * HallGradeRankPrefab reads the static intance to decide what it shows, so both fields must be set
 * before rows are made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Cyrador.Game;

public class HallGradeRankManger : MonoBehaviour {

	public enum rankType
	{
		none,
		winType,
		lottoType,
		levelType,
		goldType,
	}
	/// <summary>
	/// Set only in ranklistener and read by every row's friendInfo setter and by lottoCallback to
	/// choose what to draw.
	/// </summary>
	public rankType _rantype;

	public enum All_FBtype
	{
		Alltype,
		FBtype,
	}
	public All_FBtype _all_fbType;
	/// <summary>
	/// Scope used for the last list build; ranklistener compares it with _all_fbType so that
	/// clicking the same ranking again reloads only after a scope change.
	/// </summary>
	private All_FBtype lastAll_FBType;

	public Transform infoParent;
	public UUIEventListener boxImageButt,winRankButt,lottoRankButt,levelRankButt,goldsRankButt;
	public GameObject allRankButt,fbRankButt;
	public UUIEventListener openRankButt;
	public GameObject alllistParent;
	/// <summary>
	/// Highlighted ranking button and highlighted scope button; each is greyed when another one
	/// takes its place.
	/// </summary>
	private GameObject selectRankButt,selectChangeButt;
	/// <summary>
	/// Grid of the list now shown; its parent is hidden before another list is chosen.
	/// </summary>
	private Transform selectCurrGrid;
	public Image boxImage;
	//0winworld 1lottoworld 2levelworld 3goldworld 4winfriend 5lottofriend 6levelfriend 7goldfriend
	public Transform[] grid;

	/// <summary>
	/// Row pinned for the local player; filled by SelfOtherRankInfo or SelflottoRankInfo, then
	/// overwritten if the player also appears in the fetched list.
	/// </summary>
	public Transform selfRankObj; 
	/// <summary>
	/// changeflag counts scope toggles (odd means world, even means friend, then it resets to 0);
	/// flag is 0 while the panel is closed and 1 while open.
	/// </summary>
	private int changeflag,flag;
	private GameObject load;
	private int handlerid;
	private static Dictionary<string , int> lz;

	public static HallGradeRankManger intance = null;
	void Awake()
	{
		intance = this;
	}

	/// <summary>
	/// startData runs the first scope toggle, which moves changeflag from 0 to 1 (world scope) and,
	/// with no ranking picked yet, selects the win ranking, so the world win list loads on start.
	/// </summary>
	void Start () {
		winRankButt.onClick += ranklistener;
		lottoRankButt.onClick += ranklistener;
		levelRankButt.onClick += ranklistener;
		goldsRankButt.onClick += ranklistener;
		boxImageButt.onClick += ChangeRankTypeClick;
		openRankButt.onClick += OpenRankClick;
		UUIEventListener.Get (boxImage.gameObject).onClick += OpenRankClick;

		FPanelHelper.ButtEnlargeAnim (openRankButt.gameObject , new Vector3(0.95f,0.95f,0.95f),0.07f);
		startData();
	}

	void startData(){
		ChangeRankTypeClick(allRankButt.gameObject);
	}

	void ranklistener(GameObject obj){
		SoundsManager.Tap ();
		if(selectRankButt !=null){
			// A repeated click on the current ranking is ignored unless the scope changed since
			// the last build; ChangeRankTypeClick relies on that to rebuild with the same button.
			if(selectRankButt == obj && lastAll_FBType == _all_fbType)
				return;
			BGTools.changeButtUI(selectRankButt.transform,false,Color.grey);
			selectRankButt.transform.FindChild("lightImage").gameObject.SetActive(false);
		}
		// Cancels the pending spinner and HTTP request before switching lists.
		deletLoading();
		DelInfoParent();
		lastAll_FBType = _all_fbType;
		BGTools.changeButtUI(obj.transform,true,Color.white);
		obj.transform.FindChild("lightImage").gameObject.SetActive(true);
		selectRankButt = obj;
		// Hides the previous list's container; CloneRanksGolds activates the one for the new
		// choice.
		if(selectCurrGrid != null){
			selectCurrGrid.parent.gameObject.SetActive(false);
		}
		// Chosen by GameObject name; a button with any other name changes the highlight but loads
		// no list.
		switch (obj.name){
			case "winRankButt":
				_rantype = rankType.winType;
				CloneRanksGolds();
				break;
			case "lottoRankButt":
			 	_rantype = rankType.lottoType;
			 	CloneRanksGolds();
				break;
			case "levelRankButt":
				_rantype = rankType.levelType;
				CloneRanksGolds();
				break;
			case "goldsRankButt":
				_rantype = rankType.goldType;
				CloneRanksGolds();
				break;
		}
	}

	/// <summary>
	/// Alternates scope on each call, ignoring obj: the first call gives changeflag 1 (Alltype),
	/// the second gives 2 (FBtype, then reset to 0), and the third gives 1 again.
	/// </summary>
	void ChangeRankTypeClick(GameObject obj){
		SoundsManager.Tap ();
		deletLoading();
		changeflag++;
		DelInfoParent();
		if(changeflag %2 ==1){
			BGTools.changeButtUI(allRankButt.transform,true,Color.white);
			_all_fbType= All_FBtype.Alltype;
			if(selectChangeButt != null && selectChangeButt != allRankButt.gameObject){
				BGTools.changeButtUI(selectChangeButt.transform,false,Color.grey);
			}
			selectChangeButt = allRankButt;
		}else if(changeflag %2 == 0){
			BGTools.changeButtUI(fbRankButt.transform,true,Color.white);
			_all_fbType = All_FBtype.FBtype;
			if(selectChangeButt != null && selectChangeButt != fbRankButt.gameObject){
			BGTools.changeButtUI(selectChangeButt.transform,false,Color.grey);
			}
			selectChangeButt = fbRankButt;
			changeflag = 0;
		}
		// Rebuilds the current ranking in the new scope; lastAll_FBType now differs, so
		// ranklistener does not return early.
		if(selectRankButt == null){
			ranklistener(winRankButt.gameObject);
		}else{
			ranklistener(selectRankButt);
		}

	}

	/// <summary>
	/// Even flag slides the panel from x -290 to 215 over 0.2 and shows the list. Odd flag slides
	/// it back, hides the list after the same 0.2 so it stays visible while moving, and closes
	/// detail panels.
	/// </summary>
	void OpenRankClick(GameObject obj){
		SoundsManager.Tap ();
		RectTransform parRectTransform = base.transform.GetComponent<RectTransform>();
		Vector2 closePos = new Vector2(-290,300);
		Vector2 openPos = new Vector2(215,300);
		// Scope buttons are shown only while opening.
		allRankButt.transform.parent.gameObject.SetActive((flag%2 == 0));
		if(flag %2 == 0){
			boxImage.enabled = true;
			BGTools.MoveXPanel(parRectTransform,closePos,openPos,0.2f);
			alllistParent.SetActive(true);
			flag++;
		}else{
			boxImage.enabled = false;
			BGTools.MoveXPanel(parRectTransform,openPos,closePos,0.2f);
			FrameDelayCall.AddTime(delegate { 
				alllistParent.SetActive(false);
			}, 0.2f);
			flag = 0;
			DelInfoParent();
		}
	}
	/// <summary>
	/// Grid index is the ranking offset (win 0, lotto 1, level 2, gold 3) plus 4 for friend scope;
	/// for example, gold in friend scope uses grid[7]. The chosen grid is emptied and its parent
	/// activated.
	/// </summary>
	public void CloneRanksGolds(){
		if(intance == null) return;
		ArrayList list = new ArrayList();
		Transform targetGrid = null;
		if(_rantype == rankType.winType){
			if(_all_fbType == All_FBtype.FBtype){
				grid[4].parent.gameObject.SetActive(true);
				list = FPanelData.friendRankWins;
				targetGrid = grid[4];
				delGridChild(4);
			}else{
				grid[0].parent.gameObject.SetActive(true);
				list = FPanelData.worldRankWins;
				targetGrid = grid[0];
				delGridChild(0);
			}
		}else if(_rantype == rankType.goldType){
			if(_all_fbType == All_FBtype.FBtype){
				list = FPanelData.friendRanksGolds;
				grid[7].parent.gameObject.SetActive(true);
				targetGrid = grid[7];
				delGridChild(7);
			}else{
				list = FPanelData.worldRanksGolds;
				grid[3].parent.gameObject.SetActive(true);
				targetGrid = grid[3];
				delGridChild(3);
			}
		}else if(_rantype == rankType.levelType){
			if(_all_fbType == All_FBtype.FBtype){
				list = FPanelData.friendRankLevel;
				grid[6].parent.gameObject.SetActive(true);
				targetGrid = grid[6];
				delGridChild(6);
			}else{
				list = FPanelData.worldRankLevel;
				grid[2].parent.gameObject.SetActive(true);
				targetGrid = grid[2];
				delGridChild(2);
			}
		}else if(_rantype == rankType.lottoType){
			if(_all_fbType == All_FBtype.FBtype){
				delGridChild(5);
				getFriendlottoListData();
				grid[5].parent.gameObject.SetActive(true);
				targetGrid = grid[5];
			}else{
				delGridChild(1);
				getWorldlottoListData();
				grid[1].parent.gameObject.SetActive(true);
				targetGrid = grid[1];
			}
			selectCurrGrid = targetGrid;
			// Lotto rows are built later by lottoCallback, so this branch returns before
			// cloneRanklistObj.
			return;
		}
		selectCurrGrid = targetGrid;
		if(targetGrid!= null){
			cloneRanklistObj(list,_rantype,targetGrid);
		}
	}

	/// <summary>
	/// A null list keeps the spinner, and CloneRanksGolds is scheduled again after a delay of 200;
	/// the retry is skipped once the lotto ranking has been chosen.
	/// </summary>
	void cloneRanklistObj(ArrayList list,rankType state ,Transform grid){
		deletLoading();
		load = FPAlertDialog.showloading(grid.parent, new Vector3(0, -30, 0));
		if(list == null){
			FrameDelayCall.Add(delegate() {
				if(_rantype != rankType.lottoType){
					CloneRanksGolds();
				}
			}, 200);
			return;
		}
		deletLoading();
		int index = 0;
		// The self row is filled first so that a match in the top ten can overwrite it.
		SelfOtherRankInfo();
		for(int i=0,e=list.Count;i<e;i++){
			if(i > 9){break;}
			index ++;
			// Ranks 1 to 10 follow list order and are written back onto the shared FPanelData
			// entries.
			GameObject refPrefab = CloneObj(grid,"gradeRankPrefab");
			((FriendInfo)list[i]).rank = (i+1).ToString();
			refPrefab.GetComponent<HallGradeRankPrefab>().friendInfo = ((FriendInfo)list[i]);
			if(((FriendInfo)list[i]).uid == HallInfo.instance.player.uid){
				selfRankObj.GetComponent<HallGradeRankPrefab>().friendInfo = ((FriendInfo)list[i]);
			}
		}
		grid.GetComponent<UpdateGrid_WidthOrHight>().refashGrid(index);
	}

	/// <summary>
	/// Rank "20" makes the row show "?" as its icon. Win ranking shows the FPanelData self win
	/// total for the current scope; the other rankings store gold plus bank.
	/// </summary>
	void SelfOtherRankInfo(){
		FriendInfo info = new FriendInfo();
		info.rank = "20";
		info.uid = HallInfo.instance.player.uid;
		info.vip = HallInfo.instance.player.vip.ToString();
		info.seniorVip = HallInfo.instance.player.seniorVip.ToString();
		info.texture = HallInfo.instance.player.MainTexture;
		info.name = HallInfo.instance.player.nickname;
		info.level = HallInfo.instance.player.level.ToString();
		if(_rantype == rankType.winType){
			if(_all_fbType == All_FBtype.FBtype){
				info.changes = FPanelData.SelfFriWinGold;
			}else{
				info.changes = FPanelData.SelfWorldWinGold;
			}
		}else{
			info.golds = HallInfo.instance.player.golds + HallInfo.instance.player.bank;
		}
		selfRankObj.GetComponent<HallGradeRankPrefab>().friendInfo = info;
		selfRankObj.GetComponent<HallGradeRankPrefab>().showInfoButt.enabled = true;
	}

	/// <summary>
	/// Used only when the lotto reply has state 0; the amount comes from my_lottery.changes.
	/// </summary>
	void SelflottoRankInfo(long change){
		FriendInfo info = new FriendInfo();
		info.rank = "20";
		info.vip = HallInfo.instance.player.vip.ToString();
		info.seniorVip = HallInfo.instance.player.seniorVip.ToString();
		info.golds = change;
		info.texture = HallInfo.instance.player.MainTexture;
		info.name = HallInfo.instance.player.nickname;
		info.level = HallInfo.instance.player.level.ToString();
		selfRankObj.GetComponent<HallGradeRankPrefab>().friendInfo = info;
	}


	
	private void TimeOutCallBack (GameObject obj){
		CloneRanksGolds();
	}
	//world lotto type
	public void getWorldlottoListData(){
		string serverUrl = string.Empty;
		// handlerid keeps the request so deletLoading can cancel it.
		serverUrl = Configs.HttpServerUrl +"/main/caijing.php?cmd=today";
		handlerid = BGHttpRequest.simpleRequest(lottoCallback,BGHttpRequest.RequestType.TEXT,serverUrl);
		load = FPAlertDialog.showloading(grid[1].parent, new Vector3(0, -30, 0));
	}
	//fb lotto type
	public void getFriendlottoListData(){
		string serverUrl = string.Empty;
		serverUrl = Configs.HttpServerUrl +"/main/caijing.php?cmd=today&lottery_type=2";
		handlerid = BGHttpRequest.simpleRequest(lottoCallback,BGHttpRequest.RequestType.TEXT,serverUrl);
		Debug.LogError("getFriendlottoUrl="+serverUrl);
		load = FPAlertDialog.showloading(grid[5].parent, new Vector3(0, -30, 0));
	}

	/// <summary>
	/// The grid is chosen from the current fields rather than from the request, and a reply that
	/// arrives after the user has left the lotto ranking is dropped. Rows come from "todaylist",
	/// with each row's "changes" value shown as its gold amount.
	/// </summary>
	public  void lottoCallback(object data){
		if(data == null){return;}
		deletLoading();
		string sdata = data.ToString();
		Hashtable resultHash = MiniJSON.jsonDecode(sdata) as Hashtable;
		if(resultHash == null) return;
		Transform grid = null;
		if(_rantype == rankType.lottoType){
			if(_all_fbType == All_FBtype.FBtype){
				grid = this.grid[5];
			}else{
				grid = this.grid[1];
			}
		}
		if(grid == null){return;}
		ArrayList returnArray = resultHash["todaylist"] as ArrayList;
		string r_todaysum = Convert.ToString(resultHash["todaysum"]);
		if(returnArray == null){return;}
		int index = 0;
		if(resultHash.ContainsKey("state")){
			int state = Convert.ToInt32(resultHash["state"]);
			if(state == 0){
				Hashtable notLotto = (Hashtable)resultHash["my_lottery"];
				long change = Convert.ToInt64(notLotto["changes"]);
				SelflottoRankInfo(change);
			}
		}
		for(int i=0,e=returnArray.Count;i<e;i++){
			index ++;
			GameObject refPrefab = CloneObj(grid,"gradeRankPrefab");
			Hashtable array = returnArray[i] as Hashtable;
			FriendInfo info = new FriendInfo ();
			info.rank= (i+1).ToString();
			info.golds = Convert.ToInt64(array["changes"]);
			info.name = Convert.ToString(array["nickname"]);
			info.uid =  Convert.ToInt32(array["uid"]);
			info.vip = Convert.ToString(array["vip"]);
			info.seniorVip = Convert.ToString(array["seniorVip"]);
			info.username = Convert.ToString(array["username"]);
			refPrefab.GetComponent<HallGradeRankPrefab>().friendInfo = info;
			if(info.uid == HallInfo.instance.player.uid){
				selfRankObj.GetComponent<HallGradeRankPrefab>().friendInfo = info;
			}
		}
		if(grid != null){
			grid.GetComponent<UpdateGrid_WidthOrHight>().refashGrid(index);
		}
	}

	/// <summary>
	/// Loads the named prefab from Resources on each call and resets its local scale and position
	/// under parent.
	/// </summary>
	private GameObject CloneObj(Transform parent,string name){
		GameObject defobj = Instantiate(Resources.Load(name)) as GameObject;
		defobj.transform.parent = parent;
		defobj.transform.localScale = Vector3.one;
		defobj.transform.localPosition = Vector3.zero;
		return defobj;
	}

	void deletLoading(){
		if(load != null){
			DestroyImmediate(load);
			load = null;
		}
		// A positive handlerid marks a pending request; it is reset to 0 so the next call does not
		// cancel it again.
		if(handlerid >0 ){
			BGHttpRequest.cancelRequest(handlerid);handlerid = 0;
		}
	}
	//删除前一个个人信息面板
	public void DelInfoParent(){
		// Called on every list change and on close, and by a row before it opens a new detail
		// panel.
		OtherPlayerInfo[] opi = infoParent.GetComponentsInChildren<OtherPlayerInfo>();
		foreach (OtherPlayerInfo o in opi){
			Destroy(o.gameObject);
		}
	}
	void delGridChild(int index){
		int girdc = grid [index].childCount;
		// Destroy takes effect at the end of the frame, so the child count and the indices stay
		// fixed during the loop.
		for (int n=0;n<girdc;n++){
			Destroy(grid [index].GetChild (n).gameObject);
		}
	}
}
