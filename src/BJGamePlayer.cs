/*
 * Drives one blackjack seat on the table: it places and animates the chips for bets, doubles,
 * splits and insurance, shows the seat's cards and special-hand effects, and settles gold at the
 * end of a round. Table managers call the public methods in round order: chips come in through
 * betCoins, betChip and related methods, cards through getNewCard and dealCard, and the outcome
 * through handleResult and its variants. Those handlers apply the gold change to the head display
 * and then move the chips to the banker or back to the seat. Chip objects are kept in three lists
 * so each group can be moved or destroyed on its own, and roundBetCoins carries the round's stake
 * until settlement. cleanBetInfo and cleanPokers reset everything for the next round.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using Gif.Components;
using Cyrador.Game;
/// <summary>
/// 每个玩家所拥有的游戏控件
/// </summary>
public class BJGamePlayer : MonoBehaviour, BGIRequestResult
{

    /// <summary>
    /// Tag passed to BGHttpRequest so requestSuccessed can tell responses apart; only the
    /// diamond-drop tag is acted on there.
    /// </summary>
    const int FPCardREQTag = 1;
    bool IsSystemBanker = false;
    const int FPDiamondDropREQTag = 2;
    /// <summary>
    /// Backing field for the player property; assign through the property so the head, seat and
    /// self flag are updated too.
    /// </summary>
    public Cyrador.Game.Player PlayerPrivate;
    /// <summary>
    /// The special-hand effect currently on screen; it is destroyed with a 0.5 delay in
    /// cleanBetInfo, cleanPokers and animationDone.
    /// </summary>
    GameObject animationObj ;
 
    public BJGamePlayerHead head = null;
    public GameObject headObj;
    GameObject chipPanel;
    const  int FPShieldREQTag = 2;
    /// <summary>
    /// Used only for the self player at seat 0: getNewCard skips the first card sent and sets this
    /// flag, and cleanBetInfo clears it at seat 0.
    /// </summary>
    bool isGetFirstCard;
    bool isSelf = false;
    public BJGamePokersSet pokersSet = null;
    GameObject pokersSetObj;
    /// <summary>
    /// Net result of the last settlement; its sign decides in animationDone whether chips fly to
    /// the banker (negative) or back to the seat.
    /// </summary>
    public long resulGoldChange = 0;
    int selfBetCoinListIndex = 0;///自己下注列表
    /// <summary>
    /// Grows by every amount placed through betCoins and betDoubleCoins, is reset in cleanPokers,
    /// and is paid back on top of the net gain when a result is zero or above.
    /// </summary>
    long roundBetCoins = 0;//玩家每局下了的总注

    /// <summary>
    /// Every chip placed as a bet or a double; chipsToBanker, chipsToSelf and cleanBetInfo walk
    /// this list.
    /// </summary>
    readonly ArrayList coinList = new ArrayList();
 
    public int  seatPos = 6;
    /// <summary>
    /// Static handle to the most recently started seat; every seat overwrites it in Start.
    /// </summary>
    public static BJGamePlayer intance;
    ArrayList selfBetCoinsList = new ArrayList();
    public int _stones = -1;

    public BJGamePlayer()
    {
    }
    /// <summary>
    /// Modulus for the chip stagger delay: chip i waits (10 * i) % 30, so chips 0, 1, 2, 3 wait 0,
    /// 10, 20, 0 and move in three waves.
    /// </summary>
    public static int MAX_COIN = 30;
    /// <summary>
    /// Only diamond-drop responses are parsed; other tags, including the tag 1 sent by
    /// RefreshLottoToUrl, are ignored.
    /// </summary>
    void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
    {
        if (requestTag == FPDiamondDropREQTag)
        {
            analyzeDiamondDropList(responeStr);
        }
    }

    void BGIRequestResult.requestFail(int requestTag)
    {
    }
    void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
    {

    }
    /// <summary>
    /// Setting true hides the head, moves the seat to banker position 0 (which builds a poker set
    /// there) and disables the click listener so the banker seat cannot open a user info panel.
    /// </summary>
    public bool isSystemBanker
    {
        get { return IsSystemBanker; }
        set
        {
            IsSystemBanker = value;
            if (IsSystemBanker)
            {
                headObj.SetActive(false);
                pos = 0;
                gameObject.GetComponent<UUIEventListener>().enabled = false;
            }
            else
            {
                headObj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Setting a player also copies its seat into pos, which builds the poker set, and marks this
    /// seat as self when the username matches the logged-in user.
    /// </summary>
    public Cyrador.Game.Player player
    {
        get { return PlayerPrivate; }
        set
        {
            PlayerPrivate = value;
       
            head.playerInfo = value;
            pos = player.pos;
            if (player.username.Equals(UserData.username))
            {
                isSelf = true;
                head.turnToSelf();

            }
        }
    }
    int Pos = -1;
    public int resultSplit = -1;
    /// <summary>
    /// Every assignment other than -1 clones a new poker set placed for that seat; seat 0 is the
    /// banker and is logged as a warning.
    /// </summary>
    public int pos
    {
        get { return Pos; }
        set
        {
            if (value == 0)
            {
                Debug.LogWarning("I am in pos banker:" + value);
            }
            Pos = value;
            seatPos = Pos;
         
            createPokerSet(Pos);
        }
    }

    /// <summary>
    /// The poker set is cloned under the shared pokerInfoParent rather than under this object, so
    /// it has to be destroyed separately in OnDestroy.
    /// </summary>
    private void createPokerSet(int pos)
    {
        if (pos == -1) return;
       Transform parent = BJPlayerManager.instance.pokerInfoParent;
        pokersSetObj = FPanelHelper.CloneObj(parent, "GamePrefab/BJGamePokersSetPrefab");
		pokersSetObj.transform.localPosition = BJGameConfigs.getPokerSetPos(pos);
		
        pokersSet = pokersSetObj.GetComponent<BJGamePokersSet>();
        pokersSet.pos = this.pos;
    }
	void OnDestroy()
	{
		// The poker set is not a child of this object, so it is destroyed explicitly, with a 0.5
		// delay.
		GameObject.Destroy(pokersSetObj,0.5f);
	}
  
    // Use this for initialization
    void Start()
    {
        // Registers the click handler that opens the player info panel and plays the seat's join
        // sound and enlarge effect.
        intance = this;
       SoundsManager.Player_In();
        chipPanel = BJPlayerManager.instance.chipsParent.gameObject;
        FPanelHelper.ButtEnlargeAnim(intance.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        UUIEventListener.Get(intance.gameObject).onClick += OnClick;
    }

    /// <summary>
    /// seatIndex is only logged; the chip is placed at this seat's own pos. Self and other players
    /// differ only in the sound played.
    /// </summary>
    public void bet(int seatIndex, int betChipIndex)
    {
        Debug.LogWarning(">>>>>bet:seatIndex:" + seatIndex + ",betChipIndex:" + betChipIndex);
        if (isSelf == true)
        {
              
                // The cap is checked before the chip is added, so one chip can take betGold past
                // MaxBet.
                if (head.betGold < HallInfo.instance.currentRoomInfo.MaxBet)
                {
                    
                    SoundsManager.FLY_CHIP();
                    BetCloneObj(betChipIndex);
                }
            
        }
        else
        {

            if (head.betGold < HallInfo.instance.currentRoomInfo.MaxBet)
            {
                SoundsManager.Player_Bet();
                BetCloneObj(betChipIndex);
            }
        }
    }

      /// <summary>
      /// betChipIndex is mapped through getCoinColorIndex before use: the chip is told colour index
      /// + 1, and that index's denomination is moved into the bet.
      /// </summary>
      private void BetCloneObj(int betChipIndex)
    {
        // Unlike betChip, this always loads the generic chip prefab and lets BJGameChip.bet set
        // the colour from the index it is given.
        GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, "GamePrefab/BJGameChipIconPrefab");
        newChip.transform.parent = chipPanel.transform;
        newChip.transform.localPosition = BJGameConfigs.getSeatPos(pos);
        newChip.GetComponent<BJGameChip>().bet(getCoinColorIndex(betChipIndex) + 1, pos);
        coinList.Add(newChip);
        refashGold(getCoinColorIndex(betChipIndex));
    }

    /// <summary>
    /// Moves one chip's value from the player's gold into betGold, so the total shown does not
    /// change, only its split; the index must be valid in coinsList.
    /// </summary>
    void refashGold(int betChipIndex)
    {
        head.betGold += RoomData.currentChannelInfo.coinsList[betChipIndex];
        head.playerInfo.golds -= RoomData.currentChannelInfo.coinsList[betChipIndex];
        head.updateGold();
    }
    /// <summary>
    /// Same as the two-argument bet but without a seat index; the MaxBet check wraps both branches.
    /// </summary>
    public void bet( int betChipIndex)
    {
        Debug.LogWarning(">>>>>bet:betChipIndex:"  + betChipIndex);
        if (head.betGold < HallInfo.instance.currentRoomInfo.MaxBet)
        {
            if (isSelf == true)
            {
                SoundsManager.FLY_CHIP();
                BetCloneObj(betChipIndex);
            }
            else
            {
                SoundsManager.Player_Bet();
                BetCloneObj(betChipIndex);
            }
       }
    }
    //注码
    public void betChip(int betChipIndex)
    {
        Debug.Log(">>>>>betchip:" + (pos) + "," + betChipIndex);
      
        if (head.betGold < HallInfo.instance.currentRoomInfo.MaxBet)
        {

            string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (betChipIndex + 1);
            GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
       		newChip.transform.localPosition = BJGameConfigs.getSeatPos( pos);
            newChip.GetComponent<BJGameChip>().bet(betChipIndex + 1, pos);
            coinList.Add(newChip);
            // Bet chips go into InsuranceCoinList as well, so the insurance chip methods move them
            // too unless that list is cleared first, as InsuranceBetCoins does.
            InsuranceCoinList.Add(newChip);
            refashGold(betChipIndex);
        }
    }

    //加倍桌面上生成相同数目的筹码
    public void betDoubleChip(int betChipIndex)
    {
        Debug.Log(">>>>>betchip:" + (pos) + "," + betChipIndex);
      
            string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (betChipIndex + 1);
            GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
            newChip.transform.localPosition = BJGameConfigs.getSeatPos(pos);
            newChip.GetComponent<BJGameChip>().bet(betChipIndex + 1, pos);
            coinList.Add(newChip);
            InsuranceCoinList.Add(newChip);
            refashGold(betChipIndex);
    }
    readonly ArrayList InsuranceCoinList = new ArrayList();
    //保险筹码
    public void AddInsuranceBetChip(int betChipIndex)
    {
        Debug.LogWarning(">>>>>AddInsuranceBetChip:" + pos + "," + betChipIndex);
        if (isSelf == true)
        {
            string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (betChipIndex + 1);
            GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
            newChip.transform.localPosition = BJGameConfigs.getSeatPos(pos);
            newChip.GetComponent<BJGameChip>().bet(betChipIndex + 1, pos);
            InsuranceCoinList.Add(newChip);
            refashGold(betChipIndex);
        }
        else
        {
            string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (betChipIndex + 1);
            GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
            newChip.transform.localPosition = BJGameConfigs.getSeatPos(pos);
            newChip.GetComponent<BJGameChip>().bet(betChipIndex + 1, pos);
            InsuranceCoinList.Add(newChip);
            refashGold(betChipIndex);
        }
    }
    readonly ArrayList BossToSelfCoinList = new ArrayList();
    //庄  ---玩家  赢 的筹码
    public void AddBossToselfWinChips(int  winChipIndex)
    {
        string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (winChipIndex + 1);
        GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
        newChip.transform.localPosition = BJGameConfigs.getSeatPos(0);
        newChip.GetComponent<BJGameChip>().Bossbet(winChipIndex + 1, pos);
        BossToSelfCoinList.Add(newChip);

    }
   

    /// <summary>
    /// Adds a signed amount to the player's gold and refreshes the head.
    /// </summary>
    public void updateGold(long add)
    {
        head.playerInfo.golds += add;
        head.updateGold();
    }

    ///清除该玩家之前所下的筹码动画显示
    public void cleanBetInfo()
    {
        for (int i = 0; i < coinList.Count; i++)
        {
            GameObject obj = coinList[i] as GameObject;
            if (obj != null)
            {
                // Chips from betChip sit in both lists; once destroyed here, Unity's overloaded
                // null check makes the second loop skip them.
                GameObject.DestroyImmediate(obj);

                obj = null;
            }
        }
        for (int i = 0; i < InsuranceCoinList.Count; i++)
        {
            GameObject obj = InsuranceCoinList[i] as GameObject;
            if (obj != null)
            {
                GameObject.DestroyImmediate(obj);
                obj = null;
            }
        }
        InsuranceCoinList.Clear();
        coinList.Clear();
        head.betGold = 0;
        resulGoldChange = 0;
        if(animationObj!=null){
              GameObject.Destroy(animationObj,0.5f);
              animationObj = null;
        }
        // Releases assets left without references after the chips and effect are destroyed.
        Resources.UnloadUnusedAssets();//Resources.UnloadUnusedAssets()---释放资源

		if (pos == 0) {
			isGetFirstCard = false;
		}
        cleanPokers();
    }


    /// <summary>
    /// Puts the round's stake on the table a second time for the new hand; betDoubleCoins also adds
    /// it to roundBetCoins, so a 300 stake becomes 600 after the split.
    /// </summary>
    public void handleSplitCard(string cardIndex1, string cardIndex2)
    {
        betDoubleCoins(roundBetCoins);
        pokersSet.splitPokers(cardIndex1, cardIndex2);
    }

    //初始化筹码列表

    public void  initCoins(ArrayList coinsList)
    {
        for (int j = 0; j < coinsList.Count; j++)
        {
            int coinsNum = int.Parse(coinsList[j].ToString());
            for (int i = 0; i < coinsNum; i++)
            {

                string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (getCoinColorIndex(j) + 1);
                GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
                newChip.transform.localPosition = BJGameConfigs.getSeatPos(pos);
                // stayAt places the chip at the seat, unlike bet, which plays the flight from the
                // player.
                newChip.GetComponent<BJGameChip>().stayAt(getCoinColorIndex(j) + 1, pos);
                coinList.Add(newChip);
                refashGold(getCoinColorIndex(j));
            }
        }
    }
    //初始化筹码
    public void  initCoins(String coins)
    {
        long coinsNum = long.Parse(coins);
        for (int i = RoomData.currentChannelInfo.coinsList.Count - 1; i >= 0; i--)
        {
            long num = 0;
            num = coinsNum / RoomData.currentChannelInfo.coinsList[i];
            coinsNum = coinsNum % RoomData.currentChannelInfo.coinsList[i];

            for (int j = 0; j < num; j++)
            {
                string prefanBName = "GamePrefab/BJGameChipIconPrefab_" + (i + 1);
                GameObject newChip = FPanelHelper.CloneObj(chipPanel.transform, prefanBName);
                newChip.transform.localPosition = BJGameConfigs.getSeatPos(pos);
                newChip.GetComponent<BJGameChip>().stayAt(i + 1, pos);
                coinList.Add(newChip);
                refashGold(i);
            }
        }

    }
	//发牌
	public void dealCard(string cardIndex, int line, int cardType)
	{
		if (pokersSet == null) {
			return;
		}
		pokersSet.addPoker(cardIndex, line);
		if(cardType!=0){
			pokersSet.currentPokerTypeIndex = cardType;
		}
    }
    /// <summary>
    /// Unlike dealCard, this buffers the card in the poker set and always sets the hand type to
    /// cardType, 0 included.
    /// </summary>
    public void getNewCard(string cardIndex, int line,int cardType = 0)
    {   
		// At seat 0 the self player skips the first card it is sent; every later card is buffered
		// as for any other seat.
		if (pos == 0 && isGetFirstCard && isSelf) {
			pokersSet.bufferPokers(cardIndex, line, cardType);
			pokersSet.currentPokerTypeIndex = cardType;
		} else if (pos == 0 && !isGetFirstCard && isSelf) {
			isGetFirstCard = true;
		} else {
			pokersSet.bufferPokers(cardIndex, line, cardType);
			pokersSet.currentPokerTypeIndex = cardType;
		}

     
		// Only the banker seat plays its special-hand effect here; the other seats play theirs
		// from stopCard.
		if (pos == 0)
        {
           
			// For a system banker, types 1 and 3 wait 2.5 before the effect, started by Invoke
			// with a method name, so renaming DelayCreateAnimation would silently stop it.
			if (this.isSystemBanker && pokersSet.currentPokerTypeIndex == 1)
			{ 
				Invoke("DelayCreateAnimation",2.5f);
			}
			else if(this.isSystemBanker && pokersSet.currentPokerTypeIndex == 3)
  			{
  				Invoke("DelayCreateAnimation",2.5f);
  			}
            else
            { 
                createAnimation(pokersSet.currentPokerTypeIndex);
            }
        }
    }
    /// <summary>
    /// Reads the hand type when the delay ends, not when it was scheduled.
    /// </summary>
    public void DelayCreateAnimation()
    {
        createAnimation(pokersSet.currentPokerTypeIndex);
    }
    public void updateGoldShow()
    {
        head.updateGold();

    }

    /// <summary>
    /// When another seat's turn starts and that seat is the system banker or sits after self, the
    /// self player's action buttons are hidden, unless self is the banker at seat 0.
    /// </summary>
    public void startCount(int inMaxTime, int inCurrentTime, int split)
    {
        head.startCount(inMaxTime, inCurrentTime);
        if (!isSelf)
        {
            if (isSystemBanker || BJPlayerManager.selfPlayer.pos < player.pos)
            {
                if (BJPlayerManager.selfPlayer.pos != 0)//庄家不显示自己的按钮
                {
                    BJGameSelfManager.instance.switchButtonsShow(BJGameSelfManager.ButtonShow.BS_NONE);
                }
            }
        }
    }
    //请求刷新摇奖
    public void RefreshLottoToUrl()
    {
        // Unity's integer Range excludes the upper bound, giving 100 to 9998; the number is
        // appended so each refresh URL differs.
        int random = UnityEngine.Random.Range(100,9999);
        string urlStr = Configs.HttpServerUrl + "/main/caijing.php?cmd=today&refresh=true&" + random;
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, urlStr, 1);
        Debug.Log("RefreshLottoToUrl=" + urlStr);
    }
    

    public void  stopCount()
    {
        head.stopCount();
    }
    //所有筹码飞回庄家
    public void chipsToBanker()
    {
        int i = 0;
        foreach (GameObject chipObj in coinList)
        {
            if (chipObj != null)
            {
               FrameDelayCall.Add(() => {
                         chipObj.GetComponent<BJGameChip>().toBanker();
                  },  10 * i % BJGamePlayer.MAX_COIN,chipObj.GetComponent<BJGameChip>());
              
            }
            i++;
        }
	}
    //保险筹码回到庄家处
    public void InsuranceChipsToBanker()
    {
        int i = 0;
        foreach (GameObject chipObj in InsuranceCoinList)
        {
            if (chipObj != null)
            {
                FrameDelayCall.Add(() =>
                {
                    chipObj.GetComponent<BJGameChip>().toBanker();
                }, 10 * i % BJGamePlayer.MAX_COIN, chipObj.GetComponent<BJGameChip>());
            }
            i++;
        }
        InsuranceCoinList.Clear();
    }
    //保险筹码回到玩家
    public void InsuranceChipsToSelf()
    {
        int i = 0;
        foreach (GameObject chipObj in InsuranceCoinList)
        {
            if (chipObj != null)
            {
                FrameDelayCall.Add(() =>
                {
                    chipObj.GetComponent<BJGameChip>().back();
                }, 10 * i % BJGamePlayer.MAX_COIN, chipObj.GetComponent<BJGameChip>());
            }
            i++;
        }
        InsuranceCoinList.Clear();
    }
    //筹码回到坐位
    public void chipsToSelf()
    {
        this.head.betGold = 0;
        for (int i = 0; i < coinList.Count; i++)
        {
            GameObject chipObj = coinList[i] as GameObject;
            if (chipObj != null)
            {
                // chipObj is declared inside the loop, so each queued lambda keeps its own chip.
                FrameDelayCall.Add(() => {
                        chipObj.GetComponent<BJGameChip>().back();
                    }, 10 * i % BJGamePlayer.MAX_COIN, chipObj.GetComponent<BJGameChip>());
            }
        }
    }
    //庄家赢的筹码回到赢家那里
    public void BossChipsToSelf()
    {
        int i = 0;
        foreach (GameObject chipObj in BossToSelfCoinList)
        {
            if (chipObj != null)
            {
                FrameDelayCall.Add(() =>
                {
                    chipObj.GetComponent<BJGameChip>().bossBackSelf();
                }, 10 * i % BJGamePlayer.MAX_COIN, chipObj.GetComponent<BJGameChip>());
            }
            i++;
        }
    }
	public void darkPoker(){
		pokersSet.darkAll();
		
	}
    /// <summary>
    /// Lights the chosen hand first and sets its card scale after a 0.2 delay.
    /// </summary>
    public void lightPoker(int split,bool isZoom = false)
    {
        pokersSet.lightPoker(split);
        FrameDelayCall.AddTime(() =>
        {
            pokersSet.controlCardScale(split, isZoom);
        }, 0.2f);
    }
    public void initCards(Hashtable htable)
	{
		pokersSet.createPokers (htable);
	}
	/// <summary>
	/// Resets roundBetCoins along with the cards, so call it only after the round's result has been
	/// applied.
	/// </summary>
	public void cleanPokers()
    {
        roundBetCoins = 0;//删除筹码总数
        pokersSet.cleanPokers();
        if (animationObj != null)
        {
            GameObject.Destroy(animationObj, 0.5f);
            animationObj = null;
            Resources.UnloadUnusedAssets();
        }
	}
    /// <summary>
    /// Same greedy split as initCoins(String), but the 5000000 denomination is skipped, so that
    /// part of the amount falls to the smaller ones, and each chip goes through betChip with its
    /// MaxBet check.
    /// </summary>
    public void betCoins(long  coins)
    {
        long  temp = coins;
        roundBetCoins += coins;//玩家分注下的总数
        for (int i = RoomData.currentChannelInfo.coinsList.Count - 1; i >= 0; i--)
        {
            if (RoomData.currentChannelInfo.coinsList[i] == 5000000)
                continue;
            long  num = 0;
            num = temp / RoomData.currentChannelInfo.coinsList[i];
            temp = temp % RoomData.currentChannelInfo.coinsList[i];
            for (int j = 0; j < num; j++)
            {
                //进入遍历,注码
                betChip(i);
            }
        }
    }
    //加倍时桌面上生成相同数目的筹码
    public void betDoubleCoins(long coins)
    {
        long temp = coins;
        roundBetCoins += coins;//玩家分注下的总数
        for (int i = RoomData.currentChannelInfo.coinsList.Count - 1; i >= 0; i--)
        {
            if (RoomData.currentChannelInfo.coinsList[i] == 5000000)
                continue;
            long num = 0;
            num = temp / RoomData.currentChannelInfo.coinsList[i];
            temp = temp % RoomData.currentChannelInfo.coinsList[i];
            for (int j = 0; j < num; j++)
            {
                //进入遍历,注码
                betDoubleChip(i);
            }
        }
    }
    //保险
    public void InsuranceBetCoins(long coins)
    {
        long temp = coins;
        InsuranceCoinList.Clear();
        for (int i = RoomData.currentChannelInfo.coinsList.Count - 1; i >= 0; i--)
        {
            long num = 0;
            num = temp / RoomData.currentChannelInfo.coinsList[i];
            temp = temp % RoomData.currentChannelInfo.coinsList[i];
            for (int j = 0; j < num; j++)
             {
                //进入遍历,注码
                AddInsuranceBetChip(i);
            }
        }
        // A remainder below 100 that no chip could show is added to betGold without a chip; it is
        // not taken from the player's gold.
        if (temp < 100)
        {
            this.head.betGold += temp;
        }
    }
    //庄家给玩家的筹码
    public void BossToPlayerWinCoins(long coins)
    {
        long temp = coins;
        BossToSelfCoinList.Clear();
        for (int i = RoomData.currentChannelInfo.coinsList.Count - 1; i >= 0; i--)
        {
            if (RoomData.currentChannelInfo.coinsList[i] == 5000000)
                continue;
            long num = 0;
            num = temp / RoomData.currentChannelInfo.coinsList[i];
            temp = temp % RoomData.currentChannelInfo.coinsList[i];
            for (int j = 0; j < num; j++)
            {
                //进入遍历,注码
                AddBossToselfWinChips(i);
            }
        }
    }
	/// <summary>
	/// Spawns the floating gold-change label as a child of this seat at its local origin.
	/// </summary>
	public void ShowChipsChange(long golds)
	{
		GameObject changeGoldObj = Instantiate(Resources.Load("GamePrefab/BjGameChangeGoldPrefab")) as GameObject;
		changeGoldObj.transform.parent = gameObject.transform;
		changeGoldObj.transform.localPosition = new Vector3(0,0,0);
		changeGoldObj.transform.localScale = new Vector3(1,1,1);
		changeGoldObj.GetComponent<BJGoldChange>().showChange(golds);
	}
	
	/// <summary>
	/// Shows the change and applies it to gold only for the self seat; other seats ignore the call.
	/// </summary>
	public void ShowSelfChipsChange(long golds)
	{
		if(isSelf == true)
		{
			ShowChipsChange(golds);

			head.playerInfo.golds += golds;
			head.updateGold();
		}
	}
     
    /// <summary>
    /// The delayed chip move keys off resulGoldChange, which is set from golds at the start, so the
    /// sign of golds decides where the chips go.
    /// </summary>
    public void handleResult(long golds, int split)
    {
		resultSplit = split;
         resulGoldChange  = golds;
        head.betGold = 0;
        // Setting betGold to zero first keeps the head from showing the finished bet. A win or a push
        // pays back both the net gain and the stake; a loss changes nothing here because the stake was
        // taken off when it was placed.
        if (golds != 0)
        {
			ShowChipsChange(golds);
        }
        // Example: stake 200, golds 200 gives gold +400; golds 0 (a push) gives +200 back.
        if (golds >= 0)
        {
            head.playerInfo.golds += golds;
            head.playerInfo.golds += roundBetCoins;
            head.updateGold();
        }
        if(resulGoldChange <0)
        {
            FrameDelayCall.Add(chipsToBanker, 60,this);
         }
		else
		{
			FrameDelayCall.Add(chipsToSelf,60,this);
		}
    }
	//道具赢钱
	public void handlePropResult(long golds)
    {
        if (golds != 0)
        {
			ShowChipsChange(golds);
        }
        if (golds > 0)
        {
            head.playerInfo.golds += golds;
            head.updateGold();
            FrameDelayCall.AddTime(() => {
                // The add-chip effect plays only when this seat is the logged-in hall player.
                if (this.player.uid == HallInfo.instance.player.uid)
                {
                    head.Addchip();
                } }, 1);
        }
        
   }
    //21点
    public void handleBJResult(long golds, int split)
    {
        resultSplit = split;
        resulGoldChange = golds;
        head.betGold = 0;
     
        ShowChipsChange(golds);
        head.playerInfo.golds += golds;
        head.playerInfo.golds += roundBetCoins;
        head.updateGold();
      
        FrameDelayCall.Add(chipsToSelf, 60, this);
      
    }
    //保险
    public void handleBossResult(long golds)
    {
        if (golds != 0)
        {
            ShowChipsChange(golds);
        }
        if (BJGameSceneManager.intance.is_EnterBastRoom)
        {
            BJGameSceneManager.intance.sysGolds += golds;
        }
        else
        {
            head.playerInfo.golds += golds;
            head.updateGold();
        }
     }
    /// <summary>
    /// Plays the head's add-chip effect after a delay of 120 when golds is positive, or when
    /// BJPlayerManager.islevelUp is set, in which case the flag is cleared inside the delayed call.
    /// </summary>
    public void handleAddSelfChipAnim(long golds)
    {
        if (golds > 0)
            FrameDelayCall.Add(() => { head.Addchip(); }, 120);
        else if (BJPlayerManager.islevelUp)
        {
            FrameDelayCall.Add(() => { head.Addchip();
                BJPlayerManager.islevelUp = false;
            }, 120);
        }
    }
    public void handleBossToPlayerChipsResult(long golds)
    {
        FrameDelayCall.Add(BossChipsToSelf, 4,this);//庄家赢的筹码飞回给赢家
    }
    //保险结果
    public void handleInsuranceResult(long  golds)
    {
        
        if (golds > 0)//赢回来的保险
        {
            head.betGold -= golds;//把赢的钱从下注的数目里去除掉
            ShowChipsChange(-golds); //去除保险筹码收回
            FrameDelayCall.Add(InsuranceChipsToBanker, 40, this);
        }
        else//保险  筹码-> 玩家
        {
            head.playerInfo.golds -= golds;
            FrameDelayCall.Add(InsuranceChipsToSelf, 40, this); 
        }
        head.updateGold();
    }
    //保险  买真的赢了
    public void handleWinInsuranceResult(long golds, int split)
    {
        head.betGold = 0;  
        resultSplit = split;
        head.playerInfo.golds += golds;
        ShowChipsChange(golds);
        head.updateGold();
        FrameDelayCall.Add(chipsToBanker, 60, this);
       
	}

	/// <summary>
	/// Buffers a face-down card, loaded with the card string b, into the given hand.
	/// </summary>
	public void doubleCard(int splitIndex)
	{
        pokersSet.bufferPokers("b", splitIndex, 0);
	}
	/// <summary>
	/// While in a game, the 3D effect parent is hidden so it does not draw over the info panel.
	/// </summary>
	void OnClick (GameObject obj) 
	{
		BJGameUserInfoPanel.newUserInfo (player);
        if (Global.isInGame())
        {
            BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(false);
        }
	}


    /// <summary>
    /// Types 1, 3 and 4 spawn the explosion, five-card and blackjack effects at the banker's slot 0
    /// for a system banker or at the player's seat otherwise; types 0, 2 and -1 leave animationObj
    /// null.
    /// </summary>
    public void createAnimation(int type)
    {
        animationObj = null;
        if (type == 1)
        {
            SoundsManager.Burst_();
            animationObj = (GameObject)(Instantiate(Resources.Load("Explosion")));
            animationObj.transform.parent = BJPlayerManager.instance.anim_3dParent;
            Debug.Log("animation:" + animationObj.name + "/isSystemBanker:" + isSystemBanker);
            Vector3 temp;
            if (isSystemBanker)
            {
                temp = BJGameConfigs.getPokerSetPos(0);
                animationObj.transform.localPosition = BJGameConfigs.getExplosionkPos(0);

                // Each effect is handed this player and its seat through initListener.
                animationObj.GetComponent<BJParticleSystemCallBack>().initListener(this, 0);

            }
            else
            {
                temp = BJGameConfigs.getPokerSetPos(player.pos);
                animationObj.transform.localPosition = BJGameConfigs.getExplosionkPos(player.pos);

                animationObj.GetComponent<BJParticleSystemCallBack>().initListener(this, player.pos);
            }
            animationObj.transform.localScale = new Vector3(1, 1, 1);

        }
        else if (type == 2)
        {

        }
        else if (type == 3)
        {
            SoundsManager.Five_Dragon();

            animationObj = (GameObject)(Instantiate(Resources.Load("FiveDragon")));
            animationObj.transform.parent = BJPlayerManager.instance.anim_3dParent;
            Vector3 temp;
            if (isSystemBanker)
            {
                temp = BJGameConfigs.getPokerSetPos(0);
                animationObj.transform.localPosition = BJGameConfigs.getFiveDragonPos(0);
                animationObj.GetComponent<FlyInFive>().initListener(this, 0);
            }
            else
            {
                temp = BJGameConfigs.getPokerSetPos(player.pos);
                animationObj.transform.localPosition = BJGameConfigs.getFiveDragonPos(player.pos);
                animationObj.GetComponent<FlyInFive>().initListener(this, player.pos);
            }
            animationObj.transform.localScale = Vector3.one;
        }
        else if (type == 4)
        {
            SoundsManager.Black_Jack();
            animationObj = (GameObject)(Instantiate(Resources.Load("BlackKnight")));
			animationObj.transform.parent = BJPlayerManager.instance.anim_3dParent;
            Vector3 temp;
            if (isSystemBanker)
            {
                temp = BJGameConfigs.getPokerSetPos(0);
                animationObj.transform.localPosition = BJGameConfigs.getBlackjackPos(0);
                animationObj.transform.localRotation = Quaternion.Euler(BJGameConfigs.getBlackjackRot(0));
                // The listener sits on the child named blackKnight_prefab, not on the root object.
                BGTools.FindChild(animationObj, "blackKnight_prefab").GetComponent<BlackKnight>().initListener(this, 0);
            }
            else
            {
                temp = BJGameConfigs.getPokerSetPos(player.pos);
                animationObj.transform.localPosition = BJGameConfigs.getBlackjackPos(player.pos);
                animationObj.transform.localRotation = Quaternion.Euler(BJGameConfigs.getBlackjackRot(player.pos));
                BGTools.FindChild(animationObj, "blackKnight_prefab").GetComponent<BlackKnight>().initListener(this, player.pos);
            }
            animationObj.transform.localScale = Vector3.one;
        }
        else if (type == 0)
        {

        }
        else if (type == -1)//保险
        {
        }
    }


    //播放玩家的牌型特效真正调用
    public void animationDone(int pos)
    {
		pokersSet.showFlag();
        pokersSet.currentPokerTypeIndex = 0;
        if (animationObj != null)
        {

            GameObject.Destroy(animationObj, 0.5f);
            animationObj = null;
            Resources.UnloadUnusedAssets();
        }

        //刷新筹码分布
        if (resulGoldChange <0)
        {
            FrameDelayCall.Add(chipsToBanker, 40,this);
            
        }
        else
        {
			FrameDelayCall.Add(chipsToSelf, 40,this);
         }
    }
	/// <summary>
	/// Buffers the extra card into hand 0 with type 0 and places the double's chips without a
	/// MaxBet check.
	/// </summary>
	public void showDouble(string pokerIndex,long coins)
	{
        getNewCard (pokerIndex, 0);
        betDoubleCoins(coins);
		pokersSet.showDouble ();
		SoundsManager.SMALL_NOTICE ();
	}
 
	/// <summary>
	/// Linear search for the position of coinIndex in coinsIndexList; returns -1 when no entry
	/// matches.
	/// </summary>
	int getCoinColorIndex(int coinIndex)
	{
		for (int i = 0; i < RoomData.currentChannelInfo.coinsIndexList.Count; i++) {
			if(RoomData.currentChannelInfo.coinsIndexList[i] == coinIndex)
			{
				return i;
			}
		}
		return -1;
	}


    public void playerLeave( bool  Isleave)
    {
       
         
    }
    /// <summary>
    /// For non-banker seats the special-hand effect starts after a one-second coroutine wait.
    /// </summary>
    public  void stopCard(int split)
    {
        if (!isSystemBanker)
        {
            head.stopCount();
        }
        if (pos != 0)
        {
            StartCoroutine(DelayCreateAnimation1(pokersSet.currentPokerTypeIndex));
        }
    }
	/// <summary>
	/// The type argument is not read; the hand type is looked up again after the wait.
	/// </summary>
	IEnumerator DelayCreateAnimation1(int type)
	{
		yield return new WaitForSeconds(1);
        createAnimation(pokersSet.currentPokerTypeIndex);
    }

    //通过顺序获取钻石和骰子
    public void RequiresUrl()
    {
        string baseUrl = Configs.HttpServerUrl + "/main/purpose.php?ac=senCaiCard";
        string urlStr = baseUrl + "&sk=" + UserData.sessionKey;
        Debug.Log("RewardDiamond_cardUrl=" + baseUrl);
    }
    /// <summary>
    /// The response comes back through requestSuccessed with FPDiamondDropREQTag and is parsed by
    /// analyzeDiamondDropList.
    /// </summary>
    public void DiamondDropNumUrlRequiresUrl1()
    {
        string baseUrl = Configs.HttpServerUrl + "/main/purpose.php?ac=compoundStone";
        string urlStr = baseUrl + "&sk=" + UserData.sessionKey;
        Debug.Log("  DiamondDropNumUrl=" + baseUrl + "");
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, urlStr, FPDiamondDropREQTag);
    }
    /// <summary>
    /// Ignores a body that does not decode to a JSON object; a state of 1 takes 12 from jjtimes and
    /// adds one stone to the hall player.
    /// </summary>
    public void analyzeDiamondDropList(string responeStr)
    {
        Hashtable valarr = MiniJSON.jsonDecode(responeStr) as Hashtable;
        if (valarr == null)
        {
            return;
        }
        int result = System.Convert.ToInt32(valarr["state"]);
        if (result == 1)
        {
            HallInfo.instance.player.jjtimes -= 12;
            HallInfo.instance.player.stones += 1;
        }
    }
}
