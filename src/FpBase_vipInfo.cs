/*
 * Drives the VIP panel. Two tab buttons switch between the regular and senior tip panels, and the
 * receive button claims the VIP rebate over HTTP. Start attaches the button listeners, fills and
 * resizes the localized tip texts, selects the regular tab and shows the rebate amount from
 * FPBaseValueDriver when one exists. requirePrize stores the request id and overlay in handlerid
 * and load, and rebateCallback clears them through deletLoading before it reads the reply.
 */
using System;
using System.Collections;
using Cyrador.Game;

using UnityEngine;
using UnityEngine.UI;



public class FpBase_vipInfo : MonoBehaviour
{
	public EventTriggerListener vipButt;
	public EventTriggerListener SeniorButt;

	public Text vipTipText;
	public Text SeniorVipTipText;
	public Text rebitChipNum;
	public EventTriggerListener receiveButt;
	public EventTriggerListener OpenVipTypeButt;

	public static FpBase_vipInfo intance = null ;
	
	void Awake()
	{
		intance = this ;
	}
	// Use this for initialization
	void Start () {
				receiveButt.onClick += requirePrize;
				OpenVipTypeButt.onClick += requireVIPType;
				// Both tab buttons share listener, which picks its branch by the clicked object's
				// name.
				vipButt.onClick += listener;
				SeniorButt.onClick += listener;
				SeniorVipTipText.text = Localization.instance.Get("SeniorVipLabel1");
		        vipTipText.text = Localization.instance.Get("VipLabel1");
				// The texts are resized after they are set, so the sizing matches the localized
				// content.
				vipTipText.GetComponent<TextWidth>().refashGridHight();
				SeniorVipTipText.GetComponent<TextWidth>().refashGridHight();
				// Opens on the regular VIP tab.
				listener(vipButt.gameObject);
				// Unity's object truthiness skips the rebate label when no driver instance exists.
				if(FPBaseValueDriver.intance){
					rebitChipNum.text = NumberUtil.formatAddDou(FPBaseValueDriver.intance.player.vipbonus);
				}
	}
	void OnDestroy(){
				receiveButt.onClick -= requirePrize;
				OpenVipTypeButt.onClick -= requireVIPType;
				vipButt.onClick -= listener;
				SeniorButt.onClick -= listener;	        

	}
	/// <summary>
	/// Shows or hides the child "Image" and recolours the child "Text". Either step is skipped when
	/// that child is missing.
	/// </summary>
	private void changeButtUI(Transform trans , bool isShow ,Color color){
			if(trans.FindChild("Image")){
				GameObject go = trans.FindChild("Image").gameObject;
				go.SetActive(isShow);
			}
			if(trans.FindChild("Text")){
				Text textUi = trans.FindChild("Text").GetComponent<Text>();
				textUi.color = color;
			}
	}		
	private void listener(GameObject obj){
				SoundsManager.Tap();
		        // Only the names "vipButt" and "seniorVipButt" act; any other name does nothing.
		        // The selected tab turns white with its image shown, and the other turns grey with
		        // its image hidden.
		        switch(obj.name){
					case "vipButt":
						// The tip text's grandparent is the whole panel being switched.
						SeniorVipTipText.transform.parent.parent.gameObject.SetActive(false);
						vipTipText.transform.parent.parent.gameObject.SetActive(true);
						changeButtUI(obj.transform , true, Color.white);
						changeButtUI(SeniorButt.transform , false, Color.grey);
							break;
					case "seniorVipButt":
						SeniorVipTipText.transform.parent.parent.gameObject.SetActive(true);
						vipTipText.transform.parent.parent.gameObject.SetActive(false);
						changeButtUI(obj.transform , true , Color.white);
						changeButtUI(vipButt.transform , false, Color.grey);
						break;
				}
	}
	private void requirePrize(GameObject obj){
			SoundsManager.Tap();

			// A level above 0 in either vip or seniorVip allows the request. Otherwise the
			// vipRebate warning is shown and nothing is sent.
			if(HallInfo.instance.player.vip > 0 || HallInfo.instance.player.seniorVip > 0){
				string url = Configs.HttpServerUrl+"/main/match.php?cmd=vipbonus&sk="+UserData.sessionKey;
				Debug.LogError("rate vip url="+Configs.HttpServerUrl+"/main/match.php?cmd=vipbonus");
				// handlerid is kept so deletLoading can cancel this request.
				handlerid = BGHttpRequest.simpleRequest(this.rebateCallback, BGHttpRequest.RequestType.TEXT, url, false, false);
	        	string textloadStr=Localization.instance.Get("NetworkAnomaly1");
	        	load=FPAlertDialog.showloading(transform, Vector3.zero);
			}else{
				string errmsgstr=Localization.instance.Get("vipRebate");
				FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, errmsgstr, true);
			}

	}

	private void requireVIPType(GameObject obj){
	
	}
	
	 
		 
	    private void rebateCallback(System.Object data){
					deletLoading();
	    	if (data == null) { return; }
					String result = data.ToString();
					if(result!=null && result !=""){
						Destroy(load); load=null;
						Hashtable resultHM = MiniJSON.jsonDecode(result) as Hashtable;
						if(resultHM!=null){
							int resultCode = -1;
							// This reply uses "result", not "ret". Convert.ToInt32 turns a missing
							// key (null) into 0, which takes the success branch.
							resultCode = Convert.ToInt32(resultHM["result"]);
							if(resultCode == 0){
								Global.reloadUserInfo();

								int bonus = Convert.ToInt32(resultHM["bonus"]); 
								string SuccMessage = string.Format(Localization.instance.Get("rebate_success"),bonus);   
								// The bonus is also added to the local golds right after the
								// reload call, and it is inserted into the localized
								// rebate_success text.
								HallInfo.instance.player.golds = HallInfo.instance.player.golds + bonus; 
								FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Message, SuccMessage , true);
							}else {
								// Convert.ToString of a missing "msg" gives an empty string.
								string msg = Convert.ToString(resultHM["msg"]);
								FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning,msg, true);
							}
						}
					}
	    }
    	
    GameObject load = null;
    private int handlerid;
    public void deletLoading()
    {
        if(load) {
            GameObject.DestroyImmediate(load); load=null;
        }
        
        if(handlerid > 0) {
            BGHttpRequest.cancelRequest(handlerid);handlerid = 0;
        }
    }
}
