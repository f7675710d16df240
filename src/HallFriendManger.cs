/*
 * Drives the hall friends panel. Awake wires the close and scroll buttons, builds one row per card
 * friend ranked by gold once friend data exists, then deactivates the object. Start, run on first
 * activation, binds the player's gold, stones, vip levels and texture one way to the setter
 * properties below, so the display follows player data. The scroll buttons slide the grid by the
 * spacing measured after each rebuild, and a loading indicator covers the rebuild.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using obtarix.framework.data.binding;
using DG.Tweening;

public class HallFriendManger : MonoBehaviour {
	public static HallFriendManger intance=null;
	
	public EventTriggerListener backbutt;
	public EventTriggerListener LmoveButt;
	public EventTriggerListener RmoveButt;

	public Transform friendGrid;
	public GameObject fri_panel;
	public Image vip,seniorVip;
	public Text chipText,stoneText,myRank;
	public RawImage headImage;
	public float spaceing;//滑动的间隔
	public float currentWidth;//grid的宽度
	private GameObject load;
	private int handlerid;
	public List<FriendItemPrefab> friendItemlist = new List<FriendItemPrefab>();
	
	void Awake(){
		intance=this;
		FPanelHelper.ButtEnlargeAnim(LmoveButt.gameObject,new Vector3(0.95f,0.95f,0.95f),0.07f);
		FPanelHelper.ButtEnlargeAnim(RmoveButt.gameObject,new Vector3(0.95f,0.95f,0.95f),0.07f);

		backbutt.onClick += closelistener;
		LmoveButt.onClick += lMovelistener;
		RmoveButt.onClick += rMovelistener;
		ShowPanel(false);
		goodfriendsList();
		intance.gameObject.SetActive(false);
	}
	void OnDestroy(){
		if(backbutt!=null){
			backbutt.onClick -= closelistener;
		}
		if(LmoveButt!=null){
			LmoveButt.onClick -= lMovelistener;
		}
		if(RmoveButt!=null){
			RmoveButt.onClick -= rMovelistener;
		}
	}
	// Use this for initialization
	void Start () {
		Binding.bind(
			Cyrador.Game.HallInfo.instance.player,this,
			DataUtil.Hash("golds","setChip","vip","setvip","seniorVip","setSeniorVip","MainTexture","SetTexture","stones","setGem"),
			BindingMode.ONE_WAY);
	}
	
	/// <summary>
	/// Both vip levels are read from the player rather than from value, so the plain badge shows
	/// only when vip is above zero and senior vip is not.
	/// </summary>
	public int setvip{
		set {
			int vipNum = Cyrador.Game.HallInfo.instance.player.vip;
			int seniorV=Cyrador.Game.HallInfo.instance.player.seniorVip;
			vip.enabled = (vipNum>0 && !(seniorV>0));
		}
	}
	public int setSeniorVip{
		set{
			int vipNum = Cyrador.Game.HallInfo.instance.player.vip;
			int seniorV=Cyrador.Game.HallInfo.instance.player.seniorVip;
			seniorVip.enabled = (seniorV>0);
		}
	}
	public long setChip{
		set{
			string showChip = NumberUtil.formatAddDou(value.ToString());
			chipText.text = showChip ;
		}
	}
	public long setGem{
		set{
			string sta = NumberUtil.formatAddDou(value.ToString());
			stoneText.text =sta;
		}
	}
	/// <summary>
	/// A null texture starts an avatar download; otherwise a new masking material is instantiated
	/// from the maskheadMater resource before the texture is applied.
	/// </summary>
	public Texture SetTexture{
		set{
			if(value==null){
				RequirePhotoUrl();
			}else{
				headImage.material = Instantiate(Resources.Load("maskheadMater")) as Material;
				headImage.texture=value;
			}
		}
	}

	public void showLoading(){
		deletLoading();
		load = FPAlertDialog.showloading(transform, Vector3.zero);
	}

	public void ShowPanel(bool  isShow){
		deletLoading();
		fri_panel.SetActive(isShow);
	}
	
	/// <summary>
	/// Until FPanelData.MyCardFriends exists, this reschedules itself with a delay of 200 and keeps
	/// the loading indicator up.
	/// </summary>
	public void goodfriendsList(){
		if(intance==null){
			return ;
		}
		deletLoading();
		load = FPAlertDialog.showloading(transform, Vector3.zero);
		if(FPanelData.MyCardFriends==null){
			FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>{
				goodfriendsList();
				return;
			}),200);
			return ;
		}

		foreach(FriendItemPrefab item in friendItemlist){
			// The player's own row is destroyed too, since Clear drops every row from the list
			// and a new one is built below.
			Destroy(item.gameObject);
		}
		friendItemlist.Clear();
		deletLoading();
		int count=FPanelData.MyCardFriends.Count;
		// Sorting before numbering makes rank 1 the friend with the most gold, and the rank is
		// stored on both the friend record and its row.
		FPanelData.MyCardFriends.Sort(new goldsSort());
		for(int i=0;i<count;i++){
			FPCardFrInfo cardFriends=(FPCardFrInfo)FPanelData.MyCardFriends[i];
			cardFriends.rank=(i+1).ToString();
			GameObject friendObj =( Instantiate(Resources.Load("friendlistPrefab")) as GameObject);
			friendObj.transform.parent=friendGrid;
			friendObj.transform.localScale=Vector3.one;
			friendObj.transform.localPosition=Vector3.zero;
			FriendItemPrefab item=friendObj.transform.GetComponent<FriendItemPrefab>();
			item.rankNum=cardFriends.rank;
			item.uid=cardFriends.uid;
			friendItemlist.Add(item);
			item.cardFriends = cardFriends;
		}
		// The grid layout is refreshed after all rows exist, so the spacing used by the scroll
		// buttons and the stored width match the new rows.
		UpdateGrid_WidthOrHight gridWidth = friendGrid.GetComponent<UpdateGrid_WidthOrHight>();
		gridWidth.refashGrid(0);
		spaceing = gridWidth.currentSpacing;
		currentWidth = gridWidth.gridSubTotalWidth;
		
		FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(()=>{
			deletLoading();
		}),0.5f);
	}
	class goldsSort:IComparer{
		public int Compare(object x,object y){
			// Negating CompareTo gives descending gold. For 500 against 200, CompareTo returns 1,
			// which is negated to -1, so 500 sorts first.
			return -(Convert.ToInt64(((FPCardFrInfo)x).golds)).CompareTo(Convert.ToInt64( ((FPCardFrInfo)y).golds));
		}
	}
	class levelSort:IComparer{
		public int Compare(object x,object y){
			return -(Convert.ToInt32(((FPCardFrInfo)x).level) - Convert.ToInt32(((FPCardFrInfo)y).level));
		}
	}

	void closelistener(GameObject obj) {
		SoundsManager.Tap ();
		deletLoading();
		ShowPanel(false);
		// The panel slides back through PositionTween after a delay of 2, once the panel has been
		// hidden.
		FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>{
			transform.GetComponent<PositionTween>().ReturnPosition();
		}),2);
	}
	
	void lMovelistener(GameObject obj){ 
		Vector3 newAngles = friendGrid.transform.localPosition;
		RectTransform rect = friendGrid.GetComponent<RectTransform>();
		// Each press shifts the grid left by one spacing with a 0.2 second tween; rMovelistener
		// mirrors this with a positive shift.
		newAngles.x -= spaceing;
		friendGrid.transform.DOLocalMove(newAngles,0.2f);
	}
	
	void rMovelistener(GameObject obj){
		Vector3 newAngles = friendGrid.transform.localPosition;
		RectTransform rect = friendGrid.GetComponent<RectTransform>();
		newAngles.x += spaceing;
		friendGrid.transform.DOLocalMove(newAngles,0.2f);
	}
	
	//请求个人头像地址
	void RequirePhotoUrl(){
		String headPhotoUrl=Configs.HttpServerAvatarUrl+Cyrador.Game.HallInfo.instance.player.username;
		Debug.LogError("headPhotoUrl---"+headPhotoUrl);
		BGHttpRequest.simpleRequest(new HttpRequestCallBack(photoCallBack),BGHttpRequest.RequestType.IMAGE,headPhotoUrl);//请求头像地址
	}
	
	/// <summary>
	/// On failure the request repeats after a delay of 200 unless the head image is gone. On
	/// success the texture is shown through a fresh masking material and stored as the player's
	/// MainTexture.
	/// </summary>
	void photoCallBack(object data){
		if(data == null){
			FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>{
				if(headImage==null){
					return;
				}
				RequirePhotoUrl();
			}),200);
			return ;
		}
		Texture2D tex = data as Texture2D;
		if(headImage==null){
			return ;
		}
		headImage.material = Instantiate(Resources.Load("maskheadMater")) as Material;
		headImage.texture=tex;
		Cyrador.Game.HallInfo.instance.player.MainTexture = tex;
	}
	
	/// <summary>
	/// Refashs the friend ranks.用于刷新好友排名顺序
	/// </summary>
	public void RefashFriendRanks(){
		// Renumbers rows from their list position, so the first row shows 1.
		for(int i=0,count=friendItemlist.Count;i<count;i++){
			friendItemlist[i].rankNum=(i+1).ToString();
		}
	}
	
	/// <summary>
	/// Destroys the loading indicator and cancels a pending request whose handler id is positive,
	/// resetting both so repeated calls do nothing more.
	/// </summary>
	public void  deletLoading(){
		if(load!=null){
			DestroyImmediate(load);
			load=null;
		}
		if(handlerid>0){
			BGHttpRequest.cancelRequest(handlerid);
			handlerid=0;
		}
	}
}
