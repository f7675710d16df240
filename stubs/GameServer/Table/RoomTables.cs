// The room port's tables: a room login (01CONN<pkey>|<roomid>) takes the player to a table of that room with room to
// spare, or to a new one; 05CHTB moves to another table, 02LTBL leaves. Each room keeps a jackpot (05BLOT tickets).
// The round's timings and the deck are settings, so a test can shorten the round and stack the cards (NewDeck gives
// each round's deck, top card first; by default a shuffle of 52 cards by `random`).
using System;
using System.Collections;
using System.Collections.Generic;
using static BlackJackMessageHead;

namespace GameServer
{
	public class RoomTables
	{
		public readonly object Lock;
		public double riffSeconds = 1, betSeconds = 15, safeSeconds = 6, turnSeconds = 15, resultSeconds = 4;
		public Random random = new Random();
		public Func<List<string>> NewDeck;
		public TableExtras extras;	// the table's extras (TableExtras.cs): emotes, gifts, friends, kicks, the player banker, away seats, event rooms
		public readonly List<TableGame> tables = new List<TableGame>();
		readonly Dictionary<GameConnection, TableGame> at = new Dictionary<GameConnection, TableGame>();
		readonly Dictionary<RoomConfig, long> pools = new Dictionary<RoomConfig, long>();

		public RoomTables(object lockObject)
		{
			Lock = lockObject;
			NewDeck = Shuffled;
		}

		public List<string> Shuffled()
		{
			List<string> deck = new List<string>();
			foreach (char suit in "shcd")
				foreach (char rank in "123456789TJQK")
					deck.Add(suit.ToString() + rank);
			for (int i = deck.Count - 1; i > 0; i--)
			{
				int j = random.Next(i + 1);
				string c = deck[i];
				deck[i] = deck[j];
				deck[j] = c;
			}
			return deck;
		}

		public TableGame TableOf(GameConnection c)
		{
			TableGame t;
			return at.TryGetValue(c, out t) ? t : null;
		}

		// Refused as the hall refuses it: gold under the room's minimum (4) or over its maximum (6); 8 an unknown room.
		public void Login(GameConnection c, RoomConfig room)
		{
			int result = room == null ? 8 : c.player.golds < room.minBringChip ? 4
				: room.maxBringChip > 0 && c.player.golds > room.maxBringChip ? 6 : 0;
			if (result != 0)
				c.Send(ACK | OGID_ROOMSVR_ENTERROOM, new Hashtable { {"result", result} });
			else
				Join(c, room, null);
		}

		void Join(GameConnection c, RoomConfig room, TableGame not)
		{
			TableGame t = tables.Find(x => x.room == room && x != not && x.watchers.Count < 10 && x.Seated < 5);
			if (t == null)
			{
				int id = 1;
				while (tables.Exists(x => x.room == room && x.tableId == id))
					id++;
				t = new TableGame(this, room, id);
				tables.Add(t);
			}
			at[c] = t;
			t.Join(c);
		}

		public void Command(GameConnection c, string tag, string args)
		{
			TableGame t = TableOf(c);
			if (t == null)
				return;
			if (tag == "CHTB")
			{
				Leave(c);
				Join(c, t.room, t);
			}
			else if (tag == "LTBL")
				Leave(c);
			else
				t.Command(c, tag, args);
		}

		public void Leave(GameConnection c)
		{
			TableGame t = TableOf(c);
			if (t != null)
			{
				at.Remove(c);
				t.Leave(c);
			}
		}

		// ---- the jackpot: a ticket costs the room's smallest stake; a ticket holder's blackjack wins a tenth ----

		public long LotteryPrice(RoomConfig room)
		{
			return room.lessBet;
		}

		public long Pool(RoomConfig room)
		{
			long pool;
			return pools.TryGetValue(room, out pool) ? pool : room.lessBet * 100;
		}

		public bool BuyTicket(TableGame t, Player p)
		{
			long price = LotteryPrice(t.room);
			if (p.golds < price)
				return false;
			p.golds -= price;
			pools[t.room] = Pool(t.room) + price;
			foreach (GameConnection c in t.watchers)
				c.Send(ACK | GLID_BLACKJACK_LOTTERYRESULT, new Hashtable { {"lchip", Pool(t.room)} });
			return true;
		}

		public void Award(TableGame t, Player p)
		{
			long award = Pool(t.room) / 10;
			pools[t.room] = Pool(t.room) - award;
			p.golds += award;
			if (extras != null)
				extras.state.hall.Of(p.uid).lottoChanges += award;	// the hall's lotto winners (HallWeb.Lotto)
			foreach (GameConnection c in t.watchers)
				c.Send(ACK | GLID_BLACKJACK_LOTTERYAWARD, new Hashtable { {"awardgolds", award}, {"lchip", Pool(t.room)},
					{"username", p.username}, {"stones", 0}, {"allstones", 0}, {"blink", 0} });
		}
	}
}
