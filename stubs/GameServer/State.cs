// The server stand-in's memory: accounts, players and their sessions, and the room configuration. All access goes through `Lock`.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public class Account
	{
		public string email;
		public string password;
		public string token;
		public int uid;
	}

	public class Player
	{
		public int uid;
		public string username;
		public string nickname;
		public string sex = "0";
		public long golds;
		public int stones;
		public int vip;				// 1 while holding a VIP card (ServerState.Vip)
		public long vipbonus;		// the day's VIP rebate while not yet taken (ServerState.Vip)
		public int level = 1;
		public int exp;
		public long bank;
		public int charms;
		public int turnPlate = 1;	// free spins of the wheel
		public int viptusers;
		public bool newplayer = true;
		public int firstSpin = -1;	// the wheel's num drawn at the first login, until its spin is told (HallWeb.Wheel)
		public string sessionKey;
		public string pkey;

		// Where the player is, as the chat, task and room servers know it (NChatInfo fields).
		public string roomid = string.Empty;
		public int tableid;
		public int roomidx;
		public int roomtype;
		public int rid;
		public int id;				// numeric room id, 0 = not in a room

		public Hashtable ToJson()
		{
			return new Hashtable {
				{"uid", uid}, {"username", username}, {"nickname", nickname}, {"sex", sex},
				{"golds", golds}, {"stones", stones}, {"vip", vip}, {"level", level}, {"exp", exp},
				{"bank", bank}, {"charms", charms}, {"vipbonus", vipbonus}
			};
		}
	}

	// One row of the room list (analyzeChannelInfo); the table logic reads its limits from here too.
	public class RoomConfig
	{
		public string roomid;
		public string tablename;
		public int roomtype;
		public int index;
		public int rid = 1;
		public int onlineMaxNum = 200;
		public int maxBanker = 5;
		public long minbosscoin;
		public long lessBet;
		public long maxBet;
		public long baseChip;
		public long minBringChip;
		public long maxBringChip;
		public long[] chipset;
	}

	public class ServerState
	{
		public readonly object Lock = new object();
		public readonly Random random = new Random();
		public readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
		public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();	// by e-mail
		public readonly Dictionary<string, int> guests = new Dictionary<string, int>();			// device id → uid
		public readonly Hashtable configs = new Hashtable { {"mobile_notice", Environment.GetEnvironmentVariable("GAMESERVER_MOBILE_NOTICE") ?? string.Empty} };
		public string restKey = "YOUR_REST_KEY";	// the account API's key, as the client has it (CyradorRegLoginManager.CyradorRestKey)
		public bool taskServer = Environment.GetEnvironmentVariable("GAMESERVER_TASK") == "1";
		public long startGolds = 20000;
		public int startStones = 50;	// a card and a polish card in the mall
		public int spinStones = 5;		// gems a spin of the wheel costs (TurnTable takes 5 off locally)
		public readonly HallState hall = new HallState();	// shop, mall, wheel, sign-in, relief, special rooms (Hall/)
		public readonly HallSocialState hallSocial = new HallSocialState();	// mail, friends, ranks, likes, red packs, activities (Hall/)
		public readonly FpState fp = new FpState();	// bank log, VIP rebate (Fp/)
		public readonly TableExtrasState tableExtras = new TableExtrasState();	// the table's chest, offer, gifts and rules (Table/)
		int nextUid = 10001;

		public readonly List<RoomConfig> rooms = new List<RoomConfig> {
			new RoomConfig { roomid = "bj1", tablename = "Beginner", roomtype = 1, index = 1, minbosscoin = 50000, lessBet = 100, maxBet = 2000, baseChip = 100, minBringChip = 1000, maxBringChip = 200000, chipset = new long[] {100, 500, 1000, 2000} },
			new RoomConfig { roomid = "bj2", tablename = "Primary", roomtype = 2, index = 2, minbosscoin = 200000, lessBet = 500, maxBet = 10000, baseChip = 500, minBringChip = 10000, maxBringChip = 1000000, chipset = new long[] {500, 1000, 5000, 10000} },
			new RoomConfig { roomid = "bj3", tablename = "Advanced", roomtype = 3, index = 3, minbosscoin = 1000000, lessBet = 2000, maxBet = 50000, baseChip = 2000, minBringChip = 50000, maxBringChip = 5000000, chipset = new long[] {2000, 5000, 10000, 50000} },
			new RoomConfig { roomid = "bj4", tablename = "Master", roomtype = 4, index = 4, minbosscoin = 5000000, lessBet = 10000, maxBet = 200000, baseChip = 10000, minBringChip = 200000, maxBringChip = 0, chipset = new long[] {10000, 50000, 100000, 200000} },
		};

		public Player NewPlayer(string nickname)
		{
			Player p = new Player { uid = nextUid++, golds = startGolds, stones = startStones };
			p.username = "u" + p.uid;
			p.nickname = string.IsNullOrEmpty(nickname) ? "Guest" + p.uid : nickname;
			players.Add(p.uid, p);
			return p;
		}

		// A login gives the player a new session key (HTTP) and pkey (TCP servers); the old ones stop working.
		public void NewSession(Player p)
		{
			p.sessionKey = Token();
			p.pkey = Token();
		}

		// A player holding one of the diamond cards FpState.vipCards is VIP while the card lasts; the day's rebate waits until taken.
		public void Vip(Player p)
		{
			long now = HallState.Now();
			p.vip = hall.Of(p.uid).cards.Exists(c => c.deadline > now && Array.IndexOf(fp.vipCards, c.pid) >= 0) ? 1 : 0;
			p.vipbonus = fp.Of(p.uid).rebateDate == DateTime.Now.Date ? 0 : fp.vipBonus * p.vip;
		}

		public Player BySession(string sessionKey)
		{
			if (string.IsNullOrEmpty(sessionKey))
				return null;
			foreach (Player p in players.Values)
				if (p.sessionKey == sessionKey)
					return p;
			return null;
		}

		public Player ByPkey(string pkey)
		{
			if (string.IsNullOrEmpty(pkey))
				return null;
			foreach (Player p in players.Values)
				if (p.pkey == pkey)
					return p;
			return null;
		}

		public RoomConfig Room(string roomid)
		{
			return rooms.Find(r => r.roomid == roomid);
		}

		public string Token()
		{
			byte[] b = new byte[16];
			random.NextBytes(b);
			return Convert.ToHexString(b).ToLowerInvariant();
		}
	}

	// A part of the server's memory kept per player: Of(uid) gives a player's, made at the first ask (Added runs then).
	public class PerPlayer<T> where T : new()
	{
		public readonly Dictionary<int, T> players = new Dictionary<int, T>();

		public T Of(int uid)
		{
			T t;
			if (!players.TryGetValue(uid, out t))
			{
				players.Add(uid, t = new T());
				Added(uid);
			}
			return t;
		}

		protected virtual void Added(int uid)
		{
		}
	}
}
