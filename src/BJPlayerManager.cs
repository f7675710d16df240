/*
 * Keeps the table's seat objects in seatList by position, creating, keeping or destroying them as
 * the room server's player lists and seat changes arrive, with sit-down buttons on empty player
 * seats. Most handlers decode one JSON body with MiniJSON and pass it to that seat's BJGamePlayer,
 * doing nothing when the body doesn't decode or the seat is empty. Dealt cards wait in dealQueue
 * and come out one every 0.2 seconds through Invoke, so a whole deal animates in order. The local
 * player is HallInfo's Player, and its pos ties a seat to BJGameSelfManager, which gets that
 * seat's buttons, level-up and results.
 */
using System;
using System.Collections;
using UnityEngine;
using Cyrador.Game;

/// <summary>
/// The six seats of the table (0 is the banker, 1 to 5 the players), their sit-down buttons,
/// and every seat, card, bet and result message of the room server, handed on to each seat's BJGamePlayer.
/// Bodies (server naming): a seat is {nPos, uid, username, nickname, golds, vip, leave}; a card id is a suit
/// letter and a rank (1..9, T, J, Q, K), "b" face down; type is the hand's type after the card (BJGamePoker.CardType).
/// </summary>
public class BJPlayerManager : MonoBehaviour
{
    /// <summary>
    /// Set in each Awake and not cleared on destroy.
    /// </summary>
    public static BJPlayerManager instance = null;

    // 自己就是大厅的玩家: the seat, gold and chips the hall shows are the ones played here.
    public static Player selfPlayer
    {
        // The hall's own Player object, so pos, golds and charms written here are what the hall
        // sees; pos -1 means not seated.
        get { return HallInfo.instance.player; }
    }

    public static bool islevelUp = false;

    // 6 seats, each the seat object (with BJGamePlayer) or null
    public ArrayList seatList = new ArrayList(new object[6]);
    public Transform anim_3dParent;
    public Transform pokerInfoParent;
    public Transform chipsParent;
    public GameObject BetButtParent;
    public Transform seatParent;
    public BJGameLightController lightController;

    // 自己暂离
    public bool playerLeave = false;
    // 被邀请离开的座位
    public int Tpos = -1;

    /// <summary>
    /// Indexed by seat; slot 0 is never filled, because buttons are only shown for seats above 0.
    /// </summary>
    private GameObject[] sitButtons = new GameObject[6];
    private ArrayList dealQueue = new ArrayList();
    /// <summary>
    /// True while a dealNext call is pending.
    /// </summary>
    private bool isDealing = false;

    void Awake()
    {
        instance = this;
        selfPlayer.pos = -1;
    }

    void OnDestroy()
    {
        selfPlayer.pos = -1;
    }

    #region 座位
    private BJGamePlayer getGamePlayer(int pos)
    {
        // Out-of-range positions, including -1 for a local player who is standing, give null
        // instead of throwing.
        GameObject seat = pos >= 0 && pos < seatList.Count ? seatList[pos] as GameObject : null;
        return seat == null ? null : seat.GetComponent<BJGamePlayer>();
    }

    public BJGamePlayer getSelfGamePlayer()
    {
        return getGamePlayer(selfPlayer.pos);
    }

    public int getPos(string username)
    {
        for (int i = 0; i < seatList.Count; i++)
        {
            BJGamePlayer gp = getGamePlayer(i);
            if (gp != null && gp.player != null && gp.player.username == username)
            {
                return i;
            }
        }
        return -1;
    }

    public void sitDownButtonClicked(int pos)
    {
        // Only sends the request to the object named "Socket"; nothing on the table changes here.
        GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendSitDown(pos);
    }

    private BJGamePlayer newSeat(int pos)
    {
        GameObject seat = FPanelHelper.CloneObj(seatParent, "GamePrefab/BJGamePlayerPrefab");
        seat.transform.localPosition = BJGameConfigs.getSeatPos(pos);
        // Overwrites the slot without destroying what was there, so every caller clears the seat
        // with removeSeat first.
        seatList[pos] = seat;
        return seat.GetComponent<BJGamePlayer>();
    }

