/*
 * Draws one ranking row from the FriendInfo assigned to friendInfo, reading
 * HallGradeRankManger.intance to pick the shown value, the like button state and the gold detail
 * panel. Missing avatars are fetched by username and retried while replies are null. A successful
 * like credits gold locally and marks the liked player in the FPanelData win list for the current
 * scope, so rows built later from that list keep the button disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Cyrador.Game;

public class HallGradeRankPrefab : MonoBehaviour {

	public Image bgImage;
	public Text nametxt,goldtxt;
	public RawImage headImage;
	public Transform rankIconParent;
	public Image vip;
	public Button zanButt,showInfoButt;

	private FriendInfo _friendInfo;
	private int handid;
	private GameObject load;
	
	public FriendInfo friendInfo {
		get {
			return this._friendInfo;
		}
		set { 
			this._friendInfo = value;
			// Null is stored but nothing is redrawn.
			if(value == null)
				return;
			if(value.texture == null){
				RequireAllPhotoUrl();
			}else{
				headImage.texture = value.texture;
			}
			if(string.IsNullOrEmpty(value.name)){
				nametxt.text = value.nickname;
			}else{
				nametxt.text = value.name;
			}
			// Level ranking shows the level, win ranking shows changes, and gold and lotto
			// rankings show golds; with no ranking picked the text stays unchanged.
			if(HallGradeRankManger.intance._rantype == HallGradeRankManger.rankType.levelType){
				goldtxt.text = "level: "+value.level;
			}else if(HallGradeRankManger.intance._rantype == HallGradeRankManger.rankType.winType){
				goldtxt.text =NumberUtil.formatAddDou(Convert.ToString(value.changes));
			}else if(HallGradeRankManger.intance._rantype == HallGradeRankManger.rankType.goldType){
				goldtxt.text = NumberUtil.formatAddDou(Convert.ToString(value.golds));
			}else if(HallGradeRankManger.intance._rantype == HallGradeRankManger.rankType.lottoType){
				goldtxt.text = NumberUtil.formatAddDou(Convert.ToString(value.golds));
			}
			// The plain VIP icon shows only when vip is above 0 and seniorVip is not; its first
			// child shows senior VIP.
			vip.enabled = ((Convert.ToInt32(value.vip) >0 &&(Convert.ToInt32(value.seniorVip) <= 0)));
			vip.transform.GetChild(0).GetComponent<Image>().enabled = (Convert.ToInt32(value.seniorVip) >0);
			// Background highlight is shown for ranks 1 to 3 only.
			bgImage.enabled = (Convert.ToInt32(value.rank) >0 &&(Convert.ToInt32(value.rank) <= 3));
			// The like button appears only in the world win ranking. It starts grey and disabled,
			// and is enabled in white only for another player whose liked is 0; the local player's
			// own row stays grey.
			if(HallGradeRankManger.intance._rantype == HallGradeRankManger.rankType.winType){
				if(HallGradeRankManger.intance._all_fbType == HallGradeRankManger.All_FBtype.FBtype){
					zanButt.gameObject.SetActive(false);
				}else{
					zanButt.gameObject.SetActive(true);
					zanButt.GetComponent<Image>().color = new Color(0.4039216f,0.4039216f,0.4039216f);
					zanButt.enabled = false;
					if(value.uid != HallInfo.instance.player.uid){
						if(value.liked == 0){
							zanButt.enabled = true;
							zanButt.GetComponent<Image>().color = Color.white;
						}
					}else{
						zanButt.enabled = false;
						zanButt.GetComponent<Image>().color = Color.grey;
					}
				}
			}else{
				zanButt.gameObject.SetActive(false);
			}
			//gold look info
			if(HallGradeRankManger.intance._rantype == HallGradeRankManger.rankType.goldType ){
				FPanelHelper.ButtEnlargeAnim (this.gameObject , new Vector3(0.9f,0.9f,0.9f),0.07f);
				showInfoButt.onClick.AddListener(delegate {
					CloneInfoObj();
				});
			}
			// Ranks 1 to 3 use their own prefab (rank 2 loads "rankIconPrefab/rankIPrefab_2");
			// ranks 4 to 10 use the generic icon with the number, and anything else shows "?".
			string defname = "rankIconPrefab/rankIPrefab_"+value.rank;
			int rankinfo = Convert.ToInt32(value.rank);
			if(rankinfo == 1){
				CloneObj(rankIconParent,defname);
			}else if(rankinfo == 2){
				CloneObj(rankIconParent,defname);
			}else if(rankinfo == 3){
				CloneObj(rankIconParent,defname);
			}else if(rankinfo > 3 && rankinfo <= 10){
				GameObject refab =CloneObj(rankIconParent, "rankIconPrefab/rankIPrefab");
				refab.transform.FindChild("Text").GetComponent<Text>().text =value.rank;
			}else{
				GameObject refab =CloneObj(rankIconParent, "rankIconPrefab/rankIPrefab");
				refab.transform.FindChild("Text").GetComponent<Text>().text ="?";
			}
		}
	}

	/// <summary>
	/// Every like click goes through RequireZanUrl; its argument is not used.
	/// </summary>
	void Start () {
		zanButt.onClick.AddListener(delegate { 
			RequireZanUrl(null);
		});
	}
	
	/// <summary>
	/// Clears the parent first, so reassigning friendInfo leaves a single rank icon.
	/// </summary>
	private GameObject CloneObj(Transform parent,string name){
		if(parent.childCount >0){
			for(int i= parent.childCount,e=0;e<i;e++){
				Destroy(parent.GetChild(e).gameObject);
			}
		}
		GameObject defobj = Instantiate(Resources.Load(name)) as GameObject;
		defobj.transform.parent = parent;
		defobj.transform.localScale = Vector3.one;
		defobj.transform.localPosition = Vector3.zero;
		return defobj;
	}

	void RequireAllPhotoUrl(){
		// The large avatar is requested by the username of the info shown now, and the reply goes
		// through photoAllCallBack.
		string serverUrl = Configs.HttpServerAvatarUrl + friendInfo.username + "&type=large";
		FriendInfo requested = friendInfo;
		BGHttpRequest.simpleRequest(delegate (object data) {
			// A reply for a player this row no longer shows is dropped.
			if(requested != friendInfo){ return; }
			photoAllCallBack(data);
		},BGHttpRequest.RequestType.IMAGE,serverUrl);
	}
	//赞赞
	void RequireZanUrl(GameObject obj){
		// Sends the liked uid with the session key; handid is passed to the loading dialog and is
		// also used by delloading.
		string serverUrl = Configs.HttpServerUrl  +"/main/rank_like.php?ac=like&like_uid="+friendInfo.uid+"&sk="+UserData.sessionKey;
		Debug.LogError("zanUrl---"+serverUrl);
		handid = BGHttpRequest.simpleRequest(delegate (object data) {
			if(data == null){
				delloading();
				return;
			}
			delloading();
			string sdata = data.ToString();
			Hashtable resultHash = MiniJSON.jsonDecode(sdata) as Hashtable;
			int ret = Convert.ToInt32(resultHash["ret"]);
			// ret 0 means success; the returned golds are added to the local player's gold.
			if(ret == 0){
				long golds = Convert.ToInt64(resultHash["golds"]);
				//飘金计数动画效果
				HallPlayerInfoManger.intance.chipAnim("+"+golds);

				Cyrador.Game.HallInfo.instance.player.golds += golds;

				zanButt.GetComponent<Image>().color = new Color(0.4039216f,0.4039216f,0.4039216f);
				zanButt.enabled = false;
				friendInfo.liked = 1;
				string defname =Localization.instance.Get("zan_success");
				GameIPHONEMessageShowBoard.showBoard(defname);
				ArrayList freelist = null;
				if(HallGradeRankManger.intance._all_fbType == HallGradeRankManger.All_FBtype.FBtype){
					freelist = FPanelData.friendRankWins;
				}else{
					freelist = FPanelData.worldRankWins;
				}
				if(freelist == null){
					return;
				}
				// Only the first ten entries are checked, matching the rows the list builds.
				for (int i=0,e=freelist.Count;i<e;i++){
					if(i > 9){break;}
					if(((FriendInfo)freelist[i]).uid ==friendInfo.uid ){
						((FriendInfo)freelist[i]).liked =1;
					}
				}
			}
		},BGHttpRequest.RequestType.TEXT,serverUrl);
		Transform gameHit = GameObject.Find("Canvas").transform;
		string description = Localization.instance.Get("NetworkAnomaly1");
		// The spinner is parented under the object named "Canvas".
		load = FPAlertDialog.showloading (gameHit, Vector3.zero, null, description, false, handid);
	}

	/// <summary>
	/// A null reply schedules another request after a delay of 200, and this repeats until an image
	/// arrives. The texture is stored on friendInfo so that the same info shown again needs no
	/// request.
	/// </summary>
	void photoAllCallBack(object data){
		if(headImage == null){return;}
		if(data == null){
			FrameDelayCall.Add(delegate() {
				RequireAllPhotoUrl();
			}, 200);
			return;
		}
		Texture2D avatarImage = data as Texture2D;
		if(headImage != null){
			headImage.texture = avatarImage;
		}
		friendInfo.texture = avatarImage;
	}

	/// <summary>
	/// Any open detail panel is removed first, and the new one is sized to the UI root so it covers
	/// the screen.
	/// </summary>
	GameObject CloneInfoObj(){
		if(HallGradeRankManger.intance == null) return null;
		Transform targetPar = HallGradeRankManger.intance.infoParent;
		HallGradeRankManger.intance.DelInfoParent();
		GameObject defobj = FPanelHelper.CloneObj(targetPar, "otherPlayerInfoPanel");
		defobj.transform.localPosition = new Vector3(0,0,00);
		float width =UGUI_RootHelper.intance.mRootWidth;
		float hight =UGUI_RootHelper.intance.mRootHight;
		defobj.GetComponent<RectTransform>().sizeDelta = new Vector2(width ,hight ) ;
		//黑色遮罩打开并赋予删除自身
		UGUI_TweenFunc.OpenDaskAnim(defobj,0.1f,0.8f);
		//注 :必须放在最后赋值.里面有刷新机制
		defobj.GetComponent<OtherPlayerInfo>().friendInfo  = friendInfo;
		return defobj;
	}

	/// <summary>
	/// Cancels the like request and removes its spinner.
	/// </summary>
	void delloading(){
		if(handid >0){ BGHttpRequest.cancelRequest(handid); }
		if(load != null){ GameObject.Destroy(load); }
	}
}
