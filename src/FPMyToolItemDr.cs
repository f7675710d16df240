/*
 * Shows one owned work card or pack with its remaining time and a use button, and spends it
 * through the server. The list builder sets buyType and then workCardItem, whose setter fills the
 * labels, chooses between the button and the state marker, and sets the icon. buyButtonOnClick
 * sends a useprops request with tag 1. analyzeData adds the granted bonuses to the player and
 * switches the row to its used look.
 */
using System.Collections;
using UnityEngine;

public class FPMyToolItemDr : MonoBehaviour, BGIRequestResult{
	
	private FPPayItem _fpPayItem;
	private FPWorkCardItem _workCardItem;

	private const int FPMyToolsREQTag = 1;
	
	public enum BuyType{chip, workCard,none}
	public BuyType buyType = BuyType.none;

	void BGIRequestResult.requestSuccessed(string responeStr ,int requestTag){
		Debug.Log(responeStr);
		if (requestTag == FPMyToolsREQTag) {
			analyzeData (responeStr);
		}
	}

	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag == FPMyToolsREQTag) {
			Debuger.log("FPMyToolsREQTag REQ  fail!");
		}
	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure ,int requestTag){
	}

	public GameObject Card_Icon;
	public GameObject Card_info;
	public GameObject Card_name;
	public GameObject Card_state;
	public GameObject Card_timeLen;


	public FPPayItem fpPayItem {
		get {
			return _fpPayItem;
		}
		set {
			_fpPayItem = value;
			
			Card_info.GetComponent<UILabel> ().Text = _fpPayItem.purpose;
			Card_name.GetComponent<UILabel> ().Text = _fpPayItem.name;

			if (buyType == BuyType.chip) {
			} else if (buyType == BuyType.workCard) {
			} else {
			}
			UIFilledSprite iconSprite = Card_Icon.GetComponent<UIFilledSprite> ();
			iconSprite.atlas = iconSprite.atlas;
			getTypeName(iconSprite);
			iconSprite.MakePixelPerfect();
		}
	}

	public FPWorkCardItem workCardItem {
		get {
			return _workCardItem;
		}
		set {
			_workCardItem = value;
			
			Card_info.GetComponent<UILabel> ().Text = _workCardItem.purpose;
			Card_name.GetComponent<UILabel> ().Text = _workCardItem.name;

			// Icon "10" is shown as unlimited. Any other icon shows the remaining time from three
			// language strings, for example "remain" + "7" + "day".
			if(_workCardItem.icon == "10") {
				Card_timeLen.GetComponent<UILabel> ().Text = LangPack.getLang("unlimited", string.Empty);
			} else {
				Card_timeLen.GetComponent<UILabel> ().Text = LangPack.getLang("remain", string.Empty) + _workCardItem.timelen + LangPack.getLang("day", string.Empty);
			}

			if (buyType == BuyType.chip) {
			} else if (buyType == BuyType.workCard){

			} else {
			}

			// With no upid the item cannot be used, so only the button is hidden. A today value of
			// "0" means not yet used today, so the button stays and the state marker is hidden.
			// Any other today value hides the button.
			if (_workCardItem.upid == string.Empty) {
				transform.FindChild("ButtonBuy").gameObject.SetActive(false);
			} else if (_workCardItem.today == "0") {
				Card_state.SetActive(false);
			} else {
				transform.FindChild("ButtonBuy").gameObject.SetActive(false);
			}

			UIFilledSprite iconSprite = Card_Icon.GetComponent<UIFilledSprite> ();
			iconSprite.atlas = iconSprite.atlas;
			getTypeName(iconSprite);
			iconSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Uses the same icon table as the shop row, but as a switch, and here 6 maps to
	/// "FPanel_stone". Unlisted numbers leave the sprite unchanged, and a non-numeric icon makes
	/// int.Parse throw.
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
		
		switch (FPicon) {
		case 0:
			icon.spriteName="FPanel_chip0";
			break;
		case 1:
			icon.spriteName="FPanel_chip1";
			break;
		case 2:
			icon.spriteName="FPanel_chip2";
			break;
		case 3:
			icon.spriteName="FPanel_chip3";
			break;
		case 4:
			icon.spriteName="FPanel_chip4";
			break;
		case 5:
			icon.spriteName="FPanel_chip5";
			break;
		case 6:
			icon.spriteName="FPanel_stone";
			break;
		case 7:
			icon.spriteName=string.Empty;
			break;
		case 8:
			icon.spriteName=string.Empty;
			break;
		case 9:
			icon.spriteName=string.Empty;
			break;
		case 10:
			icon.spriteName="FPanel_Paycard_white";
			break;
		case 11:
			icon.spriteName="FPanel_Paycard_blue";
			break;
		case 12:
			icon.spriteName="FPanel_Paycard_green";
			break;
		case 13:
			icon.spriteName="FPanel_Paycard_yellow";
			break;
		case 14:
			icon.spriteName="FPanel_Paycard_red";
			break;
		case 15:
			icon.spriteName="FPanel_Paycard_orange";
			break;
		case 16:
			icon.spriteName="FPanel_Paycard_violet";
			break;
		case 17:
			icon.spriteName=string.Empty;
			break;
		case 18:
			icon.spriteName=string.Empty;
			break;
		case 19:
			icon.spriteName=string.Empty;
			break;
		case 20:
			icon.spriteName="FPanel_expressions_pkg";
			break;
		case 21:
			icon.spriteName="FPanel_expressions_pkgmac";
			break;
		case 22:
			icon.spriteName=string.Empty;
			break;
		}
	}
	
	public void buyButtonOnClick(){
		useTool ();
	}
	
	/// <summary>
	/// Sends both the owned upid and the product pid. The logged URL stops before the session key.
	/// </summary>
	void useTool() {
		string reqUrl = Configs.HttpServerUrl + "/mobile/shop.php?ac=useprops&upid="+_workCardItem.upid+"&pid="+_workCardItem.pid+"&device=" + BGTools.GetDeviceLoginModel() + "&sk=" + UserData.sessionKey;
		Debug.Log(reqUrl.Substring(0, reqUrl.IndexOf("&sk=")));
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT ,reqUrl,FPMyToolsREQTag,20,false,false);
	}
	
	public void changeSprite(UIFilledSprite spr, UIAtlas atlas, string spriteName) {
		spr.atlas = atlas;
		spr.spriteName = spriteName;
	}

	/// <summary>
	/// Success here is state "1". bonuscharms and bonuschips must be present, since a missing key
	/// throws on ToString, while bonusstones is optional. The row then hides its button, shows the
	/// state marker and sets today to "1", so binding the item again keeps the button hidden.
	/// </summary>
	public void analyzeData(string str){
		Hashtable ht = MiniJSON.jsonDecode(str) as Hashtable;
		string state = ht ["state"].ToString ();
		if (state == "1") {
			// 使用成功
			
			string upid = ht ["upid"].ToString ();
			string pid = ht ["pid"].ToString ();
			
			int bonuscharms = int.Parse(ht ["bonuscharms"].ToString ());
			long bonuschips = long.Parse(ht ["bonuschips"].ToString ());
			if (ht.ContainsKey ("bonusstones")) {
				Cyrador.Game.HallInfo.instance.player.stones += int.Parse( ht ["bonusstones"].ToString ());
			}

			
			transform.FindChild("ButtonBuy").gameObject.SetActive(false);
			Card_state.SetActive(true);

			Cyrador.Game.HallInfo.instance.player.charms += bonuscharms;
			Cyrador.Game.HallInfo.instance.player.chip += bonuschips;
			_workCardItem.today = "1";
			Global.reloadUserInfo ();

		} else {

		}
	}

}
