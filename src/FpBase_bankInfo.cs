/*
 * Runs the bank panel: on Start it hides the panel and requests the player's bank data over HTTP
 * behind a loading overlay. bankCallBack decodes the JSON reply. When ret is 0 it shows the panel,
 * writes the bank balance to the label and to HallInfo's player, and rebuilds one record row per
 * "log" entry. The deposit and withdraw buttons check the typed amount and send save or get
 * requests. Their shared callback updates bank and golds and rebuilds the rows the same way. The
 * load field holds whichever overlay is current, so each callback can remove it.
 */
using System;
using System.Collections;
using Cyrador.Game;

using UnityEngine;
using UnityEngine.UI;



public class FpBase_bankInfo : MonoBehaviour
{
	public Text bankerChip;
	/// <summary>
	/// Holds the record rows. DestroyAllchildObj empties it, and the UpdateGrid_WidthOrHight
	/// component on it is refreshed with its child count.
	/// </summary>
	public Transform recordParent;
	public InputField inputChip;
	public EventTriggerListener InButt;
	public EventTriggerListener OutButt;
	
	public Text tipTxt;
	public GameObject Panel;
	public static FpBase_bankInfo intance = null ;
	
	void Awake()
	{
		intance = this ;
		// Listeners are attached in Awake and removed in OnDestroy, so both EventTriggerListener
		// references must be assigned before Awake. In sends ac=save and Out sends ac=get.
		InButt.onClick += InChipUrl;
		OutButt.onClick += OutChipUrl;
	}
	
