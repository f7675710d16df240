/*
 * Runs a like-ranking activity panel. On start it shows the main view, wires its three buttons and
 * requests the top ranking, whose reply fills the grid and decides whether the claim button is
 * live. Claiming sends a bonus request and, on success, credits the player, opens a reward dialog
 * and clears the activity red dot. The back and ranking buttons start HallActiveManger's page-flip
 * animation and swap views a short delay later, and Data fills the text from the activity entry
 * passed in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class HallDianZanInfoPanel : MonoBehaviour {
	
	public Text title;
	public Transform grid;
	public HallActiveButtPanel hallActivePanel;
	public UUIEventListener receiveButt;//领取按钮
	public UUIEventListener dianZanTopButt;//点赞排行按钮
	public UUIEventListener backButt;//返回按钮
	public Text msg;
	public Text timeMsg;
	public Text myRank;
	public GameObject MainPanel;
	public GameObject topPanel;

	// Use this for initialization
	void Start () {
		Show(true);
		 
		FPanelHelper.ButtEnlargeAnim(dianZanTopButt.gameObject,new Vector3(0.95f,0.95f,0.95f),0.07f);
		FPanelHelper.ButtEnlargeAnim(backButt.gameObject,new Vector3(0.95f,0.95f,0.95f),0.07f);

		receiveButt.onClick += ReceiveButtClick;
		dianZanTopButt.onClick += ShowTopButtClick;
		backButt.onClick += backButtClick;
		
		dianZanTopUrl();//发送点赞排行请求
	}
	/// <summary>
	/// Datas the specified activeInfo.设置相应信息。
	/// </summary>
	/// <param name="activeInfo">Active info.</param>
	public void Data(HallActiveButtPanel.ActiveButtInfo activeInfo){
		msg.text = activeInfo.info;
		timeMsg.text = activeInfo.currTime;
	  	receiveButt.transform.FindChild("Text").GetComponent<Text>().text = activeInfo.receiveName;
		msg.GetComponent<TextWidth>().refashGridHight();
	}

	void backButtClick(GameObject obj){
		HallActiveManger.intance.FanYeAnim();
		// The swap waits 10 through FrameDelayCall so the flip animation is under way before the
		// main view returns; ShowTopButtClick does the same toward the ranking view.
		FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>{
			Show(true);
		}),10);
	}
	/// <summary>
	/// 领取按钮
	/// 
	/// Receives the butt click.
	/// </summary>
	/// <param name="obj">Object.</param>
	void ReceiveButtClick(GameObject obj){
		SoundsManager.Tap ();
		string url = Configs.HttpServerUrl  + "/main/rank_like.php?ac=getRankBonus&sk=" + UserData.sessionKey;
		Debug.LogError("receiveDianZanTopUrl----"+Configs.HttpServerUrl+"/main/rank_like.php?ac=getRankBonus");
		BGHttpRequest.simpleRequest( new HttpRequestCallBack((object data)=>{
			if(data==null)return;
			var rs = data.ToString();
			Hashtable ht = (Hashtable)MiniJSON.jsonDecode(rs);
			int ret=Convert.ToInt32(ht["ret"]);
			Hashtable bonusHash=(Hashtable)ht["data"];
			int type = Convert.ToInt32(bonusHash["type"]);//1为金币  2为钻石      3为麻将
			long num = Convert.ToInt64(bonusHash["num"]);
			string msgname=Convert.ToString(bonusHash["name"]);
			if(ret==0){//成功返回值
				// On success the button gets the same disabled look that CloneObj gives it when
				// can_get is 0.
				receiveButt.enabled = false;
				receiveButt.GetComponent<Image>().color = new Color(0f, 1f, 1f);
				receiveButt.transform.FindChild("Text").GetComponent<Text>().color = Color.grey;
				
				// Only the info matching the bonus type is created and the rest stay null, so the
				// dialog gets a single reward; gold and stones are also added to the player's
				// totals, while type 3 only fills the dialog.
				RebateDialog.RebateChipsInfo chipsInfo=null;
				RebateDialog.RebateCardsInfo cardInfo=null;
				RebateDialog.RebateStonesInfo stonInfo=null;
				if(type==1){//金币
					Cyrador.Game.HallInfo.instance.player.golds+=num;
					chipsInfo=new RebateDialog.RebateChipsInfo();
					chipsInfo.golds=num;
				}else if(type==2){//钻石
					Cyrador.Game.HallInfo.instance.player.stones+=num;
					stonInfo=new RebateDialog.RebateStonesInfo();
					stonInfo.num=(int)num;
				}else if(type==3){//麻将
					cardInfo=new RebateDialog.RebateCardsInfo();
					cardInfo.num=(int)num;
				}
				float rootWidth=UGUI_RootHelper.intance.mRootWidth;
				float rootHight=UGUI_RootHelper.intance.mRootHight;
				// The dialog is cloned under the scene object named Canvas and stretched to the
				// root's full width and height before its open animation.
				Transform canvas=GameObject.Find("Canvas").transform;
				GameObject rebateObj=FPanelHelper.CloneObj(canvas,"RebateDialogPrefab");
				rebateObj.GetComponent<RectTransform>().sizeDelta=new Vector2(rootWidth,rootHight);
				FPanelHelper.OpenPanelAnim(rebateObj);
				string rebateTips = Localization.instance.Get("bast_rebateTips");
				rebateObj.GetComponent<RebateDialog>().ShowRebateIcon(rebateTips,chipsInfo,stonInfo,cardInfo);
			 
				if(hallActivePanel!=null){//删除领取之后的活动红点
					hallActivePanel.hotImage.enabled = false;
					// The shared active-point counter is decremented only while positive, so it
					// does not go below zero.
					if(Cyrador.Game.HallInfo.instance.pointInfo.activePointNum>0){
						Cyrador.Game.HallInfo.instance.pointInfo.activePointNum--;
					}
				}
			}
		}),BGHttpRequest.RequestType.TEXT,url);
	}
	/// <summary>
	/// Show the specified isShow.显示或隐藏。
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	void Show(bool isShow){
		// Exactly one of the main and ranking views is active, and the title shows only with the
		// main view.
		MainPanel.SetActive(isShow);
		topPanel.SetActive(!isShow);
		title.enabled = isShow;
	}
	void ShowTopButtClick(GameObject obj){
		HallActiveManger.intance.FanYeAnim();
		FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>{
			Show(false);
		}),10);
	}
	/// <summary>
	/// dians the zan top URL.点赞请求
	/// </summary>
	void dianZanTopUrl(){
		// Sent once from Start; only a reply with ret 0 reaches CloneObj, so a null reply or
		// another ret leaves the grid empty and the claim button unchanged.
		string url = Configs.HttpServerUrl  + "/main/rank_like.php?ac=getTopRank&sk=" + UserData.sessionKey;
		BGHttpRequest.simpleRequest( new HttpRequestCallBack((object data)=>{
			if(data==null)return;
			var rs = data.ToString();
			Hashtable ht = (Hashtable)MiniJSON.jsonDecode(rs);
			int ret=Convert.ToInt32(ht["ret"]);
			if(ret==0){//成功返回值
				Hashtable hash=(Hashtable)ht["data"];
				ArrayList list = (ArrayList) hash["rank"];
				Hashtable _myRank=(Hashtable)hash["myRank"];
				CloneObj(list,_myRank);
			}
		}),BGHttpRequest.RequestType.TEXT,url);
	}
	void CloneObj(ArrayList list,Hashtable _myRank){//克隆预制
		// The total from myRank is inserted into the localized dianZanTimes format string.
		myRank.text=string.Format(Localization.instance.Get("dianZanTimes"),Convert.ToString(_myRank["total"]));
		int uid=Convert.ToInt32(_myRank["uid"]);
		int can_get = Convert.ToInt32(_myRank["can_get"]);//0表示今天已经领取过点赞奖励了，1表示有点赞奖励可以领取
		
		// The claim button changes only when myRank belongs to the current player; a can_get other
		// than 0 or 1 leaves it as it was, and a claimable reward also relights the activity red
		// dot.
		if(uid==Cyrador.Game.HallInfo.instance.player.uid){
			if(can_get==0 ){//0表示今天已经领取过点赞奖励了
				receiveButt.enabled = false;
				receiveButt.GetComponent<Image>().color = new Color(0f, 1f, 1f);
				receiveButt.transform.FindChild("Text").GetComponent<Text>().color = Color.grey;
			}else if(can_get==1){//1表示有点赞奖励可以领取
				if(hallActivePanel!=null){
					hallActivePanel.hotImage.enabled = true;
				}
				receiveButt.enabled = true;
				receiveButt.GetComponent<Image>().color = new Color(1f,1f, 1f);
				receiveButt.transform.FindChild("Text").GetComponent<Text>().color = Color.white ;
			}
		}
		
		for(int i=0;i<list.Count;i++){
			Hashtable tt=(Hashtable)list[i];

			GameObject go = FPanelHelper.CloneObj(grid,"dianZanTopPrefab");
			HallDianZanTipItem item=go.GetComponent<HallDianZanTipItem>();
			item.nickName.text = Convert.ToString(tt["nickname"]);
			// Rank numbers come from list order, so the first entry shows "1." and the second
			// "2.".
			item.rankTxt.text = (i+1)+".";
			item.zanTimes.text = Convert.ToInt32(tt["total"]).ToString();
			item.PrizeTxt.text=Convert.ToString(tt["bonus"]);

		}
	}
}
