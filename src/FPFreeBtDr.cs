/*
 * Runs the daily sign-in reward button. Shortly after Start it fetches the daily config; the reply
 * fills islogin, day, the reward list and the stone bonus, and opens the sign-in panel only when
 * islogin is "0". A click reuses the cached reward list, or fetches again under the manual tag,
 * which always opens the panel and shows an alert. The panel calls againSignPrizeUrl to claim the
 * reward. A ret of "0" credits gold and stones to the hall player, advances the day and pushes the
 * new state back into the open panel.
 */
using Cyrador.Game;
using System.Collections;
using UnityEngine;
	
public class FPFreeBtDr : MonoBehaviour, BGIRequestResult {
		
	/// <summary>
	/// ReqAutoFrTag and ReqManualFrTag both use the config request. ReqAutoFrTag is the automatic
	/// fetch at start and ReqManualFrTag is the user click, which always opens the panel.
	/// </summary>
	private const int ReqAutoFrTag = 0x1;
		
	/// <summary>
	/// ReqFreeGolds tags the claim request, whose reply goes to dealFreeGolds rather than
	/// analyzeData.
	/// </summary>
	private const int ReqManualFrTag = 0x2;
		
	private const int ReqFreeGolds = 0x3;
		
	/// <summary>
	/// The code treats "0" as today's reward still unclaimed; the value comes from the server and
	/// is switched to "1" once a claim succeeds.
	/// </summary>
	private string _islogin = string.Empty;
		
	private string day = string.Empty;
	
	/**
	 * Daily reward Stones
	 */
	private int dailyRewardStones = -1;
		
	private GameObject freeObj;
		
	private ArrayList reward;
		
	private GameObject Load;
		
		void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
{
	UnityEngine.Debug.Log(responeStr);
	// DeleteLoad runs first on every reply, so a loading object, if there is one, is removed
	// whatever the outcome.
	this.DeleteLoad();
	if (requestTag == ReqAutoFrTag) {
		this.analyzeData(responeStr, ReqAutoFrTag);
	} else if (requestTag == ReqManualFrTag) {
		this.analyzeData(responeStr, ReqManualFrTag);
	} else if (requestTag == ReqFreeGolds) {
		this.dealFreeGolds(responeStr);
	}
		}
		
		void BGIRequestResult.requestFail(int requestTag)
{
	this.DeleteLoad();
	if (requestTag == ReqAutoFrTag) {
		UnityEngine.Debug.Log("FPMyBankBtDriver get content  fail!");
	}
		}
		
		void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
{
		}
		
		public string islogin
{
	get {
		return this._islogin;
	}
	set {
		this._islogin = value;
	}
		}
		
		public string NowDay
{
	get {
		return this.day;
	}
	set {
		this.day = value;
	}
		}
		
		/// <summary>
		/// Holds -1 until a config reply has been parsed, and after that holds the server's
		/// DailyRewardStones value.
		/// </summary>
		public int DailyRewardStones
{
	get {
		return dailyRewardStones;
	}
	set {
		dailyRewardStones = value;
	}
		}
		
		private void Start()
{
       
	// Delays the first config request by 0.6 s after Start.
	FrameDelayCall.AddTime((() => {
		this.getData(ReqAutoFrTag);
	}), 0.6f, null, false, false);
		}
		
