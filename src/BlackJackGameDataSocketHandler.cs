/*
 * Routes blackjack table messages from the socket to the scene manager. Start subscribes handle to
 * the Socket object's BlackJackSocketHandler.OnReceive event, and OnDestroy removes that
 * subscription. handle finds BJGameSceneManager by name on first use, marks that a message arrived
 * and logs the head. It then switches on the raw head to call one scene-manager method, and some
 * heads also play a sound. Static fields hold a pending head and body that handleDone clears.
 */
using UnityEngine;

public class BlackJackGameDataSocketHandler : MonoBehaviour {
	private BJGameSceneManager gameSceneManager;
	private BlackJackSocketHandler socketHandler;
	
	public static int currentMsgHead = -1;
	public static string currentMsgBody;
	public static bool isHaveData;
	void Start()
	{
		socketHandler = GameObject.Find("Socket").GetComponent<BlackJackSocketHandler> ();
		// Each instance subscribes once here and detaches in OnDestroy, so the socket handler
		// never calls into a destroyed component.
		socketHandler.OnReceive += handle;
	}

	void OnDestroy(){
		if (socketHandler != null) {
			socketHandler.OnReceive -= handle;
		}
	}

    public static bool receiveMessage = false;
    /// <summary>
    /// handle sets receiveMessage true on every message; CheckConnect calls testBreak on the shared
    /// socket handler only while it is still false.
    /// </summary>
    private void CheckConnect()
    {
        if (!receiveMessage)
        {
            BlackJackSocketHandler.onlyone.testBreak();
        }
    }

