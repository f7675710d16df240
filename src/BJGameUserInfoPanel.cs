/*
 * Player profile popup shown over the Canvas: newUserInfo clones the prefab, and setting player
 * lays out the action buttons for this viewer, requests the profile data over HTTP and loads the
 * avatar if it is not cached. The one open panel is kept in the static Instance. Closing through
 * disappear also cancels a pending profile request and drops its loading spinner. Buttons send
 * friend, item, chat and seat requests through the BlackJackSocketHandler on the Socket object,
 * and the dismiss flow may ask for confirmation before sending.
 */
using System.Collections;
using DG.Tweening;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;

// 个人信息界面的显示
public class BJGameUserInfoPanel : MonoBehaviour
{
    /// <summary>
    /// Replaced on every createPanel; callBackPlayInfo tests it to know whether a panel still
    /// exists.
    /// </summary>
    public static BJGameUserInfoPanel Instance = null;
    public Text MaxChipsValue;
    public Text winRoundsValue;
    public Text playRoundsValue;
    public Text winRatioValue; //局数概率
    public Text levelvalue; //等级
    public Image expSlider; //经验
    public RawImage headImage; //头像
    public Text nameLabel; //名字
    public GameObject arrowSprite;
    public UUIEventListener boxImageButt;
    public UUIEventListener addFriendButt; //增加好友
    public UUIEventListener openGiftButt; //赠送礼物
    public UUIEventListener sendGiftButt;
    public UUIEventListener ChatSendButt; //点击 聊天
    public UUIEventListener dismissButt;
    public Text iteminfoText;
    public Image vipSprite;
    public Image SeniorVIPSprite;
    public GameObject normGiftParent;
    public GameObject SeniorGiftParent;
    public GameObject sendInfoParent;
    public GameObject panel;
    public Text dismisslabel;
    private int _TuserNum; //邀请函
    public bool isChat;
    /// <summary>
    /// 1-based slot picked in the gift list; it stays -1 until itemButtonClick runs.
    /// </summary>
    public int currentItemIndex = -1;
    private Player currentPlayer;
    private Hashtable info;
    private GameObject Load;
    /// <summary>
    /// Loading spinner shown while the profile request runs; deletLoading destroys it.
    /// </summary>
    private GameObject load;
    /// <summary>
    /// Handle of the profile request, 0 when none is pending, so it can be cancelled when the panel
    /// closes.
    /// </summary>
    private int handlerid;

    public int TuserNum
    {
        // A value of -1 shows free, a positive count shows free:n, and 0 shows the hall player's
        // TcardNum (or pcs:0 when that is not positive). Any other negative value leaves the label
        // unchanged.
        set
        {
            _TuserNum = value;
            if (_TuserNum == -1)
            {
                dismisslabel.text = "free";
            }
            else if (_TuserNum > 0)
            {
                dismisslabel.text = "free:" + value;
            }
            else if (_TuserNum == 0)
            {
                if (HallInfo.instance.player.TcardNum > 0)
                {
                    dismisslabel.text = "pcs:" + HallInfo.instance.player.TcardNum;
                }
                else
                {
                    dismisslabel.text = "pcs:" + value;
                }
            }
        }
        get { return _TuserNum; }
    }

    private void Awake()
    {
        Instance = this;
        boxImageButt.onClick += disappear; //点软件背景  关闭个人信息界面
        addFriendButt.onClick += OnBeFriendButtonClick;
        openGiftButt.onClick += OnGiveAGiftButtoClick; //赠送点击事件
        sendGiftButt.onClick += sendButtonClick;
        ChatSendButt.onClick += ChatToClick;
        dismissButt.onClick += SendDismissInfo;
    }

    private void Start()
    {
        TuserNum = HallInfo.instance.player.viptusers;
    }

    private void OnClick(GameObject obj)
    {
        if (Global.isInGame())
        {
            BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(true);
        }

        UGUI_TweenFunc.DelDaskAnim(Instance.gameObject, 0.3f, 0.2f);
    }

    public void sendButtonClick(GameObject obj)
    {
        SoundsManager.Tap();
        // Sends the chosen item index to the shown player's username, then closes the panel.
        GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendUseItem(currentItemIndex, player.username);
        disappear(null);
    }

    private void disappear(GameObject obj)
    {
        SoundsManager.Tap();
        if (Global.isInGame())
        {
            // In game, the 3D parent is turned back on before the panel fades out.
            BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(true);
        }

        UGUI_TweenFunc.DelDaskAnim(Instance.gameObject, 0.3f, 0.2f);
        // Cancels the profile request too, so its callback cannot act on a closing panel.
        deletLoading();
    }

