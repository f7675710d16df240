/*
 * Drives one row of the shop: it shows one purchasable item and starts its purchase. FP_ShopManger
 * assigns the item through fpPayItem, which also fills the row's labels. For the chip and gem
 * tables, OnClick opens a shared payment-method panel and points its buttons at this row's IPay,
 * PayPal or Google handlers, or asks guests to confirm first. Each handler passes a JSON payload
 * to the native layer through ExternalInterface call 7, and the result comes back in onPayFinish.
 * For the exchange table, OnClick sends a signed HTTP request whose reply comes back through
 * requestSuccessed.
 */
using AssemblyCSharp;
using Cyrador.Game;
using System;
using System.Collections;
using UnityEngine;
public class FP_ShopItem : MonoBehaviour, BGIRequestResult
{
    /// <summary>
    /// Request tag that getListData passes to BGHttpRequest; requestSuccessed and requestFail act
    /// only on replies carrying it. The local ret inside analyzeBuyGemList is the server status
    /// code, not this tag.
    /// </summary>
    public const int ret = 1;
    /// <summary>
    /// Backing field of fpPayItem; assigning it directly skips the label refresh done by the
    /// property setter.
    /// </summary>
    public FPPayItem _fpPayItem;
    public UILabel chips;
    public UILabel money;
    public UILabel desc;
    public UISprite hot;
    /// <summary>
    /// Each row sets this in Start, so it refers to whichever row's Start ran last.
    /// </summary>
    public static FP_ShopItem Instance;
    /// <summary>
    /// Payment-method chooser; OnClick shows it and rewires its buttons, and each pay handler hides
    /// it again.
    /// </summary>
    public GameObject alertpanel;
    /// <summary>
    /// Position of this row in its product list; the IPay and PayPal handlers read their lists at 5
    /// - shopindex, so it must stay within 0..5 there.
    /// </summary>
    public int shopindex = -1;
    /// <summary>
    /// Selects the list as Product_Information[shopTable - 1]: 1 chips, 2 gems, 3 stone-to-chip
    /// exchange; -1 matches none of them.
    /// </summary>
    public int shopTable = -1;
    private static int shopindex1 = -1;
    private static int shopTable1 = -1;

    /// <summary>
    /// One cached product per table, stored at slot shopTable - 1; getListData reads pp[2], so
    /// OnClick fills that slot before calling it.
    /// </summary>
    public FPPayItem[] pp = new FPPayItem[3];

    /// <summary>
    /// Receives HTTP replies for requests sent with this object as receiver; only the exchange
    /// reply is parsed.
    /// </summary>
    public void requestSuccessed(string responeStr, int requestTag)
    {
        Debug.Log(responeStr);
        if (requestTag == ret)
        {
            analyzeBuyGemList(responeStr);
        }
    }

    /// <summary>
    /// After a failed exchange request, reloading the user info keeps the shown balances in step
    /// with the server.
    /// </summary>
    public void requestFail(int requestTag)
    {
        if (requestTag == ret)
        {
            Global.reloadUserInfo();
            Debuger.log("Lack of jewels !");
        }
    }

    public void requestSuccessedTexture(Texture texure, int requestTag)
    {
    }

    /// <summary>
    /// FP_ShopManger.fillRows assigns this; the setter needs chips and money to be set, while desc
    /// may be null.
    /// </summary>
    public FPPayItem fpPayItem
    {
        get
        {
            return _fpPayItem;
        }
        set
        {
            _fpPayItem = value;
            Debug.Log(_fpPayItem.symbol + _fpPayItem.money);
            // Shows golds in the chips label after formatting with NumberUtil.formatAddDou.
            chips.Text = NumberUtil.formatAddDou(_fpPayItem.golds);
            money.text = _fpPayItem.symbol + _fpPayItem.money;
            if (desc != null)
            {
                if (shopTable == 3)
                {
                    // Exchange rows take their text from the language table built in analyzeBuy2;
                    // for example, shopindex 1 with language_index 2 reads language[1][2], the
                    // en_US text of the second exchange item.
                    desc.Text = FP_ShopManger.language[shopindex][ChangeLanguage.language_index];
                }
                else
                {
                    desc.Text = _fpPayItem.purpose;
                }
            }
        }

    }
    /// <summary>
    /// 获取宝石兑换列表原数据
    /// </summary>
    /// <param name="data"></param>
    private void getDataBack(System.Object data)
    {
        // Forwards a callback payload to the same parser the HTTP reply uses.
        analyzeBuyGemList(data.ToString());


    }

