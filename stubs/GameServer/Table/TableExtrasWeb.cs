// The table's HTTP answers, from ServerState and its TableExtrasState. An answer this file does not
// give goes on to the path's earlier handler (404 if none).
//
//   /main/personal.php  type=username&username=U → {level,uid,nickname,username,exps,rounds,wins,golds,vip,seniorVip} (no session:
//                                                  the player panel asks without one) | 404 unknown player
//   /main/purpose.php   ac=fourhour&sessionKey   → {state:0,bonuschips,fourhour,systime} the chest's chips credited and its next step
//                                                  | {state:1,fourhour,systime} not open yet. fourhour = {time,seq,idx:{timelen,bonus}}
//                       ac=drop&cmd=addfriend&sk → {state:0} (the client ignores the reply)
//   /main/ajax.php      ac=bankrupt&sk           → {is_show:1,count_down (unix end),data:{"1","2":{all_golds,rate}}} while the day's
//                                                  first-charge offer runs and gold + bank is under the room's minimum | {is_show:0}
//   /main/login.php                              → the login's reply with the chest's fourhour added (HallInfo.fourhour)
using System;
using System.Collections;
using System.Text;

namespace GameServer
{
	public static class TableExtrasWeb
	{
		public static void Register(Server server)
		{
			ServerState state = server.state;
			HttpServer.Handler earlierPersonal;
			server.http.routes.TryGetValue("/main/personal.php", out earlierPersonal);
			server.http.routes["/main/personal.php"] = r => {
				lock (state.Lock)
				{
					foreach (Player p in state.players.Values)
						if (r.Arg("type") == "username" && p.username == r.Arg("username"))
							return HttpReply.Json(Personal(state, p));
				}
				return earlierPersonal == null ? HttpReply.Status(404) : earlierPersonal(r);
			};
			FpWeb.Route(server, "/main/purpose.php", (s, p, r, earlier) => r.Arg("ac") == "fourhour" ? FourHour(s, p, true)
				: r.Arg("ac") == "drop" ? new Hashtable { {"state", 0} } : null);
			FpWeb.Route(server, "/main/ajax.php", (s, p, r, earlier) => r.Arg("ac") == "bankrupt" ? Bankrupt(s, p) : null);

			HttpServer.Handler login;
			server.http.routes.TryGetValue("/main/login.php", out login);
			server.http.routes["/main/login.php"] = r => {
				HttpReply reply = login(r);
				Hashtable json = reply.status == 200 ? MiniJSON.jsonDecode(Encoding.UTF8.GetString(reply.body)) as Hashtable : null;
				if (json == null || Convert.ToInt32(json["ret"]) != 0)
					return reply;
				lock (state.Lock)
				{
					Player p = state.BySession((string)json["sessionKey"]);
					json["fourhour"] = FourHour(state, p, false)["fourhour"];
				}
				return HttpReply.Json(json);
			};
		}

		static Hashtable Personal(ServerState state, Player p)
		{
			HallSocialPlayer h = state.hallSocial.Of(p.uid);
			return new Hashtable { {"level", p.level}, {"uid", p.uid}, {"nickname", p.nickname}, {"username", p.username},
				{"exps", p.exp}, {"rounds", h.rounds}, {"wins", h.wins}, {"golds", p.golds}, {"vip", p.vip}, {"seniorVip", 0} };
		}

		// The chest: a claim once the step's wait is over credits its chips and starts the next step's wait.
		static Hashtable FourHour(ServerState state, Player p, bool claim)
		{
			TableExtrasState extras = state.tableExtras;
			long now = HallState.Now();
			TableExtrasPlayer t = extras.Chest(p.uid, now);
			Hashtable reply = new Hashtable { {"state", 1} };
			int last = extras.chestSteps.Length - 1;
			if (claim && t.chestSeq <= last && now >= t.chestTime + extras.chestSteps[t.chestSeq])
			{
				long bonus = extras.chestBonus[t.chestSeq];
				p.golds += bonus;
				t.chestSeq++;
				t.chestTime = now;
				reply["state"] = 0;
				reply["bonuschips"] = bonus;
			}
			int seq = Math.Min(t.chestSeq, last);
			reply["fourhour"] = new Hashtable { {"time", t.chestTime}, {"seq", t.chestSeq},
				{"idx", new Hashtable { {"timelen", extras.chestSteps[seq]}, {"bonus", extras.chestBonus[seq]} }} };
			reply["systime"] = now;
			return reply;
		}

		// The first-charge offer starts the first time a broke player asks in a day and runs offerLength seconds.
		static Hashtable Bankrupt(ServerState state, Player p)
		{
			TableExtrasState extras = state.tableExtras;
			long now = HallState.Now();
			RoomConfig room = state.Room(p.roomid) ?? state.rooms[0];
			TableExtrasPlayer t = extras.Of(p.uid);
			if (p.golds + p.bank >= room.minBringChip || state.hall.chipPacks.Count < 2)
				return new Hashtable { {"is_show", 0} };
			if (t.offerDay != HallState.Day(now))
			{
				t.offerDay = HallState.Day(now);
				t.offerUntil = now + extras.offerLength;
			}
			if (now >= t.offerUntil)
				return new Hashtable { {"is_show", 0} };
			Hashtable data = new Hashtable();
			for (int i = 0; i < 2; i++)
				data[(i + 1).ToString()] = new Hashtable { {"all_golds", state.hall.chipPacks[i].golds * (100 + extras.offerRate) / 100},
					{"rate", extras.offerRate + "%"} };
			return new Hashtable { {"is_show", 1}, {"count_down", t.offerUntil}, {"data", data} };
		}
	}
}