    // 传值进来
    public Player player
    {
        get { return currentPlayer; }
        // Setting a player triggers the whole refresh: button layout, profile request and avatar.
        set
        {
            currentPlayer = value;
            updateShow();
            // A cached MainTexture is used directly; otherwise the avatar is downloaded and
            // photoCallBack caches it on the player.
            if (value.MainTexture == null)
            {
                RequirePhotoUrl();
            }
            else
            {
                // Each assignment instantiates its own copy of the maskheadMater material from
                // Resources.
                headImage.material = Instantiate(Resources.Load("maskheadMater")) as Material;
                headImage.texture = value.MainTexture;
            }
        }
    }

    public void OnBeFriendButtonClick(GameObject obj)
    {
        SoundsManager.Tap();
        // If the two are already friends, the request is skipped, but the panel still closes.
        if (!FPanelData.isMyFriend(player.username))
        {
            CyradorStat.setPoint("ClickAddGameFriend", "社交");
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendBeFriend(player.username);
            string url = Configs.HttpServerUrl + "/main/purpose.php?ac=drop&cmd=addfriend&sk=" + UserData.sessionKey;
            BGHttpRequest.simpleRequest(null, BGHttpRequest.RequestType.TEXT, url, false, false);
        }

        disappear(null);
    }

    //赠送礼物
    public void OnGiveAGiftButtoClick(GameObject obj)
    {
        SoundsManager.Tap();
        // Switches into gift-choosing mode by showing both gift lists and hiding every action
        // button.
        normGiftParent.SetActive(true);
        SeniorGiftParent.SetActive(true);
        addFriendButt.gameObject.SetActive(false);
        openGiftButt.gameObject.SetActive(false);
        ChatSendButt.gameObject.SetActive(false);
        dismissButt.gameObject.SetActive(false);
    }

    //发送邀请函
    public void SendDismissInfo(GameObject obj)
    {
        SoundsManager.Tap();
        // The count is refreshed from the hall player before deciding.
        TuserNum = HallInfo.instance.player.viptusers;
        // With none left, a dialog is shown, and only its confirm callback ShowTips sends the
        // request, with flag 1. Otherwise the request is sent at once with flag 0.
        if (TuserNum == 0)
        {
            if (HallInfo.instance.player.TcardNum == 0)
            {
                FPAlertDialog.showDialog(Instance.gameObject, ShowTips, FPAlertDialog.AlertStyle.Message,
                    string.Format(LangPack.getLang("spendStones"), 5), false);
            }
            else
            {
                FPAlertDialog.showDialog(Instance.gameObject, ShowTips, FPAlertDialog.AlertStyle.Warnning,
                    LangPack.getLang("spendStones1"), false);
            }
        }
        else
        {
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendDismiss(player.pos, 0);
            BJPlayerManager.instance.Tpos = player.pos;
            if (Global.isInGame())
            {
                BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(true);
            }

            // Destroyed outright here, not faded out as in disappear.
            Destroy(Instance.gameObject);
        }
    }

    private void ShowTips(GameObject obj)
    {
        GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendDismiss(player.pos, 1);
        if (Global.isInGame())
        {
            BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(true);
        }

        Destroy(Instance.gameObject);
    }

    //点击 聊天
    public void ChatToClick(GameObject obj)
    {
        SoundsManager.Tap();
        // With no nickname, the click does nothing and the panel stays open.
        if (player.nickname == string.Empty)
        {
            return;
        }

        CyradorStat.setPoint("ClickChat", "社交");
        FloatChatManager m_Manager = FloatChatManager.intance;
        // A missing chat manager is tolerated; the panel closes either way.
        if (m_Manager != null)
        {
            m_Manager.setPrivateChat(player.uid, player.username, player.nickname);
        }

        disappear(null);
    }

