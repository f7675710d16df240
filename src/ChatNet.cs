/*
 * Defines the chat message bodies that ChatDataHandler sends and reads. Each class lists its typed
 * fields in structDefine in its constructor. Its properties store and fetch values by those field
 * names through SET and GET, with a default when a value is absent. NChatOnlineList and NRoomList
 * hold arrays of NChatInfo and NRoomInfo. NChatInfo also takes extra player data from its other
 * object through the f_other callback registered with that field.
 */
using System.Collections;
using FluorineFx.AMF3;
using FluorineFx;
using System;

public class ChatLogin:NDataObject
{
	
	/// <summary>
	/// objectSrc is ignored and the base gets null. The properties below are setters only, so this
	/// type is only filled for sending.
	/// </summary>
	public ChatLogin (object objectSrc=null) : base(null){
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, "uid"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_STRING, "username"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_STRING, "nickname"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_STRING, "pkey"));
	}
	public string pkey {
		set{SET("pkey",value);}
	}
	public int uid {
		set {SET("uid", value);}
	}
	
	public string username {
		set {SET("username", value);}
	}
	
	public string nickname {
		set {SET("nickname", value);}
	}
}

/// <summary>
/// A chat line with a sender, an optional recipient, text and an other object; type picks the
/// channel using the byte codes below.
/// </summary>
public class NChatMsg  : NDataObject
{
//		0,私聊
//	    1,房间（世界）聊天
//	    2,全服聊天
//	    3,游戏桌聊天
//	    201,聊天室广播
	//		200,聊天室系统消息
//	    202，GM消息
//	    255,封杀大喇叭
	public const byte TYPE_ALL				= 2;
	public const byte TYPE_WORLD			= 1;
	public const byte TYPE_PRIVATE			= 0;
	public const byte TYPE_ROOM				= 3;
	/// <summary>
	/// ChatDataHandler.CHAT_MSG drops 200 on receipt and parses 202 as a diamond notice; vip 9
	/// players always send 202.
	/// </summary>
	public const byte TYPE_RESULT_SYSTEM	= 200;
	public const byte TYPE_RESULT_BROADCAST	= 201;	
	public const byte TYPE_GAME_BROADCAST	= 203;
	public const byte TYPE_GM		 		= 202;
	public const byte TYPE_BLOCK			= 255;

	public NChatMsg (UnityEngine.Object objectSrc = null):base(null){
		// Defaults are set before the schema is added: world channel, no recipient and an empty
		// sender.
		type = TYPE_WORLD;
		
		toid = 0;
		tonick = string.Empty;
		toname = string.Empty;
		fromid = 0;
		fromname = string.Empty;
		fromnick = string.Empty;
		
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_BYTE, "type"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, "fromid"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, "fromname"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, "fromnick"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, "toid"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, "toname"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, "tonick"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, "msg"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_OBJECT, "other"));
	}
	
	public byte type {
		get
		{
			// An absent type is stored as TYPE_WORLD on first read, so this getter can change the
			// object.
			if(GET("type",null)==null){
				SET("type",TYPE_WORLD);
			}
			return (byte)GET("type",TYPE_WORLD);
		}
		set {SET("type",value);}
	}
	
	public int fromid{
		get {return (int)GET("fromid",0);}
		set {SET("fromid",value);}
	}

	public string fromnick {
		get {return (string)GET("fromnick",string.Empty);}
		set {SET("fromnick",value);}
	}
	
	public string fromname{
		get {return (string)GET("fromname",string.Empty);}
		set {SET("fromname",value);}
	}
	
	public string tonick {
		get {return (string)GET("tonick",string.Empty);}
		set {SET("tonick",value);}
	}
		
	public string toname{
		get {return (string)GET("toname",string.Empty);}
		set {SET("toname",value);}
	}
	
	public int toid{
		get {return (int)GET("toid",0);}
		set {SET("toid",value);}
	}

	public string msg{
		// Unlike the other strings, msg defaults to null when absent.
		get {return (string)GET("msg",null);}
		set {SET("msg",value);}
	}
	
	/// <summary>
	/// result is not in structDefine; ChatDataHandler copies it from the pack header.
	/// </summary>
	public int result{
		get {return (int)GET("result",0);}
		set {SET("result",value);}
	}
	
	public FluorineFx.ASObject other	{
		get {return (FluorineFx.ASObject)GET("other",null);}
		set {SET("other",value);}
	}
}

