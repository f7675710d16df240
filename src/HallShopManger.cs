/*
 * Runs the hall shop screen. It keeps the stone, chip and jjtimes labels bound one way to the
 * player data, switches between the buy-chip, buy-stone and exchange panels by tab, and loads four
 * product lists over HTTP. Each loader first checks a raw JSON string cached in FPanelData. When
 * that string is set, the loader calls its callback at once; otherwise it asks the server, and the
 * callback stores the reply so later opens reuse it. A null reply schedules the same loader again
 * through FrameDelayCall. Only the main list and the exchange list build HallShopItem prefabs in
 * the panels; the Alipay, PayPal and iPay callbacks only fill FPanelData lists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using obtarix.framework.utils;
using Cyrador.Game;

public class HallShopManger : MonoBehaviour
{
    /// <summary>
    /// Points at the last instance whose Awake ran.
    /// </summary>
    public static HallShopManger intance = null;


    public Text stoneNum;
    public Text chipNum;
    public Text subStoneNum;
    /// <summary>
    /// Write-only setters driven by the binding set up in Awake; the number goes to
    /// NumberUtil.formatAddDou as a string before it reaches the label.
    /// </summary>
    public long SetStone
    {
        set
        {
            stoneNum.text = NumberUtil.formatAddDou(value.ToString());
        }
    }
    public long SetChip
    {
        set
        {
            chipNum.text = NumberUtil.formatAddDou(value.ToString());
        }
    }
    /// <summary>
    /// Unlike the two setters above, this shows the raw integer with no formatting.
    /// </summary>
    public int Setjjtimes
    {
        set
        {
            this.subStoneNum.text = value.ToString();
        }
    }

    public UUIEventListener backButt;
    public UUIEventListener buyChipButt;
    public UUIEventListener buyStoneButt;
    public UUIEventListener exchangeChipButt;

    public GameObject selectObj;
    public Transform buyChipPanel;
    public Transform buyStonePanel;
    public Transform exchangeChipPanel;
    public GameObject AlllistPanel;

    /// <summary>
    /// Local positions for up to six shop items per panel: two on the top row and four on a row 240
    /// units lower. Every layout loop indexes this array with the item index, so that index must
    /// stay below six.
    /// </summary>
    Vector3[] pos = { new Vector3(0, 0, 0), new Vector3(210, 0, 0), new Vector3(-420, -240, 0), new Vector3(-210, -240, 0), new Vector3(0, -240, 0), new Vector3(210, -240, 0) };

    /// <summary>
    /// The object the HTTP callbacks build into. They test it against null first; with Unity's
    /// overloaded equality that test is also true once the object has been destroyed, so late
    /// replies stop before they touch the scene.
    /// </summary>
    public GameObject target;
    void Awake()
    {
        intance = this;
        target = gameObject;
        // Pairs each player field with a setter property here: stones with SetStone, jjtimes with
        // Setjjtimes and golds with SetChip. The binding is one way, so the labels follow the
        // player data but never write back.
        obtarix.framework.data.binding.Binding.bind(HallInfo.instance.player, this, DataUtil.Hash("stones", "SetStone", "jjtimes", "Setjjtimes", "golds", "SetChip"), obtarix.framework.data.binding.BindingMode.ONE_WAY);
    }

    void Start()
    {
        backButt.onClick += backClick;
        buyChipButt.onClick += listener;
        buyStoneButt.onClick += listener;
        exchangeChipButt.onClick += listener;
        // Selects the buy-chip tab on open by calling the click handler directly, which also plays
        // the tap sound and highlights that button.
        listener(buyChipButt.gameObject);
        // Starts all four list loads together; they run independently and may finish in any order.
        StartAllPayUrl();
    }

    public void showPanel(bool isShow)
    {
        AlllistPanel.SetActive(isShow);
    }

    public void StartAllPayUrl()
    {
        getChipAddStoneData();
        getExchangeChipData();
        getChipAndStoneAlipayData();
        getiPayAddPaypalShopData();
    }

    private void backClick(GameObject obj)
    {
        SoundsManager.Tap();
        // Backing out slides the shop away through the PositionTween on this object instead of
        // deactivating it.
        this.GetComponent<PositionTween>().ReturnPosition();
    }

    public void listener(GameObject obj)
    {
        SoundsManager.Tap();
        // Only the previous tab is greyed; on the first call selectObj holds whatever was assigned
        // before, which may be null.
        if (this.selectObj != null)
        {
            BGTools.changeButtUI(this.selectObj.transform, false, Color.grey);
        }
        BGTools.changeButtUI(obj.transform, true, Color.white);
        this.selectObj = obj;

        // Panels are picked by the clicked GameObject's name, not by the field it came from. A
        // name that matches none of the cases still moves the highlight but leaves the panels as
        // they were.
        switch (obj.name)
        {
            case "buyChipButt":
                this.buyChipPanel.gameObject.SetActive(true);
                this.buyStonePanel.gameObject.SetActive(false);
                this.exchangeChipPanel.gameObject.SetActive(false);
                break;
            case "buyStoneButt":
                this.buyChipPanel.gameObject.SetActive(false);
                this.buyStonePanel.gameObject.SetActive(true);
                this.exchangeChipPanel.gameObject.SetActive(false);
                break;
            case "exchangeStoneButt":
                this.buyChipPanel.gameObject.SetActive(false);
                this.buyStonePanel.gameObject.SetActive(false);
                this.exchangeChipPanel.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// The loading spinner shown by getChipAddStoneData; deletLoading destroys it and resets this
    /// field.
    /// </summary>
    GameObject load;
    public void getChipAddStoneData()
    {
        // Removes any spinner left from an earlier call before a new one is shown, so repeated
        // calls keep at most one spinner in this field.
        deletLoading();
        if (target == null)
        {
            return;
        }
        // The spinner stays until shoplistCallBack gets a reply to parse. After a null reply it
        // stays while the retry is pending, and the retry replaces it.
        load = FPAlertDialog.showloading(target.transform, new Vector2(0, -80));
        if (FPanelData.shopChipAndStoneListStr == null)
        {
            string url = Configs.HttpServerUrl + "/mobile/shop.php?ac=list&bundleid=" + Configs.bundleid + "&device=" + BGTools.GetDeviceLoginModel() + "&sk=" + UserData.sessionKey;
            // Logs the URL only up to the session key parameter, cutting off &sk= and everything
            // after it.
            Debug.LogError("Guest Http LoginShop URL:" + url.Substring(0, url.IndexOf("&sk=")));
            BGHttpRequest.simpleRequest(shoplistCallBack, BGHttpRequest.RequestType.TEXT, url, false, false);
        }
        else
        {
            shoplistCallBack(FPanelData.shopChipAndStoneListStr);
        }
    }

    public void getChipAndStoneAlipayData()
    {
        if (FPanelData.shopChipAndStoneAlipayListStr == null)
        {
            // Alipay product list, requested with the session key; the log line again drops
            // everything from &sk= on.
            string url = Configs.HttpServerUrl + "/product.php?platform=pf_tencent&sk=" + UserData.sessionKey;
            Debug.LogError("Guest Http LoginAlipayShop URL:" + url.Substring(0, url.IndexOf("&sk=")));
            BGHttpRequest.simpleRequest(shoplistAlipayCallBack, BGHttpRequest.RequestType.TEXT, url, false, false);
        }
        else
        {
            shoplistAlipayCallBack(FPanelData.shopChipAndStoneAlipayListStr);
        }
    }

    /// <summary>
    /// Same cache-or-request pattern as the other loaders, but this request is not logged.
    /// </summary>
    public void getExchangeChipData()
    {
        if (FPanelData.shopExchangeChipListStr == null)
        {
            string url = Configs.HttpServerUrl + "/main/stones_golds.php?ac=list&sk=" + UserData.sessionKey;
            BGHttpRequest.simpleRequest(shopExchangeChiplistCallBack, BGHttpRequest.RequestType.TEXT, url, false, false);
        }
        else
        {
            shopExchangeChiplistCallBack(FPanelData.shopExchangeChipListStr);
        }
    }

    public void getiPayAddPaypalShopData()
    {
        if (FPanelData.shopIpayAddPaypalListStr == null)
        {
            // This product request sends no session key, unlike the other three.
            string url = Configs.HttpServerUrl + "/product.php?platform=pf_tencent";
            Debug.LogError("iPayUrl:" + url);
            BGHttpRequest.simpleRequest(shopIpayAddPaypallistCallBack, BGHttpRequest.RequestType.TEXT, url, false, false);
        }
        else
        {
            shopIpayAddPaypallistCallBack(FPanelData.shopIpayAddPaypalListStr);
        }
    }

    /// <summary>
    /// Handles the main product list: it caches the reply, splits its pay array into chip and stone
    /// items in FPanelData, then rebuilds both purchase panels from those lists.
    /// </summary>
    void shoplistCallBack(System.Object data)
    {
        if (target == null)
        {
            return;
        }
        if (data == null)
        {
            // A null reply means no data came back. The whole loader runs again after a
            // FrameDelayCall delay of 200, and keeps doing so until a reply arrives or target is
            // gone.
            FrameDelayCall.Add((FrameDelayCall.DelayCall)delegate()
                {
                    getChipAddStoneData();
                }, 200);
            return;
        }
        string str = data.ToString();
        // Cached before parsing, so any later getChipAddStoneData call reuses this string without
        // a request.
        FPanelData.shopChipAndStoneListStr = str;
        Hashtable ht = MiniJSON.jsonDecode(str) as Hashtable;
        // From here on the spinner is removed on every parse outcome, including a missing or
        // non-list pay entry.
        if (ht == null)
        {
            deletLoading();
            return;
        }
        ArrayList list = ht["pay"] as ArrayList;
        if (list == null)
        {
            deletLoading();
            return;
        }
        deletLoading();
        int listNum = list.Count;
        // Both lists are cleared before refilling, so a second pass over the cached string gives
        // the same items, not duplicates.
        FPanelData.shopChipsItems.Clear();
        FPanelData.shopStonesItems.Clear();
        for (int i = 0; i < listNum; i++)
        {
            Hashtable jsonItem = list[i] as Hashtable;
            FPPayItem fpSignItem = new FPPayItem();
            Hashtable ht2 = ObjectUtils.getMapList(fpSignItem);
            // hot is set explicitly before copyValues copies the matching fields: the string form
            // when the key exists, null otherwise.
            if (jsonItem.ContainsKey("hot"))
            {
                string hot = System.Convert.ToString(jsonItem["hot"]);
                fpSignItem.hot = hot;
            }
            else
            {
                fpSignItem.hot = null;
            }
            ObjectUtils.copyValues(list[i], fpSignItem, ht2, false);
            fpSignItem.symbol = "$";
            // Items are split by position: the first six entries become chip items and all later
            // ones stone items. With ten entries, indices 0 to 5 go to chips and 6 to 9 to stones.
            if (i >= 0 && i < 6)
                FPanelData.shopChipsItems.Add(fpSignItem); // buyChipType--筹码类型
            else
                FPanelData.shopStonesItems.Add(fpSignItem); // buyStoneType---钻石类型
        }
        // The UI is rebuilt below; the FPanelData lists above are already filled even if this
        // returns.
        if (target == null)
        {
            return;
        }
        // Falls back to finding the panels by child name when the inspector fields are empty;
        // without both panels nothing is built.
        if (buyChipPanel == null)
        {
            buyChipPanel = target.transform.FindChild("buyChipPanel");
        }
        if (buyStonePanel == null)
        {
            buyStonePanel = target.transform.FindChild("buyStonePanel");
        }
        if (buyChipPanel == null || buyStonePanel == null)
        {
            return;
        }
        // Old items are removed before new ones are added. Destroy takes effect at the end of the
        // frame, so the old items still exist while the new ones are cloned.
        foreach (HallShopItem item in buyStonePanel.GetComponentsInChildren<HallShopItem>())
        {
            if (item != null)
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        foreach (HallShopItem item in buyChipPanel.GetComponentsInChildren<HallShopItem>())
        {
            if (item != null)
            {
                GameObject.Destroy(item.gameObject);
            }
        }

        // 筹码部分
        for (int i = 0; i < FPanelData.shopChipsItems.Count; i++)
        {
            // Each clone gets a one-based ID written back into the shared FPanelData item, so the
            // first chip item has ID 1. The item component receives that same object.
            GameObject go = CloneObj(buyChipPanel, "shopItemPrefab");
            go.transform.localPosition = pos[i];
            HallShopItem item = go.GetComponent<HallShopItem>();
            item._shopType = HallShopItem.ShopType.buyChipType;
            ((FPPayItem)FPanelData.shopChipsItems[i]).ID = i + 1;
            item.fpPayItem = (FPPayItem)FPanelData.shopChipsItems[i];
        }

        // 砖石部分
        for (int i = 0; i < FPanelData.shopStonesItems.Count; i++)
        {
            // Stone items count their own IDs and positions from zero, so the first stone also
            // gets ID 1 and pos[0].
            GameObject go = CloneObj(buyStonePanel, "shopItemPrefab");
            go.transform.localPosition = pos[i];
            HallShopItem item = go.GetComponent<HallShopItem>();
            ((FPPayItem)FPanelData.shopStonesItems[i]).ID = i + 1;
            item._shopType = HallShopItem.ShopType.buyStoneType;
            item.fpPayItem = (FPPayItem)FPanelData.shopStonesItems[i];
        }
    }

    /// <summary>
    /// Fills the Alipay chip and stone lists from the pt_alipay section and builds no panel. The
    /// shared channel and URLs are copied onto every item, with request_url stored in return_url
    /// and callback_url in cancel_url.
    /// </summary>
    void shoplistAlipayCallBack(System.Object data)
    {
        deletLoading();
        if (data == null)
        {
            FrameDelayCall.Add((FrameDelayCall.DelayCall)delegate()
                {
                    getChipAndStoneAlipayData();
                }, 200);
            return;
        }
        string str = data.ToString();
        FPanelData.shopChipAndStoneAlipayListStr = str;
        Hashtable ht = MiniJSON.jsonDecode(str) as Hashtable;
        if (ht == null)
        {
            return;
        }
        // Expects pt_alipay to be an object holding channel, request_url, callback_url and
        // confirm_url; the cast and the ToString calls need them.
        Hashtable listht = (Hashtable)ht["pt_alipay"];
        string _channel = listht["channel"].ToString();
        string _request_url = listht["request_url"].ToString();
        string _callback_url = listht["callback_url"].ToString();
        string _confirm_url = listht["confirm_url"].ToString();
        ArrayList list = listht["pays"] as ArrayList;
        ArrayList list2 = listht["star"] as ArrayList;
        // Both pays and star must be arrays; if either is missing, the previous Alipay lists stay
        // as they were.
        if (list == null || list2 == null)
        {
            return;
        }
        FPanelData.shopAlipayChipsItems.Clear();
        FPanelData.shopAlipayStonesItems.Clear();
        // The lists are already cleared at this point, so they stay empty when the shop has been
        // destroyed.
        if (target == null)
        {
            return;
        }
        // 筹码部分
        for (int i = 0; i < list.Count; i++)
        {
            Hashtable jsonItem = list[i] as Hashtable;
            FPPayItem fppa = new FPPayItem();
            Hashtable ht2 = ObjectUtils.getMapList(fppa);
            ObjectUtils.copyValues(list[i], fppa, ht2, false);
            fppa.channel = _channel;
            fppa.return_url = _request_url;
            fppa.cancel_url = _callback_url;
            fppa.confirm_url = _confirm_url;
            fppa.ID = i + 1;
            FPanelData.shopAlipayChipsItems.Add(fppa);
        }
        // 钻石部分
        for (int j = 0; j < list2.Count; j++)
        {
            Hashtable jsonItem = list2[j] as Hashtable;
            FPPayItem fpST = new FPPayItem();
            Hashtable ht2 = ObjectUtils.getMapList(fpST);
            ObjectUtils.copyValues(list2[j], fpST, ht2, false);
            fpST.channel = _channel;
            fpST.return_url = _request_url;
            fpST.cancel_url = _callback_url;
            fpST.confirm_url = _confirm_url;
            fpST.ID = j + 1;
            FPanelData.shopAlipayStonesItems.Add(fpST);
        }
    }

    /// <summary>
    /// Handles the exchange list, whose top-level JSON is an array rather than an object.
    /// </summary>
    private void shopExchangeChiplistCallBack(System.Object data)
    {
        if (data == null)
        {
            FrameDelayCall.Add((FrameDelayCall.DelayCall)delegate()
                {
                    getExchangeChipData();
                }, 200);
            return;
        }
        string str = data.ToString();
        FPanelData.shopExchangeChipListStr = str;
        ArrayList datalist = MiniJSON.jsonDecode(str) as ArrayList;
        int listNum = datalist.Count;

        if (FPanelData.ExchangeChipItems != null)
        {
            FPanelData.ExchangeChipItems.Clear();
        }
        else
        {
            FPanelData.ExchangeChipItems = new ArrayList();
        }

        for (int i = 0; i < listNum; i++)
        {
            FPPayItem fpSignItem = new FPPayItem();
            Hashtable jsonItem = datalist[i] as Hashtable;
            Hashtable ht2 = ObjectUtils.getMapList(fpSignItem);
            ObjectUtils.copyValues(datalist[i], fpSignItem, ht2, false);
            // After the generic copy, purpose and name are replaced by the purpose_new and
            // name_new values. The symbol is empty here, where the main list sets "$".
            fpSignItem.purpose = System.Convert.ToString(jsonItem["purpose_new"]);
            fpSignItem.name = System.Convert.ToString(jsonItem["name_new"]);
            fpSignItem.symbol = string.Empty;
            fpSignItem.ID = i + 1;
            FPanelData.ExchangeChipItems.Add(fpSignItem);
        }
        if (target == null)
        {
            return;
        }
        if (exchangeChipPanel == null)
        {
            // The fallback looks for a child named exchanChipPanel.
            exchangeChipPanel = target.transform.FindChild("exchanChipPanel");
        }

        // Items are placed at pos[i] in list order and typed as exchange items.
        for (int i = 0; i < FPanelData.ExchangeChipItems.Count; i++)
        {
            GameObject go = CloneObj(exchangeChipPanel, "shopItemPrefab");
            go.transform.localPosition = pos[i];
            HallShopItem item = go.GetComponent<HallShopItem>();
            item._shopType = HallShopItem.ShopType.exchangeChipType;
            item.fpPayItem = (FPPayItem)FPanelData.ExchangeChipItems[i];
        }
    }

    /// <summary>
    /// Fills the PayPal lists from pt_paypal and, through shopPaypallistData, the iPay lists from
    /// pt_iapppay; no panels are built.
    /// </summary>
    private void shopIpayAddPaypallistCallBack(System.Object data)
    {
        if (data == null)
        {
            FrameDelayCall.Add((FrameDelayCall.DelayCall)delegate()
                {
                    getiPayAddPaypalShopData();
                }, 200);
            return;
        }
        // Both the PayPal lists and the iPay lists filled by shopPaypallistData are cleared here
        // before refilling.
        FPanelData.PayPalChipsItems.Clear();
        // All four lists are emptied before parsing, so a section missing from the reply leaves
        // its two lists empty.
        FPanelData.PayPalStonesItems.Clear();
        FPanelData.iPayChipsItems.Clear();
        FPanelData.iPayStonesItems.Clear();
        string str = data.ToString();
        FPanelData.shopIpayAddPaypalListStr = str;
        Hashtable ht = MiniJSON.jsonDecode(str) as Hashtable;
        Hashtable paypallist = ht["pt_paypal"] as Hashtable;
        Hashtable ipaylist = ht["pt_iapppay"] as Hashtable;

        // The iPay section is handled before PayPal.
        shopPaypallistData(ipaylist);

        if (paypallist != null)
        {
            string _channel = paypallist["channel"].ToString();
            string _return_url = paypallist["return_url"].ToString();
            string _cancel_url = paypallist["cancel_url"].ToString();
            string _confirm_url = paypallist["confirm_url"].ToString();
            // Within pt_paypal, pays and star are read as arrays, and both loops use their Count.
            ArrayList list = paypallist["pays"] as ArrayList;
            ArrayList list2 = paypallist["star"] as ArrayList;
            for (int i = 0; i < list.Count; i++)
            {
                FPPayItem fppa = new FPPayItem();
                Hashtable ht2 = ObjectUtils.getMapList(fppa);
                ObjectUtils.copyValues(list[i], fppa, ht2, false);
                // PayPal keeps its own return_url and cancel_url names, while iPay and Alipay map
                // request_url and callback_url onto those fields.
                fppa.channel = _channel;
                fppa.return_url = _return_url;
                fppa.cancel_url = _cancel_url;
                fppa.confirm_url = _confirm_url;
                fppa.ID = i + 1;
                FPanelData.PayPalChipsItems.Add(fppa);
            }

            for (int i = 0; i < list2.Count; i++)
            {
                FPPayItem fpST = new FPPayItem();
                Hashtable ht2 = ObjectUtils.getMapList(fpST);
                ObjectUtils.copyValues(list2[i], fpST, ht2, false);
                fpST.channel = _channel;
                fpST.return_url = _return_url;
                fpST.cancel_url = _cancel_url;
                fpST.confirm_url = _confirm_url;
                fpST.ID = i + 1;
                FPanelData.PayPalStonesItems.Add(fpST);
            }
        }
    }

    /// <summary>
    /// Fills iPayChipsItems and iPayStonesItems from the section passed in, which the caller takes
    /// from pt_iapppay; a null section adds nothing.
    /// </summary>
    private void shopPaypallistData(Hashtable ipaylist)
    {
        if (ipaylist != null)
        {
            string _channel = ipaylist["channel"].ToString();
            string _request_url = ipaylist["request_url"].ToString();
            string _callback_url = ipaylist["callback_url"].ToString();
            string _confirm_url = ipaylist["confirm_url"].ToString();
            ArrayList list = ipaylist["pays"] as ArrayList;
            ArrayList list2 = ipaylist["star"] as ArrayList;
            // 筹码
            for (int i = 0; i < list.Count; i++)
            {
                FPPayItem fppa = new FPPayItem();
                Hashtable ht2 = ObjectUtils.getMapList(fppa);
                ObjectUtils.copyValues(list[i], fppa, ht2, false);
                fppa.channel = _channel;
                fppa.return_url = _request_url;
                fppa.cancel_url = _callback_url;
                fppa.confirm_url = _confirm_url;
                fppa.ID = i + 1;
                FPanelData.iPayChipsItems.Add(fppa);
            }
            // 钻石
            for (int i = 0; i < list2.Count; i++)
            {
                FPPayItem fpST = new FPPayItem();
                Hashtable ht2 = ObjectUtils.getMapList(fpST);
                ObjectUtils.copyValues(list2[i], fpST, ht2, false);
                fpST.channel = _channel;
                fpST.return_url = _request_url;
                fpST.cancel_url = _callback_url;
                fpST.confirm_url = _confirm_url;
                fpST.ID = i + 1;
                FPanelData.iPayStonesItems.Add(fpST);
            }
        }
    }

    /// <summary>
    /// Scales oldMoney by realMoney per unit of money and rounds to a whole number. With money
    /// "10", oldMoney "12" and realMoney "5", 12 / 10 * 5 = 6 is returned as "6". float.Parse
    /// throws on text that is not a number.
    /// </summary>
    public static string genOldMoney(string money, string oldMoney, string realMoney)
    {
        float count = float.Parse(money);
        float _old = float.Parse(oldMoney);
        float _real = float.Parse(realMoney);
        return (_old / count * _real).ToString("0");
    }
    /// <summary>
    /// Instantiates a prefab from Resources by name, parents it and resets its scale and position;
    /// callers then set the final local position.
    /// </summary>
    GameObject CloneObj(Transform parent, string name)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(name)) as GameObject;
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// Destroys the spinner at once rather than at frame end, and cancels a pending request when
    /// handlerid is above zero.
    /// </summary>
    void deletLoading()
    {
        if (load != null)
        {
            GameObject.DestroyImmediate(load);
            load = null;
        }
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }

    }
    int handlerid;

    /// <summary>
    /// Floats a number text from startPos to endPos, then 30 units higher, then destroys it. The
    /// prefab is chosen by sign: text containing + uses AddNumTextAnim, otherwise text containing -
    /// uses JianNumTextAnim, and text with neither shows nothing.
    /// </summary>
    public void TextAnim(Transform parent, Vector3 startPos, Vector3 endPos, string text)
    {
        // This local hides the target field; the closures below capture and clear this local, not
        // the field.
        Transform target = null;
        if (text.Contains("+"))
        {
            target = CloneObj(parent, "AddNumTextAnim").transform;
        }
        else if (text.Contains("-"))
        {
            target = CloneObj(parent, "JianNumTextAnim").transform;
        }
        if (target == null)
            return;
        // The text is shrunk to 0.6 scale, and an alpha tween of 0.5 starts alongside the 0.5 move
        // to endPos.
        target.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        target.GetComponent<Text>().text = text;
        target.localPosition = startPos;
        UGUI_TweenAlpha.Begin(target.gameObject, 0.5f, 1, 0);
        target.DOLocalMove(endPos, 0.5f).OnComplete(() =>
        {
            // After the first move, a FrameDelayCall delay of 20 passes before the rise; the null
            // checks cover the object being destroyed in between.
            FrameDelayCall.Add((FrameDelayCall.DelayCall)delegate()
            {
                if (target == null)
                    return;
                target.DOLocalMove(new Vector3(endPos.x, endPos.y + 30, 0), 0.5f).OnComplete(() =>
                {
                    if (target == null)
                        return;
                    // Destroyed as soon as the rise finishes, while the second alpha tween of 0.4
                    // started alongside it.
                    GameObject.DestroyImmediate(target.gameObject);
                    target = null;
                });
                UGUI_TweenAlpha.Begin(target.gameObject, 0.4f, 0, 1);
            }, 20);
        });
    }
}
