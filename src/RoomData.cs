/*
 * Turns JSON strings from the server, decoded with MiniJSON, into shared static state: endpoint
 * lists for room and chat services, the hall's room list with two lookup dictionaries, a parallel
 * channel list, a common chip list and the player's hall settings. analyzeChannelInfo builds one
 * RoomInfo and one ChannelInfo per entry and appends them in the same order to
 * HallInfo.instance.roomlist and channelsInfo, so selectRoom and BastChatInfo can use one index
 * for both. Chip indexes come from getCoinIndex over coinsList, so they only resolve once
 * analyzeCoinsList has filled that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cyrador.Game;
using System;

public static class RoomData {
	public static  ArrayList roomServices = new ArrayList();
	public static  ArrayList chatServices = new ArrayList();
	public static  ArrayList channelsInfo = new ArrayList();

	//保存当前选中的频道信息
	public static ChannelInfo currentChannelInfo = null;

	//通用筹码列表
	public static List<int> coinsList = new List<int>();
	private static readonly Dictionary<string, RoomInfo> roomlistsort = new Dictionary<string, RoomInfo>();
	/// <summary>
	/// Keyed by RoomInfo.id as built in analyzeChannelInfo and read by the one-argument
	/// FindRoomByID; only the first room per id is kept.
	/// </summary>
	public static readonly Dictionary<string, RoomInfo> roomlistsort2 = new Dictionary<string, RoomInfo>();
	static string comparekey = string.Empty;
	/// <summary>
	/// Builds the same "roomid_rid_tableid" key used when filling roomlistsort, e.g. roomid "a",
	/// rid 3, tableid 1 gives "a_3_1", and returns null when no room has that key.
	/// </summary>
	public static RoomInfo FindRoomByID(string roomid, int rid, int tableid)
	{
		string kid = roomid + "_" + rid.ToString() + "_" + tableid.ToString();
		if (roomlistsort.ContainsKey(kid))
		{
			return roomlistsort[kid];
		}
		else return null;
	}
	public static RoomInfo FindRoomByID(string id)
	{
		if (roomlistsort2.ContainsKey(id))
		{
			return roomlistsort2[id];
		}
		else return null;
	}
	/// <summary>
	/// Replaces roomServices with one entry per element of a JSON array of objects with "host" and
	/// "port". Each element is parsed inside a try, so a bad element only logs a warning and the
	/// loop goes on; elements with a null host are skipped.
	/// </summary>
	public static void analyzeRoomServicesInfo(string roomServicesInfoStr){
		Debuger.log(roomServicesInfoStr);
		ArrayList arrayList = MiniJSON.jsonDecode(roomServicesInfoStr) as ArrayList;
		roomServices.Clear ();
		for (int i = 0; i < arrayList.Count; i++) {
			Hashtable ht = arrayList[i] as Hashtable;
			try {
			string tmpIP = (string)ht["host"];
			// Reading the port through ToString accepts it as either a JSON number or a string.
			int tmpPort = int.Parse(ht["port"].ToString());
			if(tmpIP!=null){
				RoomServiceInfo point = new RoomServiceInfo(tmpIP, tmpPort);
				roomServices.Add (point);
				
			}
				MonoBehaviour.print("----IP:"+tmpIP+" PORT:"+tmpPort);
			} catch(Exception e ){
				Debug.LogWarning(e.ToString());
			}
		}
		
	}

	/// <summary>
	/// Here the port is cast to string before parsing, so each port must arrive as a JSON string;
	/// there is no try, so one bad element stops the whole parse.
	/// </summary>
	public static void analyzeChatServicesInfo(string roomServicesInfoStr){
		ArrayList arrayList = MiniJSON.jsonDecode(roomServicesInfoStr) as ArrayList;
		chatServices.Clear ();

		for (int i = 0; i < arrayList.Count; i++) {
			Hashtable ht = arrayList[i] as Hashtable;
			string tmpIP = (string)ht["host"];
			int tmpPort =  int.Parse((string)ht["port"]);
			if(tmpIP!=null){
				RoomServiceInfo point = new RoomServiceInfo(tmpIP, tmpPort);
				chatServices.Add (point);
			}
		}	
	}



	public static void analyzeChannelInfo(string channelStr){

		
		ArrayList arrayList = MiniJSON.jsonDecode(channelStr) as ArrayList;
		// Both dictionaries are cleared only in this branch, when roomlist already exists.
		if (HallInfo.instance.roomlist!=null) {
			HallInfo.instance.roomlist.Clear();
			roomlistsort.Clear();
			roomlistsort2.Clear();
		}
		else
			HallInfo.instance.roomlist=new List<RoomInfo>();
		channelsInfo.Clear ();
		for (int i = 0; i < arrayList.Count; i++) {
			Hashtable ht = arrayList[i] as Hashtable;

				ChannelInfo tmpChannelInfo = new ChannelInfo();
				RoomInfo  Clone =new RoomInfo();
				
			Clone.roomid=(string)ht["roomid"];
			var tablename = Convert.ToString(ht["tablename"]);
			if(!string.IsNullOrEmpty(tablename))
			{
				
				// Four server table names get display names; any other name is kept unchanged.
				switch (tablename) 
				{
				case "Beginner":
					Clone.tableName = "Newbie";
					break;
				case "Primary":
					Clone.tableName = "Junior";
					break;
				case "Advanced":
					Clone.tableName = "Amateur";
					break;
				case "Master":
					Clone.tableName = "Senior";
					break;
				default:
					Clone.tableName = tablename;
					break;
				}
				
				
			}
				Clone.onlineMaxNum=int.Parse((string)ht["onlineMaxNum"]);
				Clone.maxBanker = int.Parse((string)ht["maxBanker"]);
				Clone.type = int.Parse (ht["index"].ToString());
			// tableid is fixed at 1, so every roomlistsort key ends in "_1" and every id ends in
			// "01".
			Clone.tableid=1;
				Clone.minbosscoin=int.Parse((string)ht["minbosscoin"]);
				string temp = (string)ht["lmchip"];
			// lmchip holds "low|high", e.g. "10|500" gives LessBet 10 and MaxBet 500.
			Clone.LessBet=int.Parse(temp.Split('|')[0]);
			Clone.MaxBet=int.Parse(temp.Split('|')[1]);
			Clone.baseChip = (string)ht["base"];
				Clone.betLeast = int.Parse((string)ht["betLeast"]);
				Clone.minBringChip = int.Parse((string)ht["minBringChip"]);
				Clone.maxBringChip = int.Parse((string)ht["maxBringChip"]);
			Clone.coinsListStr=(string)ht["chipset"];
			Clone.rid= int.Parse((string)ht["rid"]);
			Clone.roomtype= int.Parse((string)ht["roomtype"]);
			// The id joins roomtype, type, rid and the last two characters of "00"+tableid:
			// roomtype 2, type 3, rid 15, tableid 1 gives "2"+"3"+"15"+"01" = "231501".
			Clone.id=Clone.roomtype.ToString()+Clone.type.ToString()+Clone.rid.ToString()+("00"+Clone.tableid).Substring(("00"+Clone.tableid).Length-2,2);
			MonoBehaviour.print(Clone.tableName);
			Clone.handleCoinsList();
			HallInfo.instance.roomlist.Add(Clone);

			// roomlistsort is keyed by "roomid_rid_tableid", matching the three-argument
			// FindRoomByID, and only the first room seen for a key is stored.
			string _key = Clone.roomid + "_" + Clone.rid.ToString() + "_" + Clone.tableid.ToString();
			if (!roomlistsort.ContainsKey(_key))
			{
				roomlistsort.Add(_key, Clone);
			}
			if (!roomlistsort2.ContainsKey(Clone.id))
			{
				roomlistsort2.Add(Clone.id, Clone);
			}
			
				// The channel is filled from the same entry but keeps the raw server table name
				// rather than the mapped display name.
				tmpChannelInfo.roomID = (string)ht["roomid"];
				tmpChannelInfo.tableName = (string)ht["tablename"];
				tmpChannelInfo.tabeID = 1;
				tmpChannelInfo.onlineMaxNum=int.Parse((string)ht["onlineMaxNum"]);
				tmpChannelInfo.maxBanker = int.Parse((string)ht["maxBanker"]);
				tmpChannelInfo.name = (string)ht["name"];
				tmpChannelInfo.index = int.Parse((string)ht["index"]);
				tmpChannelInfo.roomBase = (string)ht["base"];
				tmpChannelInfo.betLeast = int.Parse((string)ht["betLeast"]);
				tmpChannelInfo.infoid=int.Parse((string)ht["infoid"]);
				tmpChannelInfo.minbosscoin=int.Parse((string)ht["minbosscoin"]);
				tmpChannelInfo.minBringChip = int.Parse((string)ht["minBringChip"]);
				tmpChannelInfo.maxBringChip = int.Parse((string)ht["maxBringChip"]);

				tmpChannelInfo.coinsListStr = (string)ht["chipset"];
				tmpChannelInfo.rID= int.Parse((string)ht["rid"]);

			string temp2 = (string)ht["lmchip"];
			tmpChannelInfo.lowBet=int.Parse(temp2.Split('|')[0]);
			tmpChannelInfo.highBet=int.Parse(temp2.Split('|')[1]);
				
				MonoBehaviour.print("Channel:"+tmpChannelInfo.roomID);
				channelsInfo.Add (tmpChannelInfo);
			
		}
		//在线人数为0时无法进入的频道进行入场人数处理
		if (HallInfo.instance.onlineListSort.Count >0) {
			// Counts online entries per room by looking each entry's id up in roomlistsort2. The
			// first time a room is hit its counter is reset and flagged, so three entries with id
			// 231501 give that room onlineNumStat 3.
			NChatInfo[] newSortlist = new NChatInfo[HallInfo.instance.onlineListSort.Count];
			HallInfo.instance.onlineListSort.Values.CopyTo(newSortlist,0);
		for(int i=0;i<newSortlist.Length;i++){
				NChatInfo item= newSortlist[i];
			RoomInfo room = FindRoomByID(item.id.ToString());
			if(room!=null){
				if (!room.onlineNumByChatUpdate){
					room.onlineNumByChatUpdate = true;
					room.onlineNumStat = 0;
				}
				room.onlineNumStat++;

			}
		}
		// Every room is then flagged and its onlineNum copied from the counter, including rooms
		// that no entry matched.
		for(int j =0;j<HallInfo.instance.roomlist.Count;j++)
		{
			HallInfo.instance.roomlist[j].onlineNumByChatUpdate = true;
			HallInfo.instance.roomlist[j].onlineNum = HallInfo.instance.roomlist[j].onlineNumStat;
		}
			}
	
	}

	//解析房间筹码列表
	public static void analyzeCoinsList(string coinsListStr){
		// Values are appended without clearing coinsList, after which each existing channel's chip
		// indexes are rebuilt against it.
		ArrayList arrayList = MiniJSON.jsonDecode(coinsListStr) as ArrayList;


		for (int i = 0; i < arrayList.Count; i++) {
			coinsList.Add(int.Parse(arrayList[i].ToString()));
		}

		//补充channel list的筹码信息
		for (int i = 0; i < channelsInfo.Count; i++) {
			((ChannelInfo)channelsInfo[i]).handleCoinsList();
		}
	}
	
	//解析房间任务转盘信息
	public static void analyzeturnPlateList(string turnPlateStr){
        
		Debug.Log("turnPlateStr=" + turnPlateStr);
		// Returns early unless the JSON is an object. A missing "turn_plate", "stones",
		// "room_type" or "task" key yields null, which Convert.ToInt32 turns into 0.
		Hashtable ht = MiniJSON.jsonDecode(turnPlateStr) as Hashtable;

		if(ht == null)
		    return;

		//转盘信息
		HallInfo.instance.player.turn_plate = Convert.ToInt32(ht["turn_plate"]);
		HallInfo.instance.player.turn_stones = Convert.ToInt32(ht["stones"]);

		HallInfo.instance.player.room_type = Convert.ToInt32(ht["room_type"]);
		if (ht.ContainsKey("roomtype")) {
			HallInfo.instance.player.roomtype = ht["roomtype"] as ArrayList;
		} else {	
			HallInfo.instance.player.roomtype = new ArrayList ();
		}

		// The task flag is set only when "task" is exactly 1.
		LoginSceneManager.IsTaskSever = Convert.ToInt32(ht["task"]) == 1;
		if(ht.ContainsKey("product"))
		{
			HallInfo.instance.player.product = ht["product"] as ArrayList;
		}
		else{
			HallInfo.instance.player.product = new ArrayList();
		}
		// show_agent and ActiveNew keep their previous values when their keys are absent.
		if(ht.ContainsKey("show_agent"))
		{
			HallInfo.instance.player.show_agent = Convert.ToInt32(ht["show_agent"]);
		}
		if(ht.ContainsKey("ActiveNew"))
		{
			HallInfo.instance.player.ActiveNew = Convert.ToInt32(ht["ActiveNew"]);
		}

		if (ht.ContainsKey("activity_time")) {
			HallInfo.instance.player.activity_time = new ArrayList();
			// If "activity_time" is present but not an array, the as cast stores null.
			HallInfo.instance.player.activity_time = ht["activity_time"] as ArrayList;

		}

		Debug.Log("product=" + HallInfo.instance.player.product.Count + "==>rooom_type=" + HallInfo.instance.player.room_type);
	}
	/// <summary>
	/// Null or empty data is ignored; otherwise the string must be an integer or Convert.ToInt32
	/// throws.
	/// </summary>
	public static void analyzeTuserData(string data){
		Debug.Log("analyzeTuserData="+data);
		if (string.IsNullOrEmpty(data))
							return;
		HallInfo.instance.player.viptusers=Convert.ToInt32(data);
	}

	/// <summary>
	/// Linear search returning the position of the first chip equal to coin, or -1 when none
	/// matches.
	/// </summary>
	public static int getCoinIndex(long coin){
		for (int i = 0; i < coinsList.Count; i++) {
			if(coinsList[i] == coin){
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// A negative index clears both selections. Otherwise the same index reads roomlist and
	/// channelsInfo, which relies on analyzeChannelInfo having filled them in step; an index past
	/// the end throws. The ChatDataHandler on the "Socket" object is then told of the change if
	/// that object exists.
	/// </summary>
	public static void selectRoom(int index){

		if(index<0){ //传人负数 置空当前选择
			HallInfo.instance.currentRoomInfo = null;
			currentChannelInfo = null;
		}else{
			HallInfo.instance.currentRoomInfo = HallInfo.instance.roomlist[index];
			
			currentChannelInfo = (ChannelInfo)channelsInfo[index];
		}

		GameObject socketObj = GameObject.Find("Socket");
		if (socketObj != null) {
			socketObj.GetComponent<ChatDataHandler>().CHAT_CHANGE_INFO();
		}
	}


	/// <summary>
	/// Performs the same steps as selectRoom.
	/// </summary>
	public static void BastChatInfo(int index){

		if(index<0){ //传人负数 置空当前选择
			HallInfo.instance.currentRoomInfo = null;
			currentChannelInfo = null;
		}else{
			HallInfo.instance.currentRoomInfo = HallInfo.instance.roomlist[index];
			
			currentChannelInfo = (ChannelInfo)channelsInfo[index];
		}
		
		GameObject socketObj = GameObject.Find("Socket");
		if (socketObj != null) {
			socketObj.GetComponent<ChatDataHandler>().CHAT_CHANGE_INFO();
		}
	}

}
/// <summary>
/// Host and port of one room or chat service; the constructor always overwrites the -1 port
/// default.
/// </summary>
public class RoomServiceInfo{
	public string ipAddress;
	public int port = -1;
	public RoomServiceInfo(string inIPAddress,int inPort){
		this.ipAddress = inIPAddress;
		this.port = inPort;
	}
}

public class ChannelInfo{
	public string roomID;
	public string name;
	public int infoid = -1;
	public int index = -1;
	public string roomBase;
	public string coinsListStr;
	/// <summary>
	/// Runs parallel to coinsList: each entry is that chip's position in RoomData.coinsList, or -1
	/// when it is not there.
	/// </summary>
	public List<int> coinsIndexList = new List<int>();
	public List<long> coinsList = new List<long>();
	public int tabeID = -1;
	public string tableName;
	public int onlineMaxNum = -1; //房间人数上限
	public int maxBanker = -1; //房间排庄人数ID
	public int minbosscoin; //庄家携带
	public int lowBet;
	public int highBet;

	public int betLeast = -1; //最小带入
	public int minBringChip = -1;//携带下限
	public int maxBringChip = -1; //携带上限

	public int rID = -1;
	public ChannelInfo(){

	}

	/// <summary>
	/// Appends rather than replaces. With coinsListStr "100|500" and RoomData.coinsList [100,
	/// 1000], coinsList gets 100 and 500, and coinsIndexList gets 0 and -1. coinsListStr must be
	/// set and hold only integers.
	/// </summary>
	public void handleCoinsList(){
		string[] tmpArr = coinsListStr.Split('|');
		for (int j = 0; j < tmpArr.Length; j++) {
			long tmpLong = long.Parse(tmpArr[j]);
			this.coinsList.Add(tmpLong);
			this.coinsIndexList.Add(RoomData.getCoinIndex(tmpLong));
		}
	}
}
