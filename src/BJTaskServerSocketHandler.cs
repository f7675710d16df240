/*
 * Holds one socket link to a room service, sends a stored key string on each connect, and cuts the
 * incoming byte stream into length-prefixed messages queued in msgData. LateUpdate pumps the
 * socket and hands up to two queued messages a frame to handleData, which splits a nine-character
 * numeric head from the body for OnReceive; popMsgData then drops the front entry. Once connected
 * it pings every PINGPONGTIME seconds and drops the link after two timeouts with no pong between
 * them. The disconnect callback leads through sendPkey to a fresh socket and a new connect.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using Cyrador.Game;

//只登录时使用的新大厅SocketHandler
public class BJTaskServerSocketHandler : MonoBehaviour,BGISocket
{
    /// <summary>
    /// Replaced by renewBGSocket, and released and nulled by clearData; sendToChat, sendWorldChat
    /// and sendNotify use it without a null check, so they need a socket built since the last
    /// clearData.
    /// </summary>
    private BGSocketNew bgSocket;
    public const int PINGPONGTIME = 1;
    public delegate void GameDataHandler(int msgHead, string msgBody);
    
    //处理消息状态 闲置 or 处理中
    private enum HandleStatus
    {
        IDLE,
        HANDLING
    }
    
    public const int MAX_RETRY_TIMES = 10;                //最大尝试次数
    /// <summary>
    /// Singleton slot: Awake claims it for the first instance, Start and OnDestroy act only for its
    /// holder or while it is empty, and disconnect empties it so reAwake can claim it again.
    /// </summary>
    public static BJTaskServerSocketHandler onlyone = null; 
    
    /// <summary>
    /// Read only by OnUpdate, which posts the front message when IDLE; popMsgData sets it back to
    /// IDLE once the queue is empty.
    /// </summary>
    private HandleStatus handleStatus = HandleStatus.IDLE;
    /// <summary>
    /// Steps through RoomData.roomServices on each disconnect callback, wrapping to 0; clearData
    /// sets it to a random index from 0 to Count-1.
    /// </summary>
    private int roomServiceIndex = 0;
    private List<byte> bufferData = new List<byte>();
    /// <summary>
    /// FIFO of complete message bodies as byte arrays; postMsgData reads index 0 and popMsgData
    /// removes it.
    /// </summary>
    private ArrayList msgData = new ArrayList();
    public event GameDataHandler OnReceive;
    public float pingpongTimer = PINGPONGTIME;                        //ping pong 计时器
    /// <summary>
    /// Set by sendPkey and sent first by socketConnected on every connect; it stays empty until
    /// sendPkey has run.
    /// </summary>
    private string pkeyStr = "";
    /// <summary>
    /// 0 after a ping is sent, the hall's systime once a pong is handled, and 1 once a timeout has
    /// been counted, so each ping counts as a timeout at most once.
    /// </summary>
    private long receivePongTimer = -1;
    /// <summary>
    /// Turned on by socketConnected and turned off by disconnect or after the second ping timeout.
    /// </summary>
    private bool startSendPingPong = false;
    private static int retrytimes = 0;
    private float pingtime;
    private int pingTimeoutTimes;
    private bool disconnectManal;
    private bool manualdisconnect;
    /// <summary>
    /// Each message is a 4-byte Int32 length in BitConverter's machine byte order, followed by that
    /// many body bytes. Example: with 9 bytes buffered and a length of 3, the else branch takes a
    /// 3-byte body and removes 7 bytes. The 2 bytes left are fewer than 4, so the loop stops and
    /// waits for more data.
    /// </summary>
    void BGISocket.receiveData (byte[] receiveData)
    {
        addDataToBuffer(receiveData);
        while(true)
        {
            if(bufferData.Count<4)
            {
                break;
            }
            var lenMsgDataList = bufferData.GetRange(0, 4);
            int lenMsgData = -1;
            byte[] msgBodyData = null;            
            byte[] tmpLenDataByte = new byte[4]{lenMsgDataList[0],lenMsgDataList[1],lenMsgDataList[2],lenMsgDataList[3]};
            lenMsgData = System.BitConverter.ToInt32(tmpLenDataByte,0);        
            // A negative length cannot frame a message, so every buffered byte is discarded and
            // the next bytes to arrive are read as a new length prefix.
            if(lenMsgData<0)
            {
                bufferData.Clear();
                break;
            }
            if(lenMsgData>bufferData.Count -4)
            {
                break;
            }   
            else if(lenMsgData==bufferData.Count -4)
            {                              
                // Exact fit: the buffer is empty after this message, so the loop ends. A zero
                // length takes this path with an empty body when only the prefix is buffered.
                msgBodyData= bufferData.GetRange(4,lenMsgData).ToArray();
                msgData.Add(msgBodyData);
                bufferData.RemoveRange(0,lenMsgData+4);
                break;
            }
            else
            {             
                msgBodyData= bufferData.GetRange(4,lenMsgData).ToArray();
                msgData.Add(msgBodyData);
                bufferData.RemoveRange(0,lenMsgData+4);
            }
        }
    }
    
    void BGISocket.socketConnectFail ()
    {
        // A connect that fails takes the same way as a dropped link, a second later: its log and the next try.
        FrameDelayCall.AddTime(((BGISocket)this).scoketDiconnected, 1, this);
    }
    
    /// <summary>
    /// Sends the stored key string as soon as the link is up, then lets LateUpdate start pinging.
    /// </summary>
    void BGISocket.socketConnected ()
    {
        Debug.Log("TaskSocket Connected sussces! ");
        bgSocket.sendString(pkeyStr);
        startSendPingPong = true;
    }
    
    void BGISocket.scoketDiconnected ()
    {
        roomServiceIndex++;
        if(RoomData.roomServices.Count<=roomServiceIndex)
        {
            roomServiceIndex = 0;     
        }
        
        
        Debug.Log ("TaskSocket Fail Connect");
        Debuger.log("########################################################################");
        Debuger.log("###################### disconnect     sockethandler###############################");
        Debuger.log("########################      我们被组织切断了     #################################");
        Debuger.log("########################################################################");
        this.autoSendPkey();
    }
    #region Game Logic
        
    /// <summary>
    /// The enabled flag is set before the singleton check, so every instance follows
    /// LoginSceneManager.IsTaskSever; only the first instance clears state, takes onlyone and
    /// survives scene loads.
    /// </summary>
    private void Awake()
    {
        GetComponent<BJTaskServerSocketHandler>().enabled = LoginSceneManager.IsTaskSever;
        if (BJTaskServerSocketHandler.onlyone != null)
            return;
        
        clearData();
        
        onlyone = this;
        DontDestroyOnLoad(this);
        retrytimes = 0;
    }
    
    /// <summary>
    /// Unity calls Start only on an enabled component, so with IsTaskSever false no connection
    /// starts here; only the onlyone holder, or any instance while the slot is empty, connects.
    /// </summary>
    private void Start()
    {             
        if (BJTaskServerSocketHandler.onlyone != null && BJTaskServerSocketHandler.onlyone != this)
            return;
        renewBGSocket();
    }
    
    public void testBreak()
    {
        if(bgSocket!=null)
        {
            bgSocket.disconnect();
        }
    }

    /// <summary>
    /// Runs only while onlyone is empty. disconnect itself nulls onlyone and clears the buffers, so
    /// this instance has to be assigned after it, not before.
    /// </summary>
    public void reAwake()
    {
        if (BJTaskServerSocketHandler.onlyone != null)
            return;      
        retrytimes = 0;
        disconnect();       
        onlyone = this;
        DontDestroyOnLoad(this);
    }
    
    /// <summary>
    /// Releases any old socket, builds a new one that reports back to this handler, and connects;
    /// connectServer may defer the connect while no services are listed.
    /// </summary>
    public void renewBGSocket()
    {
        if(bgSocket!=null)
        {
            bgSocket.release();
        }
        bgSocket = null;
        bgSocket = new BGSocketNew(this);
        bgSocket.socketName = "TaskSocket";
        connectServer();
    }
    
    /// <summary>
    /// Each frame it pumps the socket, then delivers queued messages, then runs the ping timer.
    /// Messages are delivered only while OnReceive has a subscriber; without one they stay queued.
    /// </summary>
    void LateUpdate()
    {
        float delta = Time.deltaTime;
        
        if(bgSocket!=null)
        {
            bgSocket.onUpdate(delta);
        }
        // Caps delivery at two messages per frame: testNum-- passes with 2 and with 1, then stops
        // at 0.
        int testNum = 2;
        while (msgData.Count != 0 && OnReceive != null && (testNum--)>0)
        {
            postMsgData();
        }              
        //pingpongTimer
        if(startSendPingPong)
        {
            pingtime+=delta;
            // pingpongTimer falls by the frame time; on the frame it is at 0 or below, a ping is
            // sent and pingtime and receivePongTimer restart at 0. With PINGPONGTIME 1 that is
            // about one ping a second.
            if (pingpongTimer <= 0)
            {
                pingpongTimer = PINGPONGTIME;
                pingtime = 0;
                receivePongTimer = 0;
                sendPing();
            }
            else
            {
                pingpongTimer -= delta;
            }               
            // A timeout is half a second after a ping with no pong handled; receivePongTimer is
            // then set to 1 so the same ping is not counted again.
            if(pingtime>0.5f && receivePongTimer==0)
            {
                pingTimeoutTimes++;
                receivePongTimer = 1;
                Debug.LogWarning("################超时未收到时间ping返回:::"+pingTimeoutTimes);
                // Second timeout before any pong: stop pinging, reset the count and drop the link
                // with testBreak.
                if(pingTimeoutTimes>=2)
                {
                    Debug.Log("################超时未收到时间ping两次:干");
                    pingTimeoutTimes = 0;
                    startSendPingPong = false;
                    testBreak();
                }
                
            }
        }
    }
    
    /// <summary>
    /// The ping carries the hall's systime and ends with a NUL character, as every outgoing string
    /// here does; handleData treats a reply beginning with _pong as the answer.
    /// </summary>
    public void sendPing()
    {
        if (bgSocket == null)
        {
            return;
        }
        string msgStr = "01PING"+HallInfo.instance.systime+(char)0;
        Debug.Log("#################Send Data:"+msgStr+"="+HallInfo.instance.systime);
        bgSocket.sendString(msgStr);
    }
    
    void OnUpdate(float delta)
    {       
        if (handleStatus == HandleStatus.IDLE)
        {
            if (msgData.Count != 0)
            {
                handleStatus = HandleStatus.HANDLING;
                postMsgData();
            }
        }
    }
 
    public void connectServer()
    {
        connectToServer();
    }
    
    /// <summary>
    /// Destroying a duplicate leaves the live connection alone; only the holder of onlyone, or any
    /// instance while the slot is empty, disconnects.
    /// </summary>
    void OnDestroy(){
        if (BJTaskServerSocketHandler.onlyone != null && BJTaskServerSocketHandler.onlyone != this)
            return;
        disconnect();
    }
    #endregion
    
    /// <summary>
    /// Handles the front message without removing it, because handleData pops it. msgData[0] throws
    /// on an empty ArrayList, so callers check Count first.
    /// </summary>
    public void postMsgData()
    {
        handleData((byte[])msgData[0]);
    }
    
    /// <summary>
    /// Locks msgData while it removes the front entry; handleStatus becomes IDLE when nothing is
    /// left and HANDLING otherwise, and stays IDLE if the queue was already empty.
    /// </summary>
    public void popMsgData()
    {
        lock (msgData)
        {
            if (msgData.Count != 0)
            {
                msgData.RemoveAt(0);
                        
                if (msgData.Count == 0)
                {
                    handleStatus = HandleStatus.IDLE;
                }
                else
                {
                    handleStatus = HandleStatus.HANDLING;
                }
            } else {
                handleStatus = HandleStatus.IDLE;
            }
        }
    }
    
    /// <summary>
    /// With no room services yet it schedules itself again through FrameDelayCall and returns;
    /// otherwise it connects to a service picked by NumberUtil.randomInt(0, Count-1), not by
    /// roomServiceIndex.
    /// </summary>
    public void connectToServer()
    {
        manualdisconnect = false;
        if(RoomData.roomServices.Count==0)
        {
            FrameDelayCall.Add(connectToServer,60,this);
            return;    
        }
            
        
        RoomServiceInfo currentSvc = (RoomServiceInfo)RoomData.roomServices[NumberUtil.randomInt(0,RoomData.roomServices.Count-1)];
        print("##########################"+currentSvc.ipAddress+":"+currentSvc.port+"##############################################");
        
        bgSocket.connect(currentSvc.ipAddress, currentSvc.port);
        
        Debug.Log("connect to:" + currentSvc.ipAddress);
    }
        
    /// <summary>
    /// Decodes the body as UTF-8. A _pong prefix records the pong and clears the timeout count,
    /// nine characters or fewer are dropped, and anything longer has its head parsed before the
    /// rest goes to OnReceive. Every path pops the message except when OnReceive has no subscriber;
    /// then it stays at the front.
    /// </summary>
    private void handleData(byte[] inData)
    {
        string strData = System.Text.Encoding.UTF8.GetString(inData);
        if(strData != null && strData.Length >= 5 && strData.Substring(0,5).Equals("_pong")){
            
            receivePongTimer = HallInfo.instance.systime;
            pingTimeoutTimes = 0;
            popMsgData();
            return;
        }
        // Nothing follows a nine-character head. Example: 000000123 alone is dropped, while
        // 000000123{} gives head 123 and body {}.
        if (strData.Length <= 9)
        {
            popMsgData();
            return;
        }
        
        int msgHead = 0;
        try{
        
            // Nine digits always fit an int (at most 999999999); a non-numeric head throws, and
            // the message is logged and dropped.
            msgHead = int.Parse(strData.Substring(0, 9));
        }
        catch(Exception e){
            Debuger.log("read head error");
            Debuger.log(e.ToString());
            popMsgData();
            return;
        }
        if (OnReceive != null) {
            // A handler exception is logged and swallowed, so the message is still popped and the
            // queue does not stall on it.
            try{
               OnReceive(msgHead, strData.Substring(9, strData.Length - 9));
            }catch(Exception e){
                Debug.LogError(e);
            }
            popMsgData();
        }
    }
    
    private void addDataToBuffer(byte[] receiveData)
    {
        for(int i=0;i<receiveData.Length;i++)
        {
            bufferData.Add(receiveData[i]);            
        }
    }
    
    #region 否重连逻辑
    /// <summary>
    /// Counting from 0, calls one to nine reconnect; the tenth takes retrytimes from 9 to 10, which
    /// reaches MAX_RETRY_TIMES, resets the count and quits. A reconnecting call tears the link
    /// down, clears the blackjack handler's singleton and the table index, loads the empty scene
    /// and rebuilds the socket through autoSendPkey.
    /// </summary>
    public void reconnect()
    {
        
        Debug.Log("########################retrytimesretrytim"+retrytimes+"     #################################");
        retrytimes++;
        if(retrytimes>=MAX_RETRY_TIMES)
        {
            retrytimes = 0;
            QuitButtonScript.Quit();
	        return;
        }
        
        
        
        RoomInfo currentRoom = HallInfo.instance.currentRoomInfo;
        
        
        //reset all data
        disconnect();
        BlackJackSocketHandler.onlyone = null;
        TableInfoItem.currentIndex = -1;
                        
        
        if (currentRoom != null)
        {
        }
        //reset to empty scene
        Application.LoadLevel("empty");
        new WaitForSeconds(1);
        //后加断开问题尝试进行断线重连方法。
        autoSendPkey();
    }

    #endregion


        
    /// <summary>
    /// Releases and forgets the socket, empties the byte buffer and the message queue, marks
    /// handling idle and re-randomises roomServiceIndex; sends other than sendPing then need
    /// renewBGSocket.
    /// </summary>
    private void clearData()
    {

        if(bgSocket!=null)
        {
            bgSocket.release();
        }
        bgSocket = null;
        
        bufferData.Clear();
        msgData.Clear();
        handleStatus = HandleStatus.IDLE;
        roomServiceIndex = UnityEngine.Random.Range(0, RoomData.roomServices.Count);
    }
    
    //断开连接
    public void disconnect(){
        // Stops the ping loop before closing the socket, then empties onlyone and clears every
        // buffer, so another instance can claim the slot.
        startSendPingPong = false;
        manualdisconnect = true;
        Debug.Log("########################################################################");
        Debug.Log("###################### dis connect     sockethandler manual#########################");
        Debug.Log("########################################################################");
        Debug.Log("########################################################################");
        if(this.bgSocket != null)
        {
            bgSocket.disconnect();
        }
        onlyone = null;
        clearData();
    }

		    
    public void autoSendPkey()
    {
        sendPkey();
    }
    
    /// <summary>
    /// Needs a GameObject named Socket that has a ChatDataHandler, whose connected field is set to
    /// 2. The key string is built from UserData.pkey with a trailing NUL and only stored here;
    /// socketConnected sends it once the new socket connects.
    /// </summary>
    public void sendPkey()
    {
        ChatDataHandler chat = GameObject.Find("Socket").GetComponent<ChatDataHandler>();
        chat.connected = 2;

        string msgStr = "01TONN"+UserData.pkey+(char)0;
        Debug.Log("send:" + msgStr);
        pkeyStr = msgStr;
        renewBGSocket();
    }
    
    /// <summary>
    /// Left-pads toid with zeros to nine characters. Example: 42 becomes 000000042; an id of nine
    /// or more characters is sent as is.
    /// </summary>
    public void sendToChat(int toid,string msg)
    {
        string numStr = Convert.ToString(toid);
        if(numStr.Length<9)
        {
            // Resetting i to -1 restarts the loop after each insert, so the bound is recomputed
            // from the new length; 42 takes seven inserts. A negative id keeps its sign after the
            // zeros, e.g. -5 becomes 0000000-5.
            for(int i=0;i<(9-numStr.Length);i++)
            {
                numStr = numStr.Insert(0, "0");
                i=-1;
            }
        }
        string msgStr = "02SCRT"+numStr+"|"+msg+(char)0;
        Debug.Log("Send Bet Total:"+msgStr);
        bgSocket.sendString(msgStr);
    }
    
    public void sendWorldChat(string msg)
    {
        string msgStr = "02WORD"+msg+(char)0;
        Debug.Log("Send Bet Total:"+msgStr);
        bgSocket.sendString(msgStr);
    }
    
    public void sendNotify(int type,string content)
    {
        string msgStr = "02LABA"+type+"|"+content+(char)0;
        Debug.Log("sendNotifyStr:"+msgStr);
        bgSocket.sendString(msgStr);
    }
    
//解析接收到的信息
    #region 解析接收到的信息
    
    //解析登录
    public void TASKSERVER_LOGIN(string msg)
    {
        Debug.Log("解析登录=" + msg);
            
        //是否初始化游戏大厅 
        Hashtable jsonObjs = MiniJSON.jsonDecode(msg) as Hashtable;
        if (jsonObjs == null)
            return;
        // Only result 1 reads the user fields; a missing result key throws, since ToString is
        // called on null.
        int result = Convert.ToInt32(jsonObjs["result"].ToString());
        if (result == 1)
        {
            //获取并保存用户名昵称
            string username = Convert.ToString(jsonObjs["un"]);
            string nickname = WWW.UnEscapeURL(jsonObjs["nn"].ToString());
            int gameid = Convert.ToInt32(jsonObjs["nGameId"].ToString());
            ChatLogin data = new ChatLogin(null);
            data.nickname = nickname;
            data.username = username;
        }
    }

    //解析发送任务
    public void TASKSERVER_TASK_BONUS(string msg)
    {
        Debug.Log("解析发送任务=" + msg);
        Hashtable jsonObjs = MiniJSON.jsonDecode(msg) as Hashtable;
        if (jsonObjs == null)
            return;
    }
    
    //解析接受信息
    public void TASKSERVER_MSG(string msg)
    {
        // Applies one presence change. For a known uid, offline with type 1 removes the entry.
        // While online, type 2 adds one to the target room's onlineNum and type 3 moves one from
        // the stored room to the target. Type 4 takes one from the stored room and copies uid,
        // table, roomid and online onto the stored entry. An unknown uid is added only for type 0.
        Debug.Log("解析有新玩家登录=" + msg);
        Hashtable jsonObjs = MiniJSON.jsonDecode(msg) as Hashtable;
        if (jsonObjs == null)
            return;
        GameObject onlingo = GameObject.Find("OnlinePlayerButton");
        NChatInfo info = new NChatInfo();
        
        int msgType = Convert.ToInt32(jsonObjs["type"]);
        int Uid = Convert.ToInt32(jsonObjs["uid"]);
        int nOnline = Convert.ToInt32(jsonObjs["online"]);
        string roomID = Convert.ToString(jsonObjs["roomid"]);
        int tableID = Convert.ToInt32(jsonObjs["tableid"]);
        string Golds = Convert.ToString(jsonObjs["golds"]);
        info.uid = Uid;
        info.online = (nOnline == 1);
        // Convert.ToString maps a missing roomid to an empty string; replacing it with 0 keeps the
        // last-character index below in range.
        if (roomID == string.Empty)
            roomID = "0";
        info.roomid = roomID;
        info.tableid = tableID;
        string cash = "00" + (info.tableid).ToString();
        
        // The key is the last character of roomid plus the table id as two digits. Example: roomid
        // 103 and tableid 7 give cash 007 and key 307; table 123 keeps only 23.
        info.id = Convert.ToInt32(((info.roomid[info.roomid.Length - 1]) + cash.Substring(cash.Length - 2, 2)));
        RoomInfo roomInfo = new RoomInfo();
        if (info.uid == HallInfo.instance.player.uid)
        {
            Debug.Log("########CHANGE!!!!!####:" + info.uid + "=" + info.tableid + "=" + info.roomidx);
        }
        if (!RoomData.roomlistsort2.ContainsKey(info.id.ToString()))
        {
            RoomData.roomlistsort2.Add(info.id.ToString(), roomInfo);
        }
        if (HallInfo.instance.onlineListSort.ContainsKey(info.uid))
        {

            NChatInfo NchatConnectInfo = HallInfo.instance.onlineListSort[info.uid] as NChatInfo;
            if (!info.online)
            {
                if (msgType == 1)
                {
                    if (onlingo != null)
                        onlingo.GetComponent<OnLinePlayerScript>().deleteOnlineItem(info.uid);
                    HallInfo.instance.onlineListSort.Remove(info.uid);
                }
            } 
            else
            {
                if (msgType == 2)
                {
                    
                    if (RoomData.FindRoomByID(info.id.ToString()) != null)
                    {
                        RoomData.FindRoomByID(info.id.ToString()).onlineNum++;
                        NchatConnectInfo.id = info.id;
                        // roomidx is the last digit of roomid minus one, e.g. 103 gives 2.
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).roomidx = Convert.ToInt32(info.roomid.Substring(info.roomid.Length-1, 1))-1;
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).tableid = info.tableid;
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).roomid = info.roomid;
                        
                        
                        
                    }
                }
                else if (msgType == 3)
                {
                    if (RoomData.FindRoomByID(NchatConnectInfo.id.ToString()) != null)
                    {
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).onlineNum--;
                    }
                    if (RoomData.FindRoomByID(info.id.ToString()) != null)
                    {
                        RoomData.FindRoomByID(info.id.ToString()).onlineNum++;
                        NchatConnectInfo.id = info.id;
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).roomidx = Convert.ToInt32(info.roomid.Substring(info.roomid.Length - 1, 1)) - 1;
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).tableid = info.tableid;
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).roomid = info.roomid;
                    }
                }
                else if (msgType == 4)
                {
                    if (RoomData.FindRoomByID(NchatConnectInfo.id.ToString()) != null)
                    {
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).onlineNum--;
                        NchatConnectInfo.id = info.id;
                        RoomData.FindRoomByID(NchatConnectInfo.id.ToString()).roomid = info.roomid;
                    }
                    NchatConnectInfo.uid = Uid;
                    NchatConnectInfo.tableid = tableID;
                    NchatConnectInfo.roomid = roomID;
                    NchatConnectInfo.online = (nOnline == 1);                                               //修改离线状态
                }
            }
        }
        else
        {
            if (msgType == 0)
            {
                HallInfo.instance.onlineListSort.Add(info.uid, info);
                if (onlingo != null)
                    onlingo.GetComponent<OnLinePlayerScript>().AddOnlineItem(info);
            }
        }
    }

    //解析在线列表
    public void TASKSERVER_ONLINE(string msg)
    {
       // Rebuilds from a full snapshot: clears the online list, zeroes each room's onlineNumStat,
       // adds every line and counts it by roomtype, then copies the tallies into onlineNum and
       // refreshes the online button if it exists.
       Debug.Log("解析在线列表=" + msg);
        
        //是否初始化在线列表
        Hashtable jsonObjs = MiniJSON.jsonDecode(msg) as Hashtable;
        if (jsonObjs == null)
            return;
        ArrayList result_list = jsonObjs["lines"] as ArrayList;
        HallInfo.instance.onlineListSort.Clear();

        for (int i = 0; i < HallInfo.instance.roomlist.Count; i++)
        {
            (HallInfo.instance.roomlist[i]as RoomInfo).onlineNumStat = 0;
        }

        for (int i = 0; i < result_list.Count; i++)
        {
            Hashtable infodata = result_list[i] as Hashtable;
            NChatInfo info = new NChatInfo();
            RoomInfo roomInfo = new RoomInfo();
            int proom = Convert.ToInt32(infodata["roomtype"].ToString());
            int Uid = Convert.ToInt32(infodata["uid"].ToString());
            int tableID = Convert.ToInt32(infodata["tableid"].ToString());
            int roomIDX = Convert.ToInt32(infodata["roomidx"].ToString());
            string roomID = Convert.ToString(infodata["roomid"]);
            string cash = "00" + (tableID).ToString();
            // Here the key uses the full roomidx rather than a roomid character. Example: roomidx
            // 2 and tableid 15 give 215.
            info.id = Convert.ToInt32((roomIDX).ToString() + (cash.Substring(cash.Length - 2, 2)));
            roomInfo.id = (roomIDX).ToString() + (cash.Substring(cash.Length - 2, 2));
            roomInfo.roomid = roomID;
            // roomInfo keeps roomidx one lower than sent, while info keeps it as sent.
            roomInfo.roomidx = roomIDX-1;
            roomInfo.tableid = tableID;
            info.uid = Uid;
            info.roomidx = roomIDX;
            info.tableid = tableID;
            info.roomid = roomID;
            
            HallInfo.instance.onlineListSort.Add(info.uid, info);
            if (!RoomData.roomlistsort2.ContainsKey(roomInfo.id))
            {
                RoomData.roomlistsort2.Add(roomInfo.id, roomInfo);
            }
            
            // Only room types 1 to 4 are counted, into roomlist[0] to roomlist[3]; lines of other
            // types are listed but not counted, and roomlist needs an entry for the highest type
            // seen.
            switch (proom)
            {
                case 1:
                    {
                        (HallInfo.instance.roomlist[0]as RoomInfo).onlineNumStat++;
                        break;
                    }
                case 2:
                    {
                        (HallInfo.instance.roomlist[1]as RoomInfo).onlineNumStat++;
                        break;
                    }
                case 3:
                    {
                        (HallInfo.instance.roomlist[2]as RoomInfo).onlineNumStat++;
                        break;
                    }
                case 4:
                    {
                        (HallInfo.instance.roomlist[3]as RoomInfo).onlineNumStat++;
                        break;
                    }
            }
        }
        for (int i = 0; i < HallInfo.instance.roomlist.Count; i++)
        {
            (HallInfo.instance.roomlist[i]as RoomInfo).onlineNum = (HallInfo.instance.roomlist[i] as RoomInfo).onlineNumStat;
        }
        
        if(GameObject.Find("OnlinePlayerButton")!=null)
            GameObject.Find("OnlinePlayerButton").GetComponent<OnLinePlayerScript>().processOnlineInit(); 
    }

    //解析喇叭
    public void TASKSERVER_LABA_NOTIFY(string msg)
    {
        
            Hashtable jsonObjs = MiniJSON.jsonDecode(msg) as Hashtable;
            if (jsonObjs == null)
                return;
            string info = jsonObjs["info"].ToString();
            int type = Convert.ToInt32(jsonObjs["type"].ToString());
            //0:系统喇叭 1:红包喇叭 2:公告 3:维护
            if (type == 0)
            {
                // Type 0 is shown at Highest_level whatever lage holds; zh_CN is compared as
                // zh_TW.
                string lage = jsonObjs["lage"].ToString();
                string langeStr2 = string.Empty;
                if (LangPack.defaultLang == "zh_CN")
                {
                    langeStr2 = "zh_TW";    
                }
                else
                {
                    langeStr2 = LangPack.defaultLang;
                }
                if (lage.Equals(langeStr2))
                    GameNotificationBoard.showBoard(info, GameNotificationBoard.MessageLevel.Highest_level);
                else
                    GameNotificationBoard.showBoard(info, GameNotificationBoard.MessageLevel.Highest_level);
            }
            else if (type == 202)
            {
                // Type 202 text has the form name*^*amount/rest. Example: abc*^*500/x gives pos 3
                // and a slash at 9, so coin is the 3 characters from index 6, 500, shown at
                // Normal_level. Without a / a diamond win is shown at High_level, and text without
                // *^* shows nothing.
                string info1 = info;
                int pos = -1;
                string uName=string.Empty;
                if(info1.Contains("*^*"))
                {
                    pos = info1.IndexOf("*^*");
                    uName = info1.Substring(0, pos);
                    if(info1.Contains("/"))
                    {
                        int pos1 = info1.IndexOf("/");
                        string coin=info1.Substring(pos+3, pos1-pos-3);
                        info = LangPack.getLang("Diammond_Message", "** 玩家") + "[FFFF72]" + uName + "[-]" + LangPack.getLang("Diammond_Message1", "正在通关老虎机游戏&never fold游戏&爦翁角子老虎，获得") + "[FFFF72]" + coin + "[-]" + LangPack.getLang("Diammond_Message2", "筹码!  ");
                        GameNotificationBoard.showBoard(info, GameNotificationBoard.MessageLevel.Normal_level);         
                    }
                    else
                    {
                        info = LangPack.getLang("Diammond_Message", "** 玩家") + "[FFFF72]" + uName + "[-]" + LangPack.getLang("Diammond_Message1", "正在通关老虎机游戏&never fold游戏&爦翁角子老虎，获得") + "[FFFF72]" + LangPack.getLang("Diammond_Message3", "钻石") + "[-]";
                        GameNotificationBoard.showBoard(info, GameNotificationBoard.MessageLevel.High_level);
                    }
                }
            }
    }

    //解析解析发送消息
    public void TASKSERVER_CHAT(string msg)
    {
        // Needs a GameObject named Panel with a NewChatPanel child that holds a FloatChatManager;
        // the raw body is pushed there before decoding. A seat dialog follows only in game and
        // only for type 2.
        Debug.Log("解析聊天=" + msg);
        GameObject chat = GameObject.Find("Panel").transform.FindChild("NewChatPanel").gameObject;
        if (chat != null)
        {
            chat.GetComponent<FloatChatManager>().TaskpushText(msg);
        }
        Hashtable jsonObjs = MiniJSON.jsonDecode(msg) as Hashtable;
        if (jsonObjs == null)
            return;
        
        string from = jsonObjs["fun"].ToString();
        string text = jsonObjs["msg"].ToString();
        int type = Convert.ToInt32(jsonObjs["type"].ToString());//2 小喇叭聊天

        NChatMsg chatmsg = new NChatMsg(null);
        chatmsg.fromname = from;
        chatmsg.msg = text;
        if (Global.isInGame() && type == 2)
        {
            this.GetComponent<ChatDataHandler>().ShowDialogOnSeat(chatmsg);
        }                                                                  
    }

    //解析发送游戏中心任务 结果
    public void TASKSERVER_TASK_GameCenter(string msgBody)
    {
        Debug.Log("msgBody=" + msgBody);
        Hashtable jsonObjs = MiniJSON.jsonDecode(msgBody) as Hashtable;
        if (jsonObjs == null)
            return;

        // Reads count entries from the task list, so count must not exceed the list's length.
        int count = Convert.ToInt32(jsonObjs["count"]);

        ArrayList list = jsonObjs["task"] as ArrayList;

        for (int i = 0; i < count; i++)
        {
            Hashtable taskdata = list[i] as Hashtable;

            int tid = Convert.ToInt32(taskdata["tid"]);

            int state = Convert.ToInt32(taskdata["state"]);

            int ctype = Convert.ToInt32(taskdata["ctype"]);

            int btype = Convert.ToInt32(taskdata["btype"]);

            string bonus = Convert.ToString(taskdata["bonus"]);

            int rel = Convert.ToInt32(taskdata["rel"]);

            int total = Convert.ToInt32(taskdata["total"]);

            int num = Convert.ToInt32(taskdata["num"]);
        }

    }

    //解析苹果GameCenter
    public void ReportProgress(string achievementId, double progress)
    {
        // Enables the default completion banner, then reports only for an authenticated local
        // user; the outcome arrives later in HandleProgressReported.
        UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementId, progress, HandleProgressReported);
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    void HandleProgressReported(bool success)
    {
        Debug.Log("*** HandleProgressReported: success = " + success);
    }
    #endregion
    void HandleAuthenticated(bool success)
    {
        Debug.Log("*** HandleAuthenticated: success = " + success);
        // If the authentication was successful, it's possible to get achievements
        if (success)
            Social.LoadAchievements(HandleAchievementsLoaded);
    }
    void HandleAchievementsLoaded(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        Debug.Log("*** HandleAchievementsLoaded");
        foreach (UnityEngine.SocialPlatforms.IAchievement achievement in achievements)
        {
            Debug.Log("*   achievement = " + achievement);
        }
    }
}