    private void createSeat(Hashtable info)
    {
        int pos = Convert.ToInt32(info["nPos"]);
        string username = info["username"].ToString();
        // The local player is recognised by username, and that seat then writes into HallInfo's
        // Player.
        bool isSelf = username == UserData.username;
        Player player = isSelf ? selfPlayer : new Player();
        player.uid = Convert.ToInt32(info["uid"]);
        player.username = username;
        player.nickname = info["nickname"].ToString();
        player.golds = Convert.ToInt64(info["golds"]);
        player.vip = Convert.ToInt32(info["vip"]);
        player.pos = pos;
        newSeat(pos).player = player;
        // Seat 0 is the banker's, so a local player sitting there gets no sure bet button.
        if (isSelf && pos > 0)
        {
            // 自己的确定下注按钮
            GameObject sureButton = FPanelHelper.CloneObj(BetButtParent.transform, "GamePrefab/BJGameSureBetButt");
            sureButton.transform.localPosition = BJGameConfigs.getSureBetButtonPos(pos);
            BJGameSelfManager.instance.createSureButton(sureButton);
        }
        // A player who is already away when the seat is built is shown as away at once.
        if (Convert.ToInt32(info["leave"]) == 1)
        {
            handleSomeBodyLeave(pos, true);
        }
    }

    // 系统坐庄: the banker seat without a player
    private void createSystemBanker()
    {
        BJGamePlayer banker = newSeat(0);
        UUIEventListener.Get(banker.gameObject); // the seat's listener, which isSystemBanker turns off
        banker.isSystemBanker = true;
        Player bankerInfo = new Player();
        bankerInfo.pos = 0;
        bankerInfo.nickname = LangPack.getLang("banker", "Banker");
        banker.head.playerInfo = bankerInfo;
    }

    private void removeSeat(int pos)
    {
        GameObject seat = seatList[pos] as GameObject;
        if (seat != null)
        {
            // The seat's bet display is cleared before the object goes.
            seat.GetComponent<BJGamePlayer>().cleanBetInfo();
            Destroy(seat);
        }
        seatList[pos] = null;
    }

    private void showSitButton(int pos, bool isShow)
    {
        // Hiding destroys the button; showing builds one only if it is missing, so repeated calls
        // never stack buttons.
        if (!isShow)
        {
            if (sitButtons[pos] != null)
            {
                Destroy(sitButtons[pos]);
                sitButtons[pos] = null;
            }
            return;
        }
        if (sitButtons[pos] == null)
        {
            sitButtons[pos] = FPanelHelper.CloneObj(seatParent, "GamePrefab/BJGameSitDownButt");
            sitButtons[pos].transform.localPosition = BJGameConfigs.getSitButtonPos(pos);
            sitButtons[pos].GetComponent<BJGameSitDownButton>().pos = pos;
        }
    }