	public void handle(int msgHead, string msgBody) {
		// The scene manager is looked up on the first message rather than in Start; if no object
		// named GameSceneManager exists, GetComponent on the null result throws.
		if (gameSceneManager == null) {
			gameSceneManager = GameObject.Find("GameSceneManager").GetComponent<BJGameSceneManager>();
		}
        receiveMessage = true;
        int msgHeada = 0;
        // 134217728 is 0x08000000, so a head above it is also logged with that value removed:
        // 0x0800301A logs as 12314 (0x301A). msgHeada is used only in the log.
        if (msgHead > 134217728)
        {
            msgHeada = msgHead - 134217728;
        }
        Debug.Log("MSG ID:(" + msgHead + "/" + msgHeada + ")==>" + msgBody);
		// Cases match the raw head. 0x00003072 and 0x08003072 are distinct messages routed to
		// different handlers, and 0x0000306E only prints while 0x0800306E calls handleBankerCard.
		switch(msgHead) {
		case 0x00003019://房间内的玩家列表
			print("房间内的玩家列表");
            gameSceneManager.handlePlayersList(msgBody);
			break;
		case 0x0800301A:  //游戏内的状态信息 
			Debug.Log("游戏内的状态信息");
            gameSceneManager.handleGameStatus(msgBody);
			break;
		case 0x00003052://房间信息
			print("房间信息");
			gameSceneManager.handleRoomInfo(msgBody);
			break;
		case 0x08003201://登陆房间返回消息
			print("登陆房间返回消息");
			gameSceneManager.handleInGame(msgBody);
			break;
		case 0x00003056: //下注 
			SoundsManager.Player_Bet();
			gameSceneManager.handleSomebodyBet(msgBody);
			print("下注");
			break;
		case 0x00003065://换座位
			Debug.Log("换座位");
			gameSceneManager.handleSwitchSeat(msgBody);
			break;
		case 0x08003063://要牌状态
            print("要牌状态");
            BJBuyInsuranceMessageBox.hideBox();
			gameSceneManager.handleGiveCard(msgBody);
			break;
		case 0x00003066://买保险
			print("买保险");
			gameSceneManager.handleBuyInsurance(msgBody);
			break;
		case 0x00003067://加倍
			print("加倍");
			SoundsManager.SMALL_NOTICE();
			gameSceneManager.handleSomebodyDouble(msgBody);
			break;
		case 0x08003068://stop牌
			print("stop牌");
			// A null or empty stop body is ignored rather than passed to handleStopCard.
			if(msgBody!=null && msgBody.Length != 0)
			{
				gameSceneManager.handleStopCard(msgBody);
			}
			break;
		case 0x00003069://分牌
			print("分牌");
			SoundsManager.SMALL_NOTICE();
			gameSceneManager.handleSplitCard(msgBody);
			break;
		case 0x0800306A://算分
			print("算分");
			break;
		case 0x0000306B://要牌
			print("要牌");
			SoundsManager.FLY_CARD();
			gameSceneManager.handleNewCard(msgBody);
			break;
		case 0x0800306C://客户端可操作功能
			print("客户端可操作功能");
			gameSceneManager.handleOperateButtonsShow(msgBody);
			break;
		case 0x00003051://申请上装
			print("申请上装");
			gameSceneManager.handleBeBanker(msgBody);
			break;
		case 0x08003064://游戏的初始状态
			print("游戏的初始状态");
			gameSceneManager.handleInitGameStatus(msgBody);
			break;
		case 0x0800305C://经验值
			print("经验值");
			gameSceneManager.handleExpData(msgBody);
			break;
		case 0x0000306E://庄家牌
			print("庄家牌");
			break;
		case 0x0800305B://发送表情
			print("发送表情");
			gameSceneManager.handleEmoData(msgBody);
			break;
		case 0x08003054://处理增加删除牌友
			print("处理增加删除牌友");
			gameSceneManager.handleKick(msgBody);
			break;
		case 0x08003059://比牌结果
			print("比牌结果");
			SoundsManager.Fly_Pokers();
			gameSceneManager.handleResult(msgBody);
			break;
		case 0x0800301B://房间内的消息
			print("房间内的消息");
			gameSceneManager.handleGameMsg(msgBody);
			break;
		case 0x0000305D://玩家使用道具
			print("玩家使用道具");
			gameSceneManager.handleSomeBodyUseItem(msgBody);
			break;
		case 0x0800306E://庄家牌
			print("庄家牌");
			gameSceneManager.handleBankerCard(msgBody);
			break;
		case 0x00003060://添加删除好友
			print("添加删除好友");
			gameSceneManager.handleFriend(msgBody);
			break;
		case 0x08003072: //玩家暂离
			print("玩家暂离");
			gameSceneManager.handlePlayerLeave(msgBody);
			break;
		case 0x00003072://取消暂离
			print("取消暂离");
			gameSceneManager.handlePlayerBack(msgBody);
			break;
		case 0x0800306F: //彩票奖励
			print("彩票奖励");
			gameSceneManager.LotteryAward(msgBody);
			break;
		case 0x00003070://购买大乐透
			print("购买大乐透");
			gameSceneManager.BuyLottery(msgBody);
			break;
		case 0x00003073://踢人
			print("踢人");
			gameSceneManager.handleDismissData(msgBody);
			break;
		case 0x00003075://踢所有人
			print("踢所有人");
			gameSceneManager.handleBast_dismissAll(msgBody);
			break;
		case 0x08003071: //更新乐透池
			print("更新乐透池");
			gameSceneManager.flashlotteryValue(msgBody);
			break;
		case 0x08003076: //爆庄结束
			print("爆庄结束");
			gameSceneManager.handleBastGameOver(msgBody);
			break;
		case 0x08003077: //本局不计入比赛
			print("本局不计入比赛");
			gameSceneManager.handleBastLastRound(msgBody);
			break;
		// Unlisted heads only log a warning, and the message is otherwise dropped.
		default:
			Debug.LogWarning ("未写处理方法的消息");
			break;
		}
	}
	
	/// <summary>
	/// Resets the static pending-message fields to their empty state: head -1, body null, no data.
	/// </summary>
	public static void handleDone() {
		currentMsgHead = -1;
		currentMsgBody = null;
		isHaveData = false;
	}
	
}
