// The older screens' HTTP answers, from ServerState, its HallState and FpState. The session key comes as
// sk or sessionKey; an unknown one gets 403. An ac this file does not answer goes on to the path's earlier handler (404 if none).
//
//   /main/bank.php         ac=init                → {ret:0,bank,golds,log:[{bank_type 1 save|2 get,golds,created}]} (newest first)
//                          ac=save&amount, ac=get&amount → the same after moving the chips | {ret:1,msg} bad amount or too few chips
//   /mobile/rest.php       ac=rename&nickname     → {status:"1",nickname} | {status:"0"} empty or too long
//   /main/match.php        cmd=vipbonus           → {result:0,bonus} the day's VIP rebate | {result:1,msg} not VIP or taken today
//   /mobile/shop.php       ac=list                → the hall's {pay} + props:[the hall's cards and expression packs as
//                                                   FPWorkCardItem keys, paid in money]
//                          ac=myprops             → {mycards:[the player's cards],smile:[the player's expression packs]}
//                          ac=useprops&upid&pid   → {state:"1",upid,pid,bonuscharms,bonuschips} a card's chips of the day | {state:"0"}
//   /main/stones_golds.php ac=list                → the hall's list, each purpose as {zh_TW,zh_CN,en_US} (FP_ShopManger)
//   /main/purpose.php      (no ac)                → the hall's reply + props:[[],package,count_card,[],[],card] (FPPropManager)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameServer
{
	public static class FpWeb
	{
		public static void Register(Server server)
		{
			Route(server, "/main/bank.php", Bank);
			Route(server, "/mobile/rest.php", (s, p, r, earlier) => r.Arg("ac") == "rename" ? Rename(s, p, r) : null);
			Route(server, "/main/match.php", (s, p, r, earlier) => r.Arg("cmd") == "vipbonus" ? VipBonus(s, p) : null);
			Route(server, "/mobile/shop.php", Shop);
			Route(server, "/main/stones_golds.php", (s, p, r, earlier) => r.Arg("ac") == "list" ? Languages(earlier() as ArrayList) : null);
			Route(server, "/main/purpose.php", (s, p, r, earlier) => r.Arg("ac") == null ? OldProps(earlier() as Hashtable) : null);
		}

		// earlier() gives the decoded reply of the path's earlier handler (null if none).
		internal delegate object Handler(ServerState state, Player p, HttpRequest r, Func<object> earlier);

		internal static void Route(Server server, string path, Handler handler)
		{
			ServerState state = server.state;
			HttpServer.Handler earlier;
			server.http.routes.TryGetValue(path, out earlier);
			server.http.routes[path] = r => {
				HttpReply reply = HallWeb.Answer(state, r, (s, p, q) => handler(s, p, q, () => earlier == null ? null : Decode(earlier(q))));
				return reply.status == 404 && earlier != null ? earlier(r) : reply;
			};
		}

		static object Decode(HttpReply reply)
		{
			return reply.status == 200 ? MiniJSON.jsonDecode(Encoding.UTF8.GetString(reply.body)) : null;
		}

		// ---- bank ----

		static object Bank(ServerState state, Player p, HttpRequest r, Func<object> earlier)
		{
			FpPlayer f = state.fp.Of(p.uid);
			string ac = r.Arg("ac");
			if (ac == "save" || ac == "get")
			{
				long amount;
				if (!long.TryParse(r.Arg("amount"), out amount) || amount <= 0)
					return new Hashtable { {"ret", 1}, {"msg", "Please enter a number of chips."} };
				if (amount > (ac == "save" ? p.golds : p.bank))
					return new Hashtable { {"ret", 1}, {"msg", ac == "save" ? "You don't have that many chips." : "The bank doesn't hold that many chips."} };
				long move = ac == "save" ? amount : -amount;
				p.golds -= move;
				p.bank += move;
				f.bankLog.Insert(0, new BankLog { type = ac == "save" ? 1 : 2, golds = amount, created = DateTime.Now });
				if (f.bankLog.Count > state.fp.bankLogSize)
					f.bankLog.RemoveAt(f.bankLog.Count - 1);
			}
			else if (ac != "init")
				return null;
			ArrayList log = new ArrayList();
			foreach (BankLog b in f.bankLog)
				log.Add(new Hashtable { {"bank_type", b.type}, {"golds", b.golds}, {"created", b.created.ToString("yyyy-MM-dd HH:mm:ss")} });
			return new Hashtable { {"ret", 0}, {"bank", p.bank}, {"golds", p.golds}, {"log", log} };
		}

		// ---- nickname, VIP rebate ----

		static object Rename(ServerState state, Player p, HttpRequest r)
		{
			string name = (r.Arg("nickname") ?? string.Empty).Trim();
			if (name.Length == 0 || name.Length > state.fp.nicknameMax)
				return new Hashtable { {"status", "0"} };
			p.nickname = name;
			return new Hashtable { {"status", "1"}, {"nickname", name} };
		}

		static object VipBonus(ServerState state, Player p)
		{
			FpPlayer f = state.fp.Of(p.uid);
			DateTime today = DateTime.Now.Date;
			state.Vip(p);
			if (p.vip <= 0)
				return new Hashtable { {"result", 1}, {"msg", "The rebate is for VIP players."} };
			if (f.rebateDate == today)
				return new Hashtable { {"result", 1}, {"msg", "Today's rebate has been taken."} };
			f.rebateDate = today;
			long bonus = state.fp.vipBonus * p.vip;
			p.golds += bonus;
			return new Hashtable { {"result", 0}, {"bonus", bonus} };
		}

		// ---- shop: work cards and my tools ----

		static object Shop(ServerState state, Player p, HttpRequest r, Func<object> earlier)
		{
			HallState hall = state.hall;
			HallPlayer h = hall.Of(p.uid);
			long now = HallState.Now();
			switch (r.Arg("ac"))
			{
				case "list":
					Hashtable list = earlier() as Hashtable;
					if (list == null)
						return null;
					ArrayList props = new ArrayList();
					foreach (MallItem m in hall.mall)
						if (m.group != "count_card")
						{
							Hashtable card = Card(hall, m.pid);
							card["payway"] = "1";
							card["symbol"] = "$";
							card["money"] = Money(m.pstones);
							card["omoney"] = Money(m.poristones);
							card["pstones"] = m.pstones.ToString();
							card["poristones"] = m.poristones.ToString();
							card["pchips"] = card["porichips"] = "0";
							card["productid"] = "card_" + m.pid;
							card["timelen"] = m.timelen.ToString();
							props.Add(card);
						}
					list["props"] = props;
					return list;
				case "myprops":
					ArrayList mycards = new ArrayList(), smile = new ArrayList();
					foreach (OwnedCard c in h.cards)
						if (c.deadline > now)
						{
							Hashtable card = Card(hall, c.pid);
							card["upid"] = c.upid.ToString();
							card["today"] = HallState.Day(c.usetime) >= HallState.Day(now) ? "1" : "0";
							card["timelen"] = DaysLeft(c.deadline, now);
							card["deaddate"] = c.deadline.ToString();
							mycards.Add(card);
						}
					foreach (KeyValuePair<string, long> s in h.smiles)
						if (s.Value > now)
						{
							Hashtable pack = Card(hall, s.Key);
							pack["timelen"] = DaysLeft(s.Value, now);
							pack["deaddate"] = s.Value.ToString();
							smile.Add(pack);
						}
					return new Hashtable { {"mycards", mycards}, {"smile", smile} };
				case "useprops":
					OwnedCard used = h.cards.Find(c => c.upid.ToString() == r.Arg("upid") && c.pid == r.Arg("pid"));
					if (used == null || used.deadline <= now || HallState.Day(used.usetime) >= HallState.Day(now))
						return new Hashtable { {"state", "0"} };
					used.usetime = now;
					p.golds += used.bonuschips;
					p.charms += used.bonuscharms;
					return new Hashtable { {"state", "1"}, {"upid", used.upid.ToString()}, {"pid", used.pid},
						{"bonuscharms", used.bonuscharms}, {"bonuschips", used.bonuschips} };
			}
			return null;
		}

		// A card or pack as the work card rows read it; icons 11-16 are the cards by colour (10, white, has no time limit),
		// 20.. the expression packs (FPBuyItemDr.getTypeName, FPMyToolItemDr).
		static readonly Dictionary<string, int> cardIcons = new Dictionary<string, int> { {"18", 11}, {"19", 12}, {"20", 15}, {"21", 16}, {"30", 14} };

		static Hashtable Card(HallState hall, string pid)
		{
			MallItem m = hall.Item(pid);
			List<MallItem> group = hall.mall.FindAll(x => x.group == m.group);
			int icon = m.group == "card" ? cardIcons[m.pid] : 20 + group.IndexOf(m);
			return new Hashtable { {"pid", m.pid}, {"name", m.name}, {"purpose", m.name}, {"icon", icon.ToString()}, {"upid", string.Empty},
				{"today", string.Empty} };
		}

		static string Money(int stones)
		{
			return (stones / 10.0 - 0.01).ToString("0.00", CultureInfo.InvariantCulture);
		}

		static string DaysLeft(long deadline, long now)
		{
			return ((deadline - now + 86399) / 86400).ToString();
		}

		// ---- what the older screens read from the hall's lists ----

		static object Languages(ArrayList list)
		{
			if (list == null)
				return null;
			foreach (Hashtable item in list)
			{
				string text = Convert.ToString(item["purpose"]);
				item["purpose"] = new Hashtable { {"zh_TW", text}, {"zh_CN", text}, {"en_US", text} };
			}
			return list;
		}

		static object OldProps(Hashtable reply)
		{
			Hashtable groups = reply == null ? null : reply["props_new"] as Hashtable;
			if (groups == null)
				return null;
			reply["props"] = new ArrayList { new ArrayList(), groups["package"], groups["count_card"], new ArrayList(), new ArrayList(), groups["card"] };
			return reply;
		}
	}
}
