// The hall's part of the server stand-in's memory: what the shop, the exchange, the mall, the wheel,
// the daily sign-in, the relief fund and the special rooms offer, and what each player has of them (HallPlayer, by uid).
// All access goes through ServerState.Lock, as for the rest of the state.
using System;
using System.Collections.Generic;

namespace GameServer
{
	// A shop pack (FPPayItem keys). Real-money packs are paid through the phone's payment, which the server never sees;
	// exchange packs cost `stones` gems and give `golds` chips.
	public class ShopPack
	{
		public string name;
		public string money;
		public long golds;
		public int stones;
		public string productId;
		public string paykey;
		public bool hot;
	}

	// A mall item (FPPropInfo keys). group: "card" (daily chips for timelen days: pids 18-21; 30 the colored card, which a
	// polish card polishes), "package" (expressions for timelen days: 7, 8), "count_card" (counted cards: 31 polish, 39 dismiss).
	public class MallItem
	{
		public string pid;
		public string group;
		public string name;
		public int pstones;
		public int poristones;
		public long bonuschips;
		public int bonuscharms;
		public int timelen;
		public long firstBonus;
	}

	// A special-room prize: type 0 chips, 1 gems, 2 cards (num of pid).
	public class BastBonus
	{
		public int type;
		public long value;
		public string pid;
	}

	public class BastRoom
	{
		public int roomType;		// 1-4, the normal room the event is played in
		public int roomidx;
		public long minGolds;
		public long bossGolds;
		public string require;
		public BastBonus[] bonus;	// by rank 1-3
	}

	// A daily card the player bought (purpose.php "diamond" entries).
	public class OwnedCard
	{
		public int upid;
		public string pid;
		public long bonuschips;
		public int bonuscharms;
		public long createdate;
		public long deadline;
		public long usetime;		// last claim, 0 = never
		public string status = "0";	// pid 30: "1" once polished
	}

	public class HallPlayer
	{
		public int signIndex = -1;	// index 0-4 of the last day signed in, -1 none
		public DateTime signDate;
		public long reliefAt;		// unix time the next relief may be claimed
		public int reliefCount;
		public DateTime reliefDate;
		public readonly List<OwnedCard> cards = new List<OwnedCard>();
		public readonly Dictionary<string, long> smiles = new Dictionary<string, long>();	// pid → deadline
		public readonly Dictionary<string, int> amounts = new Dictionary<string, int>();	// pid → count
		// Special-room result of the event window closing at bastWindow (HallState.Bast) and today's lottery win; the room
		// server adds to them.
		public long bastWindow;
		public int bastRoomType;
		public long bastChanges;
		public bool bastAwarded;
		public long lottoChanges;
	}

	public class HallState : PerPlayer<HallPlayer>
	{
		int nextUpid = 1;

		public readonly List<ShopPack> chipPacks = new List<ShopPack> {
			new ShopPack { name = "20,000 chips", money = "0.99", golds = 20000, productId = "chips_1", paykey = "c1" },
			new ShopPack { name = "110,000 chips", money = "4.99", golds = 110000, productId = "chips_2", paykey = "c2" },
			new ShopPack { name = "240,000 chips", money = "9.99", golds = 240000, productId = "chips_3", paykey = "c3", hot = true },
			new ShopPack { name = "500,000 chips", money = "19.99", golds = 500000, productId = "chips_4", paykey = "c4" },
			new ShopPack { name = "1,300,000 chips", money = "49.99", golds = 1300000, productId = "chips_5", paykey = "c5" },
			new ShopPack { name = "2,800,000 chips", money = "99.99", golds = 2800000, productId = "chips_6", paykey = "c6" },
		};
		public readonly List<ShopPack> gemPacks = new List<ShopPack> {
			new ShopPack { name = "10 gems", money = "0.99", stones = 10, productId = "gems_1", paykey = "g1" },
			new ShopPack { name = "55 gems", money = "4.99", stones = 55, productId = "gems_2", paykey = "g2", hot = true },
			new ShopPack { name = "120 gems", money = "9.99", stones = 120, productId = "gems_3", paykey = "g3" },
			new ShopPack { name = "250 gems", money = "19.99", stones = 250, productId = "gems_4", paykey = "g4" },
			new ShopPack { name = "650 gems", money = "49.99", stones = 650, productId = "gems_5", paykey = "g5" },
			new ShopPack { name = "1,400 gems", money = "99.99", stones = 1400, productId = "gems_6", paykey = "g6" },
		};
		public readonly List<ShopPack> exchange = new List<ShopPack> {
			new ShopPack { name = "10,000 chips", stones = 5, golds = 10000, paykey = "e1" },
			new ShopPack { name = "25,000 chips", stones = 10, golds = 25000, paykey = "e2" },
			new ShopPack { name = "70,000 chips", stones = 25, golds = 70000, paykey = "e3", hot = true },
			new ShopPack { name = "150,000 chips", stones = 50, golds = 150000, paykey = "e4" },
		};

