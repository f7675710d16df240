/*
 * Turns the byte stream of one game socket into framed text messages and passes them, one per
 * frame, to OnReceive subscribers; it also builds and sends the game's outgoing command strings.
 * The socket calls receiveData, which cuts length-prefixed frames into the msgData queue.
 * LateUpdate delivers the head of that queue through postMsgData and handleData, and popMsgData
 * then removes it. Login methods store a line in pkeyStr before renewBGSocket builds a fresh
 * socket, and socketConnected sends that line first and starts the ping cycle and the
 * background-time check. A drop moves to the next room service and, while in game and not
 * disconnected on purpose, goes through reconnect.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using Cyrador.Game;

public class BlackJackSocketHandler : MonoBehaviour, BGISocket
{
    public delegate void GameDataHandler(int msgHead, string msgBody);

    /// <summary>
    /// Single live instance. Awake and reAwake set it only when it is null, disconnect and
    /// reconnect clear it, and OnDestroy checks it.
    /// </summary>
    public static BlackJackSocketHandler onlyone = null;

    public event GameDataHandler OnReceive;

    /// <summary>
    /// Measured in seconds, because pingpongTimer is counted down by Time.deltaTime.
    /// </summary>
    public const int PINGPONGTIME = 20;

    enum HandleStatus
    {
        IDLE,
        HANDLING,
    }

    BGSocketNew bgSocket = null;
    HandleStatus handleStatus = HandleStatus.IDLE;

    /// <summary>
    /// Index into RoomData.roomServices of the server to connect to. clearData picks it at random,
    /// and each drop moves it one step on.
    /// </summary>
    int roomServiceIndex = 0;
    /// <summary>
    /// Login line sent as the first data after every connect, so it must be set before
    /// renewBGSocket runs.
    /// </summary>
    string pkeyStr;
	BlackJackGameDataSocketHandler gameSocketDataHandler;
    /// <summary>
    /// Received bytes that do not yet form a whole frame.
    /// </summary>
    List<byte> bufferData = new List<byte>();
    /// <summary>
    /// Queue of framed payloads held as byte[]. postMsgData reads the head, and only popMsgData
    /// removes it.
    /// </summary>
    ArrayList msgData = new ArrayList();
    bool startSendPingPong = false;

    public const int MAX_RETRY_TIMES = 10;
    /// <summary>
    /// Static, so the count survives a new handler instance. Awake and reAwake reset it, and
    /// reconnect quits the application when it reaches MAX_RETRY_TIMES.
    /// </summary>
    static int retrytimes = 0;
	
	/// <summary>
	/// Real time and summed frame time recorded at the last CheckTime. A startupT of 0 turns the
	/// background check off.
	/// </summary>
	float startupT = 0;
	float deltaT = 0;

    public float pingpongTimer = PINGPONGTIME;
    /// <summary>
    /// Holds -1 before any ping, 0 while waiting for a pong, and 1 once a timeout has been counted
    /// for the current ping. After a pong arrives it holds the server time.
    /// </summary>
    long receivePongTimer = -1;

    float pingtime = 0;

    /// <summary>
    /// Each frame is a 4-byte length, read by BitConverter in the machine's byte order, followed by
    /// that many payload bytes. The loop cuts out every whole frame in the buffer and keeps a
    /// partial one for the next call. For example, a 3-byte frame followed by the first 4 payload
    /// bytes of a 9-byte frame queues the 3-byte payload and keeps 8 bytes.
    /// </summary>
    void BGISocket.receiveData(byte[] receiveData)
    {
        addDataToBuffer(receiveData);
        while (true)
        {
            if (bufferData.Count < 4) break;
            int dataLen = -1;
            byte[] userdata = null;
            byte[] head = { bufferData[0], bufferData[1], bufferData[2], bufferData[3] };
            dataLen = System.BitConverter.ToInt32(head, 0);

            // A negative length leaves no way to find the next frame, so all buffered bytes are
            // dropped.
            if (dataLen < 0)
            {
                bufferData.Clear();
                break;
            }

            // The frame is not complete yet, so the code waits for more data.
            if (dataLen > bufferData.Count - 4)
            {
                break;
            }

            // Exactly one frame is left, so it is taken and the loop stops with an empty buffer.
            if (dataLen == bufferData.Count - 4)
            {
                userdata = bufferData.GetRange(4, dataLen).ToArray();
                msgData.Add(userdata);
                bufferData.RemoveRange(0, dataLen + 4);
                break;
            }

            userdata = bufferData.GetRange(4, dataLen).ToArray();
            msgData.Add(userdata);
            bufferData.RemoveRange(0, dataLen + 4);
        }
    }

    void BGISocket.socketConnectFail()
    {
        // A connect that fails takes the same way as a dropped link: its log and the next try.
        ((BGISocket)this).scoketDiconnected();
    }

    void BGISocket.socketConnected()
    {
        Debuger.log("Socket Connected!");
        bgSocket.sendString(pkeyStr);
        startSendPingPong = true;
        CheckTime();
    }

    /// <summary>
    /// Moves round-robin to the next room service: with three services, index 2 wraps to 0. A
    /// reconnect runs only in game and only when disconnect was not called. When is_EnterBastRoom
    /// is set, it also needs is_stopReconnect to be false.
    /// </summary>
    void BGISocket.scoketDiconnected()
    {
        roomServiceIndex++;
        if (RoomData.roomServices.Count <= roomServiceIndex)
        {
            roomServiceIndex = 0;
        }

        Debuger.log("Socket Fail Connect");
        Debuger.log("########################################################################");
        Debuger.log("###################### disconnect     sockethandler###############################");
        Debuger.log("########################      我们被组织切断了     #################################");
        Debuger.log("########################################################################");
        if (Global.isInGame() && !manualdisconnect)
        {
            Debug.Log("****************");
            if (!BJGameSceneManager.intance.is_EnterBastRoom)
            {
                reconnect();
            }
            else
                if (!BJGameSceneManager.intance.is_stopReconnect)
                {
                    reconnect();
                }
                Debug.Log("断线重连----****" + BJGameSceneManager.intance.is_stopReconnect + "/" + BJGameSceneManager.intance.is_EnterBastRoom);
        }
    }

    /// <summary>
    /// Only the first instance clears state, registers itself and survives scene loads. Later
    /// instances return without doing anything.
    /// </summary>
    void Awake()
    {
        if (onlyone != null)
        {
            return;
        }

        clearData();

        onlyone = this;

        DontDestroyOnLoad(this);

        retrytimes = 0;
    }

	void Start(){
		Application.runInBackground = true;
	}

    /// <summary>
    /// Drops the connection but leaves manualdisconnect and onlyone as they are, so
    /// scoketDiconnected, if it follows, still allows a reconnect.
    /// </summary>
    public void testBreak()
    {
        if (bgSocket != null)
            bgSocket.disconnect();
    }

    /// <summary>
    /// Acts only when no handler is registered. It resets the retry count and tears down old socket
    /// state before registering this instance.
    /// </summary>
    public void reAwake()
    {
        if (onlyone != null)
        {
            return;
        }
        retrytimes = 0;
        disconnect();
        onlyone = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Releases any old socket and connects a new one. socketConnected later sends pkeyStr on the
    /// new socket.
    /// </summary>
    public void renewBGSocket()
    {
        if (bgSocket != null)
            bgSocket.release();
        bgSocket = null;
        bgSocket = new BGSocketNew(this);
        bgSocket.socketName = "gameSocket";
        connectServer();
    }

	/// <summary>
	/// Subtracts the frame seconds summed since the last CheckTime from the real seconds since
	/// then. While the app is suspended, real time runs on but frames do not. After 12 s in the
	/// background with 0.1 s of frames, the result is 11.9.
	/// </summary>
	float GetDeltaDiff(){
		float nowT = Time.realtimeSinceStartup - startupT;
		float dT = recordDelta - deltaT;
		return nowT - dT;
	}

	FrameDelayCall.CallTimeObj checkTime;
	/// <summary>
	/// Runs again every 0.5 while connected. A gap above 10, or above 8 with more than one message
	/// queued while BJGameSceneManager exists, clears both buffers and breaks the socket. It then
	/// records new baselines and schedules itself again.
	/// </summary>
	void CheckTime(){
		float deltaDiff = GetDeltaDiff();

		if (startupT != 0 && deltaDiff > 1.0f) {
			if (deltaDiff > 10.0f || (deltaDiff > 8 && msgData.Count > 1 && BJGameSceneManager.intance!=null)) {
                Debug.LogError("####deltaDiff:" + deltaDiff);
                Debug.LogError("______________@CheckTime 游戏进入后台时间比对0.5秒扫描检查");
                bufferData.Clear();
                msgData.Clear();
                testBreak();
            }
        }
		
		startupT = Time.realtimeSinceStartup;
		deltaT = recordDelta;

		checkTime = FrameDelayCall.AddTime (CheckTime, 0.5f, this, true, false);
	}
	
	float recordDelta = 0;

    void LateUpdate()
    {
        float delta = Time.deltaTime;
		recordDelta += delta;
        if (bgSocket != null)
        {
            bgSocket.onUpdate(delta);

        }

		// While a gap of over a second is pending and more than one message is queued, delivery
		// and pinging pause until CheckTime runs.
		if (startupT != 0 && GetDeltaDiff() > 1.0f && msgData.Count > 1 ) {
			return;
		}
			
        // Because of the pre-decrement, 2 becomes 1 and passes, then 0 stops the loop. At most one
        // message is delivered per frame.
        int executeTimes = 2;
        while (msgData.Count != 0 && OnReceive != null && --executeTimes > 0)
        {

            postMsgData();
        }


        // Every PINGPONGTIME seconds a ping is sent and receivePongTimer is set to 0. If no pong
        // has changed it after 10 s, one timeout is counted and the value is set to 1, so each
        // ping counts once. Two timeouts in a row stop pinging and break the socket, and
        // handleData resets the count on each pong.
        if (startSendPingPong)
        {
            pingtime += delta;
            if (pingpongTimer > 0)
            {
                pingpongTimer -= delta;
            }
            else
            {
                pingpongTimer = PINGPONGTIME;
                pingtime = 0;
                receivePongTimer = 0;
                sendPing();
            }

            if (pingtime > 10 && receivePongTimer == 0)
            {
                pingTimeoutTimes++;
                receivePongTimer = 1;
                Debug.LogWarning("################超时未收到时间ping返回:::"+pingTimeoutTimes);

                if (pingTimeoutTimes >= 2)
                {
                    Debug.LogWarning("################超时未收到时间ping两次:干");
                    pingTimeoutTimes = 0;
                    startSendPingPong = false;
                    testBreak();
                }
            }
        }
    }
	
    public void sendPing()
    {
		if (bgSocket == null) {
			return;
		}
        // The ping carries the current server time and, like every outgoing command here, ends in
        // a NUL character.
        string PingStr = "01PING" + HallInfo.instance.systime + (char)0;
        print("#################Send Data:" + PingStr);
        bgSocket.sendString(PingStr);
    }

    private int pingTimeoutTimes;  

    /// <summary>
    /// Marks the queue busy and delivers its head. popMsgData sets IDLE again once the queue is
    /// empty.
    /// </summary>
    void OnUpdate(float delta)
    {
        if (handleStatus == HandleStatus.IDLE && msgData.Count != 0)
        {
            handleStatus = HandleStatus.HANDLING;
            postMsgData();
        }
    }

    public void connectServer()
    {
        connectToServer();
    }

    /// <summary>
    /// Tears down the connection only when this is the registered instance or none is registered.
    /// </summary>
    void OnDestroy()
    {
        if (onlyone != null && onlyone != this)
            return;
        disconnect();
    }

    public void postMsgData()
    {
        handleData((byte[])msgData[0]);
    }

    /// <summary>
    /// Removes the delivered head under a lock on the queue and sets the status from what remains.
    /// On an empty queue it only resets the status.
    /// </summary>
    public void popMsgData()
    {
        lock (msgData)
        {
            if (msgData.Count != 0)
            {
                msgData.RemoveAt(0);
                if (msgData.Count == 0)
                    handleStatus = HandleStatus.IDLE;
                else
                    handleStatus = HandleStatus.HANDLING;
            }
            else
            {
                handleStatus = HandleStatus.IDLE;
            }
        }
    }
    bool manualdisconnect = false;

    /// <summary>
    /// Clears the manual flag so that later drops may reconnect. If there are no room services yet,
    /// it tries again after a delay of 300 through FrameDelayCall.
    /// </summary>
    public void connectToServer()
    {
        manualdisconnect = false;
        if (RoomData.roomServices.Count == 0)
        {
            FrameDelayCall.Add(connectToServer, 300, this);
            return;
        }
        RoomServiceInfo info = (RoomServiceInfo)RoomData.roomServices[roomServiceIndex];
        print("##########################" + info.ipAddress + ":" + info.port + "##############################################");
        bgSocket.connect(info.ipAddress, info.port);
        print("connect to:" + info.ipAddress);
    }

    /// <summary>
    /// Reads the payload as UTF-8. A "_pong" reply records the server time and clears the timeout
    /// count. Other messages start with a 9-digit code parsed to an int, and the rest is the body:
    /// "000001234abc" gives OnReceive 1234 and "abc". A handler exception is logged and the message
    /// is still popped. With no subscriber, the message stays at the head of the queue.
    /// </summary>
    private void handleData(byte[] inData)
    {
        string reversedStr = System.Text.Encoding.UTF8.GetString(inData);
        if (reversedStr != null && reversedStr.Length >= 5 && reversedStr.Substring(0, 5).Equals("_pong"))
        {
            receivePongTimer = HallInfo.instance.systime;
            pingTimeoutTimes = 0;
            popMsgData();
        }
        else
        {
            // A message needs a 9-character numeric head and at least one body character. Shorter
            // ones are popped and dropped so they cannot block the queue.
            if (reversedStr.Length <= 9)
            {
                popMsgData();
                return;
            }
            int headStr = 0;
            try
            {
                headStr = int.Parse(reversedStr.Substring(0, 9));
            }
            catch (Exception e)
            {
                Debuger.log("read head error");
                Debuger.log(e.ToString());
                popMsgData();
                return;
            }

            if (OnReceive != null)
            {
                try
                {
                    OnReceive(headStr, reversedStr.Substring(9, reversedStr.Length - 9));
                }
                catch (Exception)
                {
                    Debug.LogError("Argument is out of range.");
                }
                popMsgData();
            }
        }
    }

    void addDataToBuffer(byte[] receiveData)
    {
        for (int i = 0; i < receiveData.Length; i++)
        {
            bufferData.Add(receiveData[i]);
        }
    }

    /// <summary>
    /// Each call counts against MAX_RETRY_TIMES, and the tenth call quits the application.
    /// Otherwise it clears onlyone, resends the login line for the current room (adding the room
    /// index when is_EnterBastRoom is set) and goes to the game.
    /// </summary>
    public void reconnect()
    {        
        Debuger.log("########################retrytimesretrytim" + retrytimes + "     #################################");
        retrytimes++;
        if (retrytimes >= MAX_RETRY_TIMES)
        {
            retrytimes = 0;
            QuitButtonScript.Quit();
            return;
        }

        RoomInfo info = HallInfo.instance.currentRoomInfo;

        onlyone = null;

        //重新连接时  桌子号信息需要清空 否则无法进入选择桌子界面
        TableInfoItem.currentIndex = -1;
        if (BJGameSceneManager.intance.is_EnterBastRoom)
        {
            autoSendBastPkey(BJGameSceneManager.intance.BastRoomidx);
        }
        else
            autoSendPkey();


        Global.goToGame();
    }

    /// <summary>
    /// Releases the socket, empties both queues and picks a random starting server. With no
    /// services, Random.Range(0, 0) gives 0.
    /// </summary>
    private void clearData()
    {
        if (bgSocket != null) bgSocket.release();
        bgSocket = null;
        bufferData.Clear();
        msgData.Clear();
        handleStatus = HandleStatus.IDLE;
        roomServiceIndex = UnityEngine.Random.Range(0, RoomData.roomServices.Count);
    }

    private bool autoLogin = false;
    /// <summary>
    /// Marks the drop as manual so that scoketDiconnected does not reconnect. It stops pinging,
    /// turns off the background check by zeroing startupT and unregisters the instance.
    /// </summary>
    public void disconnect()
    {
        startSendPingPong = false;
        manualdisconnect = true;
		startupT = 0;
        Debug.Log("########################################################################");
        Debug.Log("###################### dis connect     sockethandler manual#########################");
        Debug.Log("########################################################################");
        Debug.Log("########################################################################");
        if (bgSocket != null)
            bgSocket.disconnect();

        onlyone = null;
        clearData();
    }

    /// <summary>
    /// This and most send methods below write to bgSocket without a null check, so renewBGSocket
    /// must have created a socket first.
    /// </summary>
    public void sendMassItem(int itemId)
    {
        string str = "02MPRO" + itemId + (char)0;
        print("Send Data:" + str);
        bgSocket.sendString(str);
    }

    public void sendUseItem(int pid, string toName)
    {
        string str = "02PROP" + pid + '|' + toName + (char)0;
        Debug.Log("Send Data:" + str);
        bgSocket.sendString(str);
    }

    /// <summary>
    /// Does nothing without a current room. Otherwise, after a delay of 1, it removes the loading
    /// view when a button controller exists and then sends the login line.
    /// </summary>
    public void autoSendPkey()
    {

        RoomInfo roomInfo = HallInfo.instance.currentRoomInfo;

        if (roomInfo == null)
            return;

        FrameDelayCall.AddTime(() =>
        {
            if (BJGameButtsContral.intance)
            {
                BJGameButtsContral.intance.deletLoading();
            }
            sendPkey(roomInfo.roomid);
        }, 1);
    }
    /// <summary>
    /// pkeyStr must be set before renewBGSocket, because socketConnected sends it once the new
    /// socket connects.
    /// </summary>
    public void sendPkey(string roomID, bool isAutoSend = false)
    {
        string str = "01CONN" + UserData.pkey + "|" + roomID + (char)0;
        Debug.Log("send:" + str);
        pkeyStr = str;
        autoLogin = isAutoSend;
        renewBGSocket();
    }


    public void autoSendBastPkey(int roomidx)
    {

        RoomInfo roomInfo = HallInfo.instance.currentRoomInfo;

        if (roomInfo == null)
            return;

        FrameDelayCall.AddTime(() =>
        {
            if (BJGameButtsContral.intance)
            {
                BJGameButtsContral.intance.deletLoading();
            }
            sendBastPkey(roomInfo.roomid, roomidx);
        }, 1);
    }
    /// <summary>
    /// Builds the same login line as sendPkey with the room index appended.
    /// </summary>
    public void sendBastPkey(string roomID, int roomidx, bool isAutoSend = false)
    {
        string str = "01CONN" + UserData.pkey + "|" + roomID + "|" + roomidx + (char)0;
        Debug.Log("sendBastPkey:" + str);
        pkeyStr = str;
        autoLogin = isAutoSend;
        renewBGSocket();
    }

    public void EnterFriendRoom(string roomid, int roomidx, int tableid, int gameid,bool isAutoSend)
    {
        // Login line carrying the room, room index, table and game id, each separated by "|".
        string str = "01CONN" + UserData.pkey + "|" + roomid + "|" + roomidx + "|" +tableid+ "|" + gameid + (char)0;
        print("send:" + str);
        pkeyStr = str;
        autoLogin = isAutoSend;
        renewBGSocket();
    }

    public void sendChangeTable()
    {
        string str = "05CHTB" + (char)0;
        Debug.Log("Send Change Table:" + str);
        bgSocket.sendString(str);
    }

    public void sendBeBanker()
    {
        string str = "05APBS" + (char)0;
        Debug.Log("Send Be Banker:" + str);
        bgSocket.sendString(str);
    }

    public void sendCancelBeBanker()
    {
        string str = "05UNBS" + (char)0;
        print("Send Cancel Be Banker:" + str);
        bgSocket.sendString(str);
    }

    public void sendBeFriend(string toName)
    {
        string str = "02FRID" + toName + (char)0;
        Debug.Log("Send Data:" + str);
        bgSocket.sendString(str);
    }

    public void sendDelFriend(string toName)
    {
        string str = "02DELF" + toName + (char)0;
        print("Send Data:" + str);
        bgSocket.sendString(str);
    }

    public void sendGetCard(int pos)
    {
        string str = "05GANC" + pos + (char)0;
        print("Send Get A Card:" + str);
        bgSocket.sendString(str);
    }

    public void sendGiveUp()
    {
        string str = "05GMOV" + (char)0;
        print("Send Give Up:" + str);
        bgSocket.sendString(str);
    }

    public void sendStopCard()
    {
        string str = "05STOP" + (char)0;
        print("Send Stop:" + str);
        bgSocket.sendString(str);
    }

    public void sendDouble()
    {
        string str = "05DBTM" + (char)0;
        print("Send Double:" + str);
        bgSocket.sendString(str);
    }

    public void sendSafe()
    {
        string str = "05SAFE" + (char)0;
        print("Send Safe:" + str);
        bgSocket.sendString(str);
    }

    public void sendSplitCard(int pos)
    {
        string str = "05PTCS" + pos + (char)0;
        print("Send Split Card:" + str);
        bgSocket.sendString(str);
    }

    public void sendBet(int coinIndex, int pos)
    {
        // Pads the coin index to two digits: coinIndex 3 with pos 1 gives "05POPC031", and 12 with
        // 1 gives "05POPC121", each followed by NUL.
        string str = "05POPC" + (coinIndex > 9 ? ("" + coinIndex) : ("0" + coinIndex)) + ("") + pos + (char)0;
        print("Send Bet:" + str);
        bgSocket.sendString(str);
    }

    public void sendBetTotal(long coinTotal, int pos)
    {
        // Unlike sendBet, the position comes first, followed by "|" and the total.
        string str = "05POPC" + pos + ("|") + coinTotal + (char)0;
        Debug.Log("Send Bet Total:" + str);
        bgSocket.sendString(str);
    }

    public void sendSitDown(int pos)
    {
        string str = "05SITD" + pos + (char)0;
        print("Send Sit Down:" + str);
        bgSocket.sendString(str);
    }

    /// <summary>
    /// 起立
    /// </summary>
    public void sendStandUp()
    {
        string str = "05SDUP" + (char)0;
        print("Send Stand Up:" + str);
        bgSocket.sendString(str);
    }

    /// <summary>
    /// 発送表情
    /// </summary>
    /// <param name="typeId">「有料は１、」「無料は０」</param>
    /// <param name="emoID">表情ID</param>
    public void sendEmo(int typeId, int emoID)
    {
        // emoID is padded to two digits and followed by the type: emoID 5 with typeId 1 gives
        // "05SMIL051".
        string str = "05SMIL" + emoID.ToString("00") + typeId + (char)0;
        bgSocket.sendString(str);
    }


    public void sendDismiss(int pos, int type)
    {
        string str = "05KICK" + pos + '|' + type + (char)0;
        Debug.Log("Send Data:" + str);
        bgSocket.sendString(str);
    }

    public void sendBack(int seatindex)
    {
        string str = "05CMBK" + seatindex + (char)0;
        Debug.Log("Send Data:" + str);
        bgSocket.sendString(str);
    }

    public void SendBuyLottery(long chips)
    {
        string str = "05BLOT" + chips + (char)0;
        print("Send Data:" + str);
        bgSocket.sendString(str);
    }

    public void SendExitRoom()
    {
        string str = "02LTBL" + (char)0;
        Debug.Log("Send Data:" + str);
        // Returns quietly when no socket exists, for example after disconnect.
        if (bgSocket == null) return;

        bgSocket.sendString(str);
    }
}
