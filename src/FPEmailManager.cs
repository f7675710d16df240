/*
 * Drives the mailbox panel. It waits for the shared mail list in FPanelData.EmailList and builds
 * one item per mail into the friend grid or the system grid, depending on whether fromid is "0".
 * It then wires buttons for switching tabs, reading, deleting, replying, sending and collecting
 * chips. Each tab keeps its own selection, and emailType decides which selection the actions use.
 * Server calls go through BGHttpRequest while a loading overlay tracked in load and handlerid is
 * shown. Red-dot counts live in HallInfo.pointInfo and are bound one way to the two hot-point
 * setters.
 */
using UnityEngine;
using obtarix.framework.data.binding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Cyrador.Game;
using DG.Tweening;
using obtarix.framework.utils;

/// <summary>
/// Awake assigns the static intance field, which the quick-collect callback uses as the parent for
/// its dialogs and overlay.
/// </summary>
public class FPEmailManager : MonoBehaviour {

	/// <summary>
	/// Picks which selection delete, collect, send and read act on. In WriteEmailType none of these
	/// finds a selection, so each of them returns early.
	/// </summary>
	public EmailType emailType; // 默认选择的是好友界面
	public GameObject Panel;
	public Text emailNum;
	public Text emailMsg; // 消息

	public GameObject writeEmailPanel; // 写邮件界面
	public GameObject readEmailPanel; // 邮箱界面
	public InputField inputMsg; // 输入框
	public InputField inputgolds; // 筹码数量
	public EventTriggerListener closebutt;
	public EventTriggerListener quickCollectButt; // 一键领取
	public EventTriggerListener deletButt; // 删除
	public EventTriggerListener replyButt; // 回复
	public EventTriggerListener collectButt; // 收取
	public EventTriggerListener friendButt; // 好友
	public EventTriggerListener sysButt; // 系统
	public EventTriggerListener sendButt; // 发送
	public EventTriggerListener writeEmailbutt; // 写信息
	public Text chipPrize; // 筹码奖励
	/// <summary>
	/// Each tab remembers its own selection, so switching tabs keeps the other tab's highlight.
	/// selectEmailItem hides only the previous highlight of the same tab.
	/// </summary>
	public FPEmailItemDriver selectFriItem = null; // 选择好友界面的prefabs
	public FPEmailItemDriver selectSysItem = null; // 选择的系统消息界面的prefabs
	/// <summary>
	/// These lists mirror the children of friendGrid and sysGrid. A mail goes to the friend list
	/// when its fromid is not "0".
	/// </summary>
	public List<FPEmailItemDriver> friprefabsList = new List<FPEmailItemDriver> ();
	public List<FPEmailItemDriver> sysprefabsList = new List<FPEmailItemDriver> ();
	public Transform friendGrid;
	public Transform sysGrid;
	public Transform writeGrid;
	public GameObject replyMsgPanel; // 右侧回复界面背景
	public GameObject showMsgPanel; // 查看界面
	/// <summary>
	/// The tab button currently highlighted. emailTypeClick ignores a repeated click on it.
	/// </summary>
	private GameObject SelectItemButt = null; // 选择的按钮
	public HallFanYeAnim FanyeAnim;

	/// <summary>
	/// Set by StartEmailType and handed to the write panel when the write tab opens. It is not
	/// cleared afterwards.
	/// </summary>
	private string selectFriUid = string.Empty; // 选择的好友ID

//指示性质点   把某个红点全部置空这个属性起作用吧  2015.3.11 
	public Image friHotPoint;
	public Image sysHotPoint;

	/// <summary>
	/// Only one overlay and one request id are tracked at a time. Each new request replaces them,
	/// and deletLoading clears both.
	/// </summary>
	private GameObject load;
	private int handlerid;

	public static FPEmailManager intance = null;

	private string _email_num = string.Empty;

	/// <summary>
	/// The setter also writes the localized "emailNum" text plus the value to the label, e.g.
	/// "5/30" is shown after that text.
	/// </summary>
	private string email_num {

		get {
			return _email_num;
		}

		set {
			_email_num = value;
			emailNum.text = Localization.instance.Get("emailNum") + value;
		}
	}

//当value变化的时候这个函数就会执行  最终类似于这样的效果  列表数减去发送邮件后成功的好友： 显示  
	public int SetFriEmailPoint{
		set {
			if( friHotPoint == null)
				return;
			friHotPoint.enabled = value > 0;
		}
	}

	/// <summary>
	/// Same rule as SetFriEmailPoint, applied to the system tab's dot.
	/// </summary>
	public int SetSysEmailPoint{
		set {
			if( sysHotPoint == null)
				return;
			sysHotPoint.enabled = value > 0;
		}
	}