    /// <summary>
    /// 获取宝石兑换请求
    /// </summary>
    public void getListData()
    {

        // Signature input is shopindex, paykey and uid joined as text; for example 0, "k" and 42
        // give "0k42", and its MD5 becomes the s parameter.
        string Gemkey = shopindex.ToString() + pp[2].paykey + Cyrador.Game.HallInfo.instance.player.uid;

        string md5 = StringTools.md5(Gemkey);

        Debug.Log("ID=" + HallInfo.instance.player.uid);
        string Gemurl = Configs.HttpServerUrl + "/main/stones_golds.php?ac=get&key=" + shopindex + "&s=" + md5 + "&sk=" + UserData.sessionKey;


        // The log cuts the URL at "&sk=" so the session key is not printed; the URL always
        // contains that marker.
        Debug.Log("{Gemstone chips return information exchange}Guest Http LoginShop URL:" + Gemurl.Substring(0, Gemurl.IndexOf("&sk=")));

        // The reply arrives in requestSuccessed or requestFail under tag ret.
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, Gemurl, ret, 20, false);
    }


    /// <summary>
    /// 解析宝石兑换数据
    /// </summary>
    private void analyzeBuyGemList(string str)
    {
        // The reply is acted on only for exchange rows; status 0 reloads user info so the new
        // balances appear, and status 3 is only logged.
        Hashtable hashtable = MiniJSON.jsonDecode(str) as Hashtable;
        int ret = int.Parse(hashtable["ret"].ToString());
        if (shopTable == 3)
        {

            if (ret == 0)
            {
                long golds = long.Parse(hashtable["golds"].ToString());
                Global.reloadUserInfo();

            }
            else if (ret == 1)
            {
                
            }
            else if (ret == 3)
            {
                Debug.Log("ret=" + ret);
            }


        }
    }
    // Use this for initialization
    void Start()
    {
        // Publishes this row as the static Instance once Unity starts it.
        Instance = this;
    }

    //Ipay

    public void IPayOnClick()
    {
        // Buys through the IPay lists: it first asks the server for an order, then hands the order
        // id to the native payment call.
        if (alertpanel != null)
        {
            alertpanel.SetActive(false);
        }
        Debug.Log("========IPayOnClick======" + shopindex + "shopTable" + shopTable);
        // Both IPay lists must already be filled by FP_ShopManger.analyzeBuyiPayList, or nothing
        // happens.
        if (FP_ShopManger.IPayChipList.Count > 0 && FP_ShopManger.IPayGemList.Count > 0)
        {
            FPIPayItem ip = null;
            if (shopTable == 1)
            {
                // The lists are read in reverse row order: shopindex 0 takes element 5 and
                // shopindex 5 takes element 0.
                ip = (FPIPayItem)FP_ShopManger.IPayChipList[5 - shopindex];
            }
            else if (shopTable == 2)
            {
                ip = (FPIPayItem)FP_ShopManger.IPayGemList[5 - shopindex];
            }
            // ip stays null for any table other than 1 or 2, so exchange rows stop here.
            if (ip == null)
            {
                return;
            }
            Debug.Log("=====" + ip.Money);
            string urlString = GetOldGenOrderUrl(HallInfo.instance.player.uid, ip.ProductId, ip.Request_url);
            Debug.Log("urlString =====GetOldGenOrderUrl =====" + urlString);
            string orderId = string.Empty;
            // The reply is trimmed and decoded as JSON; only status "0" yields result.orderId and
            // starts the native payment, and any other status ends silently.
            BGHttpRequest.simpleRequest(new HttpRequestCallBack((data) =>
            {
                Debug.Log("urlString =====simpleRequest=====" + data.ToString());
                string orderid = System.Convert.ToString(data).Trim(); //获取到的订单号！
                Debug.Log("urlString =====orderId=====" + orderid + "11");
                Hashtable hashtable = MiniJSON.jsonDecode(orderid) as Hashtable;
                Debug.Log("_____$" + hashtable.Count);
                Debug.Log("urlString =====status=====" + MiniJsonExtensions.toJson(hashtable));
                if ("0".Equals(hashtable["status"].ToString()))
                {
                    var ret = hashtable["result"] as Hashtable;
                     orderId = ret["orderId"].ToString();
                    Debug.Log("urlString2 =====orderId=====" + orderId);
                
                    // Native call 7 is the payment entry shared by all handlers here; PayWay tells
                    // the native side which provider to use, and onPayFinish receives the outcome.
                    ExternalInterface.callExtern(7, new ExternalInterfaceCallback(onPayFinish), MiniJSON.jsonEncode(DataUtil.Hash("PayWay", "ipay", "ProductName", ip.Name, "Price", ip.Money, "uid", HallInfo.instance.player.uid, "request_url", ip.Request_url, "callback_url", ip.Callback_url, "orderId", orderId, "confirm_url", ip.Confirm_url)));
                }
            }), BGHttpRequest.RequestType.TEXT, urlString);

        }
    }

    //Paypal 商店请求与购买页面
    public void PayPalOnClick()
    {
        if (alertpanel != null)
        {
            alertpanel.SetActive(false);
        }
        Debug.Log("========PaypalOnClick======" + shopindex + "shopTable" + shopTable);
        // Needs both PayPal lists loaded; element choice mirrors IPayOnClick, 5 - shopindex.
        if (FP_ShopManger.PayPalChipList.Count > 0 && FP_ShopManger.PayPalGemList.Count > 0)
        {
            FPIPayItem ip = null;
            if (shopTable == 1)
            {
                ip = (FPIPayItem)FP_ShopManger.PayPalChipList[5 - shopindex];
            }
            else if (shopTable == 2)
            {
                ip = (FPIPayItem)FP_ShopManger.PayPalGemList[5 - shopindex];

            }
            if (ip == null)
            {
                return;
            }
            Debug.Log("=====" + ip.Money);


            // For PayPal items Request_url holds the server's return_url, which gets uid, price
            // and plan appended.
            string urlString = PayPalReturnUrl(HallInfo.instance.player.uid, ip.Money, ip.Plan, ip.Request_url);
            Debug.Log("urlString =====GetOldGenOrderUrl =====" + urlString);

            // cancel_url receives Callback_url, which analyzeBuyPayPalList filled from the
            // server's cancel_url.
            ExternalInterface.callExtern(7, new ExternalInterfaceCallback(onPayFinish), MiniJSON.jsonEncode(DataUtil.Hash("PayWay", "PayPal", "ProductName", ip.Name, "plan", ip.Plan, "Price", ip.Money, "uid", HallInfo.instance.player.uid, "return_url", urlString, "cancel_url", ip.Callback_url, "confirm_url", ip.Confirm_url)));


        }
    }


    //google 商店请求与购买页面
    public void GooglePayOnClick()
    {
        if (alertpanel != null)
            alertpanel.SetActive(false);
        else
            Debug.LogError("alertpanel is null ");
        // Only chip and gem tables are sold through Google Play; the chosen product is refreshed
        // into pp before the payload is built.
        if (shopTable >= 1 && shopTable <= 2)
        {
            String sUrl = Configs.HttpServerUrl + "/mobile/validateaction.php?";
            pp[shopTable - 1] = (FPPayItem)FP_ShopManger.Product_Information[shopTable - 1][shopindex];
            string productId = pp[shopTable - 1].productId;

            // The payload uses the payandroid URL and the item's paykey as ProductID; both replace
            // the values assigned just above.
            sUrl = Configs.HttpServerUrl + "/mobile/payandroid.php?";
            productId = pp[shopTable - 1].paykey;

            ExternalInterface.callExtern(7,
                                         new ExternalInterfaceCallback(onPayFinish),
                                          MiniJSON.jsonEncode(DataUtil.Hash(
                                                                          "ProductName", pp[shopTable - 1].name,
                                                                          "Price", pp[shopTable - 1].money,
                                                                          "ProductID", productId,
                                                                          "uid", HallInfo.instance.player.uid,
                                                                          "url", sUrl,
                                                                          "PayWay", "googleplay")));
        }
    }

    //首次购买弹出窗口

    public void OnClick()
    {
        Debug.Log(shopindex);
        // Exchange rows send the request only when the player holds enough stones; for example 50
        // stones against an item costing "30" sends it, and 20 does not.
        if (shopTable == 3)
        {
            pp[2] = (FPPayItem)FP_ShopManger.Product_Information[2][shopindex];
            if (Cyrador.Game.HallInfo.instance.player.stones >= int.Parse(pp[2].stones))
            {
                getListData();
            }
        }

        bool confirm = BankButton.CheckConfirm();

        // The same _fpPayItem must already be assigned, since payway decides the flow: "1" goes to
        // payment, and "0" does nothing.
        if (_fpPayItem.payway == "0")
        {
        }
        else if (_fpPayItem.payway == "1")
        {
            if (UserData.loginType == UserData.LoginType.GUEST && confirm)
            {
                // Guests who need confirmation see a warning dialog first; confirming calls
                // GuestBuyConfirm.
                FPAlertDialog.showDialog(this.gameObject, GuestBuyConfirm, FPAlertDialog.AlertStyle.Message, LangPack.getLang("noticetitle", string.Empty) + "\n" + LangPack.getLang("paylocalwarn", string.Empty), false);
            }
            else
            {
                if (alertpanel != null)
                {
                    alertpanel.gameObject.SetActive(true);
                        
                    // The panel is shared by all rows, so its three buttons are re-targeted by
                    // child name to this row; the last row clicked receives the button messages.
                    UIButtonMessage googleBtn = alertpanel.transform.transform.FindChild("googlePayBtn").GetComponent<UIButtonMessage>();
                    UIButtonMessage iPayBtn = alertpanel.transform.transform.FindChild("OtherPayBtn").GetComponent<UIButtonMessage>();
                    UIButtonMessage paypalBtn = alertpanel.transform.transform.FindChild("PayPalPayBtn").GetComponent<UIButtonMessage>();
                    googleBtn.target = this.gameObject;
                    googleBtn.functionName = "GooglePayOnClick";
                    iPayBtn.target = this.gameObject;
                    iPayBtn.functionName = "IPayOnClick";
                    paypalBtn.target = this.gameObject;
                    paypalBtn.functionName = "PayPalOnClick";
                }



            }

        }
    }
    /// <summary>
    /// 购买确认
    /// </summary>
    private void GuestBuyConfirm(GameObject obj)
    {
        // Guest purchase payload: same product and URL choice as GooglePayOnClick, but it carries
        // a lang code instead of PayWay.
        if (shopTable >= 1 && shopTable <= 2)
        {
            String sUrl = Configs.HttpServerUrl + "/mobile/validateaction.php?";
            pp[shopTable - 1] = (FPPayItem)FP_ShopManger.Product_Information[shopTable - 1][shopindex];
            string productId = pp[shopTable - 1].productId;

            sUrl = Configs.HttpServerUrl + "/mobile/payandroid.php?";
            productId = pp[shopTable - 1].paykey;
            String language = LangPack.defaultLang;
            string lang = "1";
            // Maps LangPack.defaultLang to a code: zh_CN gives "1", zh_TW gives "2", anything else
            // gives "3".
            if (language.Equals("zh_CN"))
            {
                lang = "1";
            }
            else if (language.Equals("zh_TW"))
            {
                lang = "2";
            }
            else
            {
                lang = "3";
            }
            ExternalInterface.callExtern(7, 
                                         new ExternalInterfaceCallback(onPayFinish),
                                         MiniJSON.jsonEncode(DataUtil.Hash("ProductName",pp[shopTable - 1].name,
                                                                           "Price",pp[shopTable - 1].money,
                                                                           "ProductID",productId,
                 "uid", HallInfo.instance.player.uid, //账号
                                                                           "url",sUrl,
                                                                           "lang", lang
                                                                           )));
        }
    }
    /// <summary>
    /// IPAY 旧版直接INTENT接口
    /// </summary>
    /// <param name="uId">玩家ID</param>
    /// <param name="productId">ipay商品ID</param>
    /// <param name="url">请求地址</param>
    /// <returns></returns>
    private string GetOldGenOrderUrl(int uId, string productId, string url)
    {
		// The signed string lists extra_params before payid, while the returned URL lists payid
		// first; for uid 42 and product "p1" the SHA input is "extra_params=42&payid=p1" followed
		// by up, and the result is url?payid=p1&extra_params=42&s=sign.
		string param = "extra_params=" + uId + "&payid=" + productId;
		string up = "YOUR_SIGN_KEY";

		string sign = ExternalInterface.encryptSHA(param + up);

        return url + "?payid=" + productId + "&extra_params=" + uId + "&s=" + sign;


    }

    /// <summary>
    /// 返回url
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="price"></param>
    /// <param name="plan"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    private string PayPalReturnUrl(int uid,string price,string plan, string url) {
		// Joins with "&", so url must already contain a query string; "x?a=1" with uid 42, price
		// "0.99" and plan "p" gives "x?a=1&uid=42&price=0.99&plan=p".
		string param2 = url + "&uid=" + uid + "&price=" + price + "&plan=" + plan;
        Debug.Log("PayPalReturnUrl-----" + param2);
        return param2;
    }

	/// <summary>
	/// 触发原生支付接口
	/// </summary>
	/// <param name="data">Data.</param>

    public void onPayFinish(string data)
    {
        Debug.LogError("onPayFinish---" + data);
   
     Hashtable hastable = MiniJSON.jsonDecode(data) as Hashtable;
                         // Only status "0" counts as a completed payment, and only items whose
                         // icon parses below 10 are processed.
                         if (hastable.ContainsKey("status") && hastable["status"].ToString() == "0")
                         {
							if(int.Parse(_fpPayItem.icon) < 10)
							{
								if (shopTable == 1)
				                {
				                    // Chip purchase: reload balances, re-request the shop list
				                    // through the manager singleton, then report the price through
				                    // native call 48.
				                    pp[shopTable - 1] = (FPPayItem)FP_ShopManger.Product_Information[shopTable - 1][shopindex];
				                    Global.reloadUserInfo();
				                    FP_ShopManger.intance.getListData(null);
				                    ExternalInterface.callExtern(48,pp[shopTable - 1].money);
				  
				                }
				                else if (shopTable == 2)
				                {
				                    pp[shopTable - 1] = (FPPayItem)FP_ShopManger.Product_Information[shopTable - 1][shopindex];
				                    // Gem purchase adds golds to the local stones balance right
				                    // away; FP_ShopManger binds stones to its setGem label.
				                    Cyrador.Game.HallInfo.instance.player.stones += Convert.ToInt32(pp[shopTable - 1].golds);
				                    Global.reloadUserInfo();
				                    FP_ShopManger.intance.getListData(null);
				                    ExternalInterface.callExtern(48,pp[shopTable - 1].money);
				                }
							try{
							   // Revenue tracking through Adjust runs for any table after a
							   // success; parse or SDK exceptions are caught so they cannot
							   // interrupt the purchase handling.
							   com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent( "YOUR_ADJUST_EVENT_TOKEN");
								adjustEvent.setRevenue(double.Parse(_fpPayItem.money), _fpPayItem.currency);
								com.adjust.sdk.Adjust.trackEvent(adjustEvent);
							}catch(Exception e){}
						}
                         }
    }
}
