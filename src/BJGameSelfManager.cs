/*
 * Runs the local player's side of a blackjack table: the chip buttons, the bet total, the OK
 * button, the operate buttons, the lottery purchase, leaving the seat and the wheel-count request.
 * Chip and bet clicks build up selfBetTotal, capped by the room's MaxBet (and by sysGolds in the
 * extended room). okBetButtonClicked sends that total over the socket, then resets the panel
 * through switchButtonsShow(BS_NONE) and schedules the lottery purchase two seconds later. Server
 * answers for the HTTP wheel request come back through the BGIRequestResult callbacks and update
 * HallInfo's player data.
 */
using System;
using UnityEngine;
using System.Collections;
using Cyrador.Game;

public class BJGameSelfManager : MonoBehaviour ,BGIRequestResult {
    /// <summary>
    /// Request tags are passed to BGHttpRequest and matched in requestSuccessed to tell responses
    /// apart, so each tag must stay distinct.
    /// </summary>
    private const int lotteryRequestTag = 1;
    private const int selfPlayerLabsTag = 2;
    // 添加万圣物语转盘
    const int HalloweenTag = 3;
    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static BJGameSelfManager instance;

    public GameObject      chipPanel;
    public GameObject      okBetButton;
    public enum ButtonShow
    {
        BS_NONE,
        BS_OPERATE,
        BS_CHIPS,
        BS_STOPBET,
    }
    public BJGameOperateButtonsManager operateButtonsManager;
    public ArrayList chipButtonsList = new ArrayList();
    public UnityEngine.UI.Text recordLabel;
    public UnityEngine.UI.Text lotteryLabel;

    // 所本次下注值
    public static long lastBetTotal = 0;
    // 缓冲彩金
    public static long lastBetBufferTotal;
    
    private long _lotteryValue;
    /// <summary>
    /// The getter returns the raw stored value, but the setter shows a banded value on the label.
    /// If value lies in [LessBet*(i-10), LessBet*i) for i from 100 down to 10, it adds
    /// LessBet*(100-(i-10)) before display. Example: LessBet 100, value 2500 matches i=30, so the
    /// label shows 2500+8000=10500. Values at or above LessBet*100 are shown unchanged.
    /// </summary>
    public long lotteryValue
    {
        get{
            return _lotteryValue;
        }
        set
        {
            _lotteryValue = value;
            int room_type = HallInfo.instance.currentRoomInfo.roomtype;
            // 两行预防零
            if (room_type-1>=0)
            {
                long LessBet = HallInfo.instance.roomlist[room_type-1].LessBet;
                // The first band that matches wins, then the loop breaks, so at most one
                // adjustment is applied.
                for (int i = 100; i >= 10; i-=10)
                {
                    if (value< LessBet*i && value>= LessBet * (i-10))
                    {
                        value += LessBet * (100 - (i - 10));
                        break;
                    }
                }
            }
            lotteryLabel.text = NumberUtil.formatLongNumber(value.ToString(),0);
        }
    }

    public GameObject    leveling;


    // 玩家自己是否等待下注
    bool _Self_WaitBet = false;
    public bool Self_WaitBet{
        get{ return _Self_WaitBet;}
        set {_Self_WaitBet = value;}
    }

	// 是否点击OK按钮
	public static bool _isOK = false;
	/// <summary>
	/// Static, so it is shared by every instance. The setter also logs each change.
	/// </summary>
	public static bool isOK{
		get{
			return _isOK;
		}
		set{
			_isOK = value;
			Debug.Log ("_isOK:" + _isOK);
		}
	}

	public static bool isSalfty = false;