	/// <summary>
	/// The hashtable maps each pointInfo property name to the setter that receives it, so dot
	/// visibility follows the shared counts without polling.
	/// </summary>
	private void Awake()
	{
		intance = this;
		Binding.bind (HallInfo.instance.pointInfo, this,new Hashtable() {
			{"emailSysPointNum","SetSysEmailPoint"},
			{"emailFriPointNum","SetFriEmailPoint"}
		}, BindingMode.ONE_WAY);
	}

	/// <summary>
	/// Buttons are greyed before handlers are attached, so delete, reply and collect cannot act
	/// without a selection. All three tab buttons share emailTypeClick, which tells them apart by
	/// GameObject name.
	/// </summary>
	public void Start()
	{	
		//	初始化
		Panel.SetActive (true);
		StartButtState ();
		quickCollectButt.onClick += quicklyCollectAllPrize; // 一键领取
		
		replyButt.onClick += replyemail; // 回复
		deletButt.onClick += deletEmailItem; // 删除
		collectButt.onClick += collectgolds; // 收取
		// 分页导航按钮
		friendButt.onClick += emailTypeClick; // 好友
		
		sysButt.onClick += emailTypeClick; // 系统
		
		writeEmailbutt.onClick += emailTypeClick; // 写信息
		
		closebutt.onClick += close;
		
		sendButt.onClick += sendEmail; // 发送
		
		requireEmailUrl ();
	}

	/// <summary>
	/// Until a mail is selected, delete, reply and collect stay grey and do not respond; quick
	/// collect goes grey only while no mail holds chips.
	/// </summary>
	void StartButtState(){ // 开始界面默认的按钮状态全部置灰 即没选中的状态
		changeButtState (deletButt.transform, false);
		changeButtState (replyButt.transform, false);
		// The null check must come first because ishaveGolds reads EmailList.Count.
		if (FPanelData.EmailList == null || !ishaveGolds ())
			changeButtState (quickCollectButt.transform, false);
		changeButtState (collectButt.transform, false);
	}

	/// <summary>
	/// Each reference is null-checked because Unity reports already destroyed components as null.
	/// </summary>
	void OnDestroy()
	{
		if (quickCollectButt != null)
			quickCollectButt.onClick -= quicklyCollectAllPrize; // 一键领取
		if (replyButt != null)
			replyButt.onClick -= replyemail; // 回复
		if (deletButt != null)
			deletButt.onClick -= deletEmailItem; // 删除
		if (collectButt != null)
			collectButt.onClick -= collectgolds; // 收取
		// 分页导航按钮
		if (friendButt != null)
			friendButt.onClick -= emailTypeClick; // 好友
		if (sysButt != null)
			sysButt.onClick -= emailTypeClick; // 系统
		if (writeEmailbutt != null)
			writeEmailbutt.onClick -= emailTypeClick; // 写信息
		if (sendButt != null)
			sendButt.onClick -= sendEmail; // 发送
	}

	/// <summary>
	/// Polls for the shared mail list. It shows an overlay and, while EmailList is still null,
	/// schedules itself again through FrameDelayCall with a delay argument of 200. Each round
	/// replaces the overlay through deletLoading. Once the list exists, the overlay is removed and
	/// the items are built.
	/// </summary>
	void requireEmailUrl ()
	{
		deletLoading ();
		load = FPAlertDialog.showloading (readEmailPanel.transform.parent, Vector3.zero);
		if (FPanelData.EmailList != null) {
			deletLoading ();
			CloneEmailItem ();
		} else {
			FrameDelayCall.Add (new FrameDelayCall.DelayCall (() => {
				requireEmailUrl ();
			}), 200);
		}
	}

	/// <summary>
	/// The uid must be stored before emailTypeClick, because that method's delayed step reads
	/// selectFriUid.
	/// </summary>
	public void StartEmailType (GameObject obj, string uid) {
				selectFriUid = uid;
				emailTypeClick (obj);
		}
	
	// 获取邮件列表
	public void EmialList_Url ()
	{
		string http_emailListString = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey;
		handlerid = BGHttpRequest.simpleRequest (callbackEmailList, BGHttpRequest.RequestType.TEXT, http_emailListString);
		load = FPAlertDialog.showloading (readEmailPanel.transform.parent, Vector3.zero);
	}

	/// <summary>
	/// The JSON maillist array is converted into FPEmail objects by replaceArrayItems using
	/// FPEmail's field map. The result replaces the shared list, and both grids are then rebuilt.
	/// </summary>
	public void callbackEmailList (object data)
	{
		if (data == null) {
			return;
		}
		deletLoading ();
	
		string s = data.ToString ();
		Hashtable hash = (Hashtable)MiniJSON.jsonDecode (s);
		ArrayList maillist = (ArrayList)hash ["maillist"];
		if (FPanelData.EmailList != null) {
			// The old list object is emptied before it is replaced, so any other holder of that
			// same object also sees it empty.
			FPanelData.EmailList.Clear ();
		}
		FPanelData.EmailList = maillist.replaceArrayItems (typeof(FPEmail), new FPEmail ().getMapList ());
		CloneEmailItem ();
	}


