// The table's extras in the server stand-in's memory: each player's timed chest and first-charge offer
// (TableExtrasPlayer, by uid), the gifts one can send at a table, the chest's steps, the banker's and the event rooms' rules.
// The tables' own extras (banker queue, away seats, event-room clock) are in TableExtras. All access goes through ServerState.Lock.
using System;
using System.Collections.Generic;

namespace GameServer
{
	// A gift sent from the player panel (02PROP<pid>|<to>): the sender pays pchips, the receiver gets bonuschips and bonuscharms.
	public class TableGift
	{
		public int pid;
		public long pchips;
		public long bonuschips;
		public int bonuscharms;
	}

	public class TableExtrasPlayer
	{
		// The timed chest of the day chestDay: step chestSeq opens chestSteps[seq] seconds after chestTime.
		public DateTime chestDay;
		public long chestTime;
		public int chestSeq;
		// The first-charge offer of the day offerDay runs until offerUntil (unix time).
		public DateTime offerDay;
		public long offerUntil;
	}

	public class TableExtrasState : PerPlayer<TableExtrasPlayer>
	{
		public readonly List<TableGift> gifts = new List<TableGift> {
			new TableGift { pid = 1, pchips = 100, bonuscharms = 1 },
			new TableGift { pid = 2, pchips = 200, bonuscharms = 2 },
			new TableGift { pid = 3, pchips = 500, bonuscharms = 5 },
			new TableGift { pid = 4, pchips = 1000, bonuscharms = 10 },
			new TableGift { pid = 5, pchips = 2000, bonuscharms = 20 },
			new TableGift { pid = 6, pchips = 1000, bonuschips = 1000 },	// chips handed over
		};

		// The chest: eight steps a day (the client hides it from the eighth on), each its wait and its chips.
		public readonly int[] chestSteps = { 60, 300, 600, 1200, 1800, 3600, 7200, 14400 };
		public readonly long[] chestBonus = { 500, 1000, 1500, 2000, 3000, 5000, 8000, 10000 };

		// The first-charge offer: once a day, for offerLength seconds, the first two chip packs at offerRate more chips.
		public int offerLength = 1800;
		public int offerRate = 100;		// percent

		public int kickStones = 5;		// 05KICK type 1 without a kick card
		public string kickCard = "39";	// the hall's counted card that kicks
		public int maxFriends = 100;
		public int awayRounds = 2;		// bet phases a seated player may sit out before being marked away
		public int expWin = 20, expPlay = 10;	// exp for a settled stake that won, or any other
		public long levelGolds = 1000;			// chips for reaching a level, times the level

		// Event rooms (the hall's special rooms): a round played there counts for the event's ranking; the system bank
		// holds bossGolds and the room closes when it is broken or the event's window ends.
		public int bastLastRound = 60;	// seconds before the close when 0x08003077 warns the round won't count

		// The exp a level starts at (the player panel's bar, BJGameUserInfoPanel.getexp): level 2 at 400, 3 at 1600, ...
		public static long LevelExp(long level)
		{
			long n = level - 1;
			return n > 0 ? 200 * n * (n + 1) * (2 * n + 4) / 6 : 0;
		}

		// The chest of the day (a new day starts from the first step).
		public TableExtrasPlayer Chest(int uid, long now)
		{
			TableExtrasPlayer t = Of(uid);
			DateTime day = HallState.Day(now);
			if (t.chestDay != day)
			{
				t.chestDay = day;
				t.chestTime = now;
				t.chestSeq = 0;
			}
			return t;
		}

		public TableGift Gift(int pid)
		{
			return gifts.Find(g => g.pid == pid);
		}
	}
}
