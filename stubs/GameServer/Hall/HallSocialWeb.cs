// The hall's social HTTP answers, from ServerState and its HallSocialState. The session key comes
// as sk or sessionKey; an unknown one gets 403, an unknown ac 404.
//
//   /main/mail.php          (no ac)      → {maillist:[{toid,pid,username,nickname,fromid,gender,golds,sendtime,readtime,dateline,state,title,ps}]}
//                                          (all strings, newest first; an unread mail's ps comes with ac=read)
//                           ac=read&pid  → {read:{ps,state:"1"}}
//                           ac=delete&pids=[p,..] → {status:0}; a mail still holding chips stays
//                           ac=getgolds&pid → {status:"0"|"1" no such mail|"2" nothing left,usergolds,golds}
//                           ac=get_all   → {golds} the chips of every mail, or {} when there are none
//                           ac=sendout&toid&title&golds&ps → {status:0} | {status:2} no such player | {status:1,error} refused:
//                                          empty message, chips neither 0 nor ≥ mailMinGolds, yourself, chips while in a room, too few chips
//   /main/friend.php        ac=list      → {ret:0,friends:[FPCardFrInfo keys]}                        (FPanelData.MyCardFriends)
//   /main/purpose.php       ac=delinfriend&fuid → {ret:0}; other ac go on to the hall's purpose.php
//   /main/rank.php          ac=list      → {ret:0,worldRankWins,friendRankWins,worldRanksGolds,friendRanksGolds,worldRankLevel,friendRankLevel:
//                                          [top 10 {uid,username,name,nickname,golds,level,vip,seniorVip,changes,rounds,wins,liked}],SelfWorldWinGold,SelfFriWinGold}
//   /main/rank_like.php     ac=like&like_uid → {ret:0,golds} | {ret:1} no such player or yourself | {ret:2} liked today already
//                           ac=getTopRank → {ret:0,data:{rank:[{nickname,total,bonus}],myRank:{uid,total,can_get}}}
//                           ac=getRankBonus → {ret:0,data:{type:1,num,name}} the day's like bonus | {ret:1,data:{type:0,num:0,name:""}}
//   /activity/activity_common.php → {ret:0,data:[{ac_id,type,title(escaped),button,time,content,img}]}
//   /activity/redpack/mobile.php  (no ac) → {state:0,my_redpack:null,redpack:{countdown,stime,can_total},next_redpack:{countdown}}
//                                          (the round open to the player, or the next one once taken or emptied)
//                           ac=get_redpack → {state:1,num} (and a chat notice to all) | {state:2} taken this round | {state:4} none left
// The serverlist's activity_time (WheelWindows) gives the wheel room's windows.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public static class HallSocialWeb
	{
		public static void Register(Server server)
		{
			ServerState state = server.state;
			Dictionary<string, HttpServer.Handler> routes = server.http.routes;
			routes["/main/mail.php"] = r => HallWeb.Answer(state, r, Mail);
			routes["/main/friend.php"] = r => HallWeb.Answer(state, r, (s, p, q) => q.Arg("ac") == "list" ? Friends(s, p) : null);
			routes["/main/rank.php"] = r => HallWeb.Answer(state, r, (s, p, q) => q.Arg("ac") == "list" ? Ranks(s, p) : null);
			routes["/main/rank_like.php"] = r => HallWeb.Answer(state, r, Likes);
			routes["/activity/activity_common.php"] = r => HallWeb.Answer(state, r, (s, p, q) => Activities(s));
			routes["/activity/redpack/mobile.php"] = r => HallWeb.Answer(state, r, (s, p, q) => RedPack(server, s, p, q));
			HttpServer.Handler purpose;
			routes.TryGetValue("/main/purpose.php", out purpose);
			routes["/main/purpose.php"] = r => r.Arg("ac") == "delinfriend" || purpose == null ? HallWeb.Answer(state, r, DelFriend) : purpose(r);
		}

		// ---- mail ----

		static object Mail(ServerState state, Player p, HttpRequest r)
		{
			HallSocialPlayer me = state.hallSocial.Of(p.uid);
			Mail m = me.mails.Find(x => x.pid.ToString() == r.Arg("pid"));
			switch (r.Arg("ac"))
			{
				case null:
					ArrayList list = new ArrayList();
					foreach (Mail x in me.mails)
						list.Add(MailJson(state, x));
					return new Hashtable { {"maillist", list} };
				case "read":
					if (m == null)
						return null;
					if (!m.read)
					{
						m.read = true;
						m.readtime = HallState.Now();
					}
					return new Hashtable { {"read", new Hashtable { {"ps", m.ps}, {"state", "1"} }} };
				case "delete":
					foreach (string pid in (r.Arg("pids") ?? string.Empty).Trim('[', ']').Split(','))
						me.mails.RemoveAll(x => x.pid.ToString() == pid.Trim() && x.golds == 0);
					return new Hashtable { {"status", 0} };
				case "getgolds":
					string status = m == null ? "1" : m.golds == 0 ? "2" : "0";
					long golds = status == "0" ? m.golds : 0;
					if (golds > 0)
					{
						m.golds = 0;
						p.golds += golds;
					}
					return new Hashtable { {"status", status}, {"usergolds", p.golds.ToString()}, {"golds", golds.ToString()} };
				case "get_all":
					long total = 0;
					foreach (Mail x in me.mails)
					{
						total += x.golds;
						x.golds = 0;
					}
					p.golds += total;
					return total > 0 ? new Hashtable { {"golds", total} } : new Hashtable();
				case "sendout":
					return SendOut(state, p, r);
			}
			return null;
		}

		static object SendOut(ServerState state, Player p, HttpRequest r)
		{
			HallSocialState social = state.hallSocial;
			long golds;
			int toid;
			Player to;
			string ps = r.Arg("ps") ?? string.Empty;
			if (!long.TryParse(string.IsNullOrEmpty(r.Arg("golds")) ? "0" : r.Arg("golds"), out golds) || golds < 0 || (golds > 0 && golds < social.mailMinGolds))
				return Refuse("Chips by mail: none, or at least " + social.mailMinGolds + ".");
			if (ps.Trim().Length == 0)
				return Refuse("The message is empty.");
			if (!int.TryParse(r.Arg("toid"), out toid) || !state.players.TryGetValue(toid, out to))
				return new Hashtable { {"status", 2} };
			if (to == p)
				return Refuse("You can't mail yourself.");
			if (golds > 0 && p.id != 0)
				return Refuse("Chips can't be sent during a game.");
			if (golds > p.golds)
				return Refuse("Not enough chips.");
			p.golds -= golds;
			social.Send(p.uid, to.uid, r.Arg("title") ?? string.Empty, ps, golds);
			return new Hashtable { {"status", 0} };
		}

		static Hashtable Refuse(string error)
		{
			return new Hashtable { {"status", 1}, {"error", error} };
		}

		static Hashtable MailJson(ServerState state, Mail m)
		{
			Player from;
			state.players.TryGetValue(m.fromid, out from);
			return new Hashtable {
				{"toid", m.toid.ToString()}, {"pid", m.pid.ToString()}, {"fromid", m.fromid.ToString()},
				{"username", from == null ? "system" : from.username}, {"nickname", from == null ? "System" : from.nickname},
				{"gender", from == null ? "0" : from.sex}, {"golds", m.golds.ToString()}, {"sendtime", m.sendtime.ToString()},
				{"readtime", m.readtime.ToString()}, {"dateline", m.sendtime.ToString()}, {"state", m.read ? "1" : "0"},
				{"title", m.title}, {"ps", m.read ? m.ps : string.Empty}
			};
		}

		// ---- friends and ranks ----

		static object Friends(ServerState state, Player p)
		{
			ArrayList list = new ArrayList();
			foreach (int uid in state.hallSocial.Of(p.uid).friends)
			{
				Player f = state.players[uid];
				HallSocialPlayer h = state.hallSocial.Of(uid);
				list.Add(new Hashtable {
					{"uid", f.uid.ToString()}, {"username", f.username}, {"name", Uri.EscapeDataString(f.nickname)}, {"sex", f.sex},
					{"golds", f.golds.ToString()}, {"level", f.level.ToString()}, {"vip", f.vip.ToString()}, {"seniorVip", "0"},
					{"rounds", h.rounds.ToString()}, {"wins", h.wins.ToString()}, {"sign", string.Empty}, {"state", "1"}
				});
			}
			return new Hashtable { {"ret", 0}, {"friends", list} };
		}

		static object DelFriend(ServerState state, Player p, HttpRequest r)
		{
			int uid;
			if (r.Arg("ac") != "delinfriend" || !int.TryParse(r.Arg("fuid"), out uid))
				return null;
			state.hallSocial.Of(p.uid).friends.Remove(uid);
			state.hallSocial.Of(uid).friends.Remove(p.uid);
			return new Hashtable { {"ret", 0} };
		}

		static object Ranks(ServerState state, Player p)
		{
			HallSocialState social = state.hallSocial;
			HallSocialPlayer me = social.Today(p.uid, HallState.Now());
			List<Player> world = new List<Player>(state.players.Values), friends = new List<Player> { p };
			foreach (int uid in me.friends)
				friends.Add(state.players[uid]);
			Func<Player, long> wins = x => social.Of(x.uid).winChanges, golds = x => x.golds + x.bank, level = x => ((long)x.level << 32) + x.exp;
			return new Hashtable {
				{"ret", 0}, {"SelfWorldWinGold", me.winChanges}, {"SelfFriWinGold", me.winChanges},
				{"worldRankWins", RankList(state, me, world, wins)}, {"friendRankWins", RankList(state, me, friends, wins)},
				{"worldRanksGolds", RankList(state, me, world, golds)}, {"friendRanksGolds", RankList(state, me, friends, golds)},
				{"worldRankLevel", RankList(state, me, world, level)}, {"friendRankLevel", RankList(state, me, friends, level)}
			};
		}

		static ArrayList RankList(ServerState state, HallSocialPlayer me, List<Player> players, Func<Player, long> key)
		{
			players.Sort((a, b) => key(b).CompareTo(key(a)));
			ArrayList list = new ArrayList();
			for (int i = 0; i < players.Count && i < 10; i++)
			{
				Player x = players[i];
				HallSocialPlayer h = state.hallSocial.Of(x.uid);
				list.Add(new Hashtable {
					{"uid", x.uid}, {"username", x.username}, {"name", x.nickname}, {"nickname", x.nickname}, {"golds", x.golds + x.bank},
					{"level", x.level.ToString()}, {"vip", x.vip.ToString()}, {"seniorVip", "0"}, {"changes", h.winChanges},
					{"rounds", h.rounds.ToString()}, {"wins", h.wins.ToString()}, {"liked", me.liked.Contains(x.uid) ? 1 : 0}
				});
			}
			return list;
		}

		// ---- likes ----

		static object Likes(ServerState state, Player p, HttpRequest r)
		{
			HallSocialState social = state.hallSocial;
			long now = HallState.Now();
			HallSocialPlayer me = social.Today(p.uid, now);
			switch (r.Arg("ac"))
			{
				case "like":
					int uid;
					Player to;
					if (!int.TryParse(r.Arg("like_uid"), out uid) || !state.players.TryGetValue(uid, out to) || to == p)
						return new Hashtable { {"ret", 1} };
					if (!me.liked.Add(uid))
						return new Hashtable { {"ret", 2} };
					social.Today(uid, now).likes++;
					p.golds += social.likeReward;
					return new Hashtable { {"ret", 0}, {"golds", social.likeReward} };
				case "getTopRank":
					List<Player> ranked = LikeRanking(state, now);
					ArrayList rank = new ArrayList();
					for (int i = 0; i < ranked.Count && i < 10; i++)
						rank.Add(new Hashtable { {"nickname", ranked[i].nickname}, {"total", social.Of(ranked[i].uid).likes}, {"bonus", LikeBonus(social, i)} });
					Hashtable myRank = new Hashtable { {"uid", p.uid}, {"total", me.likes}, {"can_get", me.likes > 0 && !me.likeBonusTaken ? 1 : 0} };
					return new Hashtable { {"ret", 0}, {"data", new Hashtable { {"rank", rank}, {"myRank", myRank} }} };
				case "getRankBonus":
					if (me.likes == 0 || me.likeBonusTaken)
						return new Hashtable { {"ret", 1}, {"data", new Hashtable { {"type", 0}, {"num", 0}, {"name", string.Empty} }} };
					long num = LikeBonus(social, LikeRanking(state, now).IndexOf(p));
					me.likeBonusTaken = true;
					p.golds += num;
					return new Hashtable { {"ret", 0}, {"data", new Hashtable { {"type", 1}, {"num", num}, {"name", "chips"} }} };
			}
			return null;
		}

		// The players liked today, most liked first.
		static List<Player> LikeRanking(ServerState state, long now)
		{
			List<Player> list = new List<Player>();
			foreach (Player o in state.players.Values)
				if (state.hallSocial.Today(o.uid, now).likes > 0)
					list.Add(o);
			list.Sort((a, b) => state.hallSocial.Of(b.uid).likes.CompareTo(state.hallSocial.Of(a.uid).likes));
			return list;
		}

		static long LikeBonus(HallSocialState social, int place)
		{
			return social.likeBonus[Math.Min(place, social.likeBonus.Length - 1)];
		}

		// ---- activities ----

		static object Activities(ServerState state)
		{
			HallSocialState social = state.hallSocial;
			ArrayList data = new ArrayList {
				Activity(1, 1, "Special rooms", "Enter", string.Empty, "Play the special rooms while they are open: the best three of each room win prizes."),
				Activity(2, 1, "Red packs", "Take", string.Empty, "Every " + social.redPackPeriod / 60 + " minutes " + social.redPackCount + " red packs of " + social.redPackMin + " to " + social.redPackMax + " chips wait to be taken, one each."),
				Activity(3, 0, "Wheel room", "Enter", string.Empty, "The fourth room opens for the first " + social.wheelOpen / 60 + " minutes of every hour."),
				Activity(4, 0, "Likes", "Take", "Today", "Like the winners on the win board (" + social.likeReward + " chips a like). The most liked players of the day take up to " + social.likeBonus[0] + " chips."),
				Activity(5, 0, "Recharge", "Shop", string.Empty, "Top up your chips in the shop."),
			};
			return new Hashtable { {"ret", 0}, {"data", data} };
		}

		static Hashtable Activity(int id, int type, string title, string button, string time, string content)
		{
			return new Hashtable { {"ac_id", id}, {"type", type}, {"title", Uri.EscapeDataString(title)}, {"button", button}, {"time", time}, {"content", content}, {"img", string.Empty} };
		}

		// The wheel room's windows of the next day (serverlist activity_time).
		public static ArrayList WheelWindows(HallSocialState social)
		{
			ArrayList list = new ArrayList();
			long hour = HallState.Now() / 3600 * 3600;
			for (int i = 0; i < 24; i++)
				list.Add(new Hashtable { {"start_time", hour + i * 3600}, {"end_time", hour + i * 3600 + social.wheelOpen} });
			return list;
		}

		// ---- red packs ----

		static object RedPack(Server server, ServerState state, Player p, HttpRequest r)
		{
			HallSocialState social = state.hallSocial;
			HallSocialPlayer me = social.Of(p.uid);
			long now = HallState.Now(), round = now / social.redPackPeriod, next = (round + 1) * social.redPackPeriod;
			if (social.redPackRound != round)
			{
				social.redPackRound = round;
				social.redPackLeft = social.redPackCount;
			}
			switch (r.Arg("ac"))
			{
				case null:
					bool open = me.redPackRound != round && social.redPackLeft > 0;
					long stime = open ? round * social.redPackPeriod : next;
					Hashtable redpack = new Hashtable { {"countdown", Math.Max(0, stime - now)}, {"stime", stime}, {"can_total", open ? social.redPackLeft : social.redPackCount} };
					return new Hashtable { {"state", 0}, {"my_redpack", null}, {"redpack", redpack}, {"next_redpack", new Hashtable { {"countdown", next - now} }} };
				case "get_redpack":
					if (me.redPackRound == round)
						return new Hashtable { {"state", 2} };
					if (social.redPackLeft == 0)
						return new Hashtable { {"state", 4} };
					long num = (social.redPackMin + state.random.NextInt64(social.redPackMax - social.redPackMin + 1)) / 100 * 100;
					social.redPackLeft--;
					me.redPackRound = round;
					p.golds += num;
					server.chat.Notify(p.nickname + " took " + num + " chips from a red pack!");
					return new Hashtable { {"state", 1}, {"num", num} };
			}
			return null;
		}
	}
}
