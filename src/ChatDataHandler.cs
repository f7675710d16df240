/*
 * Runs the client side of the chat connection as one scene component. The first instance
 * subscribes to the shared socket and connects after a two-second delay. It logs in with keys from
 * the stored user data and sends a heartbeat every PINGTIME seconds. Incoming packs are routed by
 * type in onReceive to handlers that show notices and chat text, and that keep HallInfo's online
 * player list and each room's online count in step. Outgoing calls go through send, which queues
 * packs while connected is 0; the queue drains one pack per frame once the online list has arrived
 * and connected becomes 2.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using FluorineFx.AMF3;
using FluorineFx;
using Cyrador.Game;
using UnityEngine;

public class ChatDataHandler : MonoBehaviour
{
	public static GameObject OnlinePlayer;
	/// <summary>
	/// The first instance to wake. Later instances see it already set and stay passive, because
	/// Start and Update return unless onlyone is this instance.
	/// </summary>
	private static ChatDataHandler onlyone;
	public static NChatMsg[] chatInfo = new NChatMsg[ 3 ];
	/// <summary>
	/// 0 while disconnected, 1 after the socket connects and the login is sent, 2 after the online
	/// list arrives. send queues only at 0, while Update flushes the queue only above 1.
	/// </summary>
	public int connected = 0;
	/// <summary>
	/// Packs built by send while connected is 0, kept in order and sent one per frame by Update.
	/// </summary>
	private readonly List<NDataPack> offlinemsgs = new List<NDataPack> ();
	public static float PINGTIME = 10;
	/// <summary>
	/// Seconds left until the next heartbeat. It starts at 10, so the first heartbeat goes out
	/// about ten seconds after updates begin.
	/// </summary>
	private float deltatime = 10;
	
	ByteSocketHanler socket;
	private int talk;
	private string tmpPrivate;
	private string tmpworld;
	void Awake ()
	{
	   // When LoginSceneManager.IsTaskSever is set the component is disabled, so Start and Update
	   // do not run. This happens before the duplicate check, so it applies to every instance.
	   GetComponent<ChatDataHandler>().enabled = LoginSceneManager.IsTaskSever?false:true;
		if (onlyone != null) {
			// A duplicate only refreshes the static OnlinePlayer lookup and leaves the socket
			// handlers to the first instance.
			findHallObject ();
			return;
		}
		onlyone = this;
		
		socket = GameObject.Find ("Socket").GetComponent<ByteSocketHanler> ();
		// The socket events are subscribed only on the first instance, so each pack reaches
		// onReceive once.
		socket.OnReceive += onReceive;
		socket.onSocketDisconnect += onSocketDisconnect;
		socket.onSocketConnect += onSocketConnect;
		findHallObject ();
	}
	
	
	public void findHallObject ()
	{
		// This is null when no object of that name is in the scene; each use of OnlinePlayer below
		// checks for null first.
		OnlinePlayer = GameObject.Find ("OnlinePlayerButton");
	}
	
	
	// Use this for initialization
	void Start ()
	{	
		if (onlyone != this)
			return;
		
		// Connects only if the socket is not already up, after the two-second wait in
		// delayConnect.
		if (!socket.isConnected)
			StartCoroutine (delayConnect ());
	}
	
	IEnumerator delayConnect ()
	{
		yield return new WaitForSeconds (2);
		socket.connectServer ();
		 
        Debug.LogError("ChatDataHandler-----------------");
	}
	
	//---------------------------------------socket code
	
	void Update ()
	{
		if (onlyone != this)
			return;
		
		// Countdown heartbeat: with PINGTIME 10, IDLE is sent once about 10 seconds of frame time
		// have passed, and then the timer restarts at 10.
		if (deltatime > 0) {	
			deltatime -= Time.deltaTime;		
		} else {
			deltatime = PINGTIME;
			IDLE ();			
		}
		
		// At most one queued pack is sent per frame, oldest first, and only after UPID_ONLINE_LIST
		// has set connected to 2.
		if (connected > 1 && offlinemsgs.Count > 0) {
			socket.send (offlinemsgs [0]);
			offlinemsgs.RemoveAt (0);
		}
	}
	
	public void onSocketConnect ()
	{
		Debuger.log ("Chat login!!");
		
		// This is set before the login send below, so that pack goes straight to the socket
		// instead of the queue.
		connected = 1;
		
		
		ChatLogin login = new ChatLogin ();
		// UserData.shortpkey is a JSON object whose nn, uid, un and key entries become the login
		// fields. A missing entry or a non-numeric uid throws here.
		Hashtable h = MiniJSON.jsonDecode (UserData.shortpkey) as Hashtable;
		login.nickname = h ["nn"].ToString ();
		login.uid = int.Parse (h ["uid"].ToString ());
		login.username = h ["un"].ToString ();		
		login.pkey = (string)h ["key"];
		send (NET_PROTO.CHAT_LOGIN, login);
	}
	
	/// <summary>
	/// Communicates with the server|
	/// </summary>
	public void send (int cmd, NDataObject body)
	{	
		// The second constructor argument is 0 for every outgoing pack.
		NDataPack pack = new NDataPack ((short)cmd, 0, body);
		
		if (connected == 0) {
			offlinemsgs.Add (pack);
		} else {
			socket.send (pack);
		}
	}
	
	
	public void onSocketDisconnect ()
	{
		// Later sends queue until onSocketConnect sets connected again; nothing in this class
		// reconnects.
		connected = 0;
	}
	
	public void onReceive (NDataPack pack)
	{
		if (null == pack) {
			return;
		}
		
		// Pack types without a case are ignored.
		switch (pack.type ()) {
		case NET_PROTO.CHAT_MSG:            	
			// The whole pack is also passed so the handler can copy its result code.
			CHAT_MSG (pack.body (), pack);	                
			break;
		case NET_PROTO.CHAT_LOGIN:          
			CHAT_LOGIN (pack.body ());
			break;            
		case NET_PROTO.UPID_CHANGE_INFO:
			UPID_CHANGE_INFO (pack);
			break;
		case NET_PROTO.UPID_CHANGE_ROOM_INFO:
			UPID_CHANGE_ROOM_INFO (pack);
			break;
		case NET_PROTO.UPID_CHAT_NOTIFY:
			UPID_CHAT_NOTIFY (pack);
			break;
		case NET_PROTO.CHAT_ONLINE_LIST:
			UPID_ONLINE_LIST (pack.body ());
			break;
		case NET_PROTO.UPID_CLEAN_CHAT:
			UPID_CLEAN_CHAT (pack);
			break;
		}
	}
	
	private void UPID_CHAT_NOTIFY (NDataPack bytes)
	{
		NChatNotify body = new NChatNotify ();
		body.readExternal (bytes.body ());
		
		string notifyStr = body.msg;
		
		string currentLang = string.Empty;
		// zh_CN looks for the zh_TW marker.
		if (LangPack.defaultLang == "zh_CN") {
			currentLang = "zh_TW";
		} else {
			currentLang = LangPack.defaultLang;
		}
		
		// The notice for the current language ends just before "|" plus the language code. For
		// example, with language en and msg "Hi|en...", the board shows "Hi". Without the marker
		// the whole msg is shown.
		string toTarList = "|" + currentLang;
		
		if (notifyStr.Contains (toTarList)) {
			int idx = notifyStr.IndexOf (toTarList);
			string toShowStr = notifyStr.Substring (0, idx);
			Debug.LogError ("Gonggao=" + toShowStr);
			GameNotificationBoard.showBoard (toShowStr, GameNotificationBoard.MessageLevel.Highest_level);
		} else {
			GameNotificationBoard.showBoard (notifyStr, GameNotificationBoard.MessageLevel.Highest_level);
		}

		Debug.Log ("聊天,公告:" + notifyStr + "body.msg=" + body.msg);
	}
	
	private void UPID_CHANGE_ROOM_INFO (NDataPack bytes)
	{
		// The room list is only logged; room counts are not updated from this pack.
		NRoomList list = new NRoomList ();
		list.readExternal (bytes.body ());
		foreach (NRoomInfo info in list.list) {		
			Debug.Log ("roomid,tableid" + info.roomid + "," + info.tableid + ",onlinenum:" + info.onlinenum);		
		}
	}
	
	/**
	 * 接收到聊天室消息
	 * */
	protected void CHAT_MSG (ByteArray bytes, NDataPack pack)
	{
		NChatMsg body = new NChatMsg ();
		body.readExternal (bytes);
		// result is not part of the read schema, so it is copied from the pack header.
		body.result = pack.result ();
		// GM messages are parsed as name|points/... For example, "abc|500/x" shows abc and 500 at
		// normal level. "abc|x", with no slash, shows the name with the third text at high level.
		// A message without "|" shows nothing.
		if (body.type == NChatMsg.TYPE_GM) {		
			string notifyStr = body.msg;
			string broadcast = string.Empty;
			int chatidx = -1;
			string playname = string.Empty;
			if (notifyStr.Contains ("|")) {
				
				chatidx = notifyStr.IndexOf ("|");
				playname = notifyStr.Substring (0, chatidx);
				
				if (notifyStr.Contains ("/")) {
					// The points text runs from just after the first '|' to the first '/', so the
					// slash is expected after the bar.
					int paypointidx = notifyStr.IndexOf ("/");
					
					string playpoint = notifyStr.Substring (chatidx + 1, paypointidx - chatidx - 1);
					
					broadcast = LangPack.getLang ("Diammond_Message", string.Empty) + "<color=#fdff21>" + playname + "</color>" + LangPack.getLang ("Diammond_Message1", string.Empty) + "<color=#fdff21>" + playpoint + "</color>" + LangPack.getLang ("Diammond_Message2", string.Empty);
					
					GameNotificationBoard.showBoard (broadcast, GameNotificationBoard.MessageLevel.Normal_level);
					
				} else {
					//通知
					broadcast = LangPack.getLang ("Diammond_Message", string.Empty) + "<color=#fdff21>" + playname + "</color>" + LangPack.getLang ("Diammond_Message1", string.Empty) + LangPack.getLang ("Diammond_Message3", string.Empty);
					
					GameNotificationBoard.showBoard (broadcast, GameNotificationBoard.MessageLevel.High_level);
				}
			}
			
			
			Debug.Log ("####body.msg=" + body.msg + "====LangPack .defaultLang===>" + LangPack.defaultLang);
			
		} else if (body.type == NChatMsg.TYPE_RESULT_SYSTEM) {
			// System result messages are dropped with no display and no final log line.
			return;
		} else {
			// In a game the text goes to the float chat. In the hall it goes to both the float
			// message and the chat panel, each only if present.
			if (Global.isInGame ()) {
				if (FloatChatManager.intance != null) {
					FloatChatManager.intance.pushText (body);
				}
			} else if (Global.isInHall ()) {
				
				if (HallFloatChatMsg.intance != null) {
					HallFloatChatMsg.intance.AddChatMsg (body);
				}
				GameObject chatB = GameObject.Find ("ChatBGameObject");
				if (chatB != null) {
					chatB.GetComponent<HallGameChatManager> ().pushText (body);
				}
			}
			// World chat during a game also gets a bubble over the sender's seat.
			if (Global.isInGame () && body.type == NChatMsg.TYPE_WORLD) {
				ShowDialogOnSeat (body);
			}
		}
		Debug.Log ("####body.msg=" + body.msg + "body.type=" + body.type + "/Global.isInHall ()--" + Global.isInHall ());
	}
	
	/**
	 * 玩家聊天室信息
	 * */
	protected void UPID_CHANGE_INFO (NDataPack bytes)
	{
		NChatInfo body = new NChatInfo ();
		// cmd carries the pack result. It is set before reading because it is not in the read
		// schema.
		body.cmd = bytes.result ();
		body.readExternal (bytes.body ());		
		if (body.uid == HallInfo.instance.player.uid) {
			Debug.Log ("########CHANGE!!!!!####:" + body.uid + "=" + body.tableid + "=" + body.roomidx);
		}
		// onlineListSort maps a uid to a cached NChatInfo. Room online counts are adjusted by
		// comparing the cached room id with the new one.
		if (HallInfo.instance.onlineListSort.ContainsKey (body.uid)) {
			NChatInfo cachback = HallInfo.instance.onlineListSort [body.uid];
			
			//如果该玩家下线
			if (!body.online) {
				// Going offline drops the player from the old room's count, the online list UI and
				// the cache.
				if (cachback.id != 0) {
					if (RoomData.FindRoomByID (cachback.id.ToString ()) != null) {
						RoomData.FindRoomByID (cachback.id.ToString ()).onlineNum--;
					}
				}
				
	
				if (OnlinePlayer != null) {
					OnlinePlayer.GetComponent<OnLinePlayerScript> ().deleteOnlineItem (body.uid);
				}
				
				HallInfo.instance.onlineListSort.Remove (body.uid);
				
				
			} else {
				
				// Moving between two rooms lowers the old count and raises the new one. The room
				// index is the last character of roomid minus one, so a roomid ending in 3 gives
				// roomidx 2; a non-digit last character makes Convert throw.
				if (cachback.id != 0 && body.id != 0) {
					if (RoomData.FindRoomByID (cachback.id.ToString ()) != null) {
						RoomData.FindRoomByID (cachback.id.ToString ()).onlineNum--;
					}
								
					if (RoomData.FindRoomByID (body.id.ToString ()) != null) {
						RoomData.FindRoomByID (body.id.ToString ()).onlineNum++;
						
						cachback.id = body.id;
						cachback.roomid = body.roomid;						
						RoomData.FindRoomByID (cachback.id.ToString ()).roomidx = Convert.ToInt32 (body.roomid.Substring (body.roomid.Length - 1, 1)) - 1;
						RoomData.FindRoomByID (cachback.id.ToString ()).tableid = body.tableid;
						
					}
					
				} else if (body.id == 0) {
					
					
					// Leaving a room (new id 0) only lowers the old room's count.
					if (RoomData.FindRoomByID (cachback.id.ToString ()) != null) {
						RoomData.FindRoomByID (cachback.id.ToString ()).onlineNum--;
						cachback.id = body.id;
						cachback.roomid = body.roomid;

					}
					
				} else if (cachback.id == 0) {
					
					// Entering a room from none raises the new room's count and takes its index
					// and table from the update.
					if (RoomData.FindRoomByID (body.id.ToString ()) != null) {
						RoomData.FindRoomByID (body.id.ToString ()).onlineNum++;
						cachback.id = body.id;
						cachback.roomid = body.roomid;
						
						RoomData.FindRoomByID (cachback.id.ToString ()).roomidx = Convert.ToInt32 (body.roomid.Substring (body.roomid.Length - 1, 1)) - 1;
						RoomData.FindRoomByID (cachback.id.ToString ()).tableid = body.tableid;
						
					}
				}
				

				// body has already consumed the stream, so it is rewound and read again into the
				// cached object. The cached object then holds every field of this update while
				// staying the same instance in the dictionary.
				bytes.body ().Position = 0;
				cachback.readExternal (bytes.body ());
				
			}
		} else {
			
			// An unknown uid is cached and listed, and it is counted in its room when id is
			// nonzero.
			HallInfo.instance.onlineListSort.Add (body.uid, body);
			
			if (OnlinePlayer != null) {
				OnlinePlayer.GetComponent<OnLinePlayerScript> ().AddOnlineItem (body);
			}
			
			if (body.id != 0) {
				if (RoomData.FindRoomByID (body.id.ToString ()) != null) {
					RoomData.FindRoomByID (body.id.ToString ()).onlineNum++;
				}
			}
		}

        
	}
	
	//清理聊天室信息
	protected void UPID_CLEAN_CHAT (NDataPack bytes)
	{
	}
	
	protected void UPID_ONLINE_LIST (ByteArray bytes)
	{
		// Reaching 2 lets Update start flushing queued packs.
		connected = 2;		
		Debug.Log ("#############UPID_ONLINE_LIST");
		
		NChatOnlineList body = new NChatOnlineList ();
		body.readExternal (bytes);
		
		// The cache is rebuilt from scratch. Counts are tallied in onlineNumStat first and copied
		// to onlineNum afterwards, so rooms absent from the list end at 0.
		HallInfo.instance.onlineListSort.Clear ();
		for (int i = 0; i < HallInfo.instance.roomlist.Count; i++) {
			HallInfo.instance.roomlist [i].onlineNumStat = 0;
		}
		
		for (int i = 0; i < body.list.Count; i++) {			
			NChatInfo hi = (NChatInfo)body.list [i];
			// A uid listed twice keeps its last entry, but each occurrence is tallied in its room.
			if (!HallInfo.instance.onlineListSort.ContainsKey (hi.uid)) {
				HallInfo.instance.onlineListSort.Add (hi.uid, hi);
			} else {
				HallInfo.instance.onlineListSort [hi.uid] = hi;
			}
			RoomInfo info = RoomData.FindRoomByID (hi.id.ToString ());
			if (info != null) {
				info.onlineNumStat++;
			}
		}
		
		for (int i = 0; i < HallInfo.instance.roomlist.Count; i++) {
			HallInfo.instance.roomlist [i].onlineNum = HallInfo.instance.roomlist [i].onlineNumStat;
		}
		if (GameObject.Find ("OnlinePlayerButton") != null) {
			GameObject.Find ("OnlinePlayerButton").GetComponent<OnLinePlayerScript> ().processOnlineInit ();
		}
		
		
	}
	
	protected void CHAT_LOGIN (ByteArray bytes)
	{	
		// The login reply is not read; it only triggers sending this player's own status.
		CHAT_CHANGE_INFO ();
	}
	
	public void CHAT_CHANGE_INFO ()
	{
		// Room fields come from currentRoomInfo when there is one. Otherwise other.id is 0, the
		// value UPID_CHANGE_INFO treats as not being in a room.
		NChatInfo info = new NChatInfo ();
		info.uid = HallInfo.instance.player.uid;
		info.golds = (ulong)HallInfo.instance.player.chip;
		info.online = true;
		info.other.Add ("username", HallInfo.instance.player.username);
		info.other.Add ("vip", HallInfo.instance.player.vip);
		info.other.Add ("level", HallInfo.instance.player.level);
		
		if (HallInfo.instance.currentRoomInfo != null) {
			info.roomid = HallInfo.instance.currentRoomInfo.roomid;
			info.tableid = HallInfo.instance.currentRoomInfo.tableid;
			info.roomidx = HallInfo.instance.currentRoomInfo.roomidx;

			info.other.Add ("rid", HallInfo.instance.currentRoomInfo.rid);
			// currentRoomInfo.id is a string and must parse as an int.
			info.other.Add ("id", int.Parse (HallInfo.instance.currentRoomInfo.id));
			Debug.Log ("####CHAT_CHANGE_INFO##$$$$$$$$$$=" + info.uid + "=" + info.tableid + "=" + info.roomidx + "/" + info.roomid);
		} else {
			info.other.Add ("id", 0);			
		}
		
		send (NET_PROTO.UPID_CHANGE_INFO, info);
	}
	
	public void CHAT_SEND_MESSAGE (string msg, byte type = 1)
	{		
		print ("chat send::::" + msg);
		NChatMsg ncm = new NChatMsg ();
		ncm.type = type;
		ncm.fromid = HallInfo.instance.player.uid;
		ncm.fromname = HallInfo.instance.player.username;
		ncm.fromnick = HallInfo.instance.player.nickname;
		ncm.msg = msg;		
		print (ncm.ToString ());
		// A vip 9 player sends TYPE_GM whatever type was passed.
		if (HallInfo.instance.player.vip == 9) {
			ncm.type = (byte)NChatMsg.TYPE_GM;
		}
		send (NET_PROTO.CHAT_MSG, ncm);
	}
	//发送钻石卡消息
	public void DiamondCard_SEND_MESSAGE (string msg, byte type =NChatMsg.TYPE_GM)
	{	
		NChatMsg ncm = new NChatMsg ();
		ncm.type = type;
		ncm.fromid = HallInfo.instance.player.uid;
		ncm.fromname = HallInfo.instance.player.username;
		ncm.fromnick = HallInfo.instance.player.nickname;		
		ncm.msg = msg;
		
		send (NET_PROTO.CHAT_MSG, ncm);
	}
	/**
	 * 发送私聊协议
	 * */
	public void PRIVATE_SEND_MESSAGE (int toid, string toname, string tonick, string msg)
	{
		NChatMsg ncm = new NChatMsg ();
		ncm.type = NChatMsg.TYPE_PRIVATE;
		ncm.fromid = HallInfo.instance.player.uid;
		ncm.fromname = HallInfo.instance.player.username;
		ncm.fromnick = HallInfo.instance.player.nickname;
		ncm.toid = toid;
		ncm.toname = toname;
		ncm.tonick = tonick;
		ncm.msg = msg;
		print ("this i s my-----------------------" + ncm.msg);
		send (NET_PROTO.CHAT_MSG, ncm);
	}
	
	/**
	 * 心跳协议
	 * */
	protected void IDLE ()
	{
		// Heartbeat with no body; while disconnected it is queued like any other pack.
		send (NET_PROTO.IDEL, null);
	}
	
	public static void handleDone ()
	{
	}

		//聊天信息显示在对应座位上
	public void ShowDialogOnSeat (NChatMsg body)
	{
		// Without a sender name there is no seat to look up.
		if (body.fromname == null || body.fromname == string.Empty)
			return;
	
		int result = BJPlayerManager.instance.getPos (body.fromname);
		// Only seats 0 to 5 get a bubble; getPos results outside that range are ignored.
		if (result <= -1 || result >= 6)
			return;
			
		Debug.Log ("result(pos)=" + result);
		GameObject portrait = (GameObject)BJPlayerManager.instance.seatList [result];		
		GameObject target = FPanelHelper.CloneObj (portrait.transform, "GamePrefab/ChatBubblePrefab");
		BJGameChatBubble sp = target.GetComponent<BJGameChatBubble> ();
		
		// At seat 0 the bubble sits below the portrait and is turned 180 degrees, and its text is
		// turned back so it reads upright. Other seats get the bubble 70 units above.
		if (result == 0) {
			ChatPos(sp);		
		} else {
			target.transform.localPosition = new Vector3 (0.0f, 70.0f, 0.0f);
		}
		
		// A pending quick-chat phrase replaces the received text once, and the flag is cleared.
		if (FloatChatQuickMsg.Quickchat) {
			sp.msgTxt.text = HandCharacter(FloatChatQuickMsg.chatstr, 17);
			FloatChatQuickMsg.Quickchat = false;
		}else {
			sp.msgTxt.text = HandCharacter(body.msg, 17);
		}
		
		sp.player = portrait.GetComponent<BJGamePlayer> ().player;
		
		// The bubble is destroyed two seconds later.
		StartCoroutine (DelayChatBg (target));
		
	}
	
	IEnumerator DelayChatBg (GameObject obj)
	{
		yield return new WaitForSeconds (2.0f);
	 	UnityEngine.Object.DestroyImmediate(obj.gameObject);
	}
	
	
	private void ChatPos (BJGameChatBubble chatBubble)
	{
		chatBubble.transform.localPosition = new Vector3 (0.0f, -70.0f, 0.0f);
		chatBubble.transform.localRotation = Quaternion.Euler (0f, 0f, 180f);
		chatBubble.msgTxt.transform.localRotation = Quaternion.Euler (0f, 0f, 180f);
	}
	
	/// <summary>
	/// 聊天文字处理,字符串过长则截取
	/// </summary>
	/// <param name="s"></param>
	/// <param name="len"></param>
	/// <returns></returns>
	public string HandCharacter (string s, int len)
	{
		string s2 = s;
		
		// Width counts each character in U+4E00–U+9FA5 as two and every other character as one.
		// Text within len is returned unchanged; otherwise it is cut from the end until its width
		// fits len - 3, and "..." is added. For example, 10 such characters with len 17 have width
		// 20, so they are cut to 7 (width 14) plus "...".
		if (Regex.Replace (s2, "[\u4e00-\u9fa5]", "zz", RegexOptions.IgnoreCase).Length <= len) {
			return s2;
		}
		
		// The first pass keeps the full string, and at i = 0 the width is 0, so the final return
		// is reached only when len is below 3.
		for (int i = s2.Length; i >= 0; i--) {
			s2 = s2.Substring (0, i);
			if (Regex.Replace (s2, "[\u4e00-\u9fa5]", "zz", RegexOptions.IgnoreCase).Length <= len - 3) {
				return s2 + "...";
			}
		}
		
		return "...";
	}
}