		private void getData(int type)
{
	string httpUrl = Configs.HttpServerUrl + "/main/daily.php?ac=config&sk=" + UserData.sessionKey;
	Debug.Log("signPrizeUrl--" + Configs.HttpServerUrl + "/main/daily.php?ac=config");
	BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, httpUrl, type, 20.0f, false, false);
		}
		
		public void OnClick()
{
	// reward stays null until a config reply has been parsed, so the first click fetches; later
	// clicks reopen the panel from the cached values.
	if (this.reward == null) {
		this.getData(ReqManualFrTag);
	} else {
		this.startPanel(this.day, this.reward, this.islogin, this.dailyRewardStones);
	}
		}
		
		private void analyzeData(string responeStr, int requestTag)
{
	UnityEngine.Debug.Log(" responeStr=" + responeStr);
	if (string.IsNullOrEmpty(responeStr)) {
		return;
	}
	Hashtable data = (Hashtable)MiniJSON.jsonDecode(responeStr);

	// The casts assume that the reply holds a DailyLoginReward array, a DailyLogin object with
	// islogin and day, and a DailyRewardStones number.
	ArrayList arrayList = (ArrayList)data["DailyLoginReward"];
	Hashtable hashtable = (Hashtable)data["DailyLogin"];
	this.islogin = hashtable["islogin"].ToString();
	this.day = hashtable["day"].ToString();
	this.reward = arrayList;
	this.dailyRewardStones = System.Convert.ToInt32(data["DailyRewardStones"]);
	if (requestTag == ReqAutoFrTag) {
		if (this.islogin == "0") {
			this.startPanel(this.day, this.reward, this.islogin, this.dailyRewardStones);
			Hall_ReliefFund.intance.getGift();
		}
	} else if (requestTag == ReqManualFrTag) {
		this.startPanel(this.day, this.reward, this.islogin, this.dailyRewardStones);
		if (this.islogin == "0") {
			FPAlertDialog.showDialog(base.gameObject, null, FPAlertDialog.AlertStyle.Warnning
				, LangPack.getLang("no_receive_day", string.Empty), true);
		} else {
			FPAlertDialog.showDialog(base.gameObject, null, FPAlertDialog.AlertStyle.Warnning
				, LangPack.getLang("receive_day", string.Empty), true);
		}
	}
}
		
		private void startPanel(string day, ArrayList reward, string islogin, int RewardStones)
{
	this.freeObj = (UnityEngine.Object.Instantiate(Resources.Load("HallSignPrizePanel")) as GameObject);
	this.freeObj.SetActive(true);
	this.freeObj.transform.parent = GameObject.Find("Canvas").transform;
	float mRootWidth = UGUI_RootHelper.intance.mRootWidth;
	float mRootHight = UGUI_RootHelper.intance.mRootHight;
	this.freeObj.transform.localScale = UnityEngine.Vector3.one;
	this.freeObj.transform.localPosition = UnityEngine.Vector3.zero;
	this.freeObj.GetComponent<RectTransform>().sizeDelta = new UnityEngine.Vector2(mRootWidth, mRootHight);
	FPFreeGoldsDr component = this.freeObj.GetComponent<FPFreeGoldsDr>();
	component.freeBt = this;
	component.day = day;
	component.islogin = islogin;
	component.DailyRewardStones = RewardStones;
	// reward is assigned last because the panel's reward setter reads day, islogin and
	// DailyRewardStones to lay out the cells. When islogin is "0", that setter also sends the
	// claim at once.
	component.reward = reward;
	// The panel is registered as the register dialog only if that slot is free; it is then hidden,
	// and SelectDialog decides when to show it. If the slot is already taken, the new panel stays
	// active on the canvas.
	if (!HallSceneManager.intance.dialoglst.ContainsKey(HallSceneManager.HallDialog.register)) {
		HallSceneManager.intance.dialoglst.Add(HallSceneManager.HallDialog.register, this.freeObj);
		this.freeObj.SetActive(false);
		HallSceneManager.intance.SelectDialog();
	}
		}
		
		public void againSignPrizeUrl()
{
	string httpUrl = Configs.HttpServerUrl + "/main/daily.php?ac=getbonus&sk=" + UserData.sessionKey;
	UnityEngine.Debug.Log("getgoldsUrl=" + Configs.HttpServerUrl + "/main/daily.php?ac=getbonus");
	BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, httpUrl, ReqFreeGolds, 20.0f, false, false);
		}
		
		private void dealFreeGolds(string responeStr)
{
	if (responeStr == null || responeStr == string.Empty) {
		return;
	}
	Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(responeStr);
	string ret = hashtable["ret"].ToString();
	if (ret == "0") {
		this.islogin = "1";
		// The gold credited is reward[day], read before day is advanced. For example, day "2"
		// credits reward[2], and day then becomes "3".
		HallInfo.instance.player.golds += long.Parse(this.reward[System.Convert.ToInt32(this.NowDay)].ToString());
		HallInfo.instance.player.stones += this.DailyRewardStones;
		this.NowDay = (int.Parse(this.NowDay) + 1) + string.Empty;
		if (this.freeObj != null) {
			FPFreeGoldsDr component = this.freeObj.GetComponent<FPFreeGoldsDr>();
			// Reassigning the panel's fields, reward last, reruns its layout with islogin "1", so
			// the day just claimed is shown as again.
			component.day = this.NowDay;
			component.islogin = "1";
			component.DailyRewardStones = this.DailyRewardStones;
			component.reward = this.reward;
		}
	}
		}
		
		private void endGolds()
{
	if (this.freeObj != null) {
		UnityEngine.Object.Destroy(this.freeObj);
	}
		}
		
		private void DeleteLoad()
{
	if (this.Load != null) {
		UnityEngine.Object.DestroyImmediate(this.Load);
	}
		}
	}