    public void updateShow()
    {
        if (currentPlayer != null)
        {
            // In chat mode the gift and dismiss buttons are never turned on here.
            if (!isChat)
                openGiftButt.gameObject.SetActive(true);
            if (FPanelData.isMyFriend(player.username))
            {
                addFriendButt.gameObject.SetActive(false);
                ChatSendButt.gameObject.SetActive(true); //打开聊天
                // Dismiss shows only when BJGameSceneManager.intance.is_EnterBastRoom is false.
                if (!isChat)
                    dismissButt.gameObject.SetActive(!BJGameSceneManager.intance.is_EnterBastRoom);
                // Seats 0 to 5 count as seated. Any other value hides gifts and dismiss and
                // centres the chat button at x 0.
                if (BJPlayerManager.selfPlayer.pos >= 6 ||
                    BJPlayerManager.selfPlayer.pos < 0) //如果不是坐下状态 禁止赠送礼物／邀请
                {
                    openGiftButt.gameObject.SetActive(false);
                    dismissButt.gameObject.SetActive(false);
                    ChatSendButt.transform.localPosition = new Vector3(0, ChatSendButt.transform.localPosition.y, 0);
                }

                if (isChat)
                {
                    // Chat mode moves the chat button to the row the hidden add-friend button
                    // occupies.
                    ChatSendButt.transform.localPosition = new Vector3(0, addFriendButt.transform.localPosition.y, 0);
                }
            }
            else
            {
                addFriendButt.gameObject.SetActive(true);
                ChatSendButt.gameObject.SetActive(false);
                if (!isChat)
                    dismissButt.gameObject.SetActive(!BJGameSceneManager.intance.is_EnterBastRoom);
                if (BJPlayerManager.selfPlayer.pos >= 6 ||
                    BJPlayerManager.selfPlayer.pos < 0) //如果不是坐下状态
                {
                    openGiftButt.gameObject.SetActive(false);
                    dismissButt.gameObject.SetActive(false);
                    addFriendButt.transform.localPosition = new Vector3(0, addFriendButt.transform.localPosition.y,
                        0);
                }

                if (isChat)
                {
                    addFriendButt.transform.localPosition = new Vector3(0, addFriendButt.transform.localPosition.y,
                        0);
                }
            }

            // The profile fetch starts on every player assignment. Its handle is kept so
            // deletLoading can cancel it.
            string panelUrl = Configs.UserInfo + "?type=username&username=" + currentPlayer.username;
            handlerid = BGHttpRequest.simpleRequest(callBackPlayInfo, BGHttpRequest.RequestType.TEXT, panelUrl, false,
                false);
            load = FPAlertDialog.showloading(transform, Vector3.zero);
        }

        // Viewing your own profile overrides all of the above and hides every action button.
        if (currentPlayer.username.Equals(UserData.username))
        {
            addFriendButt.gameObject.SetActive(false);
            ChatSendButt.gameObject.SetActive(false);
            openGiftButt.gameObject.SetActive(false);
            dismissButt.gameObject.SetActive(false);
        }
    }

    public void itemButtonClick(int index)
    {
        currentItemIndex = index;
        // An index above 6 is stored but stops here, leaving the gift view unchanged.
        if (index > 6)
        {
            return;
        }

        SeniorGiftParent.SetActive(false);
        sendInfoParent.SetActive(true);
        Vector3 pos = Vector3.zero;
        // Slots 1 to 6 map to children 0 to 5 of normGiftParent; any other index sends the arrow
        // to x 0.
        if (index >= 1 && index <= 6)
        {
            pos = normGiftParent.transform.GetChild(index - 1).localPosition;
        }

        // The item description is filled in only after the 0.25-second arrow move ends.
        arrowSprite.transform.DOLocalMoveX(pos.x, 0.25f).OnComplete(() => { selectItemDone(); });
    }

    public void selectItemDone()
    {
        // currentItemIndex is 1-based, so index 3 reads element 2 of UserData.itemsArrayList.
        GameItemInfo item = (GameItemInfo) UserData.itemsArrayList[currentItemIndex - 1];
        if (item != null && item.purpose != null)
        {
            iteminfoText.text = item.purpose;
        }
        else
        {
            iteminfoText.text = string.Empty;
        }
    }