	void OnDestroy(){
				InButt.onClick -= InChipUrl;	        
				OutButt.onClick -= OutChipUrl;
	}
		
		
	// Use this for initialization
	void Start () {
						// The panel stays hidden until an init reply comes back with ret 0.
						Panel.SetActive(false);
		        bankerUrl();
	}
	private void  bankerUrl() {
				string url = Configs.HttpServerUrl+"/main/bank.php?ac=init&sessionKey="+UserData.sessionKey;
				Debug.LogError("Guest Http bank URL:" + Configs.HttpServerUrl + "/main/bank.php?ac=init");
				// The reply arrives in bankCallBack. The overlay is stored in load so that
				// callback can remove it.
				BGHttpRequest.simpleRequest(this.bankCallBack, BGHttpRequest.RequestType.TEXT, url, false , false);
				string textStr=Localization.instance.Get("NetworkAnomaly");
		        load=FPAlertDialog.showloading(transform, Vector3.zero);
	}
		private void replayBankUrl(GameObject obj){
                bankerUrl();
	    }
	    private void bankCallBack(System.Object data) {

			// The overlay is cleared before any parsing, so it goes away on every reply, including
			// a failed one.
			deletLoading();
			// A null response returns here, after the loading overlay is gone; the panel stays hidden.
			if (data == null) {	return; }
	        String result = data.ToString();          
	       
	        Hashtable resultHM = (Hashtable)MiniJSON.jsonDecode(result);
	        // The reply must carry "ret". Only 0 counts as success; every other value takes the
	        // warning branch.
	        int ret = int.Parse(resultHM["ret"].ToString());
	        string content = string.Empty;
	        if(resultHM.ContainsKey("msg")){
	              content = resultHM["msg"].ToString();
	        }
	        if(ret == 0){
				tipTxt.enabled = false;
				Panel.SetActive(true);
				
				if(resultHM.ContainsKey("bank")){
					bankerChip.text = NumberUtil.formatAddDou(resultHM["bank"].ToString());
					// The same "bank" value goes to the label, formatted, and to the player's bank
					// as an Int64.
					HallInfo.instance.player.bank = Convert.ToInt64(resultHM["bank"]);
				}
				
				// The as-cast yields null when "log" is missing or not a list. Old rows are
				// removed first, so a missing log leaves the list empty and skips the grid
				// refresh.
				ArrayList logsList = resultHM["log"] as ArrayList;
				this.DestroyAllchildObj();
				if (null == logsList) {
					return;
				}
				for (int i = 0; i < logsList.Count; ++i) {
					Hashtable logs = ((Hashtable)logsList[i]);
					// Each row is a fresh instance of the "bankRecord" prefab, reset to unit scale
					// and zero position so the grid can place it.
					GameObject row = Instantiate(Resources.Load("bankRecord")) as GameObject;
					row.transform.parent = recordParent;
					row.transform.localScale = Vector3.one;
					row.transform.localPosition = Vector3.zero;
					BankRecordInfo.bankInfo item = new BankRecordInfo.bankInfo();
					item.bankType = Convert.ToInt32(logs["bank_type"]);
					item.chip = NumberUtil.formatAddDou(Convert.ToString(logs["golds"]));
					item.daytime = Convert.ToString(logs["created"]);
					// flag is 1-based: the first log entry gets 1 and the third gets 3.
					item.flag = i + 1;
					row.GetComponent<BankRecordInfo>().bankRecord = item;
				}
				// DestroyAllchildObj uses DestroyImmediate, so childCount already excludes the
				// removed rows here.
				recordParent.GetComponent<UpdateGrid_WidthOrHight>().refashGrid(recordParent.childCount);
	        }else{
				tipTxt.enabled = true;
				// On failure the server's "msg" is shown (empty when absent) and tipTxt is
				// enabled.
				FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, content, true);
			}
	    }
		/// <summary>
		/// Checks run in order: empty input shows input_null, non-numeric input shows
		/// input_integer, and otherwise the text goes unchanged into the amount parameter.
		/// </summary>
		private void  OutChipUrl(GameObject obj) {
			    SoundsManager.Tap();
			    string chipStr = inputChip.text;
				if(!string.IsNullOrEmpty(chipStr)){
					if(FPComTools.IsNumber(chipStr)){
	        			string url = Configs.HttpServerUrl+"/main/bank.php?ac=get&sessionKey="+UserData.sessionKey+"&amount="+chipStr;
						int requestNum = BGHttpRequest.simpleRequest(this.OutOrInChipCallback, BGHttpRequest.RequestType.TEXT, url, false, false);
		        		string textloadStr=Localization.instance.Get("NetworkAnomaly1");
		        		// The withdraw overlay gets the request number and no retry callback.
		        		load=FPAlertDialog.showloading(transform, Vector2.zero, null , textloadStr,true , requestNum, true);

					}else{
						FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, Localization.instance.Get("input_integer"), true);	
					}
				}else{
					FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Message, Localization.instance.Get("input_null"), true);
				}
		}

		private void  InChipUrl(GameObject obj) {
			    SoundsManager.Tap();
			    string chipStr = inputChip.text;
				if(!string.IsNullOrEmpty(chipStr)){
					if(FPComTools.IsNumber(chipStr)){
	        			string url = Configs.HttpServerUrl+"/main/bank.php?ac=save&sessionKey="+UserData.sessionKey+"&amount="+chipStr;
						int requestNum = BGHttpRequest.simpleRequest(this.OutOrInChipCallback, BGHttpRequest.RequestType.TEXT, url, false, false);
						string textStr=Localization.instance.Get("NetworkAnomaly");
						// Deposit hands replayBankUrl, which reruns the init request, to the
						// overlay.
						load=FPAlertDialog.showloading(transform, Vector2.zero, replayBankUrl , textStr,true, requestNum, false);

					}else{
						FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, Localization.instance.Get("input_integer"), true);	
					}
				}else{
					FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, Localization.instance.Get("input_null"), true);
				}
		}	
		/// <summary>
		/// Deposit and withdraw share this callback. It mirrors bankCallBack, and it also updates
		/// golds and clears the input on success.
		/// </summary>
		private void OutOrInChipCallback(System.Object data){
		       if (data == null) {	return; }
		        // Destroy defers removal to the end of the frame, unlike the DestroyImmediate in
		        // deletLoading.
		        Destroy(load);load=null;
		        String result = data.ToString();          
		        Hashtable resultHM = (Hashtable)MiniJSON.jsonDecode(result);
		        int ret = int.Parse(resultHM["ret"].ToString());
		        string content = string.Empty;
		        if(resultHM.ContainsKey("msg")){
		              content = resultHM["msg"].ToString();
		        }
		        if(ret == 0){
			      // The input is cleared only on success, so a rejected amount stays in the field
			      // for correction.
			      inputChip.text = string.Empty;
			      if(resultHM.ContainsKey("bank")){
					bankerChip.text = NumberUtil.formatAddDou(resultHM["bank"].ToString());
					HallInfo.instance.player.bank = Convert.ToInt64(resultHM["bank"]);
				  }
			      if(resultHM.ContainsKey("golds")){
					HallInfo.instance.player.golds = Convert.ToInt64(resultHM["golds"]);
				  }
			      ArrayList logsList = resultHM["log"] as ArrayList;
			        this.DestroyAllchildObj();
			        if (null == logsList) {
						return;
			        }
			        for (int i = 0; i < logsList.Count; ++i) {
						Hashtable logs = ((Hashtable)logsList[i]);
						GameObject row = Instantiate(Resources.Load("bankRecord")) as GameObject;
						row.transform.parent = recordParent;
						row.transform.localScale = Vector3.one;
						row.transform.localPosition = Vector3.zero;
						BankRecordInfo.bankInfo item = new BankRecordInfo.bankInfo();
						item.bankType = Convert.ToInt32(logs["bank_type"]);
						item.chip = NumberUtil.formatAddDou(Convert.ToString(logs["golds"]));
						item.daytime = Convert.ToString(logs["created"]);
						item.flag = i + 1;
						row.GetComponent<BankRecordInfo>().bankRecord = item;
					}
					recordParent.GetComponent<UpdateGrid_WidthOrHight>().refashGrid(recordParent.childCount);
		        }else{
					FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, content, true);
		        }
	    }

		private void DestroyAllchildObj()
				 {
						int count=recordParent.childCount;
						// GetComponentsInChildren with no argument skips inactive objects, so only
						// active BankRecordInfo rows are removed.
						BankRecordInfo[] allChild = recordParent.GetComponentsInChildren<BankRecordInfo>();
						for (int i = 0; i < allChild.Length; ++i)
								GameObject.DestroyImmediate(allChild[i].gameObject);
				}
	
	  	GameObject load = null;
	  	private int handlerid;
	  	/// <summary>
	  	/// Removes the overlay at once and cancels a pending request when handlerid is positive.
	  	/// Both are reset, so a repeated call does nothing.
	  	/// </summary>
	  	public void deletLoading()
	  	{
	  		if(load) {
	  			GameObject.DestroyImmediate(load); load=null;
	  		}
	  		
	  		if(handlerid > 0) {
				BGHttpRequest.cancelRequest(handlerid);
				handlerid = 0;
	  		}
	  	}


}
