// The HTTP answers: the account API (Configs.CyradorUrl), the game server's login and server list (Configs.HttpServerUrl), avatars.
//
// Account API (parameters made by StringTools.EncryptVars; replies read by CyradorRegLoginManager / CyradorResetPass):
//   GET /api/user/register?<vars email,password,nickname> → {"status":1,"data":{"access_token":T}} | {"status":2} bad e-mail | {"status":3} e-mail taken
//   GET /api/user/login?<vars email,password>             → {"status":1,"data":{"access_token":T}} | {"status":0} wrong e-mail or password
//   GET /api/user/reset_password?<vars email>             → {"status":1} known e-mail | {"status":2} unknown e-mail
//   A wrong sign → 403.
//
// Game login (LoginSceneManager.guestHttpLogin calls it; UserData.analyzeLoginInfo reads the reply):
//   GET <HttpServerUrl>/main/login.php?type=guest&device=<device id>    (one guest player per device id)
//   GET <HttpServerUrl>/main/login.php?type=account&token=<access_token> (the token of /api/user/login or register)
//   → {"ret":0, "name":nickname, "sessionKey":SK, "param":"", "sex":"0", "golds":n, "newplayer":1|0,
//      "cdnserver":"http://<host>/cdn", "appserver":"http://<host>" (the host the request was sent to),
//      "new_user_login":1|0, "turn_plate":{num,golds,stones} | null (the first login's spin: TurnTable shows it, then
//      tells it with ajax.php r=turnPlate&new_user_login=1, which credits it),
//      "pkey":PK,                                          → UserData.pkey (01CONN / 01TONN)
//      "shortpkey":"{\"nn\":nickname,\"uid\":n,\"un\":username,\"key\":PK}" (a JSON string) → UserData.shortpkey (CHAT_LOGIN)
//      "configs":{"mobile_notice":$GAMESERVER_MOBILE_NOTICE or ""}, → UserData.configs ("RateStar": the rate-us panel)
//      "user":{uid,username,nickname,sex,golds,stones,vip,level,exp,bank,charms,vipbonus}} → HallInfo.instance.player
//      (vip 1 while a VIP card is held, vipbonus the day's rebate until taken: ServerState.Vip)
//   → {"ret":1} unknown token, missing device or type.
//   Each login makes a new SK and PK; the old ones stop working.
//
// Server list (WebLoginManager.getServerXML; each element's text is the JSON its RoomData parser takes):
//   GET <HttpServerUrl>/main/serverlist.php?sessionKey=SK → text/xml, or 403 for an unknown SK:
//   <server>
//     <roomservices>[{"host":"127.0.0.1","port":ROOM},{"host":"127.0.0.1","port":TASK}]</roomservices> → RoomData.analyzeRoomServicesInfo
//     <chatservices>[{"host":"127.0.0.1","port":"CHAT"}]</chatservices>  → RoomData.analyzeChatServicesInfo (port as a string)
//     <channels>[{"roomid","tablename","onlineMaxNum","maxBanker","index","minbosscoin","lmchip":"lo|hi","base","betLeast",
//                 "minBringChip","maxBringChip","chipset":"a|b|..","rid","roomtype","name","infoid"} (all strings)]</channels> → RoomData.analyzeChannelInfo
//     <coins>[100,500,..]</coins>                                      → RoomData.analyzeCoinsList
//     <turnplate>{"turn_plate","stones","room_type","roomtype":[..],"task":0|1,"product":[8 wheel labels],"show_agent","ActiveNew","activity_time":[{start_time,end_time}] (HallSocialWeb.WheelWindows)}</turnplate> → RoomData.analyzeturnPlateList
//     <tuser>n</tuser>                                                 → RoomData.analyzeTuserData
//     <user>{same as the login's "user"}</user>                        → HallInfo.instance.player (Global.reloadUserInfo)
//     <items>[{name,pid,pstones,pchips,purpose,bonuscharms,bonuschips}]</items> → UserData.analyzeItems (the table's gifts 1..6)
//   </server>
//   The client takes both the room and the task server from <roomservices> (BJTaskServerSocketHandler picks a random entry),
//   so both ports take both logins (see Sockets.cs).
//
// Avatars: /main/avataragent.php, /main/avatar.php → a blank PNG.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace GameServer
{
	public static class Web
	{
		public static void Register(Server server)
		{
			ServerState state = server.state;
			Dictionary<string, HttpServer.Handler> routes = server.http.routes;
			byte[] avatar = HttpServer.BlankPng(64);
			routes["/main/avataragent.php"] = r => new HttpReply { type = "image/png", body = avatar };
			routes["/main/avatar.php"] = routes["/main/avataragent.php"];

			routes["/api/user/register"] = r => {
				Dictionary<string, string> vars = Vars(r, state);
				if (vars == null)
					return HttpReply.Status(403);
				string email = Get(vars, "email"), password = Get(vars, "password");
				lock (state.Lock)
				{
					if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
						return Status(2);
					if (state.accounts.ContainsKey(email.ToLowerInvariant()))
						return Status(3);
					Account a = new Account { email = email, password = password, token = state.Token() };
					a.uid = state.NewPlayer(Get(vars, "nickname")).uid;
					state.accounts.Add(email.ToLowerInvariant(), a);
					return Token(a);
				}
			};
			routes["/api/user/login"] = r => {
				Dictionary<string, string> vars = Vars(r, state);
				if (vars == null)
					return HttpReply.Status(403);
				lock (state.Lock)
				{
					Account a;
					if (!state.accounts.TryGetValue(Get(vars, "email").ToLowerInvariant(), out a) || a.password != Get(vars, "password"))
						return Status(0);
					a.token = state.Token();
					return Token(a);
				}
			};
			routes["/api/user/reset_password"] = r => {
				Dictionary<string, string> vars = Vars(r, state);
				if (vars == null)
					return HttpReply.Status(403);
				lock (state.Lock)
					return Status(state.accounts.ContainsKey(Get(vars, "email").ToLowerInvariant()) ? 1 : 2);
			};

			routes["/main/login.php"] = r => {
				lock (state.Lock)
				{
					Player p = null;
					string device = r.Arg("device"), token = r.Arg("token");
					if (r.Arg("type") == "guest" && !string.IsNullOrEmpty(device))
					{
						int uid;
						if (state.guests.TryGetValue(device, out uid))
							p = state.players[uid];
						else
						{
							p = state.NewPlayer(null);
							state.guests.Add(device, p.uid);
						}
					}
					else if (r.Arg("type") == "account" && !string.IsNullOrEmpty(token))
					{
						foreach (Account a in state.accounts.Values)
							if (a.token == token)
								p = state.players[a.uid];
					}
					if (p == null)
						return HttpReply.Json(new Hashtable { {"ret", 1} });
					state.NewSession(p);
					state.Vip(p);
					Hashtable spin = null;	// the first login's free spin, drawn as the wheel draws one (credited when it has run)
					if (p.newplayer)
					{
						p.firstSpin = state.random.Next(state.hall.wheelGolds.Length);
						spin = new Hashtable { {"num", p.firstSpin}, {"golds", state.hall.wheelGolds[p.firstSpin]}, {"stones", state.hall.wheelStones[p.firstSpin]} };
					}
					string appserver = "http://" + r.host;
					Hashtable shortpkey = new Hashtable { {"nn", p.nickname}, {"uid", p.uid}, {"un", p.username}, {"key", p.pkey} };
					Hashtable reply = new Hashtable {
						{"ret", 0}, {"name", p.nickname}, {"sessionKey", p.sessionKey}, {"param", string.Empty}, {"sex", p.sex},
						{"golds", p.golds}, {"newplayer", p.newplayer ? 1 : 0}, {"cdnserver", appserver + "/cdn"}, {"appserver", appserver},
						{"new_user_login", p.newplayer ? 1 : 0}, {"turn_plate", spin}, {"pkey", p.pkey}, {"shortpkey", MiniJSON.jsonEncode(shortpkey)},
						{"configs", state.configs.Clone()}, {"user", p.ToJson()}
					};
					p.newplayer = false;
					return HttpReply.Json(reply);
				}
			};

			routes["/main/serverlist.php"] = r => {
				lock (state.Lock)
				{
					Player p = state.BySession(r.Arg("sessionKey"));
					if (p == null)
						return HttpReply.Status(403);
					state.Vip(p);
					ArrayList channels = new ArrayList(), coins = new ArrayList(), roomtypes = new ArrayList();
					SortedSet<long> allCoins = new SortedSet<long>();
					foreach (RoomConfig c in state.rooms)
					{
						channels.Add(new Hashtable {
							{"roomid", c.roomid}, {"tablename", c.tablename}, {"name", c.tablename}, {"onlineMaxNum", c.onlineMaxNum.ToString()},
							{"maxBanker", c.maxBanker.ToString()}, {"index", c.index.ToString()}, {"minbosscoin", c.minbosscoin.ToString()},
							{"lmchip", c.lessBet + "|" + c.maxBet}, {"base", c.baseChip.ToString()}, {"betLeast", c.minBringChip.ToString()},
							{"minBringChip", c.minBringChip.ToString()}, {"maxBringChip", c.maxBringChip.ToString()},
							{"chipset", string.Join("|", c.chipset)}, {"rid", c.rid.ToString()}, {"roomtype", c.roomtype.ToString()},
							{"infoid", c.index.ToString()}
						});
						roomtypes.Add(c.roomtype);
						allCoins.UnionWith(c.chipset);
					}
					foreach (long coin in allCoins)
						coins.Add(coin);
					Hashtable turnplate = new Hashtable {
						{"turn_plate", p.turnPlate}, {"stones", state.spinStones}, {"room_type", p.roomtype}, {"roomtype", roomtypes},
						{"task", state.taskServer ? 1 : 0}, {"product", HallWeb.WheelLabels(state.hall)}, {"show_agent", 0}, {"ActiveNew", 0},
						{"activity_time", HallSocialWeb.WheelWindows(state.hallSocial)}
					};
					ArrayList roomservices = new ArrayList {
						new Hashtable { {"host", "127.0.0.1"}, {"port", server.ports.room} },
						new Hashtable { {"host", "127.0.0.1"}, {"port", server.ports.task} }
					};
					ArrayList chatservices = new ArrayList { new Hashtable { {"host", "127.0.0.1"}, {"port", server.ports.chat.ToString()} } };
					ArrayList items = new ArrayList();
					foreach (TableGift g in state.tableExtras.gifts)
						items.Add(new Hashtable { {"name", "gift" + g.pid}, {"pid", g.pid}, {"pstones", 0}, {"pchips", g.pchips},
							{"purpose", g.pchips + " chips: +" + g.bonuscharms + " charms, +" + g.bonuschips + " chips to the receiver"},
							{"bonuscharms", g.bonuscharms}, {"bonuschips", g.bonuschips} });
					XElement xml = new XElement("server",
						new XElement("roomservices", MiniJSON.jsonEncode(roomservices)),
						new XElement("chatservices", MiniJSON.jsonEncode(chatservices)),
						new XElement("channels", MiniJSON.jsonEncode(channels)),
						new XElement("coins", MiniJSON.jsonEncode(coins)),
						new XElement("turnplate", MiniJSON.jsonEncode(turnplate)),
						new XElement("tuser", p.viptusers.ToString()),
						new XElement("user", MiniJSON.jsonEncode(p.ToJson())),
						new XElement("items", MiniJSON.jsonEncode(items)));
					return HttpReply.Text(xml.ToString(), "text/xml; charset=utf-8");
				}
			};
		}

		// The account API's parameters (StringTools.EncryptVars: "k=v&..&sign=" + md5 of the rest + the key); null when the sign is wrong.
		static Dictionary<string, string> Vars(HttpRequest r, ServerState state)
		{
			int at = r.query.LastIndexOf("&sign=");
			if (at < 0 || StringTools.md5(r.query.Substring(0, at) + state.restKey) != r.query.Substring(at + 6))
				return null;
			return r.args;
		}

		static string Get(Dictionary<string, string> vars, string key)
		{
			string v;
			return vars.TryGetValue(key, out v) && v != null ? v : string.Empty;
		}

		static HttpReply Status(int status)
		{
			return HttpReply.Json(new Hashtable { {"status", status} });
		}

		static HttpReply Token(Account a)
		{
			return HttpReply.Json(new Hashtable { {"status", 1}, {"data", new Hashtable { {"access_token", a.token} }} });
		}
	}
}