	// 邮箱部分
	// 邮件详情
	private void CloneEmailItem ()
	{
		if (FPanelData.EmailList.Count >= 0) {
			clearAllItem ();
		}
		int count = FPanelData.EmailList.Count;
		for (int i=0; i<count; i++) {
			FPEmail fpEmail = (FPEmail)FPanelData.EmailList [i];
			GameObject Obj = Instantiate (Resources.Load ("emailInfoPrefab")) as GameObject;
			Obj.name = "emailInfoPrefab_" + i;
			if (fpEmail.fromid != "0") {
				Obj.transform.parent = friendGrid;
			} else {
				Obj.transform.parent = sysGrid;
			}
			// Scale and position are reset because assigning transform.parent keeps the world
			// transform.
			Obj.transform.localScale = Vector3.one;
			Obj.transform.localPosition = Vector3.zero;
			FPEmailItemDriver replyScrip = Obj.GetComponent<FPEmailItemDriver> ();
			replyScrip.fpEmail = fpEmail;

			if (fpEmail.golds != "0") {
				changeButtState (quickCollectButt.transform, true);
				replyScrip.hot.enabled = true;
			}

			// replyScrip is declared inside the loop, so each closure captures its own item and
			// selects exactly that item.
			replyScrip.buttClick.onClick.AddListener (() => {
				selectEmailItem (replyScrip.gameObject);
			});

			if (fpEmail.fromid != "0") {
				friprefabsList.Add (replyScrip);
			} else {
				sysprefabsList.Add (replyScrip);
			}
		}

		if (emailType != EmailType.WriteEmailType) {
			emailTypeClick (friendButt.gameObject);
		}
		friendGrid.GetComponent<UpdateGrid_WidthOrHight> ().refashGrid (0);
		sysGrid.GetComponent<UpdateGrid_WidthOrHight> ().refashGrid (0);
		// The counter shows the built count over a fixed 30, e.g. 7 mails give "7/30".
		email_num = (count + "/30");
	}


