// The table's extras on the room port, beside the round in Table/: emotes, gifts, friends,
// kicks, the player banker, away seats and the event ("bast") rooms. RoomService hands these commands here first; the
// tables call Riff, Settled, Players and RoomInfo at those points of the round.
//   05SMIL<id:00><type>  → 0x0800305B {nState 0,username,nSeat,nSmillieType,nSmillieID} to the table; nState 1 to the sender
//                          when not seated, the set unknown (0 normal 1-27, 8 magic, 7 god-card 1-20) or not owned (the
//                          hall's expression packs, pid = type)
//   02PROP<pid>|<to>     → 0x305D {fromname,toname,nPid,nBonusChips,nBonusCharms} to the table: the sender pays the gift
//   02FRID<to>           → 0x3060 {fusername,ntype 0,nrel,username,fnickname} to both: nrel 0 friends now (each gets the
//                          other's name); to the sender only -1 yourself, -2 no such player, -3 friends already, -4 list full
//   05KICK<pos>|<type>   → 0x3073 {result,fromname,toname,nPos} (0 to the table, else to the sender: 1 bad or nothing to pay
//                          with, 2 the banker, 3 yourself, 4 an empty seat, 5 in the round, 6 no free invitation); the kicked
//                          one gets 0x08003054 {result 0,nMoney 0} and leaves the table. Type 0 spends a free invitation
//                          (viptusers, -1 unlimited), type 1 a kick card (the hall's pid 39) or kickStones gems
//   05APBS / 05UNBS      → 0x3051 {result,username,nPos}: 0 queued for the bank, 1 not seated / banker or queued already,
//                          2 gold under the room's minbosscoin; UNBS (or SDUP as banker) leaves the queue at once and the
//                          bank when the round is over (at once when none runs), each with result 3
//   05CMBK<pos>          → 0x3072 {nPos,leave 0}: back, for any seated player. A seat that lays no stake in awayRounds bet phases is away:
//                          0x08003072 [{nPos,leave 1}]
//   event room (01CONN<pkey>|<roomid>|<roomidx>, a special room of the hall): its own tables, numbered from 10 (nRoomIdx);
//                          the bank holds bossGolds (bosschip) and the room closes (0x3075 {result 0,bosschip}, then
//                          0x08003076 {res 0}) when the bank is broken or the hall's window ends (nCloseTime);
//                          0x08003077 {res 0} (once) when the rounds start too late to count for the event's ranking.
using System;
using System.Collections;
using System.Collections.Generic;
using static BlackJackMessageHead;

namespace GameServer
{
	// One table's extras.
	public class TableSide
	{
		public Player banker;				// the player at seat 0 (whichever connection brings him); null = the system banks
		public bool bankerLeaving;
		public readonly List<Player> bankerQueue = new List<Player>();
		public readonly Dictionary<Player, int> idle = new Dictionary<Player, int>();	// bet phases sat out
		public readonly HashSet<Player> away = new HashSet<Player>();
		public BastRoom bast;				// set for an event room's table
		public bool lastRound;				// the round started too late to count for the event
		public long closedWindow;			// the event window whose close this table was told
		public long warnedWindow;			// the event window whose last rounds this table was warned of
	}

	// An event room's bank for one window of the event (closing at `window`), shared by the room's tables.
	public class BastBank
	{
		public long window;
		public long golds;
		public bool broken;
	}

	public class TableExtras
	{
		public readonly ServerState state;
		readonly RoomTables tables;
		readonly Dictionary<TableGame, TableSide> sides = new Dictionary<TableGame, TableSide>();
		readonly Dictionary<BastRoom, RoomConfig> bastConfigs = new Dictionary<BastRoom, RoomConfig>();
		readonly Dictionary<BastRoom, BastBank> banks = new Dictionary<BastRoom, BastBank>();

		public TableExtras(ServerState state, RoomTables tables)
		{
			this.state = state;
			this.tables = tables;
		}

		public TableSide Side(TableGame t)
		{
			TableSide side;
			if (!sides.TryGetValue(t, out side))
			{
				sides.Add(t, side = new TableSide());
				foreach (KeyValuePair<BastRoom, RoomConfig> e in bastConfigs)
					if (e.Value == t.room)
						side.bast = e.Key;
			}
			return side;
		}

		static void Broadcast(TableGame t, int id, object body)
		{
			foreach (GameConnection c in t.watchers.ToArray())
				c.Send(id, body);
		}

