// One blackjack table of the room server: seats 1..5 (0 is the system banker), the round on one
// timeline (riff, bet with its timer, deal, insurance, each hand's turn, the banker, the result) and the answers to the
// table's commands. Bodies are the ones BJPlayerManager reads: a seat {nPos, uid, username, nickname, golds, vip, leave},
// a card a suit letter and a rank (1..9, T, J, Q, K), "b" face down, a type the hand's after the card (0 normal,
// 1 bust, 2 twenty-one, 3 five cards, 4 blackjack). Gold leaves the player when a stake is laid and comes back settled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using static BlackJackMessageHead;

namespace GameServer
{
	public class Hand
	{
		public readonly List<string> cards = new List<string>();
		public long bet;
		public bool split;	// one of a split pair: 21 on two cards is no blackjack

		public static int Rank(string card)
		{
			int i = "123456789TJQK".IndexOf(card[1]) + 1;
			return i > 10 ? 10 : i;
		}

		// Aces count 1, one of them 11 when that doesn't bust.
		public int Value
		{
			get
			{
				int sum = 0;
				bool ace = false;
				foreach (string c in cards)
				{
					sum += Rank(c);
					ace |= Rank(c) == 1;
				}
				return ace && sum <= 11 ? sum + 10 : sum;
			}
		}

		public bool Bust { get { return Value > 21; } }
		public bool Blackjack { get { return !split && cards.Count == 2 && Value == 21; } }
		public bool Five { get { return cards.Count >= 5 && !Bust; } }
		public int Type { get { return Bust ? 1 : Blackjack ? 4 : Five ? 3 : Value == 21 ? 2 : 0; } }
		public bool Over { get { return Type != 0; } }
	}

	public class Seat
	{
		public GameConnection conn;		// null once the player has left the table
		public Player player;
		public int pos;
		public long safe;				// insurance stake
		public bool standing;			// stood up with a stake in play: the seat empties once it is settled
		public bool lotto;				// holds a jackpot ticket this round
		public readonly List<Hand> hands = new List<Hand>();

		public long Bet { get { long b = 0; foreach (Hand h in hands) b += h.bet; return b; } }
	}

	public class TableGame
	{
		public const int INVALID = 0, RIFF = 1, BET = 2, BETWAIT = 3, DEALCARD = 4, SAFE = 5, GIVECARD = 6, RESULT = 8;

		readonly RoomTables tables;
		public readonly RoomConfig room;
		public readonly int tableId;
		public readonly List<GameConnection> watchers = new List<GameConnection>();
		public readonly Seat[] seats = new Seat[6];
		public readonly List<Seat> round = new List<Seat>();	// this round's stakes, in turn order
		public readonly Hand banker = new Hand();
		public int state = INVALID;
		List<string> deck = new List<string>();
		DateTime stateStart;
		double stateTime;
		int turn, turnHand;		// round[turn] plays its hand turnHand
		int timeline;			// bumped by every step: a pending step of an older timeline is dropped
		bool revealed;			// the banker's hole card is shown

		public TableGame(RoomTables tables, RoomConfig room, int tableId)
		{
			this.tables = tables;
			this.room = room;
			this.tableId = tableId;
		}

		public Seat SeatOf(GameConnection c)
		{
			return Array.Find(seats, s => s != null && s.conn == c);
		}

		public int Seated { get { return Array.FindAll(seats, s => s != null).Length; } }

		void After(double seconds, Action next)
		{
			int t = ++timeline;
			Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
			{
				lock (tables.Lock)
					if (t == timeline)
						next();
			});
		}

		void Broadcast(int id, object body)
		{
			foreach (GameConnection c in watchers.ToArray())
				c.Send(id, body);
		}

		static void Send(Seat s, int id, object body)
		{
			if (s.conn != null)
				s.conn.Send(id, body);
		}

		void Status(int roomState, double totalTime, Hashtable body = null)
		{
			state = roomState;
			stateStart = DateTime.UtcNow;
			stateTime = totalTime;
			body = body ?? new Hashtable();
			body["roomState"] = roomState;
			body["costTime"] = 0;
			body["totalTime"] = (int)totalTime;
			Broadcast(ACK | OGID_GAME_STATE, body);
		}

		string Draw()
		{
			if (deck.Count == 0)
				deck = tables.NewDeck();
			string c = deck[0];
			deck.RemoveAt(0);
			return c;
		}