public class NChatNotify  : NDataObject
{
	public NChatNotify (UnityEngine.Object objectSrc = null):base(null){
		
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, "msg"));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_OBJECT, "other"));
		
		// Starts with an empty other object, so a freshly built notice has a non-null other.
		other = new FluorineFx.ASObject ();
	}
	
	public string msg{
		get {return (string)GET("msg",string.Empty);}
		set {SET("msg",value);}
	}
	public FluorineFx.ASObject other	{
		get {return (FluorineFx.ASObject)GET("other",null);}
		set {SET("other",value);}
	}
}
//聊天室玩家列表信息
public class NChatOnlineList  : NDataObject
{ 
	public NChatOnlineList (UnityEngine.Object objectSrc = null):base(null){
		// list starts empty. Its items are declared as NChatInfo, which UPID_ONLINE_LIST relies on
		// when it casts them.
		list = new ArrayList ();
		
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_ARRAY, "list", NDataType.TYPE_DATAOBJECT, typeof(NChatInfo)));
	}
	
	public ArrayList list {
		get {return (ArrayList)GET("list",null);}
		set {SET("list",value);}
	}
}

public class NRoomInfo  : NDataObject
{
	/// <summary>
	/// Field-name keys shared by the schema and the properties, so the two use the same names.
	/// </summary>
	private const string roomid_str = "roomid";
	private const string tableid_str = "tableid";
	private const string onlinenum_str = "onlinenum";
	
	public NRoomInfo (UnityEngine.Object objectSrc = null):base(null){
		
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, roomid_str));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, tableid_str));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, onlinenum_str));
	}
	
	public string roomid {
		get {return (string)GET(roomid_str,string.Empty);}
		set {SET(roomid_str,value);}
	}
	public int tableid {
		get {return (int)GET(tableid_str,0);}
		set {SET(tableid_str,value);}
	}
	public int onlinenum {
		get {return (int)GET(onlinenum_str,0);}
		set {SET(onlinenum_str,value);}
	}
}

public class NRoomList  : NDataObject
{ 
	public NRoomList (UnityEngine.Object objectSrc = null):base(null){
		list=new ArrayList();
		// Items are declared as NRoomInfo; UPID_CHANGE_ROOM_INFO iterates them with that type.
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_ARRAY, "list", NDataType.TYPE_DATAOBJECT, typeof(NRoomInfo)));
	}
	
	public ArrayList  list {
		get {return (ArrayList)GET("list",null);}
		set {SET("list",value);}
	}
}

public class NChatInfo : NDataObject
{ 
	//命令
	private const string cmd_str = "cmd";
	
	//uid-UID
	private const string uid_str = "uid";
	
	//golds- 玩家金币数量,毫厘
	private const string golds_str = "golds";
	
	//gameid-游戏编号
	private const string gameid_str = "gameid";

	//online-玩家是否在线
	private const string online_str = "online";
	
	//roomid-房间编号
	private const string roomid_str = "roomid";
	
	//tableid-桌子编号
	private const string tableid_str = "tableid";
	
	//other-玩家其他数据
	private const string other_str = "other";
	
	//大厅ID
	private const string rid_str = "rid";
	
	//房间ID string 类型
	private const string id_str = "id";
	
	//昵称
	private const string nickname_str = "nickname";
	
	//角色名
	private const string username_str = "username";
	
	//角色等级
	private const string level_str = "level";
	
	//房间级别
	private const string roomidx_str = "roomidx";
	
	/// <summary>
	/// Shared counter for uid values given out when none is set. The first is 1000000001 and each
	/// later one is one higher.
	/// </summary>
	private static int fakeuid = 1000000000;

