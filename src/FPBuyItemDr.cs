/*
 * Shows one shop row for a chip pack or a work card and runs its purchase. A list builder sets
 * buyType first and then assigns fpPayItem or workCardItem, whose setters fill the labels, price
 * and icon by buyType. A buy click on a payway "1" item may show a guest warning first, then
 * reaches GuestBuyConfirm, which hands the order to the native side and gets onPayFinish back.
 * buyGoods and analyzeData form a separate path that buys a work card over HTTP with tag 1 and
 * charges the player from the reply.
 */
using System.Collections;
using UnityEngine;

public class FPBuyItemDr : MonoBehaviour, BGIRequestResult{
	
	private FPPayItem _fpPayItem;
	private FPWorkCardItem _workCardItem;

	private const int FPBuyWorkCardTag = 1;
	
	public enum BuyType{chip, workCard,none}
	public BuyType buyType = BuyType.none;


	void BGIRequestResult.requestSuccessed(string responeStr ,int requestTag){
		Debug.Log(responeStr);
		if (requestTag == FPBuyWorkCardTag) {
			analyzeData (responeStr);
		}
	}

	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag == FPBuyWorkCardTag) {
			Debuger.log("FPBuyWorkCardTag REQ  fail!");
		}
	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure ,int requestTag){
	}

	public GameObject Card_Icon;
	public GameObject Card_info;
	public GameObject Card_name;
	public GameObject Card_priceold ;
	public GameObject Card_pricenew ;
	public GameObject OldCurrency;
	public GameObject NewCurrency;
	

	/// <summary>
	/// The price is shown only when buyType is already chip. For workCard or none, only the name,
	/// description and icon are set, and getTypeName skips the icon for none.
	/// </summary>
	public FPPayItem fpPayItem {
		get {
			return _fpPayItem;
		}
		set {
			_fpPayItem = value;
			
			Card_info.GetComponent<UILabel> ().Text = _fpPayItem.purpose;
			Card_name.GetComponent<UILabel> ().Text = _fpPayItem.name;

			if (buyType == BuyType.chip) {
				string symbol = string.Empty;
				UILabel OldPrice=Card_priceold.GetComponent<UILabel> ();
				// Payway "1" puts the item's own symbol before money and omoney, so symbol "$" and
				// money "0.99" give "$0.99". The currency icons are destroyed because the text
				// already carries the currency. Other payways also destroy the icons but leave
				// both price labels as they are in the prefab.
				if(_fpPayItem.payway == "1"){
					symbol=_fpPayItem.symbol;
					Destroy(NewCurrency);
					Destroy(OldCurrency);
					Card_pricenew.GetComponent<UILabel> ().Text = symbol + _fpPayItem.money + string.Empty;
					OldPrice.Text = symbol + _fpPayItem.omoney + string.Empty;
					
				}else{
					symbol="$";
					Destroy(NewCurrency);
					Destroy(OldCurrency);
				}
			} else {

			}
			UIFilledSprite iconSprite = Card_Icon.GetComponent<UIFilledSprite> ();
			iconSprite.atlas = iconSprite.atlas;
			getTypeName(iconSprite);
			iconSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// The price source is chosen in this order: the cash price for payway "1", then pchips when it
	/// is not "0", then pstones when it is not "0". The last two keep the currency icons and switch
	/// them to the chip or stone sprite.
	/// </summary>
	public FPWorkCardItem workCardItem {
		get {
			return _workCardItem;
		}
		set {
			_workCardItem = value;

			Card_info.GetComponent<UILabel> ().Text = _workCardItem.purpose;
			Card_name.GetComponent<UILabel> ().Text = _workCardItem.name;

			if (buyType == BuyType.chip) {
			} else if (buyType == BuyType.workCard) {
				string symbol = string.Empty;
				UILabel OldPrice=Card_priceold.GetComponent<UILabel> ();
				
				if(_workCardItem.payway == "1"){
					symbol=_workCardItem.symbol;
					Destroy(NewCurrency);
					Destroy(OldCurrency);
					Card_pricenew.GetComponent<UILabel> ().Text = symbol + _workCardItem.money + string.Empty;
					OldPrice.Text = symbol + _workCardItem.omoney + string.Empty;
					
				}else if(_workCardItem.pchips!="0"){
					Card_pricenew.GetComponent<UILabel> ().Text = _workCardItem.pchips +string.Empty;
					OldPrice.Text = _workCardItem.porichips+string.Empty;
					UIFilledSprite NewCurrencySprite=NewCurrency.GetComponent<UIFilledSprite> ();
					UIFilledSprite OldCurrencySprite=OldCurrency.GetComponent<UIFilledSprite> ();
					changeSprite(NewCurrencySprite,NewCurrencySprite.atlas,"FPanel_chip0");
					changeSprite(OldCurrencySprite,OldCurrencySprite.atlas,"FPanel_chip0");
				}else if(_workCardItem.pstones!="0"){
					Card_pricenew.GetComponent<UILabel> ().Text = _workCardItem.pstones +string.Empty;
					OldPrice.Text = _workCardItem.poristones+string.Empty;
					UIFilledSprite NewCurrencySprite=NewCurrency.GetComponent<UIFilledSprite> ();
					UIFilledSprite OldCurrencySprite=OldCurrency.GetComponent<UIFilledSprite> ();
					changeSprite(NewCurrencySprite,NewCurrencySprite.atlas,"FPanel_stone");
					changeSprite(OldCurrencySprite,OldCurrencySprite.atlas,"FPanel_stone");
				}
			} else {
			
			}
			UIFilledSprite iconSprite = Card_Icon.GetComponent<UIFilledSprite> ();
			iconSprite.atlas = iconSprite.atlas;
			getTypeName(iconSprite);
			iconSprite.MakePixelPerfect();
		}
	}
	/// <summary>
	/// These names are indexed by icon number: 10 to 16 map to indices 0 to 6, and 20 to 21 map to
	/// indices 7 and 8.
	/// </summary>
	private string[] FPanels=new string[9]{"FPanel_Paycard_white","FPanel_Paycard_blue","FPanel_Paycard_green","FPanel_Paycard_yellow",
				"FPanel_Paycard_red","FPanel_Paycard_orange","FPanel_Paycard_violet",
				"FPanel_expressions_pkg","FPanel_expressions_pkgmac"};
	/// <summary>
	/// Sets the sprite from the numeric icon string, and int.Parse throws on anything that is not a
	/// number. For example, "3" gives "FPanel_chip3", "12" gives FPanels[2] and "21" gives
	/// FPanels[8]. Values 7-9, 17-19 and 22 clear the sprite, while 6, negatives and values above
	/// 22 leave it unchanged.
	/// </summary>
	private void getTypeName(UIFilledSprite icon){
		int FPicon=0;
		if (buyType == BuyType.chip) {
			FPicon=int.Parse(_fpPayItem.icon);
		}else if (buyType == BuyType.workCard){
			FPicon=int.Parse(_workCardItem.icon);
		}else{
			return;
		}

		if (FPicon >= 0 && FPicon <= 5) {
			icon.spriteName="FPanel_chip"+FPicon;
			
		} else if (FPicon >= 7 && FPicon <= 9) {
			icon.spriteName=string.Empty;
		} else if (FPicon >= 10 && FPicon <= 16) {
			icon.spriteName=FPanels[FPicon-10];
		} else if (FPicon >= 17 && FPicon <= 19) {
			icon.spriteName=string.Empty;
		} else if (FPicon >= 20 && FPicon <= 21) {
			icon.spriteName=FPanels[FPicon-13];
		} else if (FPicon == 22) {
			icon.spriteName=string.Empty;
		}
	}

	/// <summary>
	/// Only payway "1" starts a purchase. A guest for whom BankButton.CheckConfirm returns true
	/// first sees a notice dialog, which calls GuestBuyConfirm as its callback. Everyone else goes
	/// straight to GuestBuyConfirm.
	/// </summary>
	public void buyButtonOnClick(){
		bool IsVIP = BankButton.CheckConfirm ();
		if (buyType == BuyType.chip) {
			if (_fpPayItem.payway == "0"){
			} else if (_fpPayItem.payway == "1"){
				if(UserData.loginType == UserData.LoginType.GUEST && IsVIP)
				{
					FPAlertDialog.showDialog(this.gameObject, GuestBuyConfirm, FPAlertDialog.AlertStyle.Message, LangPack.getLang("noticetitle", string.Empty) + "\n" + LangPack.getLang("paylocalwarn", string.Empty), false);
				}			
				else
				{
					GuestBuyConfirm();				
				}
			}

		} else if (buyType == BuyType.workCard) {
			if (_workCardItem.payway == "0"){
			} else if (_workCardItem.payway == "1"){
				if(UserData.loginType == UserData.LoginType.GUEST && IsVIP)
				{
					FPAlertDialog.showDialog(this.gameObject, GuestBuyConfirm, FPAlertDialog.AlertStyle.Message, LangPack.getLang("noticetitle", string.Empty) + "\n" + LangPack.getLang("paylocalwarn", string.Empty), false);
				}			
				else
				{
					GuestBuyConfirm();				
				}
			}			
		} else {
		}
	}
	
	/// <summary>
	/// Only status "0" in the native JSON result counts as success. Icons below 10 reload the user
	/// info. Work cards also make the FPBuyManager five parents up re-request the owned items.
	/// </summary>
	public void onPayFinish(string data){
		Hashtable hashtable = MiniJSON.jsonDecode (data) as Hashtable;
		// 支付成功
		if (hashtable.ContainsKey ("status") && hashtable["status"].ToString() == "0") {
			if (buyType == BuyType.chip) {
				int FPicon=int.Parse(_fpPayItem.icon);
				if (FPicon >= 10) {
				} else {
					// 刷新数据
					Global.reloadUserInfo ();
				}
			} else if (buyType == BuyType.workCard) {
				int FPicon=int.Parse(_workCardItem.icon);
				if (FPicon >= 10) {
				} else {
					// 刷新数据
					Global.reloadUserInfo ();
				}
				transform.parent.parent.parent.parent.parent.GetComponentInChildren<FPBuyManager>().requestMyTools();
			} else {
			}
		} 
	}	
	public void changeSprite(UIFilledSprite spr, UIAtlas atlas, string spriteName) {
		spr.atlas = atlas;
		spr.spriteName = spriteName;
	}

	/* 游客商品购买确认 */
	private void GuestBuyConfirm(GameObject obj = null){
		// This URL goes to external call 7 together with the name, price, product id and player
		// uid, all as one JSON object.
		string confirmUrl = Configs.HttpServerUrl + "/mobile/payandroid.php?";
		if (buyType == BuyType.chip) {
			ExternalInterface.callExtern(7,new ExternalInterfaceCallback(onPayFinish),MiniJSON.jsonEncode(DataUtil.Hash(
				"ProductName", _fpPayItem.name,
				"Price", _fpPayItem.money,
				"ProductID", _fpPayItem.productId,
				"uid", Cyrador.Game.HallInfo.instance.player.uid,
				"url", confirmUrl
				)));
		} else {
			ExternalInterface.callExtern(7,new ExternalInterfaceCallback(onPayFinish),MiniJSON.jsonEncode(DataUtil.Hash(
				"ProductName", _workCardItem.name,
				"Price", _workCardItem.money,
				"ProductID", _workCardItem.productid,
				"uid", Cyrador.Game.HallInfo.instance.player.uid,
				"url", confirmUrl
				)));
		}
	}


	/// <summary>
	/// Only work cards are bought here. The reply comes back through requestSuccessed with
	/// FPBuyWorkCardTag and goes to analyzeData.
	/// </summary>
	private void buyGoods(){
		string reqUrl = string.Empty;
		if (buyType == BuyType.chip) {
		} else if (buyType == BuyType.workCard) {
			reqUrl = Configs.HttpServerUrl + "/mobile/shop.php?ac=buysalary&pid=" + _workCardItem.pid + "&device=" + BGTools.GetDeviceLoginModel()+ "&sk=" + UserData.sessionKey;
			// Logs the URL only up to the session key parameter.
			Debug.Log(reqUrl.Substring(0, reqUrl.IndexOf("&sk=")));
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, reqUrl, FPBuyWorkCardTag,20,false,false);
		} else {
		}
	}

	/// <summary>
	/// Returns early when state is absent. On "0", the current workCardItem gets the returned upid
	/// and deadline and is appended to MyWorkCardList, which is created if it is null. Icons other
	/// than 20 and 21 have today reset to "0". needstones and needchips are subtracted when
	/// present, so 30 stones with needstones "10" leave 20.
	/// </summary>
	private void analyzeData(string responeStr){
		Hashtable hashtable = MiniJSON.jsonDecode (responeStr) as Hashtable;
		string state = hashtable.ContainsKey ("state") ? hashtable ["state"].ToString () : string.Empty;
		if (state == string.Empty) {
			return;
		}
		string needstones = hashtable.ContainsKey ("needstones") ? hashtable ["needstones"].ToString () : string.Empty;
		string upid = hashtable.ContainsKey ("upid") ? hashtable ["upid"].ToString () : string.Empty;
		string needchips = hashtable.ContainsKey ("needchips") ? hashtable ["needchips"].ToString () : string.Empty;
		string deadline = hashtable.ContainsKey ("deadline") ? hashtable ["deadline"].ToString () : string.Empty;
		if (state == "0") {
			//成功
			if (FPanelData.MyWorkCardList == null) {
				FPanelData.MyWorkCardList=new ArrayList();
			}
			FPWorkCardItem workCardItemP=workCardItem;
			workCardItemP.upid=upid;
			workCardItemP.deaddate=deadline;
			if(workCardItemP.icon == "20" || workCardItemP.icon == "21"){
			} else {
				workCardItemP.today="0";
			}
			FPanelData.MyWorkCardList.Add(workCardItemP);

			if (needstones != string.Empty) {
				Cyrador.Game.HallInfo.instance.player.stones -= int.Parse(needstones);
			}
			if (needchips != string.Empty) {
				Cyrador.Game.HallInfo.instance.player.chip -= int.Parse(needchips);
			}			
		}else if(state == "1"){
			
		}else if(state == "2"){
		}
	}

}