    private void callBackPlayInfo(object data)
    {
        if (data == null)
        {
            deletLoading();
            return;
        }

        // The spinner is removed before Instance is checked, so a closed panel still drops it.
        deletLoading();
        if (Instance == null)
        {
            return;
        }

        panel.SetActive(true);
        string jsonStr = data.ToString();
        Debug.Log("callBackPlayInfo=" + jsonStr);
        // JSON that is not an object stops here, with the panel already visible but unfilled.
        Hashtable json = MiniJSON.jsonDecode(jsonStr) as Hashtable;
        if (json == null)
            return;
        string levelNum = json["level"].ToString();
        // The server's uid, nickname and username overwrite the fields of the player object passed
        // in.
        player.uid = System.Convert.ToInt32(json["uid"]);
        player.nickname = System.Convert.ToString(json["nickname"]);
        player.username = System.Convert.ToString(json["username"]);
        levelvalue.text = levelNum;
        long exp = long.Parse(json["exps"].ToString());

        long experience = exp;

        // The bar shows progress within the current level. For example, at level 2 with 1000 exps,
        // getexp gives 400 and 1600, so 600 of 1200 fills it halfway.
        long nextLevel = getexp(int.Parse(levelNum) + 1) - getexp(int.Parse(levelNum));
        experience -= getexp(int.Parse(levelNum));
        expSlider.fillAmount = (float) experience / nextLevel; //大数除以小数，可用float!!! 如果相反，要用double！！
        int rounds = int.Parse(json["rounds"].ToString());
        int wins = int.Parse(json["wins"].ToString());
        // Zero rounds shows 0.00% without dividing; 3 wins in 4 rounds shows 75.00%.
        if (rounds == 0)
            winRatioValue.text = 0.ToString("0.00") + "%";
        else
            winRatioValue.text = ((float) wins / rounds * 100).ToString("0.00") + "%";
        winRoundsValue.text = NumberUtil.formatAddDou(json["wins"].ToString());
        playRoundsValue.text = json["rounds"].ToString();
        nameLabel.text = player.nickname;
        MaxChipsValue.text = NumberUtil.formatAddDou(string.Empty + long.Parse(json["golds"].ToString()));
        int isVipRoom = int.Parse(json["vip"].ToString());
        int seniorVip = 0;
        // A missing or null seniorVip counts as 0.
        if (json.ContainsKey("seniorVip"))
        {
            if (json["seniorVip"] == null)
            {
                seniorVip = 0;
            }
            else
            {
                seniorVip = int.Parse(json["seniorVip"].ToString());
            }
        }

        // The senior badge takes precedence: vip 1 with seniorVip 2 shows only SeniorVIPSprite.
        vipSprite.enabled = (isVipRoom) > 0 && seniorVip == 0;
        SeniorVIPSprite.enabled = seniorVip > 0;
    }

    private void RequirePhotoUrl()
    {
        // A random number from 100 to 9999 is appended, so the URL varies from request to request.
        int rand = Random.Range(100, 10000);
        string url = Configs.HttpServerAvatarUrl + player.username + "&type=large&" + rand;
        BGHttpRequest.simpleRequest(photoCallBack, BGHttpRequest.RequestType.IMAGE, url, false, false);
    }

    private void photoCallBack(object data)
    {
        if (data == null)
        {
            // On failure the download is retried through FrameDelayCall with delay 200. This
            // repeats for as long as headImage still exists.
            FrameDelayCall.Add(new FrameDelayCall.DelayCall(() =>
            {
                if (headImage == null)
                {
                    return;
                }

                RequirePhotoUrl();
            }), 200);
            return;
        }

        Texture2D texture = data as Texture2D;
        if (headImage == null)
        {
            return;
        }

        headImage.material = Instantiate(Resources.Load("maskheadMater")) as Material;
        headImage.texture = texture;
        // Caching on the player lets the next panel for that player skip the download.
        player.MainTexture = texture;
    }

    /// <summary>
    /// Total exps needed to reach nlevel is 200*m*(m+1)*(2m+4)/6 with m = nlevel-1. So level 1
    /// needs 0, level 2 needs 400 and level 3 needs 1600.
    /// </summary>
    private long getexp(long nlevel)
    {
        long exp = 0;
        nlevel--;
        if (nlevel > 0)
        {
            exp = (200 * nlevel * (nlevel + 1) * (2 * nlevel + 4)) / 6;
        }

        return exp;
    }

    public static void newUserInfo(Player inPlayer, bool isChat = false)
    {
        // A null player opens nothing.
        if (inPlayer == null)
        {
            print("XXXXXXXXXXXXXXXXXXXXmeiyou ");
            return;
        }

        createPanel(inPlayer, isChat);
    }

    private static void createPanel(Player inPlayer, bool isChat = false)
    {
        if (Instance != null)
        {
            // The previous panel is destroyed half a second later, so the old and new panels
            // briefly coexist.
            Destroy(Instance.gameObject, 0.5f);
        }

        // 加载到Canvas下
        Transform parentTransform = GameObject.Find("Canvas").transform;
        string path = "GamePrefab/BJPlayerInfoPrefab";
        var obj = FPanelHelper.CloneObj(parentTransform, path);
        float width = UGUI_RootHelper.intance.mRootWidth;
        float height = UGUI_RootHelper.intance.mRootHight;
        // Sized to the UGUI root's full width and height.
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        Instance = obj.GetComponent<BJGameUserInfoPanel>();
        // isChat is set before player because the player setter lays out the buttons from it.
        Instance.isChat = isChat;
        Instance.player = inPlayer;
        FPanelHelper.OpenPanelAnim(Instance.gameObject);
    }

    private void deletLoading() //关闭加载动画，避免玩家中途退出 加载动画 永远都不会消失
    {
        if (load != null)
        {
            // DestroyImmediate removes the spinner within the same frame.
            DestroyImmediate(load);
            load = null;
        }

        // A zero handle means nothing is pending, so repeated calls do nothing more.
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }
    }
}
