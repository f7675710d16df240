/*
 * Shop tile in the hall UI that shows one purchasable or exchangeable item and starts its
 * purchase. Assigning fpPayItem fills the labels and switches visuals by _shopType, so _shopType
 * must be set before the item is assigned. Start wires the tile's click to buyShopClick, which
 * either runs a stone-to-chip exchange over HTTP (getExchangeChipData, then ExchangeChipCallBack)
 * or sends a JSON order to native code through ExternalInterface.callExtern. Native results come
 * back through onPayFinish, or through onChooseFinish, which can continue into GuestBuyConfirm. On
 * success the player's golds or stones in HallInfo are changed locally, and the shop and seat
 * displays are refreshed.
 */
using UnityEngine;
using System.Collections;
using Cyrador.Game;
using Cyrador;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;
using com.adjust.sdk;

public class HallShopItem : MonoBehaviour
{
    /// <summary>
    /// Item category: it picks which widgets the setter shows and which payment path buyShopClick
    /// takes.
    /// </summary>
    public enum ShopType
    {
        buyChipType = 0,
        buyStoneType = 1,
        exchangeChipType = 2,
    };
    public ShopType _shopType;
    public Text numTxt;
    public Text purpose;
    public Text chipPriceTxt;
    public Text stonePriceTxt;
    public Transform chipIconUI;
    public Image bgImage;
    public Image stoneImage;
    /// <summary>
    /// Backing field for fpPayItem. Every payment and exchange method reads price, ID and keys from
    /// it, so it must be assigned before any click.
    /// </summary>
    private FPPayItem _fpPayItem;
    public GameObject hot;
    /// <summary>
    /// Written only by AlipayChoice; IPayOnClick and PayPalOnClick declare locals with the same
    /// name that hide it.
    /// </summary>
    private FPPayItem payItem;
    public FPPayItem fpPayItem
    {
        get
        {
            return _fpPayItem;
        }
        // Stores the item and, only when it is non-null, redraws the tile. A null value leaves the
        // previous visuals in place. Each widget is null-checked, so tiles built without some of
        // them still work.
        set
        {
            _fpPayItem = value;
            if (value != null)
            {
                Debug.Log(_fpPayItem.symbol + _fpPayItem.money);
                if(numTxt!=null){
                    numTxt.text = NumberUtil.formatAddDou(_fpPayItem.golds);
                }
                
                if (purpose != null)
                {
                    purpose.text = value.purpose;
                }
                if (bgImage != null)
                {
                    // The background shows for stone and exchange tiles and is hidden for chip
                    // tiles.
                    bgImage.enabled = !(_shopType == ShopType.buyChipType);
                }
                if (chipPriceTxt != null)
                {
                    chipPriceTxt.text = _fpPayItem.symbol + _fpPayItem.money;
                    // The price shows on exactly one label: chipPriceTxt for the two buy types,
                    // and the parent of stonePriceTxt for exchange.
                    chipPriceTxt.transform.gameObject.SetActive(!(_shopType == ShopType.exchangeChipType));
                }
                if (stonePriceTxt != null)
                {
                    stonePriceTxt.text = _fpPayItem.symbol + _fpPayItem.money;
                    stonePriceTxt.transform.parent.gameObject.SetActive(_shopType == ShopType.exchangeChipType);

                }
                if (stoneImage != null)
                {
                    // The stone image shows only on buyStoneType, while chipIconUI is hidden only
                    // on that type.
                    stoneImage.enabled = (_shopType == ShopType.buyStoneType) ? true : false;
                }
                if (chipIconUI != null)
                {
                    chipIconUI.gameObject.SetActive(!(_shopType == ShopType.buyStoneType));
                }
                if (hot != null)
                {
                    // Only the exact string "1" shows the badge; null, empty, "0" or any other
                    // value hides it.
                    hot.SetActive(!string.IsNullOrEmpty(value.hot) && value.hot == "1");
                }
                // A per-ID icon prefab is added under chipIconUI for chip and exchange tiles.
                // Stone tiles hide that container, so they skip the load.
                if (value.ID > 0&&_shopType!=ShopType.buyStoneType)
                {
                    currentPropUI(value.ID.ToString());
                }
            }
        }
    }
    void Start()
    {
        // The click handler runs only after Start, so a tile clicked before its item is set
        // reaches buyShopClick with a null _fpPayItem.
        UUIEventListener.Get(gameObject).onClick += buyShopClick;
        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
    }