		// The seat of c: 1..5, 0 as the banker, -1 none.
		int Pos(TableGame t, GameConnection c)
		{
			Seat s = t.SeatOf(c);
			return s != null ? s.pos : Side(t).banker == c.player ? 0 : -1;
		}

		// ---- commands ----

		// True when the command is answered here.
		public bool Command(GameConnection c, string tag, string args)
		{
			TableGame t = tables.TableOf(c);
			if (t == null)
				return false;
			TableSide side = Side(t);
			switch (tag)
			{
			case "SMIL":
				Smile(t, c, args);
				return true;
			case "PROP":
				Gift(t, c, args.Split('|'));
				return true;
			case "FRID":
				Friend(t, c, args);
				return true;
			case "KICK":
				Kick(t, c, args.Split('|'));
				return true;
			case "APBS":
				ApplyBanker(t, side, c);
				return true;
			case "UNBS":
				CancelBanker(t, side, c);
				return true;
			case "SDUP":
				if (side.banker != c.player)
					return false;
				CancelBanker(t, side, c);
				return true;
			case "SITD":	// the banker sits at seat 0 until the round is over
				if (side.banker != c.player)
					return false;
				c.Send(GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", 2}, {"username", c.player.username}, {"nPos", 0} });
				return true;
			case "CMBK":
				Seat s = t.SeatOf(c);
				if (s != null)	// also after an away mark dropped off the seat: the client still shows it
				{
					side.away.Remove(c.player);
					side.idle[c.player] = 0;
					Broadcast(t, GLID_BLACKJACK_LEAVE, new Hashtable { {"nPos", s.pos}, {"leave", 0} });
				}
				return true;
			}
			return false;
		}

		void Smile(TableGame t, GameConnection c, string args)
		{
			int pos = Pos(t, c), id = 0, type = -1;
			bool ok = pos >= 0 && args.Length > 2 && int.TryParse(args.Substring(0, 2), out id) && int.TryParse(args.Substring(2), out type);
			if (ok && type == 0)
				ok = id >= 1 && id <= 27;
			else if (ok && (type == 7 || type == 8))
			{
				long deadline;
				ok = id >= 1 && id <= 20 && state.hall.Of(c.player.uid).smiles.TryGetValue(type.ToString(), out deadline) && deadline > HallState.Now();
			}
			else
				ok = false;
			Hashtable smile = new Hashtable { {"nState", ok ? 0 : 1}, {"username", c.player.username}, {"nSeat", pos},
				{"nSmillieType", type}, {"nSmillieID", id} };
			if (ok)
				Broadcast(t, ACK | GLID_BACCARAT_PLAYER_SMILIE, smile);
			else
				c.Send(ACK | GLID_BACCARAT_PLAYER_SMILIE, smile);
		}

		// A gift from a seated player to anyone at the table.
		void Gift(TableGame t, GameConnection c, string[] a)
		{
			int pid;
			TableGift gift = a.Length == 2 && int.TryParse(a[0], out pid) ? state.tableExtras.Gift(pid) : null;
			GameConnection to = a.Length == 2 ? t.watchers.Find(o => o.player.username == a[1]) : null;
			if (gift == null || to == null || to == c || Pos(t, c) < 0 || c.player.golds < gift.pchips)
				return;
			c.player.golds -= gift.pchips;
			to.player.golds += gift.bonuschips;
			to.player.charms += gift.bonuscharms;
			Broadcast(t, GLID_BACCARAT_USE_PROP, new Hashtable { {"fromname", c.player.username}, {"toname", to.player.username},
				{"nPid", gift.pid}, {"nBonusChips", gift.bonuschips}, {"nBonusCharms", gift.bonuscharms} });
		}

		// The one asked is at the table; anyone else sees the friendship in the hall's friend list.
		void Friend(TableGame t, GameConnection c, string username)
		{
			Player to = null;
			foreach (Player p in state.players.Values)
				if (p.username == username)
					to = p;
			HallSocialPlayer mine = state.hallSocial.Of(c.player.uid);
			int rel = to == null ? -2 : to == c.player ? -1 : mine.friends.Contains(to.uid) ? -3
				: mine.friends.Count >= state.tableExtras.maxFriends || state.hallSocial.Of(to.uid).friends.Count >= state.tableExtras.maxFriends ? -4 : 0;
			Hashtable reply = new Hashtable { {"fusername", username}, {"ntype", 0}, {"nrel", rel}, {"username", c.player.username},
				{"fnickname", to == null ? string.Empty : Uri.EscapeDataString(to.nickname)} };
			c.Send(GLID_BACCARAT_FRIEND, reply);
			if (rel != 0)
				return;
			state.hallSocial.MakeFriends(c.player.uid, to.uid);
			Send(t, to, GLID_BACCARAT_FRIEND, new Hashtable { {"fusername", c.player.username}, {"ntype", 0}, {"nrel", 0},
				{"username", to.username}, {"fnickname", Uri.EscapeDataString(c.player.nickname)} });
		}

		void Kick(TableGame t, GameConnection c, string[] a)
		{
			int pos = -1, type = -1;
			bool parsed = a.Length == 2 && int.TryParse(a[0], out pos) && int.TryParse(a[1], out type) && (type == 0 || type == 1);
			Seat target = parsed && pos > 0 && pos < 6 ? t.seats[pos] : null;
			HallPlayer hall = state.hall.Of(c.player.uid);
			int cards;
			hall.amounts.TryGetValue(state.tableExtras.kickCard, out cards);
			int result = !parsed || Pos(t, c) < 0 ? 1 : pos == 0 ? 2 : target == null ? 4 : target.conn == c ? 3
				: t.round.Contains(target) && t.state >= TableGame.DEALCARD && t.state < TableGame.RESULT ? 5
				: type == 0 && c.player.viptusers == 0 ? 6
				: type == 1 && cards == 0 && c.player.stones < state.tableExtras.kickStones ? 1 : 0;
			Hashtable body = new Hashtable { {"result", result}, {"fromname", c.player.username},
				{"toname", target == null ? string.Empty : target.player.username}, {"nPos", pos} };
			if (result != 0)
			{
				c.Send(GLID_BLACKJACK_Dismissed, body);
				return;
			}
			if (type == 0 && c.player.viptusers > 0)
				c.player.viptusers--;
			else if (type == 1 && cards > 0)
				hall.amounts[state.tableExtras.kickCard] = cards - 1;
			else if (type == 1)
				c.player.stones -= state.tableExtras.kickStones;
			Broadcast(t, GLID_BLACKJACK_Dismissed, body);
			GameConnection victim = target.conn;
			victim.Send(ACK | GLID_BLACKJACK_KICKTOHALL, new Hashtable { {"result", 0}, {"nMoney", 0} });
			tables.Leave(victim);
		}

		// ---- the player banker ----

		void ApplyBanker(TableGame t, TableSide side, GameConnection c)
		{
			Seat s = t.SeatOf(c);
			int result = side.bast != null || s == null || side.banker == c.player || side.bankerQueue.Contains(c.player) ? 1
				: c.player.golds < t.room.minbosscoin ? 2 : 0;
			if (result == 0)
				side.bankerQueue.Add(c.player);
			c.Send(GLID_BACCARAT_BOSS_INFO, new Hashtable { {"result", result}, {"username", c.player.username}, {"nPos", s == null ? -1 : s.pos} });
		}

		void CancelBanker(TableGame t, TableSide side, GameConnection c)
		{
			if (side.banker == c.player)
			{
				side.bankerLeaving = true;
				if (t.state == TableGame.INVALID)	// no round to finish: the bank is left at once
					ChangeBanker(t, side);
			}
			else if (side.bankerQueue.Remove(c.player))
				c.Send(GLID_BACCARAT_BOSS_INFO, new Hashtable { {"result", 3}, {"username", c.player.username}, {"nPos", -1} });
		}

		// Between rounds: the banker who asked to go, left or can't cover the bank steps down; the first in the queue who
		// still sits at the table and can takes seat 0 from his seat.
		void ChangeBanker(TableGame t, TableSide side)
		{
			Player b = side.banker;
			if (b != null && (side.bankerLeaving || !t.watchers.Exists(c => c.player == b) || b.golds < t.room.minbosscoin))
			{
				side.banker = null;
				side.bankerLeaving = false;
				Send(t, b, GLID_BACCARAT_BOSS_INFO, new Hashtable { {"result", 3}, {"username", b.username}, {"nPos", -1} });
				Broadcast(t, GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", 0}, {"username", b.username}, {"nPos", -1} });
			}
			side.bankerQueue.RemoveAll(q => SeatOf(t, q) == null);
			if (side.banker == null && side.bankerQueue.Count > 0)
			{
				Player next = side.bankerQueue[0];
				side.bankerQueue.RemoveAt(0);
				if (next.golds < t.room.minbosscoin)
					Send(t, next, GLID_BACCARAT_BOSS_INFO, new Hashtable { {"result", 2}, {"username", next.username}, {"nPos", -1} });
				else
				{
					t.seats[SeatOf(t, next).pos] = null;
					side.banker = next;
					Broadcast(t, GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", 0}, {"username", next.username}, {"nPos", 0} });
				}
			}
			if (b != side.banker)
				Broadcast(t, OGID_GAME_USERLIST, t.Players());
		}

		static Seat SeatOf(TableGame t, Player p)
		{
			return Array.Find(t.seats, s => s != null && s.player == p && s.conn != null);
		}

		static void Send(TableGame t, Player p, int id, object body)
		{
			foreach (GameConnection c in t.watchers.FindAll(o => o.player == p))
				c.Send(id, body);
		}

		// ---- the tables' hooks ----

		// The player list: the banker at seat 0, away seats marked.
		public void Players(TableGame t, ArrayList list)
		{
			TableSide side = Side(t);
			foreach (Hashtable e in list)
				foreach (Seat s in t.seats)
					if (s != null && s.pos == Convert.ToInt32(e["nPos"]) && side.away.Contains(s.player))
						e["leave"] = 1;
			Player b = side.banker;
			if (b != null)
				list.Add(new Hashtable { {"nPos", 0}, {"uid", b.uid}, {"username", b.username}, {"nickname", b.nickname},
					{"golds", b.golds}, {"vip", b.vip}, {"leave", 0} });
		}

		// A new round is about to start (the last one's stakes still in t.round). False: the table stays closed.
		public bool Riff(TableGame t)
		{
			TableSide side = Side(t);
			foreach (Player p in new List<Player>(side.idle.Keys))
				if (SeatOf(t, p) == null)
				{
					side.idle.Remove(p);	// off the seat: counts again from its next seat
					side.away.Remove(p);
				}
			if (t.state != TableGame.INVALID)
			{
				ArrayList gone = new ArrayList();
				foreach (Seat s in t.seats)
				{
					if (s == null || s.conn == null || side.away.Contains(s.player))
						continue;
					int n;
					side.idle.TryGetValue(s.player, out n);
					side.idle[s.player] = n = t.round.Contains(s) ? 0 : n + 1;
					if (n >= state.tableExtras.awayRounds)
					{
						side.away.Add(s.player);
						gone.Add(new Hashtable { {"nPos", s.pos}, {"leave", 1} });
					}
				}
				if (gone.Count > 0)
					Broadcast(t, ACK | GLID_BLACKJACK_LEAVE, gone);
			}
			ChangeBanker(t, side);
			if (side.bast == null)
				return true;
			BastBank bank = Bank(side.bast);
			long now = HallState.Now();
			if (bank.broken || now >= bank.window)
			{
				Close(t, side, bank);
				return false;
			}
			side.lastRound = bank.window - now < state.tableExtras.bastLastRound;
			if (side.lastRound && side.warnedWindow != bank.window)
			{
				side.warnedWindow = bank.window;
				Broadcast(t, ACK | GLID_BLACKJACK_BUSTTABLE_NO_RECORD, new Hashtable { {"res", 0} });
			}
			return true;
		}

		// The round is settled, its result not sent yet: players[i] ({username,total,..}) is t.round[i]'s; the bank's side is
		// bankerNet. Each stake counts for the win board and the event's ranking and earns exp (expWin or expPlay); a new
		// level pays levelGolds × level and is told in the entry (exp, level, levelgold) and by 0x0800305C {exp,levelup,username}.
		public void Settled(TableGame t, long bankerNet, ArrayList players)
		{
			TableSide side = Side(t);
			TableExtrasState extras = state.tableExtras;
			for (int i = 0; i < t.round.Count && i < players.Count; i++)
			{
				Player p = t.round[i].player;
				Hashtable entry = (Hashtable)players[i];
				long total = Convert.ToInt64(entry["total"]);
				HallSocialPlayer h = state.hallSocial.Of(p.uid);
				h.rounds++;
				h.wins += total > 0 ? 1 : 0;
				h.winChanges += total;
				if (side.bast != null && !side.lastRound)
				{
					HallPlayer hall = state.hall.Bast(p.uid, Bank(side.bast).window);
					hall.bastRoomType = side.bast.roomType;
					hall.bastChanges += total;
				}
				int add = total > 0 ? extras.expWin : extras.expPlay, level = p.level;
				p.exp += add;
				while (p.exp >= TableExtrasState.LevelExp(p.level + 1))
					p.level++;
				long gold = 0;
				for (int l = level + 1; l <= p.level; l++)
					gold += extras.levelGolds * l;
				p.golds += gold;
				entry["exp"] = p.exp;
				entry["level"] = p.level;
				entry["levelgold"] = gold;
				entry["golds"] = p.golds;
				if (t.round[i].conn != null)
					t.round[i].conn.Send(ACK | GLID_BLACKJACK_PLAYEREXP, new Hashtable { {"exp", add}, {"levelup", p.level > level ? 1 : 0},
						{"username", p.username} });
			}
			if (side.banker != null)
				side.banker.golds = Math.Max(0, side.banker.golds + bankerNet);
			if (side.bast != null)
			{
				BastBank bank = Bank(side.bast);
				bank.golds += bankerNet;
				bank.broken = bank.golds <= 0;
				if (bank.broken)
					foreach (KeyValuePair<TableGame, TableSide> e in sides)
						if (e.Value.bast == side.bast)
							Close(e.Key, e.Value, bank);
			}
		}

		// The room info of a table: an event room's number, bank and closing time.
		public void RoomInfo(TableGame t, Hashtable body)
		{
			TableSide side = Side(t);
			if (side.bast == null)
				return;
			BastBank bank = Bank(side.bast);
			body["nRoomIdx"] = EventIdx(side.bast);
			body["bosschip"] = Math.Max(0, bank.golds);
			body["nCloseTime"] = bank.window;
		}

		// ---- event rooms ----

		// The client tells an event room by nRoomIdx ≥ 10.
		static int EventIdx(BastRoom b)
		{
			return b.roomidx >= 10 ? b.roomidx : b.roomidx + 10;
		}

		// The bank of the hall's running event window (HallWeb freshenTime), or of the last one when none runs: a new window
		// fills it again.
		BastBank Bank(BastRoom b)
		{
			long close = state.hall.BastClose(HallState.Now());
			BastBank bank;
			if (!banks.TryGetValue(b, out bank))
				banks.Add(b, bank = new BastBank());
			if (bank.window != close)
			{
				bank.window = close;
				bank.golds = b.bossGolds;
				bank.broken = false;
			}
			return bank;
		}

		// 01CONN<pkey>|<roomid>|<roomidx>: an event room's login; true when handled here.
		public bool EventLogin(GameConnection c, string[] args)
		{
			if (args.Length != 3)
				return false;
			int idx;
			BastRoom b = int.TryParse(args[2], out idx) ? state.hall.bastRooms.Find(x => x.roomidx == idx || EventIdx(x) == idx) : null;
			RoomConfig normal = b == null ? null : state.rooms.Find(r => r.roomtype == b.roomType);
			if (normal == null || Bank(b).broken || HallState.Now() >= Bank(b).window)
			{
				c.Send(ACK | OGID_ROOMSVR_ENTERROOM, new Hashtable { {"result", normal == null ? 8 : 9} });
				return true;
			}
			RoomConfig room;
			if (!bastConfigs.TryGetValue(b, out room))
				bastConfigs.Add(b, room = new RoomConfig { roomid = normal.roomid, tablename = normal.tablename, roomtype = normal.roomtype,
					index = EventIdx(b), rid = normal.rid, onlineMaxNum = normal.onlineMaxNum, lessBet = normal.lessBet, maxBet = normal.maxBet,
					baseChip = normal.baseChip, minBringChip = b.minGolds, chipset = normal.chipset });
			c.player.roomid = room.roomid;
			c.player.roomtype = room.roomtype;
			tables.Login(c, room);
			return true;
		}

		// The event room closes: everyone at the table is told (once a window) and goes back to the hall.
		void Close(TableGame t, TableSide side, BastBank bank)
		{
			if (side.closedWindow == bank.window)
				return;
			side.closedWindow = bank.window;
			Broadcast(t, GLID_BLACKJACK_KICK_ALL, new Hashtable { {"result", 0}, {"bosschip", bank.golds} });
			Broadcast(t, ACK | GLID_BLACKJACK_BUSTTABLE_CLOSE, new Hashtable { {"res", 0} });
		}
	}
}