	// 一键领取邮件上线的所有筹码
	void quicklyCollectAllPrize (GameObject obj)
	{
		SoundsManager.Tap ();
		int len = 0;
		string http_emailOneButtReciveUrl = Configs.HttpServerUrl + "/main/mail.php?ac=get_all&sessionKey=" + UserData.sessionKey;
		Debug.LogError ("OneButtReciveUrl---" + Configs.HttpServerUrl + "/main/mail.php?ac=get_all");
		handlerid = BGHttpRequest.simpleRequest ((data) => {
			if (data == null) { // 没有网络
				deletLoading ();
				return;
			}
			deletLoading ();
			string s = data.ToString ();
			Hashtable hash = (Hashtable)MiniJSON.jsonDecode (s);
			// A missing field or a sum of zero leaves the buttons and items as they were, although
			// the overlay is still removed above.
			if (hash.ContainsKey ("golds")) { // 小于0不会返回筹码字段

				long m_Golds = Convert.ToInt64 (hash ["golds"]); // 一键邮箱上限的筹码和
						if (m_Golds > 0) { // 领取成功

							changeButtState (quickCollectButt.transform, false);
							changeButtState (collectButt.transform, false);

							HallInfo.instance.player.golds += m_Golds;
							
							RebateDialog.RebateChipsInfo chipsInfo = null;
							chipsInfo = new RebateDialog.RebateChipsInfo ();
							chipsInfo.golds = m_Golds;
							GameObject rebateDialog = FPanelHelper.CloneObj (intance.transform, "RebateDialogPrefab");
							float theWidth = UGUI_RootHelper.intance.mRootWidth;
							float theHight = UGUI_RootHelper.intance.mRootHight;
							// Sizes the dialog to the UGUI root's width and height.
							rebateDialog.GetComponent<RectTransform> ().sizeDelta = new Vector2 (theWidth, theHight);
							FPanelHelper.OpenPanelAnim (rebateDialog);
							string title = "领取总筹码为：";
							rebateDialog.GetComponent<RebateDialog> ().ShowRebateIcon (title, chipsInfo);
							
							len = friprefabsList.Count;
							for (int i = 0; i < len; i++) {
								FPEmail m_FPEmail = friprefabsList [i].fpEmail;
								// The dot is decremented before state is rewritten below, so only
								// mails that were unread and still held chips count. For example,
								// emailFriPointNum 2 with one such friend mail becomes 1, and the
								// count never goes below 0.
								if (m_FPEmail.state == "0" && m_FPEmail.golds != "0") {
									if (m_FPEmail.fromid != "0") {
										if( HallInfo.instance.pointInfo.emailFriPointNum > 0 ) // 两者的数量和应为0
											HallInfo.instance.pointInfo.emailFriPointNum--;
									} 
									HallInfo.instance.pointInfo.emailAllPointNum = HallInfo.instance.pointInfo.emailSysPointNum + HallInfo.instance.pointInfo.emailFriPointNum;
								}
								// Every mail with a positive amount is zeroed and marked read
								// here, whether or not it was unread.
								if( Convert.ToInt64( m_FPEmail.golds ) > 0) {
									m_FPEmail.state = "1";
									m_FPEmail.golds = "0";
									chipPrize.text = "0";
									friprefabsList [i].unreadImage.enabled = false;
									friprefabsList [i].hot.enabled = false;
								}
							}
							len = sysprefabsList.Count;
							for (int i = 0; i < len; i++) {
								FPEmail m_FPEmail = sysprefabsList [i].fpEmail;
								if (m_FPEmail.state == "0" && m_FPEmail.golds != "0") {
									if (m_FPEmail.fromid == "0") { // 系统消息
										if (HallInfo.instance.pointInfo.emailSysPointNum > 0) // 两者的数量和应为0
											HallInfo.instance.pointInfo.emailSysPointNum--;
									}
									HallInfo.instance.pointInfo.emailAllPointNum = HallInfo.instance.pointInfo.emailSysPointNum + HallInfo.instance.pointInfo.emailFriPointNum;
								}
								if( Convert.ToInt64( m_FPEmail.golds ) > 0){
									m_FPEmail.state = "1";
									m_FPEmail.golds = "0";
									chipPrize.text = "0";
									sysprefabsList [i].unreadImage.enabled = false;
									sysprefabsList [i].hot.enabled = false;
								}
							}
						}

					}
				}, BGHttpRequest.RequestType.TEXT, http_emailOneButtReciveUrl);

				// The overlay is created after the request starts, so it receives this request's
				// handlerid.
				string thetext = Localization.instance.Get ("NetworkAnomaly1");
				load = FPAlertDialog.showloading (intance.transform, Vector3.zero, null, thetext, false, handlerid);

	}

	// 选择邮件item
	private void selectEmailItem (GameObject obj)
	{
		SoundsManager.Tap ();
		if (obj == null) {
			return;
		}
		showMsgPanel.SetActive (true);
		replyMsgPanel.SetActive (false);
		FPEmailItemDriver emailDriver = obj.GetComponent<FPEmailItemDriver> ();
		changeButtState (deletButt.transform, true);
		changeButtState (replyButt.transform, true);

		if (emailDriver.fpEmail.golds != "0") {
			changeButtState (collectButt.transform, true);
		} else {
			changeButtState (collectButt.transform, false);
		}

		if (emailDriver.fpEmail.fromid == "0") { //系统消息
			replyButt.gameObject.SetActive (false);
			if (selectSysItem != null)
				selectSysItem.showSelectItem.SetActive (false);
			selectSysItem = emailDriver;
		} else { // 好友消息
			replyButt.gameObject.SetActive (true);
			if (selectFriItem != null)
				selectFriItem.showSelectItem.SetActive (false);
			selectFriItem = emailDriver;
		}	
		emailDriver.showSelectItem.SetActive (true);
		chipPrize.text = NumberUtil.formatAddDou (emailDriver.fpEmail.golds); // 筹码值要带 "," 的  不处理计算会出错  呵呵 必须要加
		int state = Convert.ToInt32 (emailDriver.fpEmail.state);
		// readEmailUrl looks the selection up by emailType, not by obj, so emailType must already
		// name obj's tab.
		if (state == 0 ) {
			readEmailUrl ();
			// 请求读取邮件的方法
		} else {
			emailMsg.text = emailDriver.fpEmail.ps;
			emailMsg.GetComponent<TextWidth> ().refashGridHight ();
		}
	}