    /** 房间内的玩家列表: [seat...], every seated player; an empty seat 0 is the system banker */
    public void handlePlayersList(string playerJsonStr)
    {
        // A body that is not a list is ignored; nPos values outside 0..5 are skipped, and with two
        // entries on one seat the later wins.
        ArrayList list = MiniJSON.jsonDecode(playerJsonStr) as ArrayList;
        if (list == null)
        {
            return;
        }
        Hashtable[] infos = new Hashtable[6];
        foreach (Hashtable info in list)
        {
            int pos = Convert.ToInt32(info["nPos"]);
            if (pos >= 0 && pos < 6)
            {
                infos[pos] = info;
            }
        }
        // Whether the local username appears anywhere in this list.
        bool selfSeated = false;
        for (int i = 0; i < 6; i++)
        {
            string username = infos[i] == null ? null : infos[i]["username"].ToString();
            selfSeated |= username == UserData.username;
            BJGamePlayer gp = getGamePlayer(i);
            // 没变的座位保留 (牌和筹码还在上面)
            bool same = gp != null && (gp.isSystemBanker ? username == null : gp.player != null && gp.player.username == username);
            if (!same)
            {
                removeSeat(i);
                if (username != null)
                {
                    createSeat(infos[i]);
                }
                else if (i == 0)
                {
                    createSystemBanker();
                }
            }
            // Sit buttons go on empty seats 1 to 5 only.
            showSitButton(i, i > 0 && username == null);
        }
        // If the local player is missing from the list while pos still says seated, pos goes back
        // to -1 and the action buttons are hidden.
        if (!selfSeated && selfPlayer.pos >= 0)
        {
            selfPlayer.pos = -1;
            BJGameSelfManager.instance.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);
        }
    }

    /** 换座位、坐下、站起 (nPos -1) */
    public void handleSwitchSeat(string username, int nPos)
    {
        int oldPos = getPos(username);
        // Only the old seat is cleared and its sit button restored; no seat object is built at
        // nPos here.
        if (oldPos >= 0 && oldPos != nPos)
        {
            removeSeat(oldPos);
            showSitButton(oldPos, oldPos > 0);
        }
        if (username == UserData.username)
        {
            selfPlayer.pos = nPos;
            // nPos -1 is standing up, which also hides the local action buttons.
            if (nPos < 0)
            {
                BJGameSelfManager.instance.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);
            }
        }
    }

    /** 其他玩家进入房间 {username, nickname} */
    public void handleGameMsg(string someBodyInRoomStr)
    {
        Hashtable info = MiniJSON.jsonDecode(someBodyInRoomStr) as Hashtable;
        // The local player's own entry shows no message.
        if (info == null || info["username"].ToString() == UserData.username)
        {
            return;
        }
        GameIPHONEMessageShowBoard.showBoard(info["nickname"] + " " + LangPack.getLang("enterRoom", "has entered the room"));
    }

    /** 暂离 / 回来 */
    public void handleSomeBodyLeave(int nPos, bool leave)
    {
        BJGamePlayer gp = getGamePlayer(nPos);
        if (gp != null)
        {
            gp.playerLeave(leave);
        }
        // The local player's own away state also goes to BJGameSelfManager.
        if (nPos == selfPlayer.pos)
        {
            BJGameSelfManager.instance.playerselfLeave(nPos, leave);
        }
    }

    /** 进入房间时清空所有座位 */
    public void reset()
    {
        for (int i = 0; i < 6; i++)
        {
            removeSeat(i);
            showSitButton(i, false);
        }
        dealQueue.Clear();
        isDealing = false;
        // With no name, CancelInvoke stops every pending Invoke on this object, dealNext included.
        CancelInvoke();
        // Unlike handlePlayersList, this removes all six sit buttons as well.
        selfPlayer.pos = -1;
        playerLeave = false;
        if (lightController != null)
        {
            lightController.switchLight(0);
        }
    }
    #endregion

    #region 一局
    /** 洗牌: 清掉上一局的筹码和牌 */
    public void cleanDataForNextRound()
    {
        for (int i = 0; i < 6; i++)
        {
            BJGamePlayer gp = getGamePlayer(i);
            if (gp != null)
            {
                gp.cleanBetInfo();
                // Also stops each seat's turn timer.
                gp.stopCount();
            }
        }
        dealQueue.Clear();
        isDealing = false;
        // Only the pending dealNext is cancelled here.
        CancelInvoke("dealNext");
        lightController.switchLight(0);
        // 上一局没送出的预选操作和保险框不带到这一局
        BJGameSelfManager.instance.operateButtonsManager.perOptID = -1;
        BJGameSelfManager.instance.operateButtonsManager.uncheckAllButtons();
        BJBuyInsuranceMessageBox.hideBox();
    }

    /** 下注 {result, nPos, username, bet, golds}: bet is the seat's stake, golds what it has left */
    public void handleSomebodyBet(string betStr)
    {
        Hashtable bet = MiniJSON.jsonDecode(betStr) as Hashtable;
        if (bet == null)
        {
            return;
        }
        int nPos = Convert.ToInt32(bet["nPos"]);
        BJGamePlayer gp = getGamePlayer(nPos);
        if (gp == null)
        {
            return;
        }
        bool isSelf = nPos == selfPlayer.pos;
        // A nonzero result is a refusal: other seats show nothing, but golds is still applied
        // below.
        if (Convert.ToInt32(bet["result"]) != 0)
        {
            // 下注失败: 自己的筹码退回
            if (isSelf)
            {
                gp.chipsToSelf();
                BJGameSelfManager.isOK = false;
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("betFail", "Bet refused"));
            }
        }
        else if (!isSelf || !BJGameSelfManager.isOK)
        {
            // 自己点过的筹码已经在桌上了
            gp.betCoins(Convert.ToInt64(bet["bet"]));
        }
        // Applied on refusals too, so the server's figure always wins.
        setGolds(gp, bet["golds"]);
    }

    private void setGolds(BJGamePlayer gp, object golds)
    {
        if (gp.player != null && golds != null)
        {
            gp.player.golds = Convert.ToInt64(golds);
            gp.updateGoldShow();
        }
    }

    /** 发牌: the 0x0800301A DEALCARD body, {cards:[{nPos, card, type}]} in dealing order */
    public void handleDealCard(string dealCardStr)
    {
        Hashtable deal = MiniJSON.jsonDecode(dealCardStr) as Hashtable;
        // A body without a "cards" list is ignored.
        ArrayList cards = deal == null ? null : deal["cards"] as ArrayList;
        if (cards == null)
        {
            return;
        }
        foreach (Hashtable card in cards)
        {
            DealPokerInfo info = new DealPokerInfo();
            info.pos = Convert.ToInt32(card["nPos"]);
            info.index = card["card"].ToString();
            info.cardType = Convert.ToInt32(card["type"]);
            dealQueue.Add(info);
        }
        // Cards arriving mid-deal only lengthen the queue; the running chain picks them up.
        if (!isDealing)
        {
            dealNext();
        }
    }

    // 一张一张地发
    private void dealNext()
    {
        // Three queued cards are dealt at 0, 0.2 and 0.4 seconds; the call at 0.6 finds the queue
        // empty, clears isDealing and stops, so the next deal restarts the chain.
        isDealing = dealQueue.Count > 0;
        if (!isDealing)
        {
            return;
        }
        DealPokerInfo info = dealQueue[0] as DealPokerInfo;
        dealQueue.RemoveAt(0);
        // A card for an empty seat is skipped but still takes its 0.2-second step.
        BJGamePlayer gp = getGamePlayer(info.pos);
        if (gp != null)
        {
            SoundsManager.FLY_CARD();
            gp.getNewCard(info.index, 0, info.cardType);
        }
        // Invoke and CancelInvoke find this method by its name string, so renaming dealNext breaks
        // the chain.
        Invoke("dealNext", 0.2f);
    }

    /** 轮到谁要牌 {nPos, split, costTime, totalTime} */
    public void handleGiveCard(string givecardStr)
    {
        Hashtable turn = MiniJSON.jsonDecode(givecardStr) as Hashtable;
        if (turn != null)
        {
            startTurn(Convert.ToInt32(turn["nPos"]), Convert.ToInt32(turn["split"]), Convert.ToInt32(turn["totalTime"]));
        }
    }

    private void startTurn(int nPos, int split, int totalTime)
    {
        // Every other seat, the banker included, is dimmed before the current one is lit.
        for (int i = 0; i < 6; i++)
        {
            BJGamePlayer other = getGamePlayer(i);
            if (other != null && i != nPos)
            {
                other.darkPoker();
            }
        }
        BJGamePlayer gp = getGamePlayer(nPos);
        if (gp == null)
        {
            return;
        }
        lightController.switchLight(nPos);
        // 时间条从满开始 (BJGamePlayerHead 用 0..1 的比例)
        gp.startCount(totalTime, 0, split);
        // The second argument is true when the seat already holds a second, split hand.
        gp.lightPoker(split, gp.pokersSet.line2Pokers.Count > 0);
        // Only the local player's turn brings up the action buttons.
        if (nPos == selfPlayer.pos)
        {
            BJGameSelfManager.instance.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_OPERATE);
        }
    }

    /** 要牌 {nPos, card, split, type} */
    public void handleNewCard(string newCardStr)
    {
        Hashtable card = MiniJSON.jsonDecode(newCardStr) as Hashtable;
        if (card == null)
        {
            return;
        }
        BJGamePlayer gp = getGamePlayer(Convert.ToInt32(card["nPos"]));
        if (gp != null)
        {
            gp.getNewCard(card["card"].ToString(), Convert.ToInt32(card["split"]), Convert.ToInt32(card["type"]));
        }
    }

    /** 庄家翻开底牌 {card, type} */
    public void handleBankerCard(string bankerStr)
    {
        Hashtable card = MiniJSON.jsonDecode(bankerStr) as Hashtable;
        BJGamePlayer banker = getGamePlayer(0);
        if (card != null && banker != null)
        {
            banker.getNewCard(card["card"].ToString(), 0, Convert.ToInt32(card["type"]));
        }
    }

    /** 停牌 */
    public void handleSomeBodyStopCard(int nPos, int split)
    {
        BJGamePlayer gp = getGamePlayer(nPos);
        if (gp == null)
        {
            return;
        }
        gp.stopCard(split);
        // A stopped seat is dimmed right away, not when the next turn starts.
        gp.darkPoker();
        if (nPos == selfPlayer.pos)
        {
            BJGameSelfManager.instance.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);
        }
    }

    /** 加倍 {nPos, card, bet, type, golds}: one more card and the stake again */
    public void handleSomebodyDouble(string doubleStr)
    {
        Hashtable dbl = MiniJSON.jsonDecode(doubleStr) as Hashtable;
        if (dbl == null)
        {
            return;
        }
        BJGamePlayer gp = getGamePlayer(Convert.ToInt32(dbl["nPos"]));
        if (gp == null)
        {
            return;
        }
        gp.showDouble(dbl["card"].ToString(), Convert.ToInt64(dbl["bet"]));
        int type = Convert.ToInt32(dbl["type"]);
        // Type 0 leaves the hand's current type as it was.
        if (type != 0)
        {
            gp.pokersSet.currentPokerTypeIndex = type;
        }
        setGolds(gp, dbl["golds"]);
    }

    /** 分牌 {nPos, card1, card2, bet, golds}: card1 goes to the first hand, card2 to the second */
    public void handleSplitCard(string splitCardStr)
    {
        Hashtable split = MiniJSON.jsonDecode(splitCardStr) as Hashtable;
        if (split == null)
        {
            return;
        }
        BJGamePlayer gp = getGamePlayer(Convert.ToInt32(split["nPos"]));
        if (gp == null)
        {
            return;
        }
        gp.handleSplitCard(split["card1"].ToString(), split["card2"].ToString());
        setGolds(gp, split["golds"]);
    }

    /** 买保险 {result, nPos, username, safe, golds} */
    public void handleBuyInsurance(string buyInsuranceStr)
    {
        Hashtable safe = MiniJSON.jsonDecode(buyInsuranceStr) as Hashtable;
        if (safe == null)
        {
            return;
        }
        int nPos = Convert.ToInt32(safe["nPos"]);
        BJGamePlayer gp = getGamePlayer(nPos);
        if (gp == null)
        {
            return;
        }
        // A refused insurance changes nothing on the table; only the local player gets a message.
        if (Convert.ToInt32(safe["result"]) != 0)
        {
            if (nPos == selfPlayer.pos)
            {
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("insuranceFail", "Insurance refused"));
            }
            return;
        }
        SoundsManager.Insurance_();
        gp.InsuranceBetCoins(Convert.ToInt64(safe["safe"]));
        setGolds(gp, safe["golds"]);
    }

    /**
     * 结算 {banker, players:[{nPos, username, golds, total, safe, hands:[{split, result, type}]}]}:
     * result is a hand's win (+) or loss (-) without the stake, safe the insurance's, total the sum, golds what the player has now
     */
    public void handleResult(string resultStr)
    {
        Hashtable result = MiniJSON.jsonDecode(resultStr) as Hashtable;
        if (result == null)
        {
            return;
        }
        lightController.switchLight(0);
        foreach (Hashtable info in (ArrayList)result["players"])
        {
            int nPos = Convert.ToInt32(info["nPos"]);
            BJGamePlayer gp = getGamePlayer(nPos);
            if (gp == null)
            {
                continue;
            }
            gp.stopCount();
            long safe = Convert.ToInt64(info["safe"]);
            foreach (Hashtable hand in (ArrayList)info["hands"])
            {
                long golds = Convert.ToInt64(hand["result"]);
                int split = Convert.ToInt32(hand["split"]);
                // A positive safe is applied to every hand of that player; with two hands and safe
                // 50, handleWinInsuranceResult runs with 50 for split 0 and again for split 1.
                if (safe > 0)
                {
                    // 庄家黑杰克, 保险赔回
                    gp.handleWinInsuranceResult(safe, split);
                }
                else if (golds > 0 && Convert.ToInt32(hand["type"]) == (int)BJGamePoker.CardType.CT_BLACKJACK)
                {
                    gp.handleBJResult(golds, split);
                }
                else
                {
                    gp.handleResult(golds, split);
                }
                // Winnings fly from the banker for every winning hand, even in the insurance
                // branch.
                if (golds > 0)
                {
                    gp.BossToPlayerWinCoins(golds);
                    gp.handleBossToPlayerChipsResult(golds);
                }
            }
            // A negative safe is the lost insurance, shown once per player as a positive sum: -20
            // shows 20.
            if (safe < 0)
            {
                gp.handleInsuranceResult(-safe);
            }
            long total = Convert.ToInt64(info["total"]);
            if (nPos == selfPlayer.pos)
            {
                // record adds up the local player's totals over rounds: -100 then +250 leaves
                // +150.
                BJGameSelfManager.instance.record += total;
                // A body without levelgold or exp reads as 0, since Convert turns null into 0.
                long levelgold = Convert.ToInt64(info["levelgold"]);
                islevelUp = levelgold > 0;
                gp.handleAddSelfChipAnim(total);
                BJGameSelfManager.instance.UpgradeExp(Convert.ToInt32(info["exp"]));
                if (islevelUp)
                {
                    BJGameSelfManager.instance.PlaylevelAnim(Convert.ToInt32(info["level"]), levelgold);
                }
                if (total > 0)
                {
                    BJGameFeedData.sendFirstWinFeed();
                }
            }
            // Golds are set last, after this player's animations have started.
            setGolds(gp, info["golds"]);
        }
        BJGamePlayer banker = getGamePlayer(0);
        if (banker != null)
        {
            // The banker seat shows the round's "banker" figure.
            banker.handleBossResult(Convert.ToInt64(result["banker"]));
        }
    }

    /** 一局结束, 牌飞走 */
    public void flyAllPokersBack()
    {
        SoundsManager.Collect_Pokers();
        for (int i = 0; i < 6; i++)
        {
            BJGamePlayer gp = getGamePlayer(i);
            if (gp != null)
            {
                gp.pokersSet.pokerFlyBack();
            }
        }
    }

    /**
     * 进房时正在进行的一局 {seats:[{nPos, bet, safe, golds, Part1:[card...], Part2:[card...]}], nTurnPos, nTurnSplit, totalTime}
     */
    public void handleInitGameStatus(string roomInfoStr)
    {
        Hashtable status = MiniJSON.jsonDecode(roomInfoStr) as Hashtable;
        if (status == null)
        {
            return;
        }
        foreach (Hashtable info in (ArrayList)status["seats"])
        {
            BJGamePlayer gp = getGamePlayer(Convert.ToInt32(info["nPos"]));
            if (gp == null)
            {
                continue;
            }
            // Cards are rebuilt only when the seat entry has a Part1 list.
            if (info.ContainsKey("Part1"))
            {
                gp.initCards(info);
            }
            long bet = Convert.ToInt64(info["bet"]);
            if (bet > 0)
            {
                gp.initCoins(bet.ToString());
            }
            long safe = Convert.ToInt64(info["safe"]);
            if (safe > 0)
            {
                gp.InsuranceBetCoins(safe);
            }
            setGolds(gp, info["golds"]);
        }
        int turnPos = Convert.ToInt32(status["nTurnPos"]);
        // A negative nTurnPos means nobody is mid-turn, so no turn is restarted.
        if (turnPos >= 0)
        {
            startTurn(turnPos, Convert.ToInt32(status["nTurnSplit"]), Convert.ToInt32(status["totalTime"]));
        }
    }
    #endregion

    #region 道具、踢人、彩金
    /** 使用道具 */
    public void handleItemUse(string from, string to, int itemId, long chips, int charms)
    {
        int toPos = getPos(to);
        BJGamePlayer gp = getGamePlayer(toPos);
        if (gp == null)
        {
            return;
        }
        // The item id wraps onto the sound list: item 7 with 5 sounds plays sound 2.
        SoundsManager.InteractivePropsSound(itemId % SoundsManager.instance.Interactive_Props.Length);
        BJGamePlayer sender = getGamePlayer(getPos(from));
        // Item ids count from 1 into UserData.itemsArrayList; an unseated sender or an id out of
        // range costs nothing, while the receiver's effect still shows.
        if (sender != null && itemId >= 1 && itemId <= UserData.itemsArrayList.Count)
        {
            // 送礼的人付道具价 (礼物按 pid 排在 UserData.itemsArrayList 里)
            sender.player.golds -= ((GameItemInfo)UserData.itemsArrayList[itemId - 1]).chipPrice;
            sender.updateGoldShow();
        }
        gp.handlePropResult(chips);
        if (to == UserData.username)
        {
            // Charms are added only when the local player receives.
            selfPlayer.charms += charms;
        }
    }

    /** 邀请离开 {result, fromname, toname, nPos} */
    public void handleDismissMsg(string data)
    {
        Hashtable dismiss = MiniJSON.jsonDecode(data) as Hashtable;
        if (dismiss == null)
        {
            return;
        }
        int result = Convert.ToInt32(dismiss["result"]);
        if (result != 0)
        {
            if (dismiss["fromname"].ToString() == UserData.username)
            {
                // The message key is built from the result, such as "DismissResult2" for 2, with
                // an empty default.
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("DismissResult" + result, string.Empty));
            }
            return;
        }
        Tpos = Convert.ToInt32(dismiss["nPos"]);
        GameObject anim = FPanelHelper.CloneObj(seatParent, "GamePrefab/DismissAnimPrefab");
        anim.transform.localPosition = BJGameConfigs.getSeatPos(getPos(dismiss["fromname"].ToString()));
        SoundsManager.RewardDismissSound();
        anim.GetComponent<DismissAnim>().MoveDismissAnim(BJGameConfigs.getSeatPos(Tpos), 0.5f, () =>
        {
            Tpos = -1;
        });
    }

    /** 彩金 */
    public void HandleLotteryAward(string name, string awardGold, string lchip, int stones, bool isRoll)
    {
        long award = Convert.ToInt64(awardGold);
        // The room's lottery value is updated and copied to BJGameSelfManager even when the winner
        // is not seated.
        HallInfo.instance.currentRoomInfo.lchip = Convert.ToInt64(lchip);
        BJGameSelfManager.instance.lotteryValue = HallInfo.instance.currentRoomInfo.lchip;
        int pos = getPos(name);
        BJGamePlayer gp = getGamePlayer(pos);
        if (gp == null)
        {
            return;
        }
        SoundsManager.RewardLottoySound();
        GameObject change = FPanelHelper.CloneObj(seatParent, "GamePrefab/BjGameChangeGoldPrefab");
        change.GetComponent<BJGoldChange>().showLottoChipsChange(pos, award);
        gp.updateGold(award);
        if (name == UserData.username)
        {
            // Stones are added only when the local player wins.
            selfPlayer.stones += stones;
        }
    }

    /** 自己的金币变化 (买彩票等) */
    public void ShowChipsChange(long golds)
    {
        BJGamePlayer gp = getSelfGamePlayer();
        if (gp != null)
        {
            // Nothing is shown while the local player is not seated.
            gp.ShowSelfChipsChange(golds);
        }
    }
    #endregion
}
