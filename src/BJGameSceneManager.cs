/*
 * Runs the client side of a card table scene with dealer, split, insurance and double phases. The
 * socket layer calls its public handlers with JSON strings. Each handler decodes its string with
 * MiniJSON and then passes it on to BJPlayerManager or BJGameSelfManager, or changes the scene's
 * UI directly. handleGameStatus records the round phase in gameStatus, and the betting handlers
 * read that phase and the player's seat to decide which buttons to show. handleRoomInfo switches
 * the scene between normal and "Bast" room mode. Every path out of the room (failed entry, Bast
 * settlement, errors) ends in resultErrorToHall.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cyrador.Game;
using DG.Tweening;

public class BJGameSceneManager : MonoBehaviour
{

    #region 属性
    /// <summary>
    /// Phase codes sent by the server as "roomState". The order fixes the numbers: GS_RIFF is 1,
    /// GS_BET 2, GS_BETWAIT 3, GS_DEALCARD 4, up to GS_RESULT 8 and GS_OFFLINE 9.
    /// </summary>
    public enum GameStatus
    {
        GS_INVALID, //无效状态
        GS_RIFF,	//洗牌
        GS_BET, 	//下注
        GS_BETWAIT,	//下注等待
        GS_DEALCARD, //发牌
        GS_SAFE,   //买保险
        GS_GIVECARD, //要牌
        GS_DOUBLE,   //展示加倍
        GS_RESULT,   //结果
        GS_OFFLINE, // 这人掉线了
    }
    /// <summary>
    /// Holds the last roomState as a raw int. Code compares it against GameStatus values cast to
    /// int, for example in handleSwitchSeat, which only refunds the player's chips while this is
    /// GS_BET.
    /// </summary>
    public int gameStatus = 0;
    private BJPlayerManager playerManager;
    private BJGameSelfManager selfManager;
    public BJGameWaitProgressController waitProgressController; // 等待进度条
    /// <summary>
    /// Static instance assigned in Awake. Because Awake runs before any Start, other components can
    /// reach this manager from their own Start.
    /// </summary>
    public static BJGameSceneManager intance = null;

    public Text roomName; //桌子名字
    /// <summary>
    /// Cost of one lottery purchase, read from "lottery" in handleRoomInfo. BuyLottery later
    /// subtracts it from the displayed chips when a purchase succeeds.
    /// </summary>
    public int lottery;

    public GameObject beDealer;//抢庄按钮
    public GameObject LottoPanel2;//摇奖按钮

    /// <summary>
    /// Stays -1 until handleRoomInfo sees a room index of 10 or more; it then holds that index.
    /// </summary>
    public int BastRoomidx = -1;


    /// <summary>
    /// 是否属于庄豪场
    /// </summary>
    bool _is_EnterBastRoom = false;
    /// <summary>
    /// Only requireCloseTime reads the backing field directly. Setting this property also writes a
    /// debug log line.
    /// </summary>
    public bool is_EnterBastRoom
    {
        get { return _is_EnterBastRoom; }
        set
        {
            _is_EnterBastRoom = value;
            Debug.Log("-----_is_EnterBastRoom-------" + _is_EnterBastRoom);
        }
    }

    public GameObject PreferChipButt;//首冲按钮
    public Text sysGold_lab; //系统代币
    public Image BustSprite;
    long _sysGolds = 0;
    public GameObject bastButt;//豪赚嘉年华 按钮
    /// <summary>
    /// Negative values are clamped to 0 before they are stored, so setting -50 stores and shows 0.
    /// The label is updated only when it is assigned, and the number is formatted by
    /// NumberUtil.formatAddDou.
    /// </summary>
    public long sysGolds //系统代币
    {
        get { return _sysGolds; }
        set
        {
            if (value <= 0) value = 0;
            _sysGolds = value;
            if (sysGold_lab != null)
            {
                sysGold_lab.text = NumberUtil.formatAddDou(_sysGolds.ToString());

            }            
        }
    }
    /// <summary>
    /// Set to true by handleBast_dismissAll and handleBastGameOver when either reports success. It
    /// is never cleared in this class.
    /// </summary>
    public bool is_stopReconnect = false;//是否还能重连

    /// <summary>
    /// Holds the cloned offer panel. While it is non-null, clonePerferValuePanel returns
    /// immediately, so at most one panel is requested and shown at a time.
    /// </summary>
    public GameObject PreferValuePanel;//首充大礼优惠面板
    #endregion

    //当前表情的动画
    private GameObject currEmoAnim;

    //大厅那边是否离开座位了
    private bool is_ExitHall = true;
    /// <summary>
    /// Registers the singleton early so that handlers called through intance find an instance
    /// before Start has run.
    /// </summary>
    void Awake()
    {
        intance = this;
    }

    /// <summary>
    /// Both managers are looked up here and not in Awake. Any forwarding handler that runs before
    /// Start would therefore use a null playerManager or selfManager.
    /// </summary>
    void Start()
    {
        playerManager = gameObject.GetComponent<BJPlayerManager>();
        selfManager = gameObject.GetComponent<BJGameSelfManager>();
        SoundsManager.PlayGameBg();

         // PlayerPrefs.GetInt returns 0 for a missing key, so the first run stores 1. Later runs
         // leave the stored value unchanged.
         if (PlayerPrefs.GetInt("fiveStarRate") == 0)
        {
            PlayerPrefs.SetInt("fiveStarRate", 1);
        }
        
    }

    /** 有人进入房间时产生的玩家列表 */
    public void handlePlayersList(string playerJsonStr)
    {
        playerManager.handlePlayersList(playerJsonStr);
    }

    /** 正在游戏时由其他人解散房间 */
    public void handleDismissData(string data)
    {
        playerManager.handleDismissMsg(data);
    }

    /** 换位置 */
    public void handleSwitchSeat(string switchSeatStr)
    {
        // The result code may arrive under "result" or "Result". If neither key is present it
        // stays -1. That value takes the result <= 5 branch and shows the message key
        // "switchSeatResult-1".
        Hashtable switchSeat = MiniJSON.jsonDecode(switchSeatStr) as Hashtable;
        if (switchSeat == null)
        {
            return;
        }
        int result = -1;
        if (switchSeat.Contains("result"))
        {
            result = System.Convert.ToInt32(switchSeat["result"]);
        }
        else if (switchSeat.Contains("Result"))
        {
            result = System.Convert.ToInt32(switchSeat["Result"]);
        }
        int nPos = -1;
        // On success, the moving player's bet is refunded only when that player is this user and
        // the round is in GS_BET. The chips go back onto the seat's gold, the bet total is reset
        // to 0, the chip buttons are shown again, and the OK button is hidden. Only then is the
        // seat change applied.
        if (result == 0)
        {
            string username = switchSeat["username"].ToString();
            nPos = System.Convert.ToInt32(switchSeat["nPos"]);
            if (UserData.username.Equals(username) && this.gameStatus == (int)GameStatus.GS_BET)
            {
                if (playerManager.getSelfGamePlayer() != null)
                { // 清除自己身上筹码
                    playerManager.getSelfGamePlayer().updateGold(selfManager.selfBetTotal);
                }
                selfManager.selfBetTotal = 0;
                selfManager.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_CHIPS);
                this.selfManager.okBetButton.SetActive(false);
            }
            playerManager.handleSwitchSeat(username, nPos);
        }
        if (result <= 5)
        {
            // A successful switch shows its message only to this user and only when the new seat
            // is inside 0..5. Failures from 1 to 5 show "switchSeatResult" followed by the code,
            // for example "switchSeatResult3".
            if (result == 0)
            {
                string username = switchSeat["username"].ToString();
                if (username == HallInfo.instance.player.username && nPos >= 0 && nPos < 6)
                {
                    GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("switchSeatResult" + result, string.Empty));
                }
            }
            else
            {
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("switchSeatResult" + result, string.Empty));
            }
        }
        else if (result == 6)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("standupMessage", string.Empty));
        }
        else
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("otherResult", string.Empty));
        }
    }

    /** 游戏大状态 */
    public void handleGameStatus(string gameStatusStr)
    {
        // The local variable hides the gameStatus field, so this.gameStatus is used to write the
        // phase.
        Hashtable gameStatus = MiniJSON.jsonDecode(gameStatusStr) as Hashtable;
        if (gameStatus == null)
        {
            return;
        }
        this.gameStatus = System.Convert.ToInt32(gameStatus["roomState"]);
        // In GS_BET, costTime is the time already used and totalTime is the whole betting window.
        // Both go to the progress bar and the OK-button timer.
        if (this.gameStatus == (int)GameStatus.GS_BET) // 下注
        {
            SoundsManager.Bet_Down();
            SoundsManager.Start_Game();
            int haveTime = System.Convert.ToInt32(gameStatus["costTime"]);
            int allTime = System.Convert.ToInt32(gameStatus["totalTime"]);
            this.handleBettingWait(allTime, haveTime);

            int roomType = HallInfo.instance.currentRoomInfo.roomtype;
            // roomtype is 1-based into roomlist, so type 0 skips the check. If this user's gold
            // plus bank is below the room's minBringChip, the offer panel is requested.
            if (roomType - 1 >= 0)
            {
                int minBringChip = HallInfo.instance.roomlist[roomType - 1].minBringChip;
                long totalGolds = HallInfo.instance.player.golds + HallInfo.instance.player.bank;
                if (totalGolds < minBringChip)
                {
                    clonePerferValuePanel();
                }

            }

        }
        else if (this.gameStatus == (int)GameStatus.GS_DEALCARD)
        {   // 发牌
            handleDealCard(gameStatusStr);
            handleBetWait(gameStatusStr);
            this.selfManager.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);

        }
        else if (this.gameStatus == (int)GameStatus.GS_BETWAIT)
        {
            handleBetWait(gameStatusStr);
        }
        else if (this.gameStatus == (int)GameStatus.GS_RIFF)
        {   // 洗牌
            handleRiff(gameStatusStr);

        }
        else if (this.gameStatus == (int)GameStatus.GS_SAFE)
        {   // 买保险
            print("++++++++++++++++++买保险++++++++++++++++++++++");
        }
        else if (this.gameStatus == (int)GameStatus.GS_GIVECARD)
        {   // 给牌
            print("++++++++++++++++++给牌++++++++++++++++++++++");
        }
        else if (this.gameStatus == (int)GameStatus.GS_DOUBLE)
        { // 加倍
            print("++++++++++++++++++展示加倍++++++++++++++++++++++");
            SoundsManager.SMALL_NOTICE();
        }
        else if (this.gameStatus == (int)GameStatus.GS_RESULT)
        {       // 结果
            print("++++++++++++++++++结果++++++++++++++++++++++");
            handleGameStatusResult();
        }

    }


    //金币不足时请求并弹出首充优惠面板
    private void clonePerferValuePanel()
    {
        if (PreferValuePanel != null) return;
        // The query carries the session key and a random number from 1000 to 9999, because
        // Random.Range with ints excludes its upper bound.
        string url = Configs.HttpServerUrl + "/main/ajax.php?ac=bankrupt&sk=" + UserData.sessionKey +  "&=" + Random.Range(1000, 10000);
        BGHttpRequest.simpleRequest(data =>
        {
            if (data == null)
            {
                return;
            }
            string data1 = data.ToString();
            Hashtable hash = (Hashtable)MiniJSON.jsonDecode(data1);
            int isShow = System.Convert.ToInt32(hash["is_show"]);
            if (isShow == 1)
            {
                int countDownTime = System.Convert.ToInt32(hash["count_down"]);
                Hashtable itemList = (Hashtable) hash["data"];
                Hashtable datA = (Hashtable)itemList["1"];
                Hashtable datB = (Hashtable)itemList["2"];
                // count_down is an absolute time, and the panel is built only if it lies after
                // HallInfo's systime. For example, count_down 1000 and systime 940 leave 60, so
                // the panel is created. The absolute count_down value, not the remaining 60, is
                // what setInfo receives.
                int lastCountdow = countDownTime - HallInfo.instance.systime;
                Debug.LogError(HallInfo.instance.systime + "/lasttime__" + lastCountdow);
                if (lastCountdow > 0)
                {
                    GameObject Canvas = GameObject.Find("Canvas/GamePanel");
                    // The clone is parented under Canvas/GamePanel and stretched to the root UI
                    // size so that it covers the whole screen.
                    PreferValuePanel = FPanelHelper.CloneObj(Canvas.transform, "PreferentialValuePanel");
                    RectTransform rt = PreferValuePanel.GetComponent<RectTransform>();
                    rt.sizeDelta = new Vector2(UGUI_RootHelper.intance.mRootWidth, UGUI_RootHelper.intance.mRootHight);
                    PreferValuePanel.GetComponent<BJPreferentialValuePanel>().setInfo(countDownTime, datA, datB);

                }       
            }
           
            
        }, BGHttpRequest.RequestType.TEXT, url, false);
    }
    /** 下注等待（开始下注） */
    public void handleBettingWait(int totalTime, int currentTime)
    {
        waitProgressController.startCount(totalTime, currentTime);
        // A seat index from 0 to 5 means this user is seated, and the chip buttons are shown.
        if (BJPlayerManager.selfPlayer.pos >= 0 && BJPlayerManager.selfPlayer.pos < 6)
        { // 如果自己坐下，则显示筹码按钮
            this.selfManager.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_CHIPS);

        }
        // This check starts at seat 1, not 0. For seat 0 the chip buttons switched on above are
        // switched back to none by the else branch.
        if (BJPlayerManager.selfPlayer.pos > 0 && BJPlayerManager.selfPlayer.pos < 6)
        { // 玩家自己的
            BJGameSelfManager.instance.Self_WaitBet = true;

            // The OK-button timer gets the remaining betting time. For example, totalTime 15 and
            // currentTime 5 give 10.
            selfManager.startInvokeOkButton(totalTime - currentTime);
            Debug.Log("selfManager .selfBetTotal==>" + selfManager.selfBetTotal);
            // A carried-over bet that is above zero but below the room's LessBet cannot stand. The
            // OK button is removed, and after 0.5 s the chips fly back to the seat and the gold is
            // restored. For example, with LessBet 100 a bet of 50 is returned, while a bet of 0 or
            // 150 is left alone.
            if (selfManager.selfBetTotal < HallInfo.instance.currentRoomInfo.LessBet && selfManager.selfBetTotal > 0)
            {
                selfManager.DeleteOkButton();
                FrameDelayCall.AddTime(() =>
                {
                    playerManager.getSelfGamePlayer().chipsToSelf();
                    playerManager.getSelfGamePlayer().updateGold(selfManager.selfBetTotal);
                }, 0.5f);
            }

            BJGameBetController.intance.enableBetButton(true);
        }
        else
        {
            this.selfManager.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);
        }

    }

    /** 发牌 */
    public void handleDealCard(string dealCardStr)
    {
        playerManager.handleDealCard(dealCardStr);
    }

    /** 其他玩家赌博 */
    public void handleSomebodyBet(string betStr)
    {
        playerManager.handleSomebodyBet(betStr);
    }

    /** 要牌 */
    public void handleGiveCard(string givecardStr)
    {
        playerManager.handleGiveCard(givecardStr);
    }

    /** 下注等待（没有开始下注） */
    public void handleBetWait(string gameStatusStr)
    {
        // Betting has closed, so the progress bar animation is finished whatever the seat.
        waitProgressController.doneAnimation();
        if (BJPlayerManager.selfPlayer.pos > 0 && BJPlayerManager.selfPlayer.pos < 6)
        { // 玩家自己的
            // Same minimum rule as in handleBettingWait: a bet above zero but below LessBet is
            // returned after 0.5 s.
            if (selfManager.selfBetTotal < HallInfo.instance.currentRoomInfo.LessBet && selfManager.selfBetTotal > 0)
            {
                selfManager.DeleteOkButton();
                FrameDelayCall.AddTime(() =>
                {
                    playerManager.getSelfGamePlayer().chipsToSelf();
                    playerManager.getSelfGamePlayer().updateGold(selfManager.selfBetTotal);
                }, 0.5f);
            }
            else if (selfManager.selfBetTotal >= HallInfo.instance.currentRoomInfo.LessBet && selfManager.selfBetTotal > 0)
            {
                selfManager.okBetButtonClicked();
            }
            this.selfManager.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_STOPBET);

        }
    }

    /** 操作界面显示  */
    public void handleOperateButtonsShow(string operateStr)
    {
        selfManager.handleOperateButtonsShow(operateStr);
    }

    /** 其他玩家进入房间 */
    public void handleGameMsg(string someBodyInRoomStr)
    {
        playerManager.handleGameMsg(someBodyInRoomStr);
    }

    /** 洗牌 */
    public void handleRiff(string riffStr)
    {
        // Shuffling only resets the player manager's per-round data; riffStr is not read.
        playerManager.cleanDataForNextRound();
    }

    /** 拆牌 */
    public void handleSplitCard(string splitCardStr)
    {
        playerManager.handleSplitCard(splitCardStr);
    }

    /** 结（与庄家比最终累计） */
    public void handleResult(string resultStr)
    {
        playerManager.handleResult(resultStr);
    }

    /** 买保险 */
    public void handleBuyInsurance(string buyInsuranceStr)
    {
        playerManager.handleBuyInsurance(buyInsuranceStr);
    }

    /** 要牌 */
    public void handleNewCard(string newCardStr)
    {
        playerManager.handleNewCard(newCardStr);
    }

    /** 进入房间获取的房间信息与游戏阶段是发牌结果阶段进行的一样 */
    public void handleInitGameStatus(string roomInfoStr)
    {
        playerManager.handleInitGameStatus(roomInfoStr);

    }

    /** Exp信令 */
    public void handleExpData(string msgdata)
    {
        Hashtable expMsg = MiniJSON.jsonDecode(msgdata) as Hashtable;
        if (expMsg == null)
        {
            return;
        }
        // The values are converted but, apart from a debug log for this user's own message,
        // nothing is updated. Any conversion failure is caught and logged as an error.
        try
        {
            int addv = System.Convert.ToInt32(expMsg["exp"]);
            int levelup = System.Convert.ToInt32(expMsg["levelup"]);
            string username = System.Convert.ToString(expMsg["username"]);
            int posLevel = 0;

            if (username == HallInfo.instance.player.username)
            {
                Debug.Log("_________handleExpData_______" + msgdata);
            }

        }
        catch
        {
            Debug.LogError("argumentnullexception:Argument cannot be null");
        }


    }

    /// <summary>
    /// Plays an emote over a seat. Only one emote animation exists at a time, because a new one
    /// destroys the previous one first.
    /// </summary>
    public void handleEmoData(string msgData)
    {
        if (string.IsNullOrEmpty(msgData)) return;
        Hashtable emoData = MiniJSON.jsonDecode(msgData) as Hashtable;
        if (emoData == null)
        {
            return;
        }
        Debug.Log("handleEmoData==>" + emoData.toJson()); //表情

        int nState = int.Parse(emoData["nState"].ToString());
        int selfpos = BJPlayerManager.instance.getPos((string)emoData["username"]);
        // A nonzero nState from a sender who has a seat shows "emoError" and stops. A nonzero
        // nState from a sender without a seat falls through and does nothing.
        if (selfpos != -1 && nState != 0)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("emoError", string.Empty));
            return;
        }

        if (nState == 0)
        {
            if (currEmoAnim != null)
            {
                Destroy(currEmoAnim);
                currEmoAnim = null;
            }
            int diePos = int.Parse(emoData["nSeat"].ToString());

            Transform ColsePanelTran = GameEmoManager.intance.transform;

            int ntype = int.Parse(emoData["nSmillieType"].ToString());
            int nid = int.Parse(emoData["nSmillieID"].ToString());
            string animPath = "";

            // Small emotes zero-pad the id to three digits after "1_", so id 5 becomes
            // "EmoAnimPrefab/1_005.gif" and id 12 "EmoAnimPrefab/1_012.gif".
            if (ntype == 0)//小表情
            {
                // Small emotes reuse one prefab and load the gif frames by name. They play twice
                // at 0.08 s per frame.
                animPath = "EmoAnimPrefab/RunEmoAnimPrefab";
                currEmoAnim = Instantiate(Resources.Load(animPath)) as GameObject;
                var gif = currEmoAnim.GetComponent<GifTexture>();
                gif.m_GifFileName = "EmoAnimPrefab/1_" + nid.ToString("000") + ".gif";
                gif._playGifing = true;
                gif.setDelay = 0.08f;
                gif.totalTimes = 2;
                gif.GifInit();

            }           
            else if (ntype == 7)//玄武大表情
            {
                // Large emotes of type 7 and type 8 each load a prefab named by their id, for
                // example "EmoAnimPrefab/XuanWuEmo_3" for id 3.
                animPath = "EmoAnimPrefab/XuanWuEmo_" + (nid);
                currEmoAnim = Instantiate(Resources.Load(animPath)) as GameObject;
            }
            else if (ntype == 8)//魔法大表情
            {
                animPath = "EmoAnimPrefab/MoFaEmo_" + (nid);
                currEmoAnim = Instantiate(Resources.Load(animPath)) as GameObject;
            }

            // The emote is parented to GamePanel and placed at GameEmoManager's sibling index.
            // This pushes that transform one step later, so the emote draws beneath it.
            currEmoAnim.transform.parent = GameObject.Find("GamePanel").transform;
            currEmoAnim.transform.SetSiblingIndex(ColsePanelTran.GetSiblingIndex());
            currEmoAnim.transform.localScale = Vector3.one;
            Vector3 selfPos = BJGameConfigs.getSeatPos(diePos);  
            // The emote is drawn 55 units left of the seat position given by nSeat.
            currEmoAnim.transform.localPosition = new Vector3(selfPos.x - 55, selfPos.y, 0);
            currEmoAnim.GetComponent<GifTexture>().rate = 1.5f;
            // When playback ends, the callback destroys whatever currEmoAnim holds at that moment
            // and clears the field.
            currEmoAnim.GetComponent<GifTexture>()._playEndBack = (GameObject _obj) =>
            {              
                Destroy(currEmoAnim);
                currEmoAnim=null;
            };
        }
    }

    /// <summary>
    /// 你被踢出房间
    /// </summary>
    /// <param name="msgBody"></param>
    public void handleKick(string msgBody)
    {
        if (string.IsNullOrEmpty(msgBody)) return;
        Hashtable hash = MiniJSON.jsonDecode(msgBody) as Hashtable;
        // Only result 0, meaning this user was kicked, acts: it leaves the game through QuitGame.
        // Other codes are decoded and ignored.
        int result = int.Parse(hash["result"].ToString());
        int nMoney = System.Convert.ToInt32(hash["nMoney"]);
        // 0-成功 1-非法操作 2-你不是房主 3- 是房主，但对方不在房间 4-被踢玩家携带携码不足
        if (result == 0)
        {//被踢出房间
            QuitGame();

        }
        
    }
    public void handleFriend(string msgBody)
    {
        if (string.IsNullOrEmpty(msgBody)) return;
        Hashtable hash = MiniJSON.jsonDecode(msgBody) as Hashtable;

        string fusername = hash["fusername"].ToString();
        int nType = System.Convert.ToInt32(hash["ntype"]); // 后台云商发送的
        int addFriendType = System.Convert.ToInt32(hash["nrel"]); // 1通过，0添加;-1对方退块金币不足，-2自己退款金币不足,-3对方超过好友上限，-4自己好友列表已满
        string username = hash["username"].ToString();//被添加进行回应型玩家
        // Messages where the friend name is this user's own are ignored.
        if (UserData.username.Equals(fusername) == true)
        {
        }
        else if (addFriendType == 0)
        {
            // 推送加好友通知自动加入到数据容器中
            FPanelData.myFriendNames.Add(fusername);
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("beFrientSuccessedHead", string.Empty) + " " + WWW.UnEscapeURL(hash["fnickname"].ToString()));
        }
        else if (addFriendType == 1)
        {
        }
        else if (addFriendType >= -4 && addFriendType <= -1)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("beFriendResultM" + System.Math.Abs(addFriendType), string.Empty));
        }
    }
    /** 使用道具的消息 */
    public void handleSomeBodyUseItem(string userItemStr)
    {
        Hashtable itemSend = MiniJSON.jsonDecode(userItemStr) as Hashtable;
        if (itemSend == null)
        {
            return;
        }

        string fusername = itemSend["fromname"].ToString();
        string tusername = itemSend["toname"].ToString();
        int itemId = System.Convert.ToInt32(itemSend["nPid"]);
        // The bonus chip amount is parsed as long, while charms use Int32.
        long nChips = long.Parse(itemSend["nBonusChips"].ToString());
        int nCharms = System.Convert.ToInt32(itemSend["nBonusCharms"]);
        playerManager.handleItemUse(fusername, tusername, itemId, nChips, nCharms);
    }

    public void handleSomebodyDouble(string doubleStr)
    {
        playerManager.handleSomebodyDouble(doubleStr);
    }

    public void handleStopCard(string stopCardStr)
    {
        // Any decoding or conversion error is caught and logged as a warning, so a bad message
        // skips the stop without reaching the caller.
        try
        {
            Hashtable stopCard = MiniJSON.jsonDecode(stopCardStr) as Hashtable;
            int nPos = System.Convert.ToInt32(stopCard["nPos"]);
            int split = System.Convert.ToInt32(stopCard["split"]);
            playerManager.handleSomeBodyStopCard(nPos, split);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
        }

    }

    public void handleInGame(string inGameStr)
    {
        Hashtable gameGG = MiniJSON.jsonDecode(inGameStr) as Hashtable;
        if (gameGG == null)
        {
            return;
        }
        int result = System.Convert.ToInt32(gameGG["result"]);
        switch (result)
        {
            // Codes 0 and 1 only show their message and keep the player in the room.
            case 0:
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("BJRoomResult0", string.Empty));
                break;
            case 1:
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("BJRoomResult" + result, string.Empty));
                break;
            case 2: case 3: case 4: case 5: case 6: case 7:
            case 8: case 9: case 10: case 11: case 12: case 13:
                // Entry failures show the code's message and go back to the hall after 3 s. The
                // is_ExitHall flag lets only the first failure schedule the return.
                // resultErrorToHall sets it back to true. Clearing
                // HallSceneManager.is_MoveBastRoom here stops the hall from moving back into a
                // Bast room.
                if (is_ExitHall == true) //2-座位不合法,3-座位价未设,4-携带金币不足,5-已坐满,6-携带金币不足,7-座位已满,8-位置不合法,9-该玩家不存在,10-超过2条记录,
                { //12-超过规定座位差值,13-房间超过人数限制
                    is_ExitHall = false;
                    HallSceneManager.is_MoveBastRoom = false;
                    GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("BJRoomResult" + result, string.Empty));
                    FrameDelayCall.AddTime(() =>
                    {
                        resultErrorToHall();
                    }, 3.0f);
                }
                break;
            // Codes outside 0 to 13 follow the same single-shot return, with a generic message.
            default:
                if (is_ExitHall == true)
                {
                    is_ExitHall = false;
                    HallSceneManager.is_MoveBastRoom = false;
                    GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("inRoomResultX", string.Empty));

                    FrameDelayCall.AddTime(() =>
                    {
                        resultErrorToHall();
                    }, 3.0f);
                }
                break;
        }
    }

    //豪赚嘉年华 结算
    public void handleBast_dismissAll(string msg)
    {
        Debug.Log("handleBast_dismissAll=" + msg);
        Hashtable hash = MiniJSON.jsonDecode(msg) as Hashtable;
        if (hash == null)
        {
            return;
        }
        int result = System.Convert.ToInt32(hash["result"]);
        long bosschip = System.Convert.ToInt64(hash["bosschip"]); //庄家赢取的金额
        // A successful settlement first blocks reconnecting. If the banker's pool is 0 or less,
        // the bust animation plays and ends with the exit dialog. Otherwise the result dialog
        // opens at once. Both dialogs call QuitBastGame when dismissed.
        if (result == 0)
        {
            is_stopReconnect = true;
            if (bosschip <= 0)
            {
                DealerBustAnim();
            }
            else
            {
                FPAlertDialog.showDialog(gameObject, QuitBastGame, FPAlertDialog.AlertStyle.Message, Localization.instance.Get("bast_result1"), true);
            }
        }

    }
    //嘉年华游戏结算
    public void handleBastGameOver(string msg)
    {
        Hashtable hash = MiniJSON.jsonDecode(msg) as Hashtable;
        if (hash == null)
        {
            return;
        }
        int res = System.Convert.ToInt32(hash["res"]);
        if (res == 0)
        {
            is_stopReconnect = true;
        }
        Debug.Log("handleBastGameOver=" + msg + "/is_stopReconnect=" + is_stopReconnect);
    }
    //告诉玩家房间游戏快结束了
    public void handleBastLastRound(string msg)
    {
        Hashtable hash = MiniJSON.jsonDecode(msg) as Hashtable;
        if (hash == null)
        {
            return;
        }
        int res = System.Convert.ToInt32(hash["res"]);
        if (res == 0)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("BJBastRoomOver", string.Empty));
        }
    }


    /** 抢庄 */
    public void handleBeBanker(string beBankerStr)
    {
        Hashtable beBankerResult = MiniJSON.jsonDecode(beBankerStr) as Hashtable;
        int result = System.Convert.ToInt32(beBankerResult["result"]);
        // The banker button is taken from the singleton's beDealer object; in practice this is the
        // same instance.
        BJGameBeBankerButton BankerBtn = intance.beDealer.GetComponent<BJGameBeBankerButton>();
        if (result == 0)
        { //0-成功，1-抢庄失败，2-非法操作， 发送玩家未坐下
            string username = beBankerResult["username"].ToString();
            int nPos = System.Convert.ToInt32(beBankerResult["nPos"]);
            // A successful grab changes the button and the seat only for this user. The button
            // status becomes 1, and the user leaves the player seat nPos with false.
            if (UserData.username.Equals(username))
            {
                BankerBtn.status = 1;
                // 发成功信息
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("beBankerResult" + result, string.Empty));

                BJGameSelfManager.instance.playerselfLeave(nPos, false);
            }

        }
        else if (result >= 1 && result <= 2)
        {//失败 优先下庄 || 玩家未坐下
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("beBankerResult" + result, string.Empty));
        }
        else if (result == 3)
        {   // 成功下庄
            BankerBtn.status = 0;
        }

    }

    /// <summary>
    /// 进入游戏失败 回到中心城
    /// </summary>
    public void resultErrorToHall()
    {
        // Inside a game, only the table socket is closed and the scene goes to the hall. Otherwise
        // both sockets are closed, the Socket object is destroyed, the static handles and cached
        // room and channel lists are cleared, and the scene goes to login. The selected room and
        // table index are reset on both paths.
        if (Global.isInGame())
        {
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().disconnect();
            BlackJackSocketHandler.onlyone = null;
            RoomData.selectRoom(-1);
            TableInfoItem.currentIndex = -1;
            Global.goToHall();
            Debug.Log("___hall_____");
        }
        else
        {
            GameObject.Find("Socket").GetComponent<ByteSocketHanler>().disconnectServer();
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().disconnect();
            Destroy(GameObject.Find("Socket"));
            ByteSocketHanler.onlyone = null;
            BlackJackSocketHandler.onlyone = null;
            HallInfo.instance.onlineListSort.Clear();
            HallInfo.instance.roomlist.Clear();
            RoomData.roomServices.Clear();
            RoomData.chatServices.Clear();
            RoomData.channelsInfo.Clear();
            RoomData.selectRoom(-1);
            TableInfoItem.currentIndex = -1;
            Global.goToLogin();
        }
        // This re-arms the single-shot guard used by handleInGame.
        is_ExitHall = true;

    }

    /** 庄家手牌 */
    /// <summary>
    /// 庄家手牌
    /// 庄家进入房间 庄家手牌
    /// </summary>
    public void handleBankerCard(string bankerStr)
    {
        playerManager.handleBankerCard(bankerStr); 
    }