    private long Record = 0;
    /// <summary>
    /// The value is stored even when recordLabel is missing; only the label update is skipped.
    /// </summary>
    public long record
    {
        get
        {
            return Record;
        }
        set
        {
            Record = value;
            if (!recordLabel)
            {
                return;
            }
            recordLabel.text = NumberUtil.formatLongNumber(Record.ToString(),0);
        }
    }
    public long _selfBetTotal;
    /// <summary>
    /// The running total of chips placed this round. It is zeroed by switchButtonsShow(BS_NONE).
    /// </summary>
    public long selfBetTotal
    {
        get
        {
            return _selfBetTotal;
        }
        set
        {
            _selfBetTotal = value;
        }
    }
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The static bet totals survive scene reloads, so they are cleared here when the table
        // starts.
        lastBetTotal = 0;
        lastBetBufferTotal = 0;
        initChipButtons();
        operateButtonsManager.show(false);
        FPanelHelper.ButtEnlargeAnim(this.leveling, new Vector3(0.93f, 0.93f, 0.93f), 0.07f);
        UUIEventListener.Get(this.leveling).onClick += playerBackButtonClicked;
    }

    //获取玩家转盘总数 GameObject
    public void SelfPlaylabsReq()
    {//判断转盘时段    
        string str_roomid= HallInfo.instance.currentRoomInfo.roomid;
        // Takes the last character of roomid as a single digit; Convert.ToInt32 throws if that
        // character is not a number.
        int room_id_num = Convert.ToInt32(str_roomid.Substring(str_roomid.Length - 1, 1));//获取roomid数字
        string matchString = FPDateUtils.getTimeStamp(DateTime.Now);
        int room_type= HallInfo.instance.player.room_type;//区分哪个房间开转盘 
        ArrayList roomtype = HallInfo.instance.player.roomtype;  
        // A random number from 1000 to 9998 is appended as an extra query part.
        string currentRequestURL = Configs.HttpServerUrl + "/main/ajax.php?r=changeTimes" + "&sk=" + UserData.sessionKey + "&" + UnityEngine.Random.Range(1000, 9999);
        // The request is sent only when the room's digit equals the player's room_type and systime
        // falls inside an activity window, ends included. The break means at most one request is
        // sent even if windows overlap.
        if (room_id_num == room_type)
        {
            int systime = HallInfo.instance.systime;
            ArrayList activity_time = HallInfo.instance.player.activity_time;
            for (int i = 0; i < activity_time.Count; i++)
            {
                Hashtable list = activity_time[i] as Hashtable;//获取活动时间表
                int stime = Convert.ToInt32(list["start_time"]);//开始时间
                int filltime = Convert.ToInt32(list["end_time"]);//结束时间
                if (systime >= stime && systime <= filltime)
                {
                    // The answer arrives in requestSuccessed under selfPlayerLabsTag and sets
                    // player.turn_plate.
                    BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, currentRequestURL, selfPlayerLabsTag, 20.0f);
                    break;
                }   
                   
            }
        }
    }

    /// <summary>
    /// 创建确定下注按钮
    /// </summary>
    /// <param name="betSureButton"></param>
    public void createSureButton(GameObject betSureButton)
    {
        if (okBetButton != null)
        {
            // The previous button is destroyed after a 0.1 s delay before the new one is kept,
            // hidden until a chip is clicked.
            Destroy(okBetButton, 0.1f);
        }
        okBetButton = betSureButton;
        okBetButton.SetActive(false);
    }

    /// <summary>
    /// 删除确定下注按钮
    /// </summary>
    public void DeleteOkButton()
    {
        if (this.okBetButton!=null)
        {
            this.okBetButton.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化筹码按钮
    /// </summary>
    public void initChipButtons()
    {
        // Only the first five coin values get buttons, using prefabs _1 to _5. chipButtonsList
        // index i matches coinsList index i, which checkBetButton relies on.
        for (int i = 0; i < RoomData.currentChannelInfo.coinsList.Count; i++)
        {
            if (i >= 5) continue;

            Transform tramsform = BJPlayerManager.instance.BetButtParent.transform;
            GameObject chipButton = FPanelHelper.CloneObj(tramsform.transform, "GamePrefab/BJGameChipButt_" + (i + 1));
            this.chipButtonsList.Add(chipButton);
            chipButton.transform.localPosition = BJGameConfigs.getChipPos(i);
            BJGameChipButton chipBtnScript = chipButton.GetComponent<BJGameChipButton>();
            chipBtnScript.initShow(i, RoomData.currentChannelInfo.coinsList[i]);
        }
    }
    /// <summary>
    /// 筹码按钮点击事件
    /// </summary>
    public void chipButtonClicked(int chipIndex)
    {
        BJGamePlayer player = this.gameObject.GetComponent<BJPlayerManager>().getSelfGamePlayer();
        if (player != null)
        {
            // The chip's value is added first and rolled back if the new total passes the cap. In
            // the extended room the cap is min(MaxBet, sysGolds). Example: MaxBet 1000, sysGolds
            // 600, total 500, chip 200 gives 700 > 600, so the total returns to 500 and no coins
            // are bet.
            if (BJGameSceneManager.intance.is_EnterBastRoom == true)
            {
                selfBetTotal += RoomData.currentChannelInfo.coinsList[chipIndex];
                long MaxBet = (Cyrador.Game.HallInfo.instance.currentRoomInfo.MaxBet >= BJGameSceneManager.intance.sysGolds) ? BJGameSceneManager.intance.sysGolds : Cyrador.Game.HallInfo.instance.currentRoomInfo.MaxBet;
                if (MaxBet >= this.selfBetTotal)
                {
                    player.betCoins(RoomData.currentChannelInfo.coinsList[chipIndex]);
                }
                else
                {
                    selfBetTotal -= RoomData.currentChannelInfo.coinsList[chipIndex];
                }
            }
            else
            {
                selfBetTotal += RoomData.currentChannelInfo.coinsList[chipIndex];
                if (selfBetTotal <= Cyrador.Game.HallInfo.instance.currentRoomInfo.MaxBet)
                {
                    player.betCoins(RoomData.currentChannelInfo.coinsList[chipIndex]);
                }
                else
                {
                    selfBetTotal -= RoomData.currentChannelInfo.coinsList[chipIndex]; 
                }
            }
            this.checkBetButton();
            if (okBetButton != null)
            {
                okBetButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 当下注处于极限时，不让用户下注
    /// </summary>
    private void checkBetTotal()
    {
        // Clamps the total to MaxBet, then in the extended room to sysGolds, so the amount sent
        // never exceeds either cap.
        selfBetTotal = selfBetTotal > Cyrador.Game.HallInfo.instance.currentRoomInfo.MaxBet ? Cyrador.Game.HallInfo.instance.currentRoomInfo.MaxBet : selfBetTotal;

        if (BJGameSceneManager.intance.is_EnterBastRoom == true)
        {
            selfBetTotal = selfBetTotal > BJGameSceneManager.intance.sysGolds ? BJGameSceneManager.intance.sysGolds : selfBetTotal;
        }
    }

    /// <summary>
    /// 获取投入筹码按钮值
    /// </summary>
    /// <param name="totalBet">按钮值</param>
    public void betButtonClicked(long totalBet)
    {
        BJGamePlayer player = this.gameObject.GetComponent<BJPlayerManager>().getSelfGamePlayer();
        if(player != null)
        {
            // Instead of refusing the bet, totalBet is trimmed so that the new total lands exactly
            // on the cap. Example: total 300, totalBet 900, MaxBet 1000 gives editTotal 1200, so
            // totalBet becomes 700 and the total becomes 1000.
            long editTotal = selfBetTotal + totalBet;
            long MaxBet = Cyrador.Game.HallInfo.instance.currentRoomInfo.MaxBet;
            /*
            防止开启彩扩后玩家最大下注额度超过自已的金额
             */
            if (BJGameSceneManager.intance.is_EnterBastRoom == true)//是否进入彩扩房
            {
                long tempMaxBet = (MaxBet >= BJGameSceneManager.intance.sysGolds) ? BJGameSceneManager.intance.sysGolds : MaxBet;
                if (editTotal > tempMaxBet)
                {
                    totalBet -= editTotal - tempMaxBet;
                }
            }
            else
            {
                if (editTotal > MaxBet)
                {
                    totalBet -= editTotal - MaxBet;
                }
            }
            selfBetTotal += totalBet;
            player.betCoins(totalBet);
            this.checkBetButton();

            okBetButton.SetActive(true);

            // The bet is submitted at once, and okBetButtonClicked hides the OK button shown just
            // above.
            this.okBetButtonClicked();

        }
    }

    /// <summary>
    /// 根据传入的值来对下注按钮进行管理
    /// </summary>
    /// <param name="bs"></param>
    public void switchButtonsShow(ButtonShow bs)
    {
        switch (bs)
        {
            // Only BS_NONE clears Self_WaitBet and zeroes selfBetTotal; BS_STOPBET hides the same
            // controls but keeps the total.
            case ButtonShow.BS_NONE:
                Self_WaitBet = false;
                operateButtonsManager.show(false);
                showAllChipButtons(false);
                BJGameBetController.intance.hide();
                selfBetTotal = 0;
                break;
            case ButtonShow.BS_OPERATE:
                // A player who has left the seat gets no operate or chip buttons.
                if (!BJPlayerManager.instance.playerLeave)
                {
                    operateButtonsManager.show(true);
                    showAllChipButtons(false);
                    BJGameBetController.intance.hide();
                }
                break;
            case ButtonShow.BS_CHIPS:
                if (!BJPlayerManager.instance.playerLeave)
                {
                    // 添加显示和隐藏金额信息
                    operateButtonsManager.isMessageSend = false;
                    operateButtonsManager.show(false);                    
                    showAllChipButtons(true);
                    checkBetButton();
                }
                break;
            case ButtonShow.BS_STOPBET:
                operateButtonsManager.show(false);
                showAllChipButtons(false);
                BJGameBetController.intance.hide();
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// 检测显示下注按钮
    /// </summary>
    public void checkBetButton()
    {
        //比玩家拥有的金额大
        long highBet = RoomData.currentChannelInfo.highBet>BJPlayerManager.selfPlayer.golds?BJPlayerManager.selfPlayer.golds: RoomData.currentChannelInfo.highBet;
        // The effective limit is min(channel highBet, player golds), and each chip at or below it
        // is enabled. Example: highBet 5000, golds 1200 and coins 100/500/1000/5000 enable the
        // first three chips.
        for (int i = RoomData.currentChannelInfo.coinsList.Count - 1; i >= 0; i--)
        {
           

            // Index 5 and above have no button, because initChipButtons creates at most five.
            if (i >= 5) continue;
            if (highBet >= RoomData.currentChannelInfo.coinsList[i])
            {
                (this.chipButtonsList[i] as GameObject).GetComponent<BJGameChipButton>().active();
            }
            else
            {
                (this.chipButtonsList[i] as GameObject).GetComponent<BJGameChipButton>().inactive();
            }
        }
        // The bet controller is refreshed only if it exists, so this is safe to call before it is
        // set up.
        if (BJGameBetController.intance)
        {
            BJGameBetController.intance.initGameData();

        }
    }

    public void handleOperateButtonsShow(string operateStr)
    {
        Hashtable operateHashtable = MiniJSON.jsonDecode(operateStr) as Hashtable;
        /*	
        candoubl	如果为1，则可以显示加倍下注的按钮
        flop	如果为0，则只能选择停牌状态下的要牌和停牌按钮，Flop =1，可选择要牌停牌爆牌。
        canpart	如果为1，则可以显示分牌的按钮
         */
        int candoubl = Convert.ToInt32(operateHashtable["candoubl"]);
        int canpart = Convert.ToInt32(operateHashtable["canpart"]);
        int buysafe = Convert.ToInt32(operateHashtable["buysafe"]);
        operateButtonsManager.show(true);
        // Seat 0 is never offered split or double, whatever the server sends.
        if (BJPlayerManager.selfPlayer != null && BJPlayerManager.selfPlayer.pos == 0)
        {
            canpart = 0;
            candoubl = 0;
        }
        operateButtonsManager.handleOperateShow(candoubl == 0 ? false : true, canpart == 0 ? false : true);

        // A nonzero buysafe marks insurance as offered and opens the insurance dialog.
        if (buysafe != 0)
        {
            isSalfty = true;
            BJBuyInsuranceMessageBox.newBJBuyInsuranceMessageBox ();
        }
    }

    public void startInvokeOkButton(int lastTime)
    {
        // Only seats 1 to 5 get the automatic OK, which fires two seconds before lastTime runs
        // out. Example: lastTime 10 fires after 8 s.
        if (BJPlayerManager.selfPlayer.pos <6 && BJPlayerManager.selfPlayer.pos >0)
        {
            this.Invoke("okBetButtonClicked", lastTime - 2);
        }
    }

    public void okBetButtonClicked()
    {
        if (okBetButton != null)
        {
            okBetButton.SetActive(false);
        }
        // The total is clamped and sent before BS_NONE zeroes it, and lastBetTotal keeps the sent
        // amount. A zero total sends nothing, but the panel still resets.
        if (selfBetTotal != 0)
        {
                checkBetTotal();
				isOK = true;
                GameObject.Find("Socket").GetComponent<BlackJackSocketHandler> ().sendBetTotal(selfBetTotal,BJPlayerManager.selfPlayer.pos);
                lastBetTotal = selfBetTotal;
        }

        switchButtonsShow(ButtonShow.BS_NONE);

        // Clears the pending automatic OK from startInvokeOkButton before the lottery step is
        // scheduled, so only the new Invoke remains.
        this.CancelInvoke();

        this.Invoke("OnClickLotteryBtn",2);
    }

    

    /// <summary>
    /// 设定彩池购买
    /// </summary>
    void OnClickLotteryBtn()
    {
        // The lottery is bought only when the toggle is set and HallInfo's chip count covers it;
        // otherwise a localized prompt is shown.
        int lottery = gameObject.GetComponent<BJGameSceneManager>().lottery;
        if (BJLottoBtn.Instance.buylottoState == BJLottoBtn.BuyLottoState.yes_buylotto)
        {
                if (Cyrador.Game.HallInfo.instance.player.chip >= lottery)
                {
                    GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().SendBuyLottery(lottery);
                }
                else
                {

                    GameIPHONEMessageShowBoard.showBoard(Localization.instance.Get("lottery_prompt1"));
                }
        }
        // Clears any Invoke still pending on this behaviour.
        this.CancelInvoke();
    }

    private void showAllChipButtons(bool isShow)
    {
        for (int i = 0; i < this.chipButtonsList.Count; i++)
        {
            (this.chipButtonsList[i] as GameObject).SetActive(isShow);
        }
    }


    /// <summary>
    /// 玩家离开按钮
    /// </summary>
    /// <param name="obj"></param>
    public void playerBackButtonClicked(GameObject obj)
    {
        // The back button acts only while the player is marked as away, and it notifies the server
        // only for seats 1 to 5.
        if (BJPlayerManager.instance.playerLeave)
        {
            BlackJackSocketHandler Socket = GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>();
            if (BJPlayerManager.selfPlayer.pos <= 5 && BJPlayerManager.selfPlayer.pos > 0)
            {
                Socket.sendBack(BJPlayerManager.selfPlayer.pos);
            }
        }

    }

    public void playerselfLeave(int index,bool Isleave)
    {
        // Ignored unless index is the local player's seat. Leaving shows the leveling button and
        // hides every control; returning while a bet is awaited restores the chip buttons.
        if (BJPlayerManager.selfPlayer.pos == index)
        {
            BJPlayerManager.instance.playerLeave = Isleave;
            this.leveling.gameObject.SetActive(Isleave);
            if (Isleave)
            {
                switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);
            }
            else
            {
                if (Self_WaitBet)
                {
                    switchButtonsShow(BJGameSelfManager.ButtonShow.BS_CHIPS);
                }
            }
        }

    }

    /*
     * 请求场次数
     */
    public void requestSuccessed(string responeStr, int requestTag)
    {
        // Both branches return early on unparsable JSON and change turn_plate only when state is
        // 1.
        if (requestTag == selfPlayerLabsTag)
        {
            Hashtable responeTable = MiniJSON.jsonDecode(responeStr) as Hashtable;
            if (responeTable == null) return;

            //请求是否成功
            int state = Convert.ToInt32(responeTable["state"]);

            if (state == 1)
            {
                int Times = Convert.ToInt32(responeTable["turn_plate"]);//可转转盘次数
                int play_Times = Convert.ToInt32(responeTable["play_times"]);//已play次数
                HallInfo.instance.player.turn_plate = Times;
            }
        }

        //添加万圣物语玩家转盘信息
        if (requestTag == HalloweenTag)
        {
            Hashtable responeTable = MiniJSON.jsonDecode(responeStr) as Hashtable;
            if (responeTable == null) return;
            //请求是否成功
            int state = Convert.ToInt32(responeTable["state"]);

            if (state == 1)
            {
                int Times = Convert.ToInt32(responeTable["turn_plate"]);//可转转盘次数
                // The per-level counts from list are only logged; only turn_plate is stored.
                Hashtable t_times = responeTable["list"] as Hashtable;
                int newbie_times = Convert.ToInt32(t_times["newbie"]);//新手转盘次数
                int junior_times = Convert.ToInt32(t_times["junior"]);//初级转盘次数
                int mid_times = Convert.ToInt32(t_times["mid"]);//中级转盘次数
                int senior_times = Convert.ToInt32(t_times["senior"]);//高级转盘次数
                HallInfo.instance.player.turn_plate = Times;
                Debug.Log("Halloween_turn_plate= " + Times + "==>newbie/" + newbie_times + "/junior/" + junior_times + "/mid/" + mid_times + "/senior/" + senior_times);
            }
        }
    }

    public void requestSuccessedTexture(Texture texture, int requestTag)
    {
    }

    /// <summary>
    /// A failed request leaves turn_plate at its previous value.
    /// </summary>
    public void requestFail(int requestTag)
    {
    }

    public void PlaylevelAnim(int level, long gold)
    {
        // The level is stored before the animation is created, so repeating the same level does
        // not replay it. If loading or setup throws, the exception is caught and printed, but the
        // new level stays stored.
        if (level > Cyrador.Game.HallInfo.instance.player.level) {
            Cyrador.Game.HallInfo.instance.player.level = level;
            SoundsManager.RewardDowncoinSound();
            try {
                GameObject levelUpAnim = Instantiate(Resources.Load("LevelUpAnimPrefab")) as GameObject;
                levelUpAnim.transform.parent = GameObject.Find ("Canvas/GamePanel").transform;
                levelUpAnim.transform.localScale = Vector3.one;
                levelUpAnim.transform.localPosition = Vector3.zero;
                float unifiedWidth = UGUI_RootHelper.intance.mRootWidth;
                float unifiedHeight =  UGUI_RootHelper.intance.mRootHight;
                // The animation is stretched to the UI root's width and height so that it covers
                // the whole panel.
                levelUpAnim.GetComponent<RectTransform> ().sizeDelta = new Vector2 (unifiedWidth, unifiedHeight);
                levelUpAnim.gameObject.GetComponent<UpGradeAnim>().PlayAnim(gold, level);

            }catch
            {
                print("捕捉异常");
            }
        }
    }

    public void UpgradeExp(int exp)
    {
        // Passes the experience value straight to PlayerInfocontrol.
        PlayerInfocontrol.intances.setexps = exp;
    }
}