		static Hashtable Card(int pos, string card, int split, int type)
		{
			return new Hashtable { {"nPos", pos}, {"card", card}, {"split", split}, {"type", type} };
		}

		// ---- seats ----

		public ArrayList Players()
		{
			ArrayList list = new ArrayList();
			foreach (Seat s in seats)
				if (s != null)
					list.Add(new Hashtable { {"nPos", s.pos}, {"uid", s.player.uid}, {"username", s.player.username},
						{"nickname", s.player.nickname}, {"golds", s.player.golds}, {"vip", s.player.vip}, {"leave", s.conn == null ? 1 : 0} });
			if (tables.extras != null)
				tables.extras.Players(this, list);
			return list;
		}

		public void Join(GameConnection c)
		{
			watchers.Add(c);
			c.player.tableid = tableId;
			c.player.roomidx = room.index;
			c.Send(ACK | OGID_ROOMSVR_ENTERROOM, new Hashtable { {"result", 0} });
			Hashtable info = new Hashtable { {"lottery", tables.LotteryPrice(room)}, {"nRoomId", room.roomid},
				{"nRoomIdx", room.index}, {"nTableId", tableId}, {"lchip", tables.Pool(room)}, {"bosschip", 0},
				{"nNowTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds()}, {"nCloseTime", 0} };
			if (tables.extras != null)
				tables.extras.RoomInfo(this, info);
			c.Send(GLID_BACCARAT_ROOM_INFO, info);
			c.Send(OGID_GAME_USERLIST, Players());
			if (state >= DEALCARD)
				c.Send(ACK | GLID_BLACKJACK_STARTGAME, Snapshot());
			if (state != INVALID)
				c.Send(ACK | OGID_GAME_STATE, new Hashtable { {"roomState", state},
					{"costTime", (int)(DateTime.UtcNow - stateStart).TotalSeconds}, {"totalTime", (int)stateTime} });
			foreach (GameConnection o in watchers)
				if (o != c)
					o.Send(ACK | OGID_GAME_MSG, new Hashtable { {"username", c.player.username}, {"nickname", c.player.nickname} });
		}

		// The round on entry: every stake's cards and chips, the banker's (hole card down) and whose turn it is.
		Hashtable Snapshot()
		{
			ArrayList list = new ArrayList();
			foreach (Seat s in round)
			{
				Hashtable e = new Hashtable { {"nPos", s.pos}, {"bet", s.Bet}, {"safe", s.safe}, {"golds", s.player.golds} };
				for (int i = 0; i < s.hands.Count; i++)
					e["Part" + (i + 1)] = new ArrayList(s.hands[i].cards);
				list.Add(e);
			}
			if (banker.cards.Count > 0)
			{
				ArrayList shown = new ArrayList(banker.cards);
				if (state < RESULT && !revealed)
					shown[1] = "b";
				list.Add(new Hashtable { {"nPos", 0}, {"bet", 0}, {"safe", 0}, {"Part1", shown} });
			}
			bool turning = state == GIVECARD && turn < round.Count;
			return new Hashtable { {"seats", list}, {"nTurnPos", turning ? round[turn].pos : -1}, {"nTurnSplit", turnHand},
				{"totalTime", (int)tables.turnSeconds} };
		}

		public void Leave(GameConnection c)
		{
			watchers.Remove(c);
			Seat s = SeatOf(c);
			if (s != null)
				Free(s);
		}

		// The seat empties; a stake in play stays in the round (its hands stand) and is settled with the others.
		void Free(Seat s)
		{
			s.conn = null;
			if (round.Contains(s))
			{
				// the seat stays, shown as left, until its stake is settled (Riff empties it), so no newcomer takes its result
				Broadcast(OGID_GAME_USERLIST, Players());
				if (state == GIVECARD && turn < round.Count && round[turn] == s)
					Stop();
				return;
			}
			seats[s.pos] = null;
			Broadcast(GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", 0}, {"username", s.player.username}, {"nPos", -1} });
			Broadcast(OGID_GAME_USERLIST, Players());
			if (state == GIVECARD && turn < round.Count && round[turn] == s)
				Stop();
		}

		void SitDown(GameConnection c, int pos)
		{
			Seat s = SeatOf(c);
			int result = 0;	// as the client words them: 1 too few chips, 3 the seat is taken, 4 the player has bet
			if (pos < 1 || pos > 5)
				result = 3;
			else if (seats[pos] != null)
				result = 3;
			else if (s != null && round.Contains(s))
				result = 4;
			else if (c.player.golds < room.lessBet)
				result = 1;
			if (result != 0)
			{
				c.Send(GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", result}, {"username", c.player.username}, {"nPos", pos} });
				return;
			}
			if (s != null)
				seats[s.pos] = null;
			seats[pos] = new Seat { conn = c, player = c.player, pos = pos };
			Broadcast(GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", 0}, {"username", c.player.username}, {"nPos", pos} });
			Broadcast(OGID_GAME_USERLIST, Players());
			if (state == INVALID)
				Riff();
		}

		// With a stake in play the player stands up when the round is over (6, "next round"); else at once (Free tells it).
		void StandUp(GameConnection c)
		{
			Seat s = SeatOf(c);
			if (s != null && !round.Contains(s))
			{
				Free(s);
				return;
			}
			if (s != null)
				s.standing = true;
			c.Send(GLID_BLACKJACK_CHANGESIT, new Hashtable { {"result", s == null ? 3 : 6}, {"username", c.player.username}, {"nPos", -1} });
		}

		// ---- the round ----

		// The rounds run while someone is seated; the first to sit down starts them again.
		void Riff()
		{
			bool open = tables.extras == null || tables.extras.Riff(this);
			round.Clear();		// also when the table stays closed, so no seat left from its last round waits for the next one
			foreach (Seat left in (Seat[])seats.Clone())
				if (left != null && (left.conn == null || left.standing))
					Free(left);
			banker.cards.Clear();
			revealed = false;
			if (!open || Seated == 0)
			{
				state = INVALID;
				timeline++;
				return;
			}
			deck = tables.NewDeck();
			Status(RIFF, 0);
			After(tables.riffSeconds, () =>
			{
				Status(BET, tables.betSeconds);
				After(tables.betSeconds, EndBet);
			});
		}

		void Bet(GameConnection c, string args)
		{
			Seat s = SeatOf(c);
			string[] a = args.Split('|');
			long total = 0;
			bool ok = (state == BET || state == BETWAIT) && s != null && a.Length == 2 && a[0] == s.pos.ToString()
				&& long.TryParse(a[1], out total) && total >= room.lessBet && total <= room.maxBet && total <= c.player.golds
				&& !round.Contains(s);
			if (!ok)
			{
				c.Send(GLID_BACCARAT_BET, new Hashtable { {"result", 1}, {"nPos", s == null ? -1 : s.pos}, {"username", c.player.username},
					{"bet", 0}, {"golds", c.player.golds} });
				return;
			}
			c.player.golds -= total;
			s.hands.Clear();
			s.hands.Add(new Hand { bet = total });
			s.safe = 0;
			s.lotto = false;	// a ticket is for the round it was bought in
			round.Add(s);
			round.Sort((x, y) => x.pos - y.pos);
			Broadcast(GLID_BACCARAT_BET, new Hashtable { {"result", 0}, {"nPos", s.pos}, {"username", c.player.username},
				{"bet", total}, {"golds", c.player.golds} });
			// Everyone seated has laid a stake: betting closes at once.
			if (state == BET && round.Count == Seated)
				EndBet();
		}

		void EndBet()
		{
			Status(BETWAIT, 0);
			After(0.5, Deal);
		}

		void Deal()
		{
			if (round.Count == 0)
			{
				Riff();
				return;
			}
			ArrayList cards = new ArrayList();
			for (int n = 0; n < 2; n++)
			{
				foreach (Seat s in round)
				{
					s.hands[0].cards.Add(Draw());
					cards.Add(Card(s.pos, s.hands[0].cards[n], 0, s.hands[0].Type));
				}
				banker.cards.Add(Draw());
				cards.Add(Card(0, n == 0 ? banker.cards[0] : "b", 0, 0));
			}
			Status(DEALCARD, 0, new Hashtable { {"cards", cards} });
			// The client deals a card each 0.2 s; then each stake gets its actions to pre-select and, under an ace, insurance.
			After(cards.Count * 0.2 + 1, () =>
			{
				bool ace = Hand.Rank(banker.cards[0]) == 1;
				foreach (Seat s in round)
					Send(s, ACK | GLID_BLACKJACK_CLIENTFUN, Operate(s, s.hands[0], ace));
				if (ace)
				{
					Status(SAFE, tables.safeSeconds);
					After(tables.safeSeconds, Peek);
				}
				else
					Peek();
			});
		}

		Hashtable Operate(Seat s, Hand h, bool safe)
		{
			bool two = h.cards.Count == 2 && s.hands.Count == 1 && s.player.golds >= h.bet;
			bool pair = two && Hand.Rank(h.cards[0]) == Hand.Rank(h.cards[1]);
			return new Hashtable { {"candoubl", two ? 1 : 0}, {"canpart", pair ? 1 : 0},
				{"buysafe", safe && s.safe == 0 && s.player.golds >= h.bet / 2 ? 1 : 0} };
		}

		void Insure(GameConnection c)
		{
			Seat s = SeatOf(c);
			if (state != SAFE || s == null || !round.Contains(s) || s.safe != 0 || c.player.golds < s.hands[0].bet / 2)
			{
				c.Send(GLID_BLACKJACK_BUYSAFE, new Hashtable { {"result", 1}, {"nPos", s == null ? -1 : s.pos}, {"username", c.player.username},
					{"safe", 0}, {"golds", c.player.golds} });
				return;
			}
			s.safe = s.hands[0].bet / 2;
			c.player.golds -= s.safe;
			Broadcast(GLID_BLACKJACK_BUYSAFE, new Hashtable { {"result", 0}, {"nPos", s.pos}, {"username", c.player.username},
				{"safe", s.safe}, {"golds", c.player.golds} });
		}

		// The banker looks at the hole card: a blackjack ends the round at once.
		void Peek()
		{
			if (banker.Blackjack)
			{
				Reveal();
				After(2, Result);
				return;
			}
			Status(GIVECARD, 0);
			turn = -1;
			NextSeat();
		}

		void NextSeat()
		{
			turn++;
			turnHand = 0;
			if (turn < round.Count)
				Turn();
			else
				After(1, BankerTurn);
		}

		void Turn()
		{
			Seat s = round[turn];
			Hand h = s.hands[turnHand];
			if (h.Over || h.Value == 21 || s.conn == null)
			{
				Stop();
				return;
			}
			Broadcast(ACK | GLID_BLACKJACK_GIVECARD, new Hashtable { {"nPos", s.pos}, {"split", turnHand}, {"costTime", 0},
				{"totalTime", (int)tables.turnSeconds} });
			Send(s, ACK | GLID_BLACKJACK_CLIENTFUN, Operate(s, h, false));
			After(tables.turnSeconds, Stop);
		}

		// The hand in turn is over: the next hand of the seat, or the next seat.
		void Stop()
		{
			Seat s = round[turn];
			Broadcast(ACK | GLID_BLACKJACK_STOPROUND, new Hashtable { {"nPos", s.pos}, {"split", turnHand} });
			if (turnHand + 1 < s.hands.Count)
			{
				turnHand++;
				Turn();
			}
			else
				NextSeat();
		}

		// A play of the seat in turn; anything the hand can't do gets the allowed actions again.
		void Play(GameConnection c, string tag)
		{
			if (state != GIVECARD || turn >= round.Count || round[turn].conn != c)
				return;
			Seat s = round[turn];
			Hand h = s.hands[turnHand];
			Hashtable allowed = Operate(s, h, false);
			switch (tag)
			{
			case "GANC":
				h.cards.Add(Draw());
				Broadcast(GLID_BLACKJACK_NEWCARD, Card(s.pos, h.cards[h.cards.Count - 1], turnHand, h.Type));
				if (h.Over)
					Stop();
				else
					Turn();
				return;
			case "STOP":
				Stop();
				return;
			case "DBTM":
				if ((int)allowed["candoubl"] == 0)
					break;
				c.player.golds -= h.bet;
				Broadcast(GLID_BLACKJACK_DOUBLE, new Hashtable { {"nPos", s.pos}, {"card", Hit(h)}, {"bet", h.bet},
					{"type", h.Type}, {"golds", c.player.golds} });
				h.bet *= 2;
				Stop();
				return;
			case "PTCS":
				if ((int)allowed["canpart"] == 0)
					break;
				c.player.golds -= h.bet;
				Hand second = new Hand { bet = h.bet, split = true };
				second.cards.Add(h.cards[1]);
				h.cards.RemoveAt(1);
				h.split = true;
				s.hands.Add(second);
				Broadcast(GLID_BLACKJACK_PARTCARD, new Hashtable { {"nPos", s.pos}, {"card1", Hit(h)}, {"card2", Hit(second)},
					{"bet", h.bet}, {"golds", c.player.golds} });
				Turn();
				return;
			}
			c.Send(ACK | GLID_BLACKJACK_CLIENTFUN, allowed);
		}

		string Hit(Hand h)
		{
			h.cards.Add(Draw());
			return h.cards[h.cards.Count - 1];
		}

		void Reveal()
		{
			revealed = true;
			Broadcast(ACK | GLID_BLACKJACK_BOSSCARDINFO, new Hashtable { {"card", banker.cards[1]}, {"type", banker.Type} });
		}

		// The banker shows the hole card and draws to 17 while a stake's hand still stands.
		void BankerTurn()
		{
			Broadcast(ACK | GLID_BLACKJACK_GIVECARD, new Hashtable { {"nPos", 0}, {"split", 0}, {"costTime", 0},
				{"totalTime", (int)tables.turnSeconds} });
			Reveal();
			After(1, BankerDraw);
		}

		void BankerDraw()
		{
			bool standing = round.Exists(s => s.hands.Exists(h => !h.Bust && !h.Blackjack));
			if (standing && banker.Value < 17 && banker.cards.Count < 5)
			{
				Broadcast(GLID_BLACKJACK_NEWCARD, Card(0, Hit(banker), 0, banker.Type));
				After(1, BankerDraw);
				return;
			}
			Broadcast(ACK | GLID_BLACKJACK_STOPROUND, new Hashtable { {"nPos", 0}, {"split", 0} });
			After(1.5, Result);
		}

		// A hand's win (+) or loss (-), the stake aside: blackjack pays 3:2, the rest 1:1.
		long Settle(Hand h)
		{
			if (h.Bust)
				return -h.bet;
			if (h.Blackjack)
				return banker.Blackjack ? 0 : h.bet * 3 / 2;
			if (banker.Blackjack)
				return -h.bet;
			if (h.Five && !banker.Five)
				return h.bet;
			if (banker.Bust || h.Value > banker.Value)
				return h.bet;
			return h.Value == banker.Value ? 0 : -h.bet;
		}

		void Result()
		{
			ArrayList players = new ArrayList();
			long bankerNet = 0;
			foreach (Seat s in round)
			{
				ArrayList hands = new ArrayList();
				long total = 0;
				for (int i = 0; i < s.hands.Count; i++)
				{
					long net = Settle(s.hands[i]);
					s.player.golds += s.hands[i].bet + net;
					total += net;
					hands.Add(new Hashtable { {"split", i}, {"result", net}, {"type", s.hands[i].Type} });
				}
				// Insurance pays 2:1 on a banker's blackjack.
				long safe = s.safe == 0 ? 0 : banker.Blackjack ? 2 * s.safe : -s.safe;
				if (safe > 0)
					s.player.golds += s.safe + safe;
				total += safe;
				bankerNet -= total;
				players.Add(new Hashtable { {"nPos", s.pos}, {"username", s.player.username}, {"golds", s.player.golds},
					{"total", total}, {"safe", safe}, {"hands", hands} });
			}
			state = RESULT;
			if (tables.extras != null)
				tables.extras.Settled(this, bankerNet, players);
			Broadcast(ACK | GLID_BLACKJACK_RESULT, new Hashtable { {"banker", bankerNet}, {"players", players} });
			foreach (Seat s in round)
				if (s.lotto && s.hands.Exists(h => h.Blackjack))
					tables.Award(this, s.player);
			// The chips move; then the cards go and the next round starts.
			After(tables.resultSeconds, () =>
			{
				Status(RESULT, 0);
				After(1.5, Riff);
			});
		}

		// ---- the table's commands (its extras, emotes to the player banker, are TableExtras's) ----

		public void Command(GameConnection c, string tag, string args)
		{
			Seat s = SeatOf(c);
			switch (tag)
			{
			case "SITD":
				int p;
				SitDown(c, int.TryParse(args, out p) ? p : -1);
				break;
			case "SDUP":
				StandUp(c);
				break;
			case "POPC":
				Bet(c, args);
				break;
			case "SAFE":
				Insure(c);
				break;
			case "GANC":
			case "STOP":
			case "DBTM":
			case "PTCS":
				Play(c, tag);
				break;
			case "BLOT":
				bool bought = s != null && tables.BuyTicket(this, c.player);
				if (bought)
					s.lotto = true;
				c.Send(GLID_BLACKJACK_BUYLOTTERY, new Hashtable { {"result", bought ? 0 : 4} });
				break;
			}
		}
	}
}