		public readonly List<MallItem> mall = new List<MallItem> {
			new MallItem { pid = "31", group = "count_card", name = "Polish card", pstones = 20, poristones = 25, timelen = 0 },
			new MallItem { pid = "39", group = "count_card", name = "Dismiss card", pstones = 5, poristones = 8, timelen = 0 },
			new MallItem { pid = "7", group = "package", name = "Expressions", pstones = 10, poristones = 12, timelen = 30 },
			new MallItem { pid = "8", group = "package", name = "Magic expressions", pstones = 20, poristones = 25, timelen = 30 },
			new MallItem { pid = "18", group = "card", name = "Blue diamond", pstones = 30, poristones = 35, bonuschips = 5000, bonuscharms = 10, timelen = 30, firstBonus = 50000 },
			new MallItem { pid = "19", group = "card", name = "Green diamond", pstones = 60, poristones = 70, bonuschips = 12000, bonuscharms = 20, timelen = 30, firstBonus = 120000 },
			new MallItem { pid = "20", group = "card", name = "Orange diamond", pstones = 120, poristones = 140, bonuschips = 30000, bonuscharms = 40, timelen = 30, firstBonus = 300000 },
			new MallItem { pid = "21", group = "card", name = "Purple diamond", pstones = 240, poristones = 280, bonuschips = 70000, bonuscharms = 80, timelen = 30, firstBonus = 700000 },
			new MallItem { pid = "30", group = "card", name = "Colored diamond", pstones = 20, poristones = 25, timelen = 30 },
		};

		// The wheel's prizes by the server's num 0-7, and the slot the client shows num in (TurnTable.numToGiftIndex).
		public readonly long[] wheelGolds = { 1000, 0, 5000, 2000, 0, 10000, 500, 50000 };
		public readonly int[] wheelStones = { 0, 2, 0, 0, 5, 0, 0, 0 };
		public readonly int[] wheelSlot = { 0, 3, 6, 1, 5, 4, 2, 7 };

		public readonly long[] signRewards = { 1000, 2000, 3000, 5000, 8000 };
		public int signStones = 2;		// with the fifth day's chips

		public long reliefLine = 1000;	// below this (golds + bank) a player is broke
		public long reliefBonus = 2000;
		public int reliefWait = 300;		// seconds between two reliefs
		public int reliefPerDay = 3;

		// The special-room event opens every bastPeriod seconds (from bastOffset, unix time) for bastLength seconds.
		public int bastPeriod = 3600, bastLength = 1800, bastOffset;
		public readonly List<BastRoom> bastRooms = new List<BastRoom> {
			new BastRoom { roomType = 1, roomidx = 1, minGolds = 5000, bossGolds = 50000, require = "", bonus = Bonus(0, 50000, 0, 20000, 0, 10000) },
			new BastRoom { roomType = 2, roomidx = 2, minGolds = 50000, bossGolds = 500000, require = "", bonus = Bonus(1, 50, 1, 20, 0, 50000) },
			new BastRoom { roomType = 3, roomidx = 3, minGolds = 200000, bossGolds = 2000000, require = "VIP", bonus = Bonus(2, 1, 1, 50, 0, 200000) },
			new BastRoom { roomType = 4, roomidx = 4, minGolds = 1000000, bossGolds = 10000000, require = "Senior VIP", bonus = Bonus(2, 2, 2, 1, 1, 100) },
		};

		static BastBonus[] Bonus(int t1, long v1, int t2, long v2, int t3, long v3)
		{
			return new BastBonus[] {
				new BastBonus { type = t1, value = v1, pid = "21" }, new BastBonus { type = t2, value = v2, pid = "20" }, new BastBonus { type = t3, value = v3, pid = "18" }
			};
		}

		// The close of the latest event window that has opened (running or over): its results are the ones that count.
		public long BastClose(long now)
		{
			return now - ((now - bastOffset) % bastPeriod + bastPeriod) % bastPeriod + bastLength;
		}

		// The player's special-room result of the window closing at `close`; one of an earlier window is dropped.
		public HallPlayer Bast(int uid, long close)
		{
			HallPlayer h = Of(uid);
			if (h.bastWindow != close)
			{
				h.bastWindow = close;
				h.bastRoomType = 0;
				h.bastChanges = 0;
				h.bastAwarded = false;
			}
			return h;
		}

		public MallItem Item(string pid)
		{
			return mall.Find(m => m.pid == pid);
		}

		// A bought item goes to the player: a daily card, more days of expressions, or one more counted card.
		public void Give(HallPlayer h, MallItem item, int num, long now)
		{
			if (item.group == "card")
			{
				for (int i = 0; i < num; i++)
					h.cards.Add(new OwnedCard { upid = nextUpid++, pid = item.pid, bonuschips = item.bonuschips, bonuscharms = item.bonuscharms, createdate = now, deadline = now + item.timelen * 86400L });
			}
			else if (item.group == "package")
			{
				long deadline;
				h.smiles.TryGetValue(item.pid, out deadline);
				h.smiles[item.pid] = Math.Max(deadline, now) + item.timelen * 86400L * num;
			}
			else
			{
				int n;
				h.amounts.TryGetValue(item.pid, out n);
				h.amounts[item.pid] = n + num;
			}
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// The calendar day of a unix time on this machine, as the client reckons its days (FPDateUtils).
		public static DateTime Day(long unix)
		{
			return DateTimeOffset.FromUnixTimeSeconds(unix).LocalDateTime.Date;
		}
	}
}