	// 删除邮件item
	private void deletEmailItem (GameObject obj)
	{
		SoundsManager.Tap ();
		
		FPEmailItemDriver selectItem = null;
		if (emailType == EmailType.friEmailType) {
			if (selectFriItem != null) {
				selectItem = selectFriItem; // 全局选择的好友邮箱
			}
		} else if (emailType == EmailType.sysEmailType) {
			if (selectSysItem != null) {
				selectItem = selectSysItem; // 全局选择的系统邮箱
			}
		}
		
		if (selectItem == null) {
			return;
		}
		long m_gold = Convert.ToInt64 (selectItem.fpEmail.golds); // 是否还有未收集的筹码 一般为系统邮件
		if (m_gold > 0) {
			string str = Localization.instance.Get ("email_tip1");
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, str);
		} else {// 删除邮件
			if (selectItem.fpEmail.fromid == "0") {
				sysprefabsList.Remove (selectItem);
				email_num = sysprefabsList.Count + friprefabsList.Count + "/30";
			} else {
				friprefabsList.Remove (selectItem);
				email_num = sysprefabsList.Count + friprefabsList.Count + "/30";
			}

			selectItem.RequireDeletEmailUrl ();
			// Removal from the shared list and destruction wait for OnComplete, so the slide plays
			// on a live object. Afterwards the grid closes the gap and the tab's first remaining
			// mail is selected; if none remain, the buttons return to their start state.
			selectItem.transform.DOLocalMoveX (2000, 0.5f).OnComplete (() => {
				FPanelData.EmailList.Remove (selectItem.fpEmail);
				DestroyImmediate (selectItem.gameObject);
				if (selectItem.fpEmail.fromid == "0") {
					UpdateGrid_WidthOrHight sysUpdaterGrid = sysGrid.GetComponent<UpdateGrid_WidthOrHight> ();
					sysUpdaterGrid.AddOrDeletChild (sysUpdaterGrid.currentSpacing, true);
					if (sysprefabsList.Count > 0) {
						selectEmailItem (sysprefabsList [0].gameObject);
					} else {
						selectItem = null;
						StartButtState ();
					}
				} else {
					UpdateGrid_WidthOrHight friendUpdaterGrid = friendGrid.GetComponent<UpdateGrid_WidthOrHight> ();
					friendUpdaterGrid.AddOrDeletChild (friendUpdaterGrid.currentSpacing, true);
					if (friprefabsList.Count > 0) {
						selectEmailItem (friprefabsList [0].gameObject);
					} else {
						selectItem = null;
						StartButtState ();
					}
				}
			});
		}
	}

	// 回复邮件item
	private void replyemail (GameObject obj)
	{
		SoundsManager.Tap ();
		FanYeAnim();
		FrameDelayCall.AddTime (new FrameDelayCall.DelayCall (() => {
			showMsgPanel.SetActive (false);
			replyMsgPanel.SetActive (true);
		}), 0.5f);
	}

	// 发送邮件的方法
	private void sendEmail (GameObject obj)
	{
		SoundsManager.Tap ();
		if (emailType != EmailType.WriteEmailType) {
			
			FPEmailItemDriver selectItem = null;
			if (emailType == EmailType.friEmailType) {
				if (selectFriItem != null) {
					selectItem = selectFriItem;
				}
			} else if (emailType == EmailType.sysEmailType) {
				if (selectSysItem != null) {
					selectItem = selectSysItem;
				}
			}
			
			if (selectItem == null) {
				return;
			}
			
			FPEmail mFPEmail = selectItem.fpEmail; // 把写邮件的person信息值传过来
			sendEmailUrl (mFPEmail);
			inputMsg.text = string.Empty;
			inputgolds.text = string.Empty;
			
		}
	}
	
	// 发送邮件
	public void sendEmailUrl (FPEmail _fpEmail)
	{
		string strGolds = inputgolds.text;
		string strMsg = inputMsg.text;
		if (string.IsNullOrEmpty (strGolds)) {
			strGolds = "0";
		} else {
			if (!FPComTools.IsNumber (strGolds)) {
				FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("input_integer", string.Empty));
				return;
			}
		}
		string new_msg = WWW.EscapeURL (strMsg); // 防止玩家转义乱输入乱串   2014.6.23
		string http_emailWriteUrl = string.Empty;
		
		if (_fpEmail == null || _fpEmail.fromid == "-1") {
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("no_receive_null", string.Empty));
		} else if (string.IsNullOrEmpty (new_msg)) {
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("no_content_null", string.Empty));
		} else if( Convert.ToInt64( strGolds ) < 1000000 && Convert.ToInt64( strGolds ) > 0 ) { // 不为0  领取红利为0
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("no_chips_million", string.Empty));
		} else {
			if (_fpEmail.fromid == HallInfo.instance.player.uid.ToString ()) { // 不能给自己发邮件
				FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("notoyou", string.Empty));
			} else {
				// The title is always empty, and the message travels already escaped in the ps
				// parameter.
				http_emailWriteUrl = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey + "&ac=sendout&toid=" + _fpEmail.fromid + "&title=" + WWW.EscapeURL (string.Empty) + "&golds=" + strGolds + "&ps=" + new_msg;
				Debug.LogError (" sendemailListUrl:" + Configs.HttpServerUrl + "/main/mail.php?ac=sendout&toid=" + _fpEmail.fromid + "&golds=" + strGolds);	
				// This check runs after the URL is built, so a chip send while Global.isInGame()
				// is true returns without a request or an overlay.
				if (strGolds != "0" && Global.isInGame ()) {
					FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("cansendingame", string.Empty));
					return;
				}
				handlerid = BGHttpRequest.simpleRequest (sendCallback, BGHttpRequest.RequestType.TEXT, http_emailWriteUrl);
				string thetext = Localization.instance.Get ("NetworkAnomaly1");
				load = FPAlertDialog.showloading (transform, Vector2.zero, null, thetext, false, handlerid);
			}
		}
	}
	
	// 发送邮件成功回调
	private void sendCallback (object data)
	{
		if (data == null) {
			return;
		}
		deletLoading ();
		
		string s = data.ToString ();
		Hashtable hash = (Hashtable)MiniJSON.jsonDecode (s);
		int status = Convert.ToInt32 (hash ["status"].ToString ());
		string tip = string.Empty, success = string.Empty;
		if (hash.ContainsKey ("error")) {
			tip = hash ["error"].ToString ();
		}
		if (status == 0) {
			if (tip == string.Empty)
				tip = LangPack.getLang ("sendSuccess", string.Empty);
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Message, tip);
			inputMsg.text = string.Empty;
			FPEmailItemDriver selectItem = null;
			if (emailType == EmailType.friEmailType) {
				if (selectFriItem != null) {
					selectItem = selectFriItem;
				}
			} else if (emailType == EmailType.sysEmailType) {
				if (selectSysItem != null) {
					selectItem = selectSysItem;
				}
			}
			// 发送邮件选择的当前好友
			if (selectItem != null && emailType != EmailType.WriteEmailType) {
				selectEmailItem (selectItem.gameObject);
			}
		} else if (status == 2) {
			if (tip == string.Empty)
				tip = "can't find this person!";
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, tip);
		}else {
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, tip);
		} 
	}

	// 收取筹码
	public void collectgolds (GameObject obj)
	{
		SoundsManager.Tap ();
		FPEmailItemDriver selectItem = null;
		if (emailType == EmailType.friEmailType) {
			if (selectFriItem != null) {
				selectItem = selectFriItem; // 全局选择的好友邮箱
			}
		} else if (emailType == EmailType.sysEmailType) {
			if (selectSysItem != null) {
				selectItem = selectSysItem; // 全局选择的系统邮箱
			}
		}
		
		if (selectItem == null) {
			return;
		}
		FPEmail selectEmail = selectItem.fpEmail;
		if (selectEmail.golds == "0") {
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("nochip", string.Empty));
			return;
		}
		string collectgoldsUrl = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey + "&ac=getgolds&pid=" + selectEmail.pid;
		Debug.LogError ("GetEmailGoldsURL:" + Configs.HttpServerUrl + "/main/mail.php?ac=getgolds&pid=" + selectEmail.pid);
		
		handlerid = BGHttpRequest.simpleRequest (getGoldcallback, BGHttpRequest.RequestType.TEXT, collectgoldsUrl);
		string thetext = Localization.instance.Get ("NetworkAnomaly1");
		load = FPAlertDialog.showloading (transform, Vector2.zero, null, thetext, false, handlerid);
	}
	
	// 调用接口成功回调     数值计算的时候是基础值   但是服务器返回值带逗号的  此处一定要处理为基础值计算后再显示
	private void getGoldcallback (object data)
	{
		if (data == null) {
			return;
		}
		deletLoading ();
		string s = data.ToString ();
		if (s == string.Empty) {
			return;
		}
		Hashtable hash = (Hashtable)MiniJSON.jsonDecode (s);
		string new_golda = hash ["usergolds"].ToString ();
		
		string status = hash ["status"].ToString ();
		if (status == "0") {
			changeButtState (collectButt.transform, false);
			string golds = hash ["golds"].ToString ();
			string str = LangPack.getLang ("getGolads1", string.Empty) + golds + LangPack.getLang ("getGolads2", string.Empty) + "\n" + LangPack.getLang ("getGolads3", string.Empty) + new_golda;
			// The player's total is replaced by usergolds rather than increased, e.g. a reply of
			// "15000" sets golds to 15000 whatever the previous value was.
			HallInfo.instance.player.golds = Convert.ToInt64 (new_golda);
			FPEmailItemDriver selectItem = null;
			if (emailType == EmailType.friEmailType) {
				if (selectFriItem != null) {
					selectItem = selectFriItem; // 全局选择的好友邮箱
				}
			} else if (emailType == EmailType.sysEmailType) {
				if (selectSysItem != null) {
					selectItem = selectSysItem; // 全局选择的系统邮箱
				}
			}
			selectItem.hot.enabled = false;
			
			selectItem.fpEmail.golds = "0";
			chipPrize.text = "0";
			
			// Quick collect is greyed only when no mail in the shared list still holds chips.
			if (!ishaveGolds ()) {
				changeButtState (quickCollectButt.transform, false);
			}
			
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Message, str);
		} else if (status == "1") {
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("failfindemail", string.Empty));
		} else if (status == "2") {
			FPAlertDialog.showDialog (gameObject, null, FPAlertDialog.AlertStyle.Warnning, LangPack.getLang ("getonce", string.Empty));
		}
	}
	
	// 页面导航按钮
	public void emailTypeClick (GameObject obj)
	{
		SoundsManager.Tap ();
		if (SelectItemButt != null) {
			if (SelectItemButt == obj) {
				return; // 选择的按钮是上次自己
			}

			SelectItemButt.transform.changeButtUI (false, Color.grey);
		}
		
		FPEmailItemDriver selectItem = null;
		if (emailType == EmailType.friEmailType) {
			if (selectFriItem != null) {
				selectItem = selectFriItem; // 全局选择的好友邮箱
			}
		} else if (emailType == EmailType.sysEmailType) {
			if (selectSysItem != null) {
				selectItem = selectSysItem; // 全局选择的系统邮箱
			}
		}

		SelectItemButt = obj;

		obj.transform.changeButtUI (true, Color.white);

		FanYeAnim ();
		switch (obj.name) {
		case "friendButt":
			replyButt.gameObject.SetActive (true);
			emailType = EmailType.friEmailType;
			break;
		case "sysButt":
			replyButt.gameObject.SetActive (false);
			emailType = EmailType.sysEmailType;
			break;
		case "writeButt":
			emailType = EmailType.WriteEmailType;
			break;
		}

		FrameDelayCall.AddTime (new FrameDelayCall.DelayCall (() => {
			writeEmailPanel.SetActive (obj.name.Equals ("writeButt"));
		// The uid is handed over only if the write panel's instance exists once the panel has been
		// activated on the line above.
		if (obj.name.Equals ("writeButt") && !string.IsNullOrEmpty (selectFriUid) ) {
			if (HallWriteEmailToFriend.intance) {
				HallWriteEmailToFriend.intance.selectFriUid = selectFriUid;
			}
		}
			readEmailPanel.SetActive (!obj.name.Equals ("writeButt"));
			showMsgPanel.SetActive (!obj.name.Equals ("writeButt"));
			replyMsgPanel.SetActive (obj.name.Equals ("writeButt"));

			if (HallWriteEmailToFriend.intance)
				HallWriteEmailToFriend.intance.deletLoading ();
			switch (obj.name) {
			case "friendButt":
				emailMsg.text = string.Empty;
				chipPrize.text = "0";
				// The first item can be selected here because the switch above has already set
				// emailType, which readEmailUrl uses for its lookup.
				if (friprefabsList.Count > 0) {
					selectEmailItem (friprefabsList [0].gameObject);
				} else {
					selectItem = null;
					StartButtState ();
				}
				// Each grid's grandparent is toggled, so the other tab's whole list container
				// hides with its grid.
				friendGrid.parent.parent.gameObject.SetActive (true);
				sysGrid.parent.parent.gameObject.SetActive (false);
				break;
			case "sysButt":
				emailMsg.text = string.Empty;
				chipPrize.text = "0";
				if (sysprefabsList.Count > 0) {
					selectEmailItem (sysprefabsList [0].gameObject);
				} else {
					selectItem = null;
					StartButtState ();
				}
				friendGrid.parent.parent.gameObject.SetActive (false);
				sysGrid.parent.parent.gameObject.SetActive (true);
				break;
			case "writeButt":
				selectItem = null;
				break;
			}
		}), 0.5f);

	}

	/// <summary>
	/// Destroy takes effect later in the frame, but the lists are emptied immediately so the
	/// rebuild starts from empty lists.
	/// </summary>
	void clearAllItem ()
	{
		foreach (FPEmailItemDriver itemDriver in friprefabsList) {
			GameObject itmeObj = itemDriver.gameObject;
			Destroy (itmeObj);
		}
		friprefabsList.Clear ();
		
		foreach (FPEmailItemDriver itemDriver in sysprefabsList) {
			GameObject itmeObj = itemDriver.gameObject;
			Destroy (itmeObj);
		}
		sysprefabsList.Clear ();
	}

	// 自己删除自己的方法 
	private void close (GameObject obj)
	{
		SoundsManager.Tap ();
		DestroyImmediate (gameObject);
	}

	// 读取邮件
	private void readEmailUrl ()
	{
		deletLoading ();
		load = FPAlertDialog.showloading (emailMsg.transform.parent.parent, Vector3.zero);

		FPEmailItemDriver selectItem = null;
		if (emailType == EmailType.friEmailType) {
			if (selectFriItem != null) {
				selectItem = selectFriItem; // 全局选择的好友邮箱
			}
		} else if (emailType == EmailType.sysEmailType) {
			if (selectSysItem != null) {
				selectItem = selectSysItem; // 全局选择的系统邮箱
			}
		}

		if (selectItem == null) {
			return;
		}
		FPEmail selectEmail = selectItem.fpEmail;
		string readEmailUrl = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey + "&ac=read&pid=" + selectEmail.pid;
		BGHttpRequest.simpleRequest ((data) => {
			if (data == null) {
				deletLoading ();
				return;
			}
			deletLoading ();
			string s = data.ToString ();
			Hashtable hash = (Hashtable)MiniJSON.jsonDecode (s);
			if (hash == null) {
				return;
			}
			Hashtable dataList = (Hashtable)hash ["read"];
			selectItem.fpEmail.ps = Convert.ToString ( dataList ["ps"]);
			selectItem.fpEmail.state = Convert.ToString (dataList ["state"]);
			selectItem.unreadImage.enabled = false;
			emailMsg.text = selectItem.fpEmail.ps;
			emailMsg.GetComponent<TextWidth> ().refashGridHight ();
			// The date label is set from HallInfo.systime, not from the reply.
			selectItem.daytime.text = FPDateUtils.getMyDate ("yyyy-MM-dd HH:mm", HallInfo.instance.systime.ToString ());
			if (selectItem.fpEmail.fromid == "0") { //系统消息
				if( selectItem.fpEmail.state != "0"){ // 系统消息状态不为0
					if( HallInfo.instance.pointInfo.emailSysPointNum > 0 )
						HallInfo.instance.pointInfo.emailSysPointNum--;
				}
			} else { // 好友消息
				if( selectItem.fpEmail.state != "0" ){ // 好友消息状态不为0
					if( HallInfo.instance.pointInfo.emailFriPointNum > 0 )
						HallInfo.instance.pointInfo.emailFriPointNum--;
				}
			}
			HallInfo.instance.pointInfo.emailAllPointNum = HallInfo.instance.pointInfo.emailSysPointNum + HallInfo.instance.pointInfo.emailFriPointNum; // 全部邮件新信息红点数量计算
		}, BGHttpRequest.RequestType.TEXT, readEmailUrl);
	}
	
	/// <summary>
	/// Each part is skipped when already cleared. A positive handlerid is taken as a pending
	/// request, cancelled and reset to 0.
	/// </summary>
	public void deletLoading ()
	{
		if (load != null) {
			DestroyImmediate (load);
			load = null;
		}
		if (handlerid > 0) {
			BGHttpRequest.cancelRequest (handlerid);
			handlerid = 0;
		}
	}

	/// <summary>
	/// Enabling or disabling the EventTriggerListener and Button, where they exist, decides whether
	/// clicks reach the handler. The image and the text colour then change with the state. The
	/// button must have a child named "Text", because FindChild's result is used without a check.
	/// </summary>
	public void changeButtState (Transform Butt, bool islight)
	{
		if (Butt.GetComponent<EventTriggerListener> ()) {
			Butt.GetComponent<EventTriggerListener> ().enabled = islight;
		}
		if (Butt.GetComponent<Button> ()) {
			Butt.GetComponent<Button> ().enabled = islight;
		}
		if (islight) {
			Butt.GetComponent<Image> ().color = new Color (1, 1, 1);
			Butt.FindChild ("Text").GetComponent<Text> ().color = Color.white;
		} else {
			Butt.GetComponent<Image> ().color = new Color (0, 1, 1);
			Butt.FindChild ("Text").GetComponent<Text> ().color = Color.grey;
		}
	}
	
	// 判断是否有筹码
	private bool ishaveGolds ()
	{
		int count = FPanelData.EmailList.Count;
		bool givereturn = false;
		for (int i=0; i<count; i++) {
			FPEmail fpEmail = (FPEmail)FPanelData.EmailList [i];
			if (fpEmail.golds != "0") {
				givereturn = true;
				break;
			}
		}
		return givereturn;
	}
	
	/// <summary>
	/// Plays the flip sound and sets FanyeAnim.isStart. Callers wait 0.5 s before swapping panels.
	/// </summary>
	public void FanYeAnim(){
		SoundsManager.FANYE ();
		FanyeAnim.isStart = true;
	}
	
	/// <summary>
	/// 邮件的 type.
	/// </summary>
	public enum EmailType {
		none = 0,
		friEmailType = 1,
		sysEmailType = 2,
		WriteEmailType = 3,
	}
}