	/// <summary>
	/// Only uid, golds, online, roomid, tableid and other are registered. cmd, rid, id, nickname,
	/// username, level, roomidx and gameid are held locally and are filled by f_other or set by
	/// callers. gameid starts at 10 and online starts at true.
	/// </summary>
	public NChatInfo() : base(null){
		golds = 0;
		online = true;
		roomid = string.Empty;
	    roomidx = 0;
		gameid = 10;
		tableid = 0;
		other = new ASObject();
		
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, uid_str));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_LONG, golds_str));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_BOOL, online_str));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_UTF, roomid_str));
		structDefine.Add (new DataTypeDefine (NDataType.TYPE_INT, tableid_str));

		structDefine.Add (new DataTypeDefine (NDataType.TYPE_OBJECT, other_str, 0, null, f_other));
	}
	
	public int uid {
		get
		{
			// Reading an unset uid assigns the next fakeuid and stores it, so repeated reads
			// return the same value.
			if(GET(uid_str,null)==null){
				uid=++fakeuid;
			}
			return (int)GET(uid_str,0);
		}
		set {SET(uid_str,value);}
	}
	
	public ulong golds {
		get {return (ulong)GET(golds_str,0);}
		set {SET(golds_str,value);}
	}
	
	public bool online {
		get {return (bool)GET(online_str,true);}
		set {SET(online_str,value);}
	}
	
	public string roomid {
		get {return (string)GET(roomid_str,string.Empty);}
		set {SET(roomid_str,value);}
	}
	
	public int tableid {
		get {return (int)GET(tableid_str,0);}
		set {SET(tableid_str,value);}
	}

	public int roomidx {
		get {return (int)GET(roomidx_str,0);}
		set {SET(roomidx_str,value);}
	}

	public int gameid {
		get {return (int)GET(gameid_str,0);}
		set {SET(gameid_str,value);}
	}

	public FluorineFx.ASObject other {
		get {return (ASObject)GET(other_str,null);}
		set {SET(other_str,value);}
	}
	
	public int cmd {
		get {return (int)GET(cmd_str,0);}
		set {SET(cmd_str,value);}
	}
	
	public int rid {
		get {return (int)GET(rid_str,0);}
		set {SET(rid_str,value);}
	}
	
	public int id {
		get {return (int)GET(id_str,0);}
		set {SET(id_str,value);}
	}
	
	public string nickname {
		get {return (string)GET(nickname_str,string.Empty);}
		set {SET(nickname_str,value);}
	}
	
	public string username {
		get {return (string)GET(username_str,string.Empty);}
		set {SET(username_str,value);}
	}
	
	public int level {
		get {return (int)GET(level_str,0);}
		set {SET(level_str,value);}
	}

	/// <summary>
	/// Stores o as other, or an empty object when o is null, then copies each known key into its
	/// property. These values also overwrite uid, roomid, tableid and golds. Int and string entries
	/// are cast directly, so they must already hold those types. golds goes through ToString and
	/// ulong.Parse, so it accepts any value whose text is an unsigned whole number.
	/// </summary>
	public void f_other(object o)
	{
		other = (FluorineFx.ASObject)o;
		if (other == null) {
			other = new FluorineFx.ASObject();
		}
		
		if(other.ContainsKey(rid_str)) {
			rid = (int)other[rid_str];
		}
		
		if(other.ContainsKey(uid_str)) {
			uid = (int)other[uid_str];
		}
		
		if(other.ContainsKey(id_str)) {
			id = (int)other[id_str];
		}
		
		if(other.ContainsKey(roomidx_str)) {
			roomidx = (int)other[roomidx_str];
		}
		
		if(other.ContainsKey(gameid_str)) {
			gameid = (int)other[gameid_str];
		}
		
		if(other.ContainsKey(nickname_str)) {
			nickname = (string)other[nickname_str];
		}
		
		if(other.ContainsKey(username_str)) {
			username = (string)other[username_str];
		}
		
		if(other.ContainsKey(level_str)) {
			level = (int)other[level_str];
		}
		
		if(other.ContainsKey(roomid_str)) {
			roomid = (string)other[roomid_str];
		}
		
		if(other.ContainsKey(tableid_str)) {
			tableid = (int)other[tableid_str];
		}

		if(other.ContainsKey(golds_str)) {
			golds = ulong.Parse(other[golds_str].ToString());
		}
	}
}