/// <summary>
/// 进入房间状态
/// </summary>
/// <param name="roomInfoStr"></param>
    public void handleRoomInfo(string roomInfoStr)
    {
        Debug.Log("handleRoomInfo=" + roomInfoStr);
        Hashtable roomInfo = MiniJSON.jsonDecode(roomInfoStr) as Hashtable;
        if (roomInfo != null)
        {
            lottery = System.Convert.ToInt32(roomInfo["lottery"]);
            string roomid = System.Convert.ToString(roomInfo["nRoomId"]);
            HallInfo.instance.currentRoomInfo.roomid = roomid;
            // nRoomIdx is kept as the room index. In normal rooms it also builds the shown table
            // number: (idx - 1) * 10 + nTableId. For example, idx 3 and table 4 give 24.
            int sreverType = System.Convert.ToInt32(roomInfo["nRoomIdx"]);
            HallInfo.instance.currentRoomInfo.roomidx = sreverType;
            // The last character of the room id picks the suit name used for Bast rooms. For
            // example, an id ending in "3" gives the heart name.
            int roomtype = System.Convert.ToInt32(roomid.Substring(roomid.Length - 1, 1));//桌子定位
            HallInfo.instance.currentRoomInfo.tableid = ((sreverType - 1) * 10) + System.Convert.ToInt32(roomInfo["nTableId"]);

            roomName.text = HallInfo.instance.currentRoomInfo.tableName + HallInfo.instance.currentRoomInfo.tableid;

            // An index of 10 or more marks a Bast room. Its table number is the raw nTableId, and
            // its name is the suit name followed by that number. The flag is never cleared here,
            // so a later normal room still keeps the Bast UI.
            if (sreverType >= 10)
            {
                is_EnterBastRoom = true;//豪赚嘉年华
                BastRoomidx = sreverType;
                HallInfo.instance.currentRoomInfo.tableid = System.Convert.ToInt32(roomInfo["nTableId"]);
                roomName.text = SwitchRoomName(roomtype) + " " + HallInfo.instance.currentRoomInfo.tableid;
            }

            HallInfo.instance.currentRoomInfo.lchip = System.Convert.ToInt32(roomInfo["lchip"]);
            BJGameSelfManager.instance.lotteryValue = HallInfo.instance.currentRoomInfo.lchip;
            sysGolds = System.Convert.ToInt64(roomInfo["bosschip"]);  // 系统代币数量
            // The UI is switched after sysGolds is set, because the Bast branch shows
            // sysGold_lab's parent.
            ChangeBastOrNormalUI(is_EnterBastRoom);
            int nowTime = System.Convert.ToInt32(roomInfo["nNowTime"]);//当前时间
            int CloseTime = System.Convert.ToInt32(roomInfo["nCloseTime"]);//摇奖时间结束
            // The close time is forwarded to the Bast timer only when the flag is set; see
            // requireCloseTime.
            intance.requireCloseTime(nowTime, CloseTime);

        }

        GameObject sk = GameObject.Find("Socket");
        if (sk != null)
        {
            sk.GetComponent<ChatDataHandler>().CHAT_CHANGE_INFO();
        }
        // The player manager is reset even when roomInfo fails to decode.
        playerManager.reset();
    }

    /// <summary>
    /// Suit codes 1 to 4 map to localized names. Any other code returns an empty string.
    /// </summary>
    private string SwitchRoomName(int roomtype)
    {
        switch (roomtype)
        {
            case 1:
                return Localization.instance.Get("diamond"); //钻石房
            case 2:
                return Localization.instance.Get("club"); //梅花房
            case 3:
                return Localization.instance.Get("heart"); //红心房
            case 4:
                return Localization.instance.Get("spade"); // 黑桃房
        }
        return string.Empty;
    }

    /// <summary>
    /// Each widget is switched on for one mode and off for the other. Normal rooms get the banker
    /// button, the lotto button and the lotto value. Bast rooms get the system-gold panel, the game
    /// timer and the time value.
    /// </summary>
    private void ChangeBastOrNormalUI(bool isInBastRoom)
    {
        //抢庄
        this.beDealer.SetActive(!isInBastRoom);
        //设置夺宝面板
        LottoPanel2.GetComponent<BJLottoBtn>().enabled = !isInBastRoom;
        LottoPanel2.transform.FindChild("lottoValue").gameObject.SetActive(!isInBastRoom);
        //设置豪赚嘉年华面板
        sysGold_lab.transform.parent.gameObject.SetActive(isInBastRoom);
        LottoPanel2.GetComponent<BJBastGameTime>().enabled = isInBastRoom;
        LottoPanel2.transform.FindChild("timeValue").gameObject.SetActive(isInBastRoom);
        Debug.Log("________BJPlayerManager__________/" + isInBastRoom + " /" + is_EnterBastRoom);

    }
    //告诉玩家距离摇奖结束的时间
    public void requireCloseTime(int nowTime, int CloseTime)
    {

        if (_is_EnterBastRoom == true)
        {
            LottoPanel2.GetComponent<BJBastGameTime>().requireCloseTime(nowTime,CloseTime);
        }

    }

    //庄家爆破动画 帅玩家行为 场景震震 抖动
    public void DealerBustAnim()
    {
        Transform objTarns = sysGold_lab.transform.parent;
        Vector3 localPos = new Vector3(objTarns.localPosition.x, 70, objTarns.localPosition.z);
        objTarns.DOLocalMove(localPos, 0.3f).OnComplete(() =>
        {
            FrameDelayCall.AddTime(() =>//延迟0.3秒
            {
                Vector3 Vector3_1 = new Vector3(0.7f, 0.7f, 0.7f);
                objTarns.DOScale(Vector3_1, 0.2f).OnComplete(() =>
                {
                    Vector3 big = new Vector3(1.3f, 1.3f, 1.3f);
                    UGUI_TweenAlpha.Begin(objTarns.gameObject, 0.02f, 0.3f).enabled = true;
                    Vector3 vector3_2 = new Vector3(0, 0, -20);
                    objTarns.DOLocalRotate(vector3_2, 0.1f, RotateMode.Fast).OnComplete(() =>
                    {//后烟雾 
                        GameObject EffectPrefabTexiao = (GameObject)Instantiate(Resources.Load("Explosion"));
                        EffectPrefabTexiao.GetComponent<BJParticleSystemCallBack>().enabled = false;
                        EffectPrefabTexiao.transform.parent = BJPlayerManager.instance.anim_3dParent;
                        EffectPrefabTexiao.transform.localPosition = new Vector3(0.0f, 0.9f, -2f);
                        EffectPrefabTexiao.GetComponent<ParticleSystem>().playOnAwake = true;
                        EffectPrefabTexiao.transform.FindChild("Flame1").GetComponent<ParticleSystem>().playOnAwake = true;
                        EffectPrefabTexiao.GetComponent<ParticleSystem>().Play();
                        EffectPrefabTexiao.transform.FindChild("Flame1").GetComponent<ParticleSystem>().Play();
                        SoundsManager.Burst_();
                        // The explosion effect is destroyed 0.5 s after it starts.
                        Destroy(EffectPrefabTexiao, 0.5f);
                    });
                    //爆字样
                    BustSprite.enabled = true;
                    BustSprite.transform.localPosition = objTarns.localPosition;
                    UGUI_TweenAlpha.Begin(BustSprite.gameObject, 0.08f, 1, 0);
                    // The sprite grows to 1.5 in 0.08 s, waits 0.1 s, and returns to 1.0 in 0.05
                    // s. After 1 s more it is hidden and the dialog opens, about 1.23 s after the
                    // pop starts.
                    BustSprite.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.08f).OnComplete(() =>
                    {
                        FrameDelayCall.AddTime(() =>//延迟0.1秒
                        {
                            BustSprite.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.05f).OnComplete(() =>
                            {
                                FrameDelayCall.AddTime(() =>//爆字样 延迟1秒
                                {//弹窗2.0老板 你出现严重错误，疯狂爆金币啦
                                    BustSprite.enabled = false;                                   
                                    string limit_time = Localization.instance.Get("bast_result");
                                    FPAlertDialog.showDialog(gameObject, QuitBastGame, FPAlertDialog.AlertStyle.Message, limit_time, true);                                  
                                }, 1f);
                            });

                        }, 0.1f);
                    });
                    objTarns.DOScale(big, 0.1f).OnComplete(() =>
                    {
                        objTarns.gameObject.SetActive(false);                        
                        UIAtlas atlas = Resources.Load("BFBEmailAtlas", typeof(UIAtlas)) as UIAtlas;
                        SoundsManager.RewardDowncoinSound();
                        int frame = 0;
                        int num1 = 20; //分数个数
                        // Each coin gets a random target with integer x from -500 to 499 and y
                        // from 150 to 349. Each one is spawned at scale zero at the panel centre
                        // and handed its loop index 0 to 19, which goldAnim uses to offset its
                        // start.
                        for (int j = 0; j < num1; j++)
                        {
                            float end_stateX = UnityEngine.Random.Range(-500, 500);
                            float end_stateY = UnityEngine.Random.Range(150, 350);
                            Vector3 endPos = new Vector3(end_stateX, end_stateY, 0);
                            GameObject obj_1 = (GameObject)Instantiate(Resources.Load("GamePrefab/levelUpGoldAnim"));
                            obj_1.GetComponent<ImageAnimationUGUI>().m_sep = (UnityEngine.Random.Range(0.02f, 0.06f));
                            obj_1.transform.parent = GameObject.Find("Canvas/GamePanel").transform;
                            obj_1.transform.localScale = Vector3.zero;
                            obj_1.transform.localPosition = Vector3.zero;
                            goldAnim(obj_1, endPos, frame);
                            frame++;
                        }
                    });
                });
            }, 0.3f);           
        });

    }
    /// <summary>
    /// 金币掉落动画
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="endPos"></param>
    /// <param name="duation"></param>
    void goldAnim(GameObject obj, Vector3 endPos, int duation)
    {
        FrameDelayCall.Add(() =>
        {
            obj.transform.localScale = Vector3.one;
            obj.transform.DOLocalMove(endPos, 0.1f).OnComplete(() =>
            {
                float speed = 50;
                float y = 0;
                Vector3 pos = obj.transform.localPosition;
                UGUI_TweenFunc.Begin(obj, 3.0f, (float factor, bool isFinished) =>
                {
                    y += speed * factor;
                    obj.transform.localPosition = new Vector3(pos.x, pos.y - y, 0);
                    if (isFinished && obj != null)
                    {
                        Destroy(obj);
                    }
                });
            });
        }, duation);
    }
    /// <summary>
    /// Sends an exit-room message first when the socket handler exists, then leaves through
    /// resultErrorToHall. is_MoveBastRoom is set afterwards so that the flag stays true once the
    /// hall is reached.
    /// </summary>
    void QuitBastGame(GameObject obj)
    {
        if (GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>() != null)
        {
            BlackJackSocketHandler BJSocketHandler = GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>();
            BJSocketHandler.SendExitRoom();
        }
        resultErrorToHall();//回大厅       
        HallSceneManager.is_MoveBastRoom = true;
    }

    /** 游戏结果 */
    public void handleGameStatusResult()
    {
        // Clears the static OK flag for the next round before the cards fly back.
        BJGameSelfManager.isOK = false;
        playerManager.flyAllPokersBack();
    }

    /**
     * 其他人离开
     * @param leaveStr
     */
    public void handlePlayerLeave(string LeaveStr)
    {
        Debug.Log("__________handlePlayerLeave==>" + LeaveStr);
        try
        {
            // The message is a JSON array with one entry per seat. A leave value of 1 means gone
            // and anything else means back. An error on one entry stops the loop: the earlier
            // entries stay applied and the error is logged as a warning.
            ArrayList arrList = MiniJSON.jsonDecode(LeaveStr) as ArrayList;
            Hashtable leaveData = null;
            for (int i = 0; i < arrList.Count; i++)
            {
                leaveData = arrList[i] as Hashtable;
                int nPos = System.Convert.ToInt32(leaveData["nPos"]);
                int leave11 = System.Convert.ToInt32(leaveData["leave"]);
                bool leave = leave11 == 1 ? true : false;
                playerManager.handleSomeBodyLeave(nPos, leave);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
        }


    }
    /// <summary>
    /// 玩家返回状态 nPos:进入头像离开,
    /// 1玩家离开 0玩家返回游戏
    /// </summary>
    /// <param name="backStr"></param>
    public void handlePlayerBack(string backStr)
    {
        try
        {
            Hashtable back = MiniJSON.jsonDecode(backStr) as Hashtable;
            int nPos = System.Convert.ToInt32(back["nPos"]);
            // Uses the same leave mapping as handlePlayerLeave, but for a single object.
            bool leave = System.Convert.ToInt32(back["leave"]) == 1 ? true : false;
            playerManager.handleSomeBodyLeave(nPos, leave);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
        }
    }
    /// <summary>
    /// 金币翻倍显示
    /// </summary>
    /// <param name="lotteryAwardInfo"></param>
    public void LotteryAward(string lotteryAwardInfo)
    {
        Hashtable lotteryAwardIofo = MiniJSON.jsonDecode(lotteryAwardInfo) as Hashtable;
        string awardgold = lotteryAwardIofo["awardgolds"].ToString();
        string selflchip = lotteryAwardIofo["lchip"].ToString();
        string lottowinname = lotteryAwardIofo["username"].ToString();
        int Moneybag = System.Convert.ToInt32(lotteryAwardIofo["stones"]);
        int Moneybagnum = System.Convert.ToInt32(lotteryAwardIofo["allstones"]);
        // The "allstones" total replaces the player's stored jjtimes count. A "blink" value of 1
        // turns on isRoll.
        HallInfo.instance.player.jjtimes = Moneybagnum;
        bool isRoll = System.Convert.ToInt32(lotteryAwardIofo["blink"]) == 1 ? true : false;



        playerManager.HandleLotteryAward(lottowinname, awardgold, selflchip, Moneybag, isRoll);
    }
    // 更新/设置 金币数量
    public void flashlotteryValue(string data)
    {
        Hashtable info = MiniJSON.jsonDecode(data) as Hashtable;
        if (info == null)
        {
            return;
        }
        Debug.Log("flashlotteryValue==>" + info.toJson());
        // lchip is kept in the room info and copied to the self manager's lottery value, as
        // handleRoomInfo does.
        HallInfo.instance.currentRoomInfo.lchip = System.Convert.ToInt64(info["lchip"]);
        BJGameSelfManager.instance.lotteryValue = HallInfo.instance.currentRoomInfo.lchip;

    }
    /// <summary>
    /// 下注摇奖结果
    /// </summary>
    /// <param name="buyLotteryInfo"></param>
    public void BuyLottery(string buyLotteryInfo)
    {
        Debug.Log("BuyLottery=" + buyLotteryInfo);
        if (string.IsNullOrEmpty(buyLotteryInfo)) return;
        Hashtable buyLottery = MiniJSON.jsonDecode(buyLotteryInfo) as Hashtable;
        int result = -1;
        result = System.Convert.ToInt32(buyLottery["result"]);
        // Success takes the lottery price from handleRoomInfo off the shown chips. Code 4 and
        // every other failure code each show their own prompt.
        if (result == 0)
        { //扣除摇奖金额
            playerManager.ShowChipsChange(-lottery);
            GameIPHONEMessageShowBoard.showBoard(Localization.instance.Get("lottery_prompt0"));
        }
        else if (result == 4)
        {
            GameIPHONEMessageShowBoard.showBoard(Localization.instance.Get("lottery_prompt2"));
        }
        else
        {
            GameIPHONEMessageShowBoard.showBoard(Localization.instance.Get("lottery_prompt3"));
        }

    }

  /// <summary>
    /// 进入房间失败移除界面
  /// </summary>
    public void QuitGame()
    {
        // Leaving is handed over entirely to QuitButtonScript.Quit.
        QuitButtonScript.Quit();
    }



}
