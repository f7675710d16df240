// The hall's HTTP answers, from ServerState and its HallState. The session key comes
// as sk or sessionKey; an unknown one gets 403. An `ac` this file does not know gets 404 (other areas may add theirs).
//
//   /main/special_rooms.php ac=list        → {ret:0,data:{openingRooms:[{min_golds,boss_golds,room_ridx,room_type,require(escaped),bonus:[{type,value}]}]}}
//                           ac=freshenTime → {ret:0,open_time,close_time,systime}: the running window, else the next one
//                           ac=me          → {ret:0,data:{me_prize:{room_type,rank,changes,award},rooms_prize:[[{bonus_golds,nickname,bonus}]]}}
//                           ac=get         → {ret:0,golds,stones,bonus:{type,value}} the prize of a top-3 place, once; else {ret:1}
//                                            (me and get: the results of the latest window that has opened; a new one starts empty)
//   /main/daily.php         ac=config      → {DailyLoginReward:[5],DailyLogin:{islogin,day},DailyRewardStones}
//                           ac=getbonus    → {ret:"0"} today's reward credited, else {ret:"1"}
//                           ac=bankruptConfig → {bankrupt:{state 1,time,bonus}} while broke, else {bankrupt:{state:0}}
//                           ac=bankruptBonus  → {ret:0} relief credited, else {ret:1}
//   /mobile/shop.php        ac=list        → {pay:[6 chip packs, then 6 gem packs]} (real money: paid outside, never credited here);
//                                            the first-charge offer's packs (TableExtrasWeb) carry bankrupt 1 and 2
//   /product.php                           → {pt_alipay,pt_paypal,pt_iapppay} the same packs for the other channels, largest first
//   /mobile/iapppay.php     payid&extra_params → {status:"0",result:{orderId}} an order for a channel pack and a player | {status:"1"}
//   /main/stones_golds.php  ac=list        → [exchange packs]; ac=get&key&s → {ret:0,golds} | 1 too few gems | 3 bad key or sign;
//                           ac=diamond&pid → {ret:"0"} bought with gems | "1" too few gems or no such item
//   /main/purpose.php       (no ac)        → {props_new:{card,package,count_card,all_card},diamond,smile,amount}
//                           ac=diamond&upid&pid → {state:"0",bonuschips} the day's chips of a card | {state:"1"}
//                           ac=activeCard  → {state:1} one polish card used (on a colored card, status "1") | {state:0}
//   /main/ajax.php          r=turnPlate    → {state:1,num,golds,stones,turn_plate}: a free spin, else one for ServerState.spinStones gems; {state:0}
//                           &new_user_login=1 → the same for the prize drawn at the first login (Player.firstSpin), once; {state:0}
//   /main/caijing.php       cmd=today      → {state,todaylist:[{changes,nickname,uid,vip,seniorVip,username}],todaysum[,my_lottery]}
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public static class HallWeb
	{
		public static void Register(Server server)
		{
			ServerState state = server.state;
			Dictionary<string, HttpServer.Handler> routes = server.http.routes;
			routes["/main/special_rooms.php"] = r => Answer(state, r, SpecialRooms);
			routes["/main/daily.php"] = r => Answer(state, r, Daily);
			routes["/mobile/shop.php"] = r => Answer(state, r, (s, p, q) => q.Arg("ac") == "list" ? ShopList(s) : null);
			routes["/main/stones_golds.php"] = r => Answer(state, r, StonesGolds);
			routes["/main/purpose.php"] = r => Answer(state, r, Purpose);
			routes["/main/ajax.php"] = r => Answer(state, r, (s, p, q) => q.Arg("r") == "turnPlate" ? Wheel(s, p, q) : null);
			routes["/product.php"] = r => {
				lock (state.Lock)
					return HttpReply.Json(Channels(state, "http://" + r.host));
			};
			routes["/mobile/iapppay.php"] = r => {
				lock (state.Lock)
					return HttpReply.Json(Order(state, r));
			};
			routes["/main/caijing.php"] = r => {
				lock (state.Lock)
					return HttpReply.Json(Lotto(state, state.BySession(r.Arg("sk") ?? r.Arg("sessionKey"))));
			};
		}

		internal delegate object Handler(ServerState state, Player p, HttpRequest r);

		// The signed-in player's reply as JSON: 403 for an unknown session key, 404 when the handler has none.
		internal static HttpReply Answer(ServerState state, HttpRequest r, Handler handler)
		{
			lock (state.Lock)
			{
				Player p = state.BySession(r.Arg("sk") ?? r.Arg("sessionKey"));
				if (p == null)
					return HttpReply.Status(403);
				object reply = handler(state, p, r);
				return reply == null ? HttpReply.Status(404) : HttpReply.Json(reply);
			}
		}

		static Hashtable Ret(object ret)
		{
			return new Hashtable { {"ret", ret} };
		}

		// ---- special rooms ----

		static object SpecialRooms(ServerState state, Player p, HttpRequest r)
		{
			HallState hall = state.hall;
			HallPlayer h = hall.Bast(p.uid, hall.BastClose(HallState.Now()));
			switch (r.Arg("ac"))
			{
				case "list":
					ArrayList rooms = new ArrayList();
					foreach (BastRoom b in hall.bastRooms)
					{
						ArrayList bonus = new ArrayList();
						foreach (BastBonus x in b.bonus)
							bonus.Add(BonusJson(hall, x, true));
						rooms.Add(new Hashtable { {"min_golds", b.minGolds}, {"boss_golds", b.bossGolds}, {"room_ridx", b.roomidx},
							{"room_type", b.roomType}, {"require", Uri.EscapeDataString(b.require)}, {"bonus", bonus} });
					}
					return new Hashtable { {"ret", 0}, {"data", new Hashtable { {"openingRooms", rooms} }} };
				case "freshenTime":
					long now = HallState.Now();
					long open = now - ((now - hall.bastOffset) % hall.bastPeriod + hall.bastPeriod) % hall.bastPeriod;
					if (now >= open + hall.bastLength)
						open += hall.bastPeriod;
					return new Hashtable { {"ret", 0}, {"open_time", open}, {"close_time", open + hall.bastLength}, {"systime", now} };
				case "me":
					int rank = BastRank(state, p.uid);
					ArrayList prizes = new ArrayList();
					foreach (BastRoom b in hall.bastRooms)
					{
						ArrayList top = new ArrayList();
						List<Player> ranked = BastRanking(state, b.roomType);
						for (int i = 0; i < ranked.Count && i < b.bonus.Length; i++)
							top.Add(new Hashtable { {"bonus_golds", hall.Of(ranked[i].uid).bastChanges}, {"nickname", Uri.EscapeDataString(ranked[i].nickname)},
								{"bonus", BonusJson(hall, b.bonus[i], true)} });
						prizes.Add(top);
					}
					Hashtable me = new Hashtable { {"room_type", h.bastRoomType}, {"rank", rank}, {"changes", h.bastChanges},
						{"award", rank > 0 && !h.bastAwarded ? 0 : 1} };
					return new Hashtable { {"ret", 0}, {"data", new Hashtable { {"me_prize", me}, {"rooms_prize", prizes} }} };
				case "get":
					int place = BastRank(state, p.uid);
					if (place <= 0 || h.bastAwarded)
						return Ret(1);
					h.bastAwarded = true;
					BastBonus won = hall.bastRooms.Find(b => b.roomType == h.bastRoomType).bonus[place - 1];
					long golds = won.type == 0 ? won.value : 0;
					int stones = won.type == 1 ? (int)won.value : 0;
					if (won.type == 2)
						hall.Give(h, hall.Item(won.pid), (int)won.value, HallState.Now());
					p.golds += golds;
					p.stones += stones;
					return new Hashtable { {"ret", 0}, {"golds", golds}, {"stones", stones}, {"bonus", BonusJson(hall, won, false)} };
			}
			return null;
		}

		// A bonus as the lists show it (cards as escaped text) or as the claim reply gives it (cards as {pid,num}).
		static Hashtable BonusJson(HallState hall, BastBonus b, bool listed)
		{
			object value = b.value;
			if (b.type == 2)
				value = listed ? (object)Uri.EscapeDataString(hall.Item(b.pid).name + " x" + b.value) : new Hashtable { {"pid", int.Parse(b.pid)}, {"num", b.value} };
			return new Hashtable { {"type", b.type}, {"value", value} };
		}

		// The players of a special room with winnings in the latest window, best first.
		static List<Player> BastRanking(ServerState state, int roomType)
		{
			List<Player> list = new List<Player>();
			long close = state.hall.BastClose(HallState.Now());
			foreach (Player o in state.players.Values)
			{
				HallPlayer h = state.hall.Bast(o.uid, close);
				if (h.bastRoomType == roomType && h.bastChanges > 0)
					list.Add(o);
			}
			list.Sort((a, b) => state.hall.Of(b.uid).bastChanges.CompareTo(state.hall.Of(a.uid).bastChanges));
			return list;
		}

		// 1-3 for a prize place, else 0.
		static int BastRank(ServerState state, int uid)
		{
			int i = BastRanking(state, state.hall.Of(uid).bastRoomType).FindIndex(o => o.uid == uid);
			return i >= 0 && i < 3 ? i + 1 : 0;
		}

		// ---- daily sign-in and relief fund ----

		static object Daily(ServerState state, Player p, HttpRequest r)
		{
			HallState hall = state.hall;
			HallPlayer h = hall.Of(p.uid);
			long now = HallState.Now();
			DateTime today = HallState.Day(now);
			bool signed = h.signDate == today;
			// today's place in the row of days: one on from yesterday's, the fifth repeating; else the first
			int index = signed ? h.signIndex : h.signDate == today.AddDays(-1) ? Math.Min(h.signIndex + 1, hall.signRewards.Length - 1) : 0;
			int stones = index == hall.signRewards.Length - 1 ? hall.signStones : 0;
			if (h.reliefDate != today)
			{
				h.reliefDate = today;
				h.reliefCount = 0;
			}
			bool broke = p.golds + p.bank < hall.reliefLine && h.reliefCount < hall.reliefPerDay;
			switch (r.Arg("ac"))
			{
				case "config":
					return new Hashtable { {"DailyLoginReward", new ArrayList(hall.signRewards)},
						{"DailyLogin", new Hashtable { {"islogin", signed ? "1" : "0"}, {"day", (signed ? index + 1 : index).ToString()} }},
						{"DailyRewardStones", stones} };
				case "getbonus":
					if (signed)
						return Ret("1");
					h.signDate = today;
					h.signIndex = index;
					p.golds += hall.signRewards[index];
					p.stones += stones;
					return Ret("0");
				case "bankruptConfig":
					if (!broke)
						return new Hashtable { {"bankrupt", new Hashtable { {"state", 0} }} };
					return new Hashtable { {"bankrupt", new Hashtable { {"state", 1}, {"time", Math.Max(0, h.reliefAt - now)}, {"bonus", hall.reliefBonus} }} };
				case "bankruptBonus":
					if (!broke || now < h.reliefAt)
						return Ret(1);
					h.reliefCount++;
					h.reliefAt = now + hall.reliefWait;
					p.golds += hall.reliefBonus;
					return Ret(0);
			}
			return null;
		}

		// ---- shop and exchange ----

		static Hashtable Pack(ShopPack s, int icon, string payway)
		{
			return new Hashtable { {"name", s.name}, {"purpose", s.name}, {"money", s.money}, {"omoney", s.money}, {"currency", "USD"},
				{"golds", (s.golds > 0 ? s.golds : s.stones).ToString()}, {"stones", s.stones.ToString()}, {"icon", icon.ToString()},
				{"payway", payway}, {"productId", s.productId}, {"paykey", s.paykey}, {"plan", string.Empty}, {"hot", s.hot ? "1" : "0"}, {"bankrupt", 0} };
		}

		static Hashtable ShopList(ServerState state)
		{
			ArrayList pay = Packs(state.hall.chipPacks, state.hall.gemPacks);
			// the first-charge offer quotes the first two chip packs (TableExtrasWeb.Bankrupt): its first and second
			for (int i = 0; i < 2 && i < state.hall.chipPacks.Count; i++)
				((Hashtable)pay[i])["bankrupt"] = i + 1;
			return new Hashtable { {"pay", pay} };
		}

		static ArrayList Packs(params List<ShopPack>[] lists)
		{
			ArrayList pay = new ArrayList();
			foreach (List<ShopPack> list in lists)
				for (int i = 0; i < list.Count; i++)
					pay.Add(Pack(list[i], i + 1, "1"));
			return pay;
		}

		static Hashtable Channels(ServerState state, string host)
		{
			HallState hall = state.hall;
			Hashtable alipay = new Hashtable { {"channel", "alipay"}, {"request_url", host + "/mobile/alipay.php"}, {"callback_url", host + "/mobile/alipaycallback.php"},
				{"confirm_url", host + "/mobile/validateaction.php"}, {"pays", Largest(hall.chipPacks)}, {"star", Largest(hall.gemPacks)} };
			Hashtable paypal = new Hashtable { {"channel", "paypal"}, {"return_url", host + "/mobile/paypal.php"}, {"cancel_url", host + "/mobile/paypalcancel.php"},
				{"confirm_url", host + "/mobile/validateaction.php"}, {"pays", Largest(hall.chipPacks)}, {"star", Largest(hall.gemPacks)} };
			Hashtable iapppay = new Hashtable { {"channel", "iapppay"}, {"request_url", host + "/mobile/iapppay.php"}, {"callback_url", host + "/mobile/iapppaycallback.php"},
				{"confirm_url", host + "/mobile/validateaction.php"}, {"pays", Largest(hall.chipPacks)}, {"star", Largest(hall.gemPacks)} };
			return new Hashtable { {"pt_alipay", alipay}, {"pt_paypal", paypal}, {"pt_iapppay", iapppay} };
		}

		// A channel's packs come largest first: both shops take a row's pack as the list's length less the row's place
		// (HallShopItem, FP_ShopItem).
		static ArrayList Largest(List<ShopPack> list)
		{
			ArrayList pay = Packs(list);
			pay.Reverse();
			return pay;
		}

		// An iPay order for a pack of the channel and a known player; the phone's payment takes it from there.
		static Hashtable Order(ServerState state, HttpRequest r)
		{
			int uid;
			bool known = state.hall.chipPacks.Exists(s => s.productId == r.Arg("payid")) || state.hall.gemPacks.Exists(s => s.productId == r.Arg("payid"));
			if (!known || !int.TryParse(r.Arg("extra_params"), out uid) || !state.players.ContainsKey(uid))
				return new Hashtable { {"status", "1"} };
			return new Hashtable { {"status", "0"}, {"result", new Hashtable { {"orderId", state.Token()} }} };
		}

		static object StonesGolds(ServerState state, Player p, HttpRequest r)
		{
			HallState hall = state.hall;
			switch (r.Arg("ac"))
			{
				case "list":
					ArrayList list = new ArrayList();
					for (int i = 0; i < hall.exchange.Count; i++)
					{
						Hashtable item = Pack(hall.exchange[i], i + 1, "0");
						item["money"] = hall.exchange[i].stones.ToString();
						item["purpose_new"] = item["name_new"] = hall.exchange[i].name;
						list.Add(item);
					}
					return list;
				case "get":
					int key;
					ShopPack pack = int.TryParse(r.Arg("key"), out key) && key >= 0 && key < hall.exchange.Count ? hall.exchange[key] : null;
					if (pack == null || r.Arg("s") != StringTools.md5(key + pack.paykey + p.uid))
						return Ret(3);
					if (p.stones < pack.stones)
						return Ret(1);
					p.stones -= pack.stones;
					p.golds += pack.golds;
					return new Hashtable { {"ret", 0}, {"golds", pack.golds} };
				case "diamond":
					MallItem m = hall.Item(r.Arg("pid"));
					if (m == null || p.stones < m.pstones)
						return Ret("1");
					p.stones -= m.pstones;
					hall.Give(hall.Of(p.uid), m, 1, HallState.Now());
					return Ret("0");
			}
			return null;
		}

		// ---- mall: the catalogue, my items, claims ----

		static object Purpose(ServerState state, Player p, HttpRequest r)
		{
			HallState hall = state.hall;
			HallPlayer h = hall.Of(p.uid);
			long now = HallState.Now();
			switch (r.Arg("ac"))
			{
				case null:
					Hashtable props = new Hashtable { {"card", new ArrayList()}, {"package", new ArrayList()}, {"count_card", new ArrayList()}, {"all_card", new ArrayList()} };
					foreach (MallItem m in hall.mall)
					{
						Hashtable item = new Hashtable { {"pid", m.pid}, {"pchips", "0"}, {"pstones", m.pstones.ToString()}, {"poristones", m.poristones.ToString()},
							{"bonuscharms", m.bonuscharms.ToString()}, {"bonuschips", m.bonuschips.ToString()}, {"timelen", m.timelen.ToString()},
							{"first_bonus", m.firstBonus.ToString()}, {"purpose", m.name} };
						((ArrayList)props[m.group]).Add(item);
						((ArrayList)props["all_card"]).Add(item);
					}
					ArrayList diamond = new ArrayList(), smile = new ArrayList(), amount = new ArrayList();
					foreach (OwnedCard c in h.cards)
						if (c.deadline > now)
							diamond.Add(new Hashtable { {"upid", c.upid.ToString()}, {"uid", p.uid.ToString()}, {"pid", c.pid}, {"bonuschips", c.bonuschips.ToString()},
								{"bonuscharms", c.bonuscharms.ToString()}, {"type", "1"}, {"createdate", c.createdate.ToString()}, {"deadline", c.deadline.ToString()},
								{"usetime", c.usetime.ToString()}, {"amount", "1"}, {"status", c.status} });
					foreach (KeyValuePair<string, long> s in h.smiles)
						if (s.Value > now)
							smile.Add(new Hashtable { {"pid", s.Key}, {"deadline", s.Value.ToString()} });
					foreach (KeyValuePair<string, int> a in h.amounts)
						amount.Add(new Hashtable { {"pid", a.Key}, {"amount", a.Value.ToString()} });
					return new Hashtable { {"props_new", props}, {"diamond", diamond}, {"smile", smile}, {"amount", amount} };
				case "diamond":
					OwnedCard card = h.cards.Find(c => c.upid.ToString() == r.Arg("upid") && c.pid == r.Arg("pid"));
					if (card == null || card.deadline <= now || HallState.Day(card.usetime) >= HallState.Day(now))
						return new Hashtable { {"state", "1"} };
					card.usetime = now;
					p.golds += card.bonuschips;
					return new Hashtable { {"state", "0"}, {"bonuschips", card.bonuschips} };
				case "activeCard":
					int n;
					if (!h.amounts.TryGetValue("31", out n) || n <= 0)
						return new Hashtable { {"state", 0} };
					h.amounts["31"] = n - 1;
					OwnedCard colored = h.cards.Find(c => c.pid == "30" && c.deadline > now && c.status == "0");
					if (colored != null)
						colored.status = "1";
					return new Hashtable { {"state", 1} };
			}
			return null;
		}

		// ---- lucky wheel ----

		static object Wheel(ServerState state, Player p, HttpRequest r)
		{
			HallState hall = state.hall;
			bool first = r.Arg("new_user_login") == "1";	// the first login's spin, drawn at the login, told once it has run
			if (first ? p.firstSpin < 0 : p.turnPlate == 0 && p.stones < state.spinStones)
				return new Hashtable { {"state", 0} };
			int num = first ? p.firstSpin : state.random.Next(hall.wheelGolds.Length);
			if (first)
				p.firstSpin = -1;
			if (p.turnPlate > 0)
				p.turnPlate--;
			else if (!first)
				p.stones -= state.spinStones;
			p.golds += hall.wheelGolds[num];
			p.stones += hall.wheelStones[num];
			return new Hashtable { {"state", 1}, {"num", num}, {"golds", hall.wheelGolds[num]}, {"stones", hall.wheelStones[num]}, {"turn_plate", p.turnPlate} };
		}

		// The wheel's labels by slot (the server list's turnplate "product").
		public static ArrayList WheelLabels(HallState hall)
		{
			string[] labels = new string[hall.wheelSlot.Length];
			for (int num = 0; num < labels.Length; num++)
				labels[hall.wheelSlot[num]] = hall.wheelGolds[num] > 0 ? hall.wheelGolds[num].ToString("N0") : hall.wheelStones[num] + " gems";
			return new ArrayList(labels);
		}

		// ---- lottery (today's winners) ----

		static Hashtable Lotto(ServerState state, Player me)
		{
			List<Player> winners = new List<Player>();
			long sum = 0;
			foreach (Player o in state.players.Values)
			{
				long won = state.hall.Of(o.uid).lottoChanges;
				sum += won;
				if (won > 0)
					winners.Add(o);
			}
			winners.Sort((a, b) => state.hall.Of(b.uid).lottoChanges.CompareTo(state.hall.Of(a.uid).lottoChanges));
			ArrayList list = new ArrayList();
			foreach (Player o in winners)
				list.Add(new Hashtable { {"changes", state.hall.Of(o.uid).lottoChanges}, {"nickname", o.nickname}, {"uid", o.uid}, {"vip", o.vip.ToString()},
					{"seniorVip", "0"}, {"username", o.username} });
			Hashtable reply = new Hashtable { {"state", me == null ? 1 : 0}, {"todaylist", list}, {"todaysum", sum} };
			if (me != null)
				reply["my_lottery"] = new Hashtable { {"changes", state.hall.Of(me.uid).lottoChanges} };
			return reply;
		}
	}
}