    /// <summary>
    /// Routes a click. Exchange tiles never reach the payway checks, because they return early.
    /// </summary>
    public void buyShopClick(GameObject obj)
    {
        Debug.LogError("id =" + _fpPayItem.ID + " money=" + _fpPayItem.money + " purpose=" + _fpPayItem.purpose +"  ---" + _shopType.ToString()+"/"+_fpPayItem.golds );
        if (_shopType == ShopType.exchangeChipType)
        {
            // If the player has enough stones, a confirm dialog runs getExchangeChipData as its
            // callback. Otherwise the request is sent at once without confirmation, and the
            // server's ret code decides the result.
            if (Cyrador.Game.HallInfo.instance.player.stones >= Convert.ToInt64(fpPayItem.stones))
            {
                FPAlertDialog.showDialog(this.gameObject, getExchangeChipData, FPAlertDialog.AlertStyle.Message, LangPack.getLang("buy_chips", string.Empty), false);
                
            }
            else {
                getExchangeChipData(null);
            }
            return;
        }
        // The confirm flag only matters in the payway "1" branch.
        bool vip = BankButton.CheckConfirm();
        // Payway "0" only shows the item's name and purpose and starts no purchase. Payway values
        // other than "0" and "1" do nothing.
        if (_fpPayItem.payway == "0")
        {
            FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, _fpPayItem.name + "\n" + _fpPayItem.purpose, true);
        }
        else if (_fpPayItem.payway == "1")
        {
            Debug.LogError("shopAlipayChipsItems----"+FPanelData.shopAlipayChipsItems.Count);
            Debug.LogError("shopAlipayChipsItems----"+FPanelData.shopAlipayStonesItems.Count);
            // Guests with the confirm flag set get a warning dialog whose callback is
            // GuestBuyConfirm. Everyone else goes straight to googlePayButt.
            if (UserData.loginType == UserData.LoginType.GUEST&&vip==true)
            {
				FPAlertDialog.showDialog(this.gameObject, GuestBuyConfirm, FPAlertDialog.AlertStyle.Message, LangPack.getLang("noticetitle", string.Empty) + "\n" + LangPack.getLang("paylocalwarn", string.Empty), false);
            }
            else
            {
				googlePayButt(null);
            }
        }
    }
	/// <summary>
	/// A show_agent of 0 goes straight to GuestBuyConfirm. Any other value opens the native choice
	/// through AlipayChoice, whose answer arrives in onChooseFinish.
	/// </summary>
	void toGuestBuyConfirm(GameObject e){
			if (Cyrador.Game.HallInfo.instance.player.show_agent == 0) {
				Debug.LogError("支付进行中－show_agent--"+Cyrador.Game.HallInfo.instance.player.show_agent);
					GuestBuyConfirm(null);
			} else {
				AlipayChoice ();
			}
	}
	/// <summary>
	/// Starts the payment, then tears down PaymentDialog and clears the reference. payPalPayButt
	/// and otherPayButt follow the same pattern.
	/// </summary>
	void googlePayButt(GameObject obj){
				GooglePayOnClick();
				Destroy(PaymentDialog);
				PaymentDialog = null;
		}
	/// <summary>
	/// Payment-choice dialog that the three launch handlers destroy after starting a payment.
	/// </summary>
	GameObject PaymentDialog;
	void payPalPayButt(GameObject obj){
		PayPalOnClick();
		Destroy(PaymentDialog);
		PaymentDialog = null;
	}
	void otherPayButt(GameObject obj){
				IPayOnClick();
				Destroy(PaymentDialog);
				PaymentDialog = null;
			
		}
    /// <summary>
    /// Needs both iPay lists to be non-empty. The lists are indexed from the end as list[n - ID],
    /// so ID 1 picks the last entry; with n = 5 and ID 2 it reads index 3. An ID outside 1..n, or
    /// an exchange tile, leaves payItem null and returns without a request.
    /// </summary>
    public void IPayOnClick()
    {
        Debug.LogError("IPayOnClick--" + FPanelData.iPayChipsItems.Count + "  ---" + _shopType.ToString()+"____"+_fpPayItem.ID);
        if (FPanelData.iPayChipsItems.Count > 0 && FPanelData.iPayStonesItems.Count>0)
        {
            
            
			FPPayItem payItem = null;
            if (_shopType == ShopType.buyChipType)
            {
                if (FPanelData.iPayChipsItems.Count >= _fpPayItem.ID&&_fpPayItem.ID>0)
                {
                    int n = FPanelData.iPayChipsItems.Count;
                    payItem = (FPPayItem)FPanelData.iPayChipsItems[n - _fpPayItem.ID];
                }
            }
            else if (_shopType == ShopType.buyStoneType)
            {
                if (FPanelData.iPayStonesItems.Count >= _fpPayItem.ID&&_fpPayItem.ID>0)
                {
                    int n = FPanelData.iPayStonesItems.Count;
                    payItem = (FPPayItem)FPanelData.iPayStonesItems[n - _fpPayItem.ID];
                }
            }
            if (payItem == null)
            {
                return;
            }
            Debug.LogError("==IPayOnClick==="+payItem.money + "/" + payItem.channel + "/" + payItem.name + "/" + payItem.plan + "/" + payItem.cancel_url);
            // The order URL carries the uid, product and a signature, built by GetOldGenOrderUrl
            // from the item's return_url.
            var urlString2 = GetOldGenOrderUrl(Cyrador.Game.HallInfo.instance.player.uid, payItem.productId, payItem.return_url);
            Debug.Log("urlString =====GetOldGenOrderUrl =====" + urlString2);
            string orderId = string.Empty;
            BGHttpRequest.simpleRequest(((object data) =>
            {
                Debug.Log("urlString =====simpleRequest=====" + data.ToString());
                var abc = System.Convert.ToString(data).Trim();
                Debug.Log("urlString =====orderId=====" + abc + "11");
                var result = MiniJSON.jsonDecode(abc) as Hashtable;
                Debug.Log("_____$"+result.Count);
                Debug.Log("urlString =====status=====" + MiniJsonExtensions.toJson(result));
                // Status is compared as a string. Only "0" extracts result.orderId and hands the
                // order to native command 7, with onPayFinish as the callback. Any other status
                // ends silently.
                if ("0".Equals(result["status"].ToString()))
                {
                    Hashtable b = result["result"] as Hashtable;
                    orderId = b["orderId"].ToString();
                    Debug.Log("urlString2 =====orderId=====" + orderId);
                    ExternalInterface.callExtern(7, onPayFinish, MiniJSON.jsonEncode(DataUtil.Hash(
                        "PayWay", "ipay",
                        "ProductName", payItem.name,
                        "Price", payItem.money,
                        "uid", Cyrador.Game.HallInfo.instance.player.uid,
                        "request_url", payItem.return_url,
                        "callback_url", payItem.cancel_url,
                        "orderId", orderId,
                        "confirm_url", payItem.confirm_url
                    )));
                }
            }), BGHttpRequest.RequestType.TEXT, urlString2);
        }
    }
    /// <summary>
    /// Uses the same end-indexed lookup as IPayOnClick on the PayPal lists, but makes no server
    /// round trip. The return URL is built locally and the order goes straight to native command 7.
    /// </summary>
    public void PayPalOnClick()
    {
        Debug.LogError("PayPalOnClick--" + FPanelData.PayPalChipsItems.Count + "  ---" + _shopType.ToString() + "___" + _fpPayItem.ID);
        if (FPanelData.PayPalChipsItems.Count > 0 && FPanelData.PayPalStonesItems.Count > 0)
        {


            FPPayItem payItem = null;
            if (_shopType == ShopType.buyChipType)
            {
                if (FPanelData.PayPalChipsItems.Count >= _fpPayItem.ID && _fpPayItem.ID > 0)
                {
                    int n = FPanelData.PayPalChipsItems.Count;
                    payItem = (FPPayItem)FPanelData.PayPalChipsItems[n - _fpPayItem.ID];
                }
            }
            else if (_shopType == ShopType.buyStoneType)
            {
                if (FPanelData.PayPalStonesItems.Count >= _fpPayItem.ID && _fpPayItem.ID > 0)
                {
                    int n = FPanelData.PayPalStonesItems.Count;
                    payItem = (FPPayItem)FPanelData.PayPalStonesItems[n - _fpPayItem.ID];
                }
            }
            if (payItem == null)
            {
                return;
            }
            Debug.LogError("==PayPalOnClick===" + payItem.money + "/" + payItem.channel + "/" + payItem.name + "/" + payItem.plan + "/" + payItem.cancel_url);
            // Appends uid, money and plan to the item's return_url. See PayPalReturnUrl for the
            // format.
            var urlStringPalPal = PayPalReturnUrl(Cyrador.Game.HallInfo.instance.player.uid, payItem.money, payItem.plan, payItem.return_url);
            Debug.Log("PayPalReturnUrl" + urlStringPalPal);
            ExternalInterface.callExtern(7, onPayFinish, MiniJSON.jsonEncode(DataUtil.Hash(
                    "PayWay", "PayPal",
                    "ProductName", payItem.name,
                    "plan", payItem.plan,
                    "Price", payItem.money,
                    "uid", Cyrador.Game.HallInfo.instance.player.uid,
                    "return_url", urlStringPalPal,
                    "cancel_url", payItem.cancel_url,
                    "confirm_url", payItem.confirm_url
                )));

        }
        
    }
    /// <summary>
    /// No list lookup: it sends the tile's own item. url and productId are overwritten before the
    /// native call, so the order carries the payandroid.php URL and the item's paykey as ProductID.
    /// The earlier values appear only in the log line.
    /// </summary>
    public void GooglePayOnClick()
    {
        string url = Configs.HttpServerUrl + "/mobile/validateaction.php?";
        Debug.LogError("GooglePayOnClick--"+url+"  ---" + _shopType.ToString()+"/"+_fpPayItem.productId+"/"+_fpPayItem.name+"/"+_fpPayItem.money);
        string productId = _fpPayItem.productId;
        url = Configs.HttpServerUrl + "/mobile/payandroid.php?";
		productId = _fpPayItem.paykey;
        ExternalInterface.callExtern(7, onPayFinish, MiniJSON.jsonEncode(DataUtil.Hash(
                "ProductName", _fpPayItem.name,
                "Price", _fpPayItem.money,
                "ProductID", productId,
                "uid", Cyrador.Game.HallInfo.instance.player.uid,
                "url", url,
                "PayWay", "googleplay"
            )));
    }
    /// <summary>
    /// Maps LangPack.defaultLang to a string code: zh_CN gives "1", zh_TW gives "2", and any other
    /// value gives "3". Unlike GooglePayOnClick, it sends the item's productId, the
    /// validateaction.php URL and no PayWay key.
    /// </summary>
    private void GuestBuyConfirm(GameObject obj)
    {
		string url = Configs.HttpServerUrl + "/mobile/validateaction.php?";
        string productId = _fpPayItem.productId;
        string lang = LangPack.defaultLang;
        string lang2 = "1";
        if (lang.Equals("zh_CN"))
        {
            lang2 = "1";
        }
        else if (lang.Equals("zh_TW"))
        {
            lang2 = "2";
        }
        else
        {
            lang2 = "3";
        }
        ExternalInterface.callExtern(7, onPayFinish, MiniJSON.jsonEncode(DataUtil.Hash(
                "ProductName", _fpPayItem.name,
                "Price", _fpPayItem.money,
                "ProductID", productId,
                "uid", Cyrador.Game.HallInfo.instance.player.uid,
                "url", url,
                "lang", lang2
            )));
       
    }
    /// <summary>
    /// Chooses a language code from Localization.instance.currentLanguage: 1, 2, or 3 by default.
    /// It sends the code as an integer, unlike the string code in GuestBuyConfirm.
    /// </summary>
    private void AlipayChoice()
    {
        Debug.LogError("支付进行中－6666－－");
        
        int language=3;
        switch (Localization.instance.currentLanguage)
        {
            case "zh_CN":
                language = 1;
                break;
            case "zh_TW":
                language = 2;
                break;
            default: break;
        }
        
        payItem = null;
        if (_shopType == ShopType.buyChipType)
        {
            // Same end-indexed lookup as IPayOnClick. ID > 0 together with Count >= ID already
            // ensures the list is non-empty.
            if (FPanelData.shopAlipayChipsItems.Count >= _fpPayItem.ID&&_fpPayItem.ID>0)
            {
                int n = FPanelData.shopAlipayChipsItems.Count;
                payItem = (FPPayItem)FPanelData.shopAlipayChipsItems[n - _fpPayItem.ID];
            }
        }
        else if (_shopType == ShopType.buyStoneType)
        {
            if (FPanelData.shopAlipayStonesItems.Count >= _fpPayItem.ID&&_fpPayItem.ID>0)
            {
                int n = FPanelData.shopAlipayStonesItems.Count;
                payItem = (FPPayItem)FPanelData.shopAlipayStonesItems[n - _fpPayItem.ID];
            }
        }
        Debug.LogError("支付进行中－－－"+_shopType.ToString());
        if (payItem == null)
        {
            return;
        }
        string payData = string.Empty;
        payData= MiniJSON.jsonEncode(DataUtil.Hash("lang", language,
            "ProductID", payItem.productId,
            "Price", payItem.money,
            "Name", payItem.name,
            "request_url", payItem.return_url,
            "callback_url", payItem.cancel_url,
            "confirm_url", payItem.confirm_url,
            "uid", Cyrador.Game.HallInfo.instance.player.uid));
        Debug.LogError("payData--" + payData);
        Debug.LogError("支付宝储值——————————————————productId:" + payItem.productId + "_---fpPayItem:"+_fpPayItem.golds+"____name:"+payItem.name+"__________money:"+payItem.money);
        // Native command 150 asks the user to choose a payment method, and the answer is handled
        // by onChooseFinish.
        ExternalInterface.callExtern(150, onChooseFinish, payData); 

    }
    /// <summary>
    /// The server key is ID - 1, so ID 3 sends key=2. The signature s is the MD5 of that index, the
    /// paykey and the uid joined; ID 3, paykey "k" and uid 42 hash "2k42". The session key is
    /// appended as sk.
    /// </summary>
    public void getExchangeChipData(GameObject obj){
        string paymentstr = (_fpPayItem.ID - 1).ToString() + _fpPayItem.paykey + Cyrador.Game.HallInfo.instance.player.uid;
        string key = StringTools.md5(paymentstr);
        string url = Configs.HttpServerUrl + "/main/stones_golds.php?ac=get&key=" + (_fpPayItem.ID - 1) + "&s=" + key+"&sk="+UserData.sessionKey;

        BGHttpRequest.simpleRequest(ExchangeChipCallBack, BGHttpRequest.RequestType.TEXT, url);
        // The loading overlay is placed under the tile's grandparent and kept in load, so the
        // callback can remove it.
        load = FPAlertDialog.showloading(this.transform.parent.parent, new Vector2(0, -80));
    }

    /// <summary>
    /// Loading overlay owned by the exchange request; deletLoading destroys it and nulls the field.
    /// </summary>
    GameObject load;
    /// <summary>
    /// When positive, deletLoading cancels the HTTP request with this id and resets it to 0.
    /// </summary>
    int handlerid;
    void ExchangeChipCallBack(object data)
    {
        // A null response ends with only the overlay removed: no dialog and no balance change.
        if (data == null)
        {
            deletLoading();
            return;
        }
        deletLoading();
        string datastr = data.ToString();
        Hashtable hash = MiniJSON.jsonDecode(datastr) as Hashtable;
        int ret = int.Parse(hash["ret"].ToString());
        // ret 0 adds the server's golds and subtracts the item's stones locally, then animates
        // "-stones" and "+golds" above the shop counters. ret 1 and ret 3 show different failure
        // messages, and any other ret shows nothing.
        if (ret == 0)
        {
            long golds = long.Parse(hash["golds"].ToString());
            Transform one = HallShopManger.intance.stoneNum.transform.parent;
            HallShopManger.intance.TextAnim(one, new Vector3(72, -20, 0), new Vector3(72, 10, 0),"-"+_fpPayItem.stones);
            Transform two = HallShopManger.intance.chipNum.transform.parent;
            Cyrador.Game.HallInfo.instance.player.golds += golds;
            HallShopManger.intance.TextAnim(two, new Vector3(28, -20, 0), new Vector3(28, 10, 0),"+"+golds.ToString());
            Cyrador.Game.HallInfo.instance.player.stones -= Convert.ToInt64(_fpPayItem.stones);
            FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, NumberUtil.formatLongNumber(golds.ToString(), 9) + LangPack.getLang("chip", string.Empty) + LangPack.getLang("pay_success", string.Empty), true);
        }
        else if (ret == 1 )
        {
            FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("pay_fail3", string.Empty), true);
        }
        else if (ret == 3)
        {
            Debug.Log("ret=" + ret.ToString());
            FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("pay_fail1", string.Empty), true);
        }
    }


    /// <summary>
    /// Parses the native result. Only status "0" counts as success; a missing or other status does
    /// nothing.
    /// </summary>
    public void onPayFinish(string data)
    {
        Debug.LogError("onPayFinish--3333-"+data);
        System.Collections.Hashtable results = MiniJSON.jsonDecode(data) as Hashtable;
        if (results.ContainsKey("status") && results["status"].ToString() == "0")
		{
			// Reports the item's money as revenue through the Adjust SDK. The money string must
			// parse as a double, or Double.Parse throws.
			double money = Double.Parse(fpPayItem.money);
            AdjustEvent adEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            adEvent.setRevenue(money, "USD");
            Adjust.trackEvent(adEvent);
            // An icon value of 10 or more is handled as a prop, with a message only and no balance
            // change. For example, icon "3" goes to the chip or stone branch, which needs the icon
            // string to be numeric.
            if (int.Parse(_fpPayItem.icon) >= 10)
            {
                FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, _fpPayItem.name + LangPack.getLang("pay_success_props", string.Empty), true);
            }
            else
            {
                Debug.LogError("_shopType__" + _shopType);
				if (_shopType == ShopType.buyChipType)
                {

                    FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, NumberUtil.formatAddDou(_fpPayItem.golds.ToString()) + LangPack.getLang("chip", string.Empty) + LangPack.getLang("pay_success", string.Empty), true);
                    Cyrador.Game.HallInfo.instance.player.golds += Convert.ToInt64(_fpPayItem.golds);
                    if (HallShopManger.intance != null)
                    {
                        Transform one = HallShopManger.intance.chipNum.transform.parent;
                        HallShopManger.intance.TextAnim(one, new Vector3(28, -20, 0), new Vector3(28, 10, 0), "+" + _fpPayItem.golds);
                    }
                    Debug.LogError("Global.isInGame()___" + Global.isInGame());
                    // Inside a game scene, the preference panel is closed. The player's seat head
                    // shows the new total only for positions 0 to 5, the six seats this code
                    // indexes.
                    if (Global.isInGame() && BJGameSceneManager.intance != null)
                    {

                        if (BJGameSceneManager.intance.PreferValuePanel != null)
                        {
                            Destroy(BJGameSceneManager.intance.PreferValuePanel);
                            BJGameSceneManager.intance.PreferValuePanel = null;
                        }
                        int selfPos = Cyrador.Game.HallInfo.instance.player.pos;
                        Debug.LogError("SelfPos___"+selfPos);
                        if (selfPos >=0&&selfPos<6)
                        {
                            ArrayList list = BJPlayerManager.instance.seatList;

							if ((GameObject)list [selfPos] != null) {
								Debug.LogError ("SelfPos__*******_" + selfPos);
								BJGamePlayer p = ((GameObject)list [selfPos])
									.GetComponent<BJGamePlayer> ();            
								p.head.playerInfo.golds = Cyrador.Game.HallInfo.instance.player.golds;
								p.head.updateGold ();
							}
                        }
                    }
                }
                else if (_shopType == ShopType.buyStoneType)
                {
                    FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, NumberUtil.formatAddDou(_fpPayItem.stones.ToString()) + LangPack.getLang("gem", string.Empty) + LangPack.getLang("pay_success", string.Empty), true);
                    Cyrador.Game.HallInfo.instance.player.stones += Convert.ToInt64(_fpPayItem.stones);
                    if (HallShopManger.intance != null)
                    {
                        Transform one = HallShopManger.intance.stoneNum.transform.parent;
                        HallShopManger.intance.TextAnim(one, new Vector3(72, -20, 0), new Vector3(72, 10, 0), "+" + _fpPayItem.stones);
                    }
                }
                //更新筹码砖石数量
                if ((bool)HallShopManger.intance)
                {
                    Debug.LogError("－－－－－刷新商品列表－－－－－－");
                    // Clearing the cached list string makes getChipAddStoneData fetch the shop
                    // list again instead of reusing it.
                    FPanelData.shopChipAndStoneListStr = null;
                    HallShopManger.intance.getChipAddStoneData();
                }
                // Native command 48 receives the paid amount after every non-prop success.
                ExternalInterface.callExtern(48, _fpPayItem.money);
            }
        }
    }
    private void onChooseFinish(string data)
    {
        Debug.LogError("on_ChooseFinish____________________::" + data);
        System.Collections.Hashtable results = MiniJSON.jsonDecode(data) as Hashtable;
        // A missing key or any value other than "0" ends the flow with no order sent.
        if (results.ContainsKey("choose") && results["choose"].ToString() == "0")//支付宝
        {
            GuestBuyConfirm(null);
        }
    }
    GameObject currentPropUI(string pid)
    {

        // The prefab path ends with the item ID, so ID 4 loads shopChipIconPrefab/FP_shop_item_4
        // from Resources.
        string res = "shopChipIconPrefab/FP_shop_item_" + pid;
        if (chipIconUI != null)
        {
            GameObject temp=CloneObj(chipIconUI, res);
            // The icon is resized to its sprite's native size, so the prefab's layout size is not
            // used.
            temp.GetComponent<Image>().SetNativeSize();
            return temp;
        }
        return null;
    }
    //克隆生成GameObject
    private GameObject CloneObj(Transform parent, string name)
    {
        // Scale and position are reset after parenting, so the clone sits at the parent's origin
        // at unit scale whatever the parent's transform.
        GameObject clone = Instantiate(Resources.Load(name)) as GameObject;
        clone.transform.parent = parent;
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        return clone;
    }


   
    /// <summary>
    /// Can be called more than once: both fields are cleared, so a second call does nothing.
    /// DestroyImmediate removes the overlay within the same frame.
    /// </summary>
    void deletLoading()
    {
        if (load != null)
        {
            DestroyImmediate(load);
            load = null;
        }
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }

    }
    /// <summary>
    /// The signed string puts extra_params before payid, while the URL lists payid first. With uid
    /// 42 and productId p1, it hashes "extra_params=42&amp;payid=p1" plus a fixed suffix and
    /// returns url?payid=p1&amp;extra_params=42&amp;s=hash. The base url must not already contain a
    /// query string.
    /// </summary>
    private string GetOldGenOrderUrl(int uId, string productId, string url)
    {
        string str = "extra_params=" + uId + "&payid=" + productId;
        string up = ExternalInterface.encryptSHA(str + "YOUR_PAY_SIGN_SECRET");
        string url2 = url + "?payid=" + productId + "&extra_params=" + uId + "&s=" + up;
        return url2;
    }
    /// <summary>
    /// Joins with "&amp;", so the base url must already have a query. With uid 42, price 4.99 and
    /// plan m, it adds &amp;uid=42&amp;price=4.99&amp;plan=m. Values are not URL-encoded.
    /// </summary>
    private string PayPalReturnUrl(int uid, string price, string plan, string url)
    {
        string urlString = url + "&uid=" + uid + "&price=" + price + "&plan=" + plan;
        Debug.Log("PayPalReturnUrl-----" + urlString);
        return urlString;
    }
}
