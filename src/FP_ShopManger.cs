/*
 * Loads the shop catalogs from the server and stores them in static lists that the FP_ShopItem
 * rows read. Start sends four requests, and their replies come back through requestSuccessed,
 * which picks a parser by tag. The Google Play list is split into chip and gem tables and pushed
 * into the items and Gemitems rows. The exchange list fills the third table, its language texts
 * and the ChipGemitems rows, while the IPay and PayPal lists feed the rows' payment handlers. The
 * manager also keeps the gem and diamond labels bound to the player and hosts a web view for the
 * exchange page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;
using Cyrador.Game;
using UnityEngine;
public class FP_ShopManger : MonoBehaviour, BGIRequestResult
{
    /// <summary>
    /// Request tags that route each HTTP reply to its parser in requestSuccessed.
    /// </summary>
    private const int FPBuyREQTag = 1;
    private const int FPBuyREQTag2 = 2;
    private const int FPIpayREQTag = 3;
    private const int FPPayPalREQTag = 4;
    public static ArrayList Product_Information1 = new ArrayList();
    public static ArrayList Product_Information2 = new ArrayList();
    public static ArrayList Product_Information3 = new ArrayList();
    public static ArrayList IPayChipList = new ArrayList();
    public static ArrayList IPayGemList = new ArrayList();
    public static ArrayList PayPalChipList = new ArrayList();
    public static ArrayList PayPalGemList = new ArrayList();
    /// <summary>
    /// One entry per exchange item, each holding its purpose text in the order zh_TW, zh_CN, en_US.
    /// </summary>
    public static List<List<string>> language = new List<List<string>>();
    /// <summary>
    /// Index 0 chips, 1 gems, 2 exchange; each slot stays null until its parser runs, and
    /// FP_ShopItem reads slot shopTable - 1.
    /// </summary>
    public static List<ArrayList> Product_Information = new List<ArrayList>() { null, null, null };
    public FP_ShopItem[] items;
    public FP_ShopItem[] Gemitems;
    public FP_ShopItem[] ChipGemitems;
    public UILabel gemCounts;
    public UILabel Diamonds;
    /// <summary>
    /// Raw replies are kept so later calls to getiPayShopData or getPayPalShopData can replay them
    /// to a callback instead of requesting again.
    /// </summary>
    private string stringIpayjsondata = null;
    private string stringPayPaljsondata = null;

    private WebViewObject webView;
    /// <summary>
    /// Set in Awake; FP_ShopItem.onPayFinish uses it to refresh the shop list after a purchase.
    /// </summary>
    public static FP_ShopManger intance = null;
    public void requestSuccessed(string responeStr, int requestTag)
    {
        if (requestTag == FPBuyREQTag)
        {
            analyzeBuyList(responeStr);
        }
        else if (requestTag == FPBuyREQTag2)
        {
            analyzeBuy2(responeStr);
        }
        else if (requestTag == FPIpayREQTag)
        {
            analyzeBuyiPayList(responeStr);
        }
        else if (requestTag == FPPayPalREQTag)
        {
            analyzeBuyPayPalList(responeStr);
        }
    }

    /// <summary>
    /// Only a failure of the Google shop list is logged.
    /// </summary>
    public void requestFail(int requestTag)
    {
        if (requestTag == FPBuyREQTag)
        {
            Debuger.log("FPEmail REQ  fail!");
        }
    }

    public void requestSuccessedTexture(Texture texure, int requestTag)
    {
    }

    /// <summary>
    /// Binds player stones to setGem and jjtimes to setDiamonds; intance is set here, before any
    /// Start runs.
    /// </summary>
    void Awake()
    {
        intance = this;
        obtarix.framework.data.binding.Binding.bind(HallInfo.instance.player, this, new Hashtable(){{"stones", "setGem"},
                                                                                        {"jjtimes", "setDiamonds"}});
    }
    /// <summary>
    /// Records the panel opening, matched by the "close" point in OnDestroy, then starts all four
    /// catalog loads.
    /// </summary>
    void Start()
    {
		CyradorStat.setPoint("BuyPanel","open");
        getListData(new HttpRequestCallBack(getDataBack));
        getListData2(new HttpRequestCallBack(getDataBack2));
        getiPayShopData(new HttpRequestCallBack(getDataIPayShopBack));
        getPayPalShopData(new HttpRequestCallBack(getDataPayPalShopBack));
    }

    //刷新金币
    public long setGem
    {
        set
        {
            gemCounts.Text = HallInfo.instance.player.stones.ToString();
        }
    }

    //刷新钻石
    public int setDiamonds
    {
        set
        {
            Diamonds.Text = HallInfo.instance.player.jjtimes.ToString();
        }
    }


    //ipay 
    private void getDataIPayShopBack(System.Object data)
    {
        Debug.Log("getDataIPayShopBack==" + data.ToString());
        analyzeBuyiPayList(data.ToString());
    }

    //PayPal 
    private void getDataPayPalShopBack(System.Object data)
    {
        Debug.Log("getDataPayPalShopBack==" + data.ToString());
        analyzeBuyPayPalList(data.ToString());
    }

    private void getDataBack(System.Object data)
    {
        analyzeBuyList(data.ToString());
    }

    private void getDataBack2(System.Object data)
    {
        analyzeBuy2(data.ToString());
    }

    #region google

    /// <summary>
    /// 获取购买点券请求
    /// </summary>
    public void getListData(HttpRequestCallBack callback)
    {
        // A null callback, as sent from FP_ShopItem.onPayFinish, becomes a no-op; the reply itself
        // always arrives through requestSuccessed under FPBuyREQTag.
        if (callback == null)
        {
            callback = new HttpRequestCallBack(delegate                    (System.Object data)
            {
                return;
            });
        }
        string[] urls = new string[2];
        urls[0] = Configs.HttpServerUrl + "/mobile/shop.php?ac=list&bundleid=" + Configs.bundleid + "&device=" + BGTools.GetDeviceLoginModel() + "&sk=" + UserData.sessionKey;
 
        // The log is cut before "&sk=" so the session key is not printed.
        Debug.Log("Guest Http LoginShop URL:" + urls[0].Substring(0, urls[0].IndexOf("&sk=")));
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, urls[0], FPBuyREQTag, 20, false);
    }

    /// <summary>
    /// 获取iPay商店数据
    /// </summary>
    /// <param name="callback"></param>
    public void getiPayShopData(HttpRequestCallBack callback)
    {
        // A cached reply is used only when a callback is also given; otherwise a fresh request is
        // sent.
        if (stringIpayjsondata != null && callback != null)
        {
            Debug.Log("getiPayShopData=====" + stringIpayjsondata);
            callback(stringIpayjsondata);
            return;
        }
        // The IPay and PayPal loaders request the same URL; their tags pick a parser, which reads
        // pt_iapppay or pt_paypal from the reply.
        String url = Configs.HttpServerUrl+ "/product.php?platform=pf_tencent";
        Debug.Log("iPayUrl=" + url);
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, FPIpayREQTag, 20, false);
    }

    /// <summary>
    ///  获取PayPal地址
    /// </summary>
    /// <param name="callback"></param>
    public void getPayPalShopData(HttpRequestCallBack callback)
    {
        if (stringPayPaljsondata != null && callback != null)
        {
            Debug.Log("getPayPalShopData=====" + stringPayPaljsondata);
            callback(stringPayPaljsondata);
            return;
        }
		String url = Configs.HttpServerUrl+ "/product.php?platform=pf_tencent";
        Debug.Log("payPal=" + url);
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, FPPayPalREQTag, 20, false);
    }


    public void analyzeBuyiPayList(string responeStr)
    {
        // The raw reply is cached first; if both lists already hold items, parsing stops, so
        // repeated replies add no duplicates.
        stringIpayjsondata = responeStr;
        if (IPayChipList.Count > 0 && IPayGemList.Count > 0)
        {
            Debug.Log("IpaychipList not  null"+((FPIPayItem)IPayChipList[0]).Channel);
            return;
        }
        Hashtable hastable = MiniJSON.jsonDecode(responeStr) as Hashtable;
        if (hastable == null)
        {
            return;

        }
       

        Hashtable ipay = hastable["pt_iapppay"] as Hashtable;

        string channel = ipay["channel"].ToString();
        string request_url = ipay["request_url"].ToString();
        string callback_url = ipay["callback_url"].ToString();
        string confirm_url = ipay["confirm_url"].ToString();

        // pays entries become chip items and star entries become gem items; each copies the
        // section-wide channel and URLs plus its own name, prices, golds and product id.
        ArrayList chipList = ipay["pays"] as ArrayList;
        ArrayList gemList = ipay["star"] as ArrayList;

        for (int i = 0; i < chipList.Count; i++)
        {
            Hashtable hasitem = chipList[i] as Hashtable;
            FPIPayItem item = new FPIPayItem();
            item.Channel = channel;
            item.Request_url = request_url;

            item.Callback_url = callback_url; 
            item.Confirm_url = confirm_url;
            item.Name = hasitem["name"].ToString();
            item.Omoney = hasitem["omoney"].ToString();
            item.Money = hasitem["money"].ToString();
            item.Golds = hasitem["golds"].ToString();
            item.ProductId = hasitem["productId"].ToString();
            IPayChipList.Add(item);
        }
        for (int i = 0; i < gemList.Count; i++)
        {
            Hashtable hasitem = gemList[i] as Hashtable;
            FPIPayItem item = new FPIPayItem();
            item.Channel = channel;
            item.Request_url = request_url;

            item.Callback_url = callback_url;
            item.Confirm_url = confirm_url;
            item.Name = hasitem["name"].ToString();
            item.Omoney = hasitem["omoney"].ToString();
            item.Money = hasitem["money"].ToString();
            item.Golds = hasitem["golds"].ToString();
            item.ProductId = hasitem["productId"].ToString();
            IPayGemList.Add(item);
        }
    }

    public void analyzeBuyPayPalList(string responeStr)
    {
        stringPayPaljsondata = responeStr;
        if (PayPalChipList.Count > 0 && PayPalGemList.Count > 0)
        {
            Debug.Log("IpaychipList not  null" + ((FPIPayItem)PayPalChipList[0]).Channel);
            return;
        }
        Hashtable hastable = MiniJSON.jsonDecode(responeStr) as Hashtable;
        if (hastable == null)
        {
            return;

        }


        // Same layout as the IPay parser, but return_url is stored in Request_url and cancel_url
        // in Callback_url, and each item also carries plan; PayPalOnClick relies on this mapping.
        Hashtable ipay = hastable["pt_paypal"] as Hashtable;

        string channel = ipay["channel"].ToString();
        string return_url = ipay["return_url"].ToString();
        string callback_url = ipay["cancel_url"].ToString();
        string confirm_url = ipay["confirm_url"].ToString();

        ArrayList chipList = ipay["pays"] as ArrayList;
        ArrayList gemList = ipay["star"] as ArrayList;

        for (int i = 0; i < chipList.Count; i++)
        {
			
            Hashtable hasitem = chipList[i] as Hashtable;
            FPIPayItem item = new FPIPayItem();
            item.Channel = channel;
            item.Request_url = return_url;

            item.Callback_url = callback_url;
            item.Confirm_url = confirm_url;
            item.Name = hasitem["name"].ToString();
            item.Omoney = hasitem["omoney"].ToString();
            item.Money = hasitem["money"].ToString();
            item.Golds = hasitem["golds"].ToString();
            item.ProductId = hasitem["productId"].ToString();
            item.Plan = hasitem["plan"].ToString();
            PayPalChipList.Add(item);
        }
        for (int i = 0; i < gemList.Count; i++)
        {
            Hashtable hasitem = gemList[i] as Hashtable;
            FPIPayItem item = new FPIPayItem();
            item.Channel = channel;
            item.Request_url = return_url;

            item.Callback_url = callback_url;
            item.Confirm_url = confirm_url;
            item.Name = hasitem["name"].ToString();
            item.Omoney = hasitem["omoney"].ToString();
            item.Money = hasitem["money"].ToString();
            item.Golds = hasitem["golds"].ToString();
            item.ProductId = hasitem["productId"].ToString();
            item.Plan = hasitem["plan"].ToString();
            PayPalGemList.Add(item);
        }
    }

    /// <summary>
    /// 获取宝石兑换点券请求
    /// </summary>
    public void getListData2(HttpRequestCallBack callback)
    {
        // Exchange catalog request; the callback argument is not used and the reply comes back
        // under FPBuyREQTag2.
        string[] urls = new string[2];
        urls[1] = Configs.HttpServerUrl + "/main/stones_golds.php?ac=list&sk=" + UserData.sessionKey;
        Debug.Log("{Gem converted into chips}Guest Http LoginShop URL:" + urls[1].Substring(0, urls[1].IndexOf("&sk=")));
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, urls[1], FPBuyREQTag2, 20, false);
    }

    /// <summary>
    /// 分析下行数据
    /// </summary>
    /// <param name="str"></param>
    private void analyzeBuyList(string str)
    {
        Debug.Log("BuyListstr=" + str);
        var hastable = MiniJSON.jsonDecode(str) as Hashtable;
        if (hastable == null)
        {
            return;
        }

        var tipinfoArrayList = hastable["pay"] as ArrayList;
        if (tipinfoArrayList == null)
        {
            return;
        }
        int num = tipinfoArrayList.Count;
        Hashtable hasItemField = null;
        // Both tables are cleared so a new reply replaces the old items instead of adding to them.
        Product_Information1.Clear();
        Product_Information2.Clear();

        for (int i = 0; i < num; i++)
        {
            Hashtable hasitem = tipinfoArrayList[i] as Hashtable;
            FPPayItem item = new FPPayItem();
            if (hasItemField == null)
            {
                // The field map is built once from the first item and reused for every copyValues
                // call.
                hasItemField = obtarix.framework.utils.ObjectUtils.getMapList(item);
            }
            if (hasitem.ContainsKey("hot"))
            {
                string hot = System.Convert.ToString(hasitem["hot"]);
                item.hot = hot;
            }
            else
            {
                item.hot = null;
            }
            obtarix.framework.utils.ObjectUtils.copyValues(tipinfoArrayList[i], item, hasItemField);
            Debug.Log(string.Format("{0},{1},{2}", item.payway, item.paykey, item.symbol));
            // Every item's symbol is forced to "$", whatever copyValues wrote.
            item.symbol = "$";
            (i < 6 ? Product_Information1 : Product_Information2).Add(item); //前6个筹码, 其余宝石
        }


        Product_Information[0] = Product_Information1;
        Product_Information[1] = Product_Information2;
        fillRows(items, Product_Information1);
        fillRows(Gemitems, Product_Information2);
    }

    //商品给到预制里的各行 (按 shopindex)
    private static void fillRows(FP_ShopItem[] rows, ArrayList packs)
    {
        foreach (FP_ShopItem row in rows)
        {
            if (row.shopindex < packs.Count)
            {
                row.fpPayItem = (FPPayItem)packs[row.shopindex];
            }
        }
    }

    /// <summary>
    /// 分析下行数据2
    /// </summary>
    /// <param name="str"></param>
    private void analyzeBuy2(string str)
    {
        Debug.Log("Buy2str" + str);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        // The reply is a top-level JSON array; the first pass builds the language entries and the
        // second builds the FPPayItem list.
        var tipinfoArrayList = MiniJSON.jsonDecode(str) as ArrayList;
        for (int i = 0; i < tipinfoArrayList.Count; i++)
        {
            Hashtable has = tipinfoArrayList[i] as Hashtable;
            Hashtable has2 = has["purpose"] as Hashtable;
            List<string> langeuageList = new List<string>();
            langeuageList.Add(has2["zh_TW"].ToString());
            langeuageList.Add(has2["zh_CN"].ToString());
            langeuageList.Add(has2["en_US"].ToString());
            language.Add(langeuageList);
        }
        int num = tipinfoArrayList.Count;
        Debug.Log("@@@@@@@########" + num);
        Hashtable hasItemField = null;
        Product_Information3.Clear();

        for (int i = 0; i < num; i++)
        {

            FPPayItem item = new FPPayItem();
            if (hasItemField == null)
            {
                hasItemField = obtarix.framework.utils.ObjectUtils.getMapList(item);
            }
            obtarix.framework.utils.ObjectUtils.copyValues(tipinfoArrayList[i], item, hasItemField);
            Debug.Log(string.Format("{0},{1},{2}", item.payway, item.paykey, item.symbol));

            Debug.Log("@@@@@@@########" + i);
            // An empty symbol makes the row's money label show the bare amount.
            item.symbol = string.Empty;
            Product_Information3.Add(item);
        }

        Product_Information[2] = Product_Information3;
        fillRows(ChipGemitems, Product_Information3);
    }

    //转入网页，url改变
    public void GemChangeUrl()
    {
        // Next returns 100–9998, and the number is appended as a bare query segment so each load
        // gets a different URL.
        System.Random rd = new System.Random();
        int x = rd.Next(100, 9999);

        String url = Configs.HttpServerUrl + "/activity/exchange/index.php?sk=" + UserData.sessionKey + "&" + x;
        Debug.Log("GemChangeUrl=" + url.Substring(0, url.IndexOf("?sk=")));

        // The web view and its collider are created once and reused until ClosWCPanel destroys
        // them.
        if (webView == null)
        {
            webView = new GameObject("GemChangeView").AddComponent<WebViewObject>();
            var collider = webView.gameObject.AddComponent<BoxCollider>();
            collider.size = new Vector3(4, 2, 1);
            collider.center = new Vector3(0, 0, -1);
        }
        webView.Init((msg) =>
        {
            OnJsCallBack(msg);
        }, 1);


        webView.SetMargins(0, 0, 0, 0);
        webView.LoadURL(url);
        webView.SetVisibility(true);

        // Runs after LoadURL and defines callProxy, which the page can call to send a string to
        // Unity through window.Unity.call.
        InjectCbJs();
    }

    private void InjectCbJs()
    {
        string cb = @"function callProxy(n){var msg=n+'';window.Unity.call(msg);}";
        webView.EvaluateJS(cb);
    }

    /// <summary>
    /// Messages are URL-decoded JSON; for example {"reload":true,"close":true} reloads user info
    /// and then closes the view.
    /// </summary>
    public void OnJsCallBack(string msg)
    {
        if (string.IsNullOrEmpty(msg)) { return; }
        msg = StringTools.urlDecode(msg);
        Debuger.log("OnJsCallBack:" + msg);
        Hashtable cbData = MiniJsonExtensions.hashtableFromJson(msg);
        if (cbData.Contains("reload") && bool.Parse(cbData["reload"].ToString()))
        {
            Global.reloadUserInfo();
        }
        if (cbData.Contains("close") && bool.Parse(cbData["close"].ToString()))
        {
            ClosWCPanel();
        }
    }

    private void ClosWCPanel()
    {
        webView.SetVisibility(false);
        // After destruction Unity compares webView equal to null, so the next GemChangeUrl builds
        // a new view.
        Destroy(webView.gameObject);
    }

    // new price = (old total /old price)* real price
    public static string genOldMoney(string money, string oldMoney, string realMoney)
    {
        var pri = float.Parse(money);
        var oldPri = float.Parse(oldMoney);
        var realPri = float.Parse(realMoney);

        // Example: money "2", oldMoney "10", realMoney "3" give (10 / 2) * 3 = 15, formatted with
        // no decimals as "15".
        return (((oldPri / pri) * realPri)).ToString("0");
    }
    #endregion
	void OnDestroy(){
		CyradorStat.setPoint("BuyPanel","close");
	}
}
