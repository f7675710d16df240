/*
 * Loads the shop list and the player's owned items from the server into FPanelData for the tab
 * views. Start sends the shop request with tag 1 and then calls requestMyTools with tag 2.
 * requestSuccessed routes each reply by tag to analyzeBuyList or analyzeMyToolsList.
 * requestMyTools is public so a finished purchase can refresh the owned list.
 */
using System;
using System.Collections;
using UnityEngine;
using AssemblyCSharp;

public class FPBuyManager : MonoBehaviour,BGIRequestResult {

	const int FPBuyREQTag = 1;
	const int FPMyToolsREQTag = 2;
	public GameObject checkTabs;

	void BGIRequestResult.requestSuccessed(string responeStr ,int requestTag){
		Debug.Log(responeStr);
		if (requestTag == FPBuyREQTag) {
			analyzeBuyList (responeStr);
		} else if (requestTag == FPMyToolsREQTag) {
			analyzeMyToolsList(responeStr);
		}
	}

	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag == FPBuyREQTag) {
			Debuger.log("FPEmail REQ  fail!");
		}
	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure ,int requestTag){
	}

	void OnDestroy() {
		CyradorStat.setPoint ("BuyPanel", "close", "游戏操作");
	}

	// Use this for initialization
	public void Start () {
		CyradorStat.setPoint ("BuyPanel", "open", "游戏操作");
		string reqBuyUrl =  Configs.HttpServerUrl + "/mobile/shop.php?ac=list&bundleid="+Configs.bundleid+ "&device=" + BGTools.GetDeviceLoginModel()+ "&sk=" + UserData.sessionKey;
		MonoBehaviour.print("Guest Http Login URL:" + reqBuyUrl.Substring(0, reqBuyUrl.IndexOf("&sk=")));
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT ,reqBuyUrl,FPBuyREQTag,20,false,false);
		requestMyTools ();
	}

	public void requestMyTools() {
		string reqBuyUrl =  Configs.HttpServerUrl + "/mobile/shop.php?ac=myprops&bundleid="+Configs.bundleid+ "&device=" + BGTools.GetDeviceLoginModel()+ "&sk=" + UserData.sessionKey;
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT ,reqBuyUrl,FPMyToolsREQTag,20,false,false);
	}
	
	/// <summary>
	/// Parses "pay" into FPPayItem objects, then refreshes the BuyGolds tab. After that it rebuilds
	/// FPanelData.WorkAndPreItems from "props", forcing each symbol to "$". If "props" is missing,
	/// the method stops after the refresh and leaves the old list in place.
	/// </summary>
	private void analyzeBuyList(string str) {
		Hashtable ht = MiniJSON.jsonDecode (str) as Hashtable;
		// 游币
		ArrayList list = ht["pay"] as ArrayList;
		int len = list.Count;
		Hashtable keyValue = null;
		for (int i=0; i<len; i++) {
			FPPayItem item = new FPPayItem();
			// The field map is built once from the first item and reused, since every item in the
			// loop has the same type. It is reset before the props loop because that item type
			// differs.
			if (keyValue == null) {
				keyValue = obtarix.framework.utils.ObjectUtils.getMapList(item);
			}
			obtarix.framework.utils.ObjectUtils.copyValues(list[i], item, keyValue);
			
			Debug.Log(string.Format("{0},{1},{2}" ,item.payway,item.paykey,item.symbol));
			item.symbol = "$";
		}
		checkTabs.transform.FindChild ("BuyGolds").GetComponent<FPBuyGodsRefresh> ().refreshList ();

		ArrayList proList = ht["props"] as ArrayList;
		if (proList==null) {
			Debug.LogWarning("work is null!");
			return;
		}
		len = proList.Count;
		if (FPanelData.WorkAndPreItems != null) {
			FPanelData.WorkAndPreItems.Clear ();
		} else {
			FPanelData.WorkAndPreItems = new ArrayList ();
		}
		keyValue = null;
		for (int i=0; i<len; i++) {
			FPWorkCardItem item = new FPWorkCardItem();
			if (keyValue == null) {
				keyValue = obtarix.framework.utils.ObjectUtils.getMapList(item);
			}
			obtarix.framework.utils.ObjectUtils.copyValues(proList[i], item, keyValue);
			item.symbol = "$";
			FPanelData.WorkAndPreItems.Add(item);
		}
	}
	
	/// <summary>
	/// mycards replaces MyWorkCardList with a new list, and smile entries are appended to it. If
	/// smile is missing, the cards stay loaded. If mycards is missing, nothing changes.
	/// </summary>
	public static void analyzeMyToolsList(string str) {
		Hashtable ht = (Hashtable)MiniJSON.jsonDecode(str);
		if(ht==null)
			return;
		ArrayList mycards = (ArrayList)ht["mycards"];
		if (mycards==null||mycards.ToString() == String.Empty) {
			Debug.LogWarning("mycards is null!");
			return;
		}
		int len = mycards.Count;
		if (FPanelData.MyWorkCardList != null) {
			FPanelData.MyWorkCardList.Clear ();
		}
		FPanelData.MyWorkCardList = new ArrayList ();
		for (int i=0; i<len; i++) {
			Debug.Log (i + string.Empty);
			FPWorkCardItem item = genItem(mycards,i);
			if(item!=null)
				FPanelData.MyWorkCardList.Add(item);
		}
		
		ArrayList smiles = (ArrayList)ht["smile"];
		if (smiles==null||smiles.ToString() == String.Empty) {
			Debug.LogWarning("smile is null!");
			return;
		}
		len = smiles.Count;
		for (int i=0; i<len; i++) {
			Debug.Log (i + string.Empty);
			FPWorkCardItem item = genItem(smiles,i);
			if(item!=null)
				FPanelData.MyWorkCardList.Add(item);
		}
	}

	/// <summary>
	/// Returns null for a null or empty entry so callers can skip it.
	/// </summary>
	public static FPWorkCardItem genItem(ArrayList mycards, int i) {
		if (mycards [i] == null || mycards [i].ToString () == String.Empty) {
			return null;
		}
		
		FPWorkCardItem item = new FPWorkCardItem ();
		item.fromObject (mycards [i]);
		
		return item;
	}
	
	/// <summary>
	/// Scales realMoney by the ratio oldMoney/money and rounds to a whole number. For example,
	/// money "6", oldMoney "10" and realMoney "12" give 10/6*12 = 20, returned as "20". A money of
	/// "0" gives a non-finite result.
	/// </summary>
	public static string genOldMoney(string money,string oldMoney,string realMoney) {
		float fMoney = float.Parse (money);
		float fOldMoney = float.Parse (oldMoney);
		float fRealMoney = float.Parse (realMoney);
		return (fOldMoney / fMoney * fRealMoney).ToString ("0");
	}
}
