// The chat server: NDataPack frames both ways, cut by the project's NDataProtocol, bodies read and
// written by its ChatNet classes. CHAT_LOGIN (pkey from the login's shortpkey) → CHAT_LOGIN reply; the first
// UPID_CHANGE_INFO → CHAT_ONLINE_LIST to the player and UPID_CHANGE_INFO to the others, later ones → UPID_CHANGE_INFO
// to all; CHAT_MSG → relayed by type; a drop → UPID_CHANGE_INFO online=false to the others; IDEL is taken and not answered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FluorineFx;

namespace GameServer
{
	public class ChatServer
	{
		// ChatLogin's members are write-only; the server reads what the client wrote.
		class ChatLoginIn : ChatLogin
		{
			public int Uid { get { return (int)GET("uid", 0); } }
			public string Key { get { return (string)GET("pkey", null); } }
		}

		class ChatClient
		{
			public TcpClient tcp;
			public Player player;
			public bool listed;		// has had its online list
			readonly object sendLock = new object();

			public void Send(int type, NDataObject body)
			{
				byte[] frame = new NDataPack((short)type, 0, body).generate();
				lock (sendLock)
				{
					try { tcp.GetStream().Write(frame, 0, frame.Length); }
					catch (Exception) { tcp.Close(); }
				}
			}
		}

		readonly Server server;
		readonly List<ChatClient> clients = new List<ChatClient>();
		TcpListener listener;

		public ChatServer(Server server)
		{
			this.server = server;
		}

		public int Listen(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(() => HttpServer.AcceptEach(listener, tcp => Serve(new ChatClient { tcp = tcp })));
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			listener.Stop();
			lock (server.state.Lock)
				foreach (ChatClient c in clients.ToArray())
					c.tcp.Close();
		}

		void Serve(ChatClient c)
		{
			ByteStream stream = new ByteStream();
			NDataProtocol protocol = new NDataProtocol();
			byte[] buffer = new byte[4096];
			try
			{
				Stream net = c.tcp.GetStream();
				int n;
				while ((n = net.Read(buffer, 0, buffer.Length)) > 0)
				{
					stream.write(buffer, 0, n);
					while (protocol.exists(stream))
					{
						NDataPack pack = (NDataPack)protocol.next(stream);
						lock (server.state.Lock)
							if (!Handle(c, pack))
								return;
					}
					if (stream.available() == 0)
						stream.clean();
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is SocketException || e is ObjectDisposedException))
					Console.WriteLine("GameServer: " + e);
			}
			finally
			{
				c.tcp.Close();
				lock (server.state.Lock)
				{
					if (clients.Remove(c) && c.listed)
						foreach (ChatClient o in clients)
							if (o.listed)
								o.Send(NET_PROTO.UPID_CHANGE_INFO, Info(c.player, false));
				}
			}
		}

		// false closes the connection.
		bool Handle(ChatClient c, NDataPack pack)
		{
			if (c.player == null && pack.type() != NET_PROTO.CHAT_LOGIN)
				return pack.type() == NET_PROTO.IDEL;
			switch (pack.type())
			{
			case NET_PROTO.CHAT_LOGIN:
				{
					ChatLoginIn login = new ChatLoginIn();
					login.readExternal(pack.body());
					Player p = server.state.ByPkey(login.Key);
					if (p == null || p.uid != login.Uid)
						return false;
					foreach (ChatClient old in clients.FindAll(o => o.player == p))
					{
						clients.Remove(old);
						old.tcp.Close();
					}
					c.player = p;
					clients.Add(c);
					c.Send(NET_PROTO.CHAT_LOGIN, null);
					break;
				}
			case NET_PROTO.UPID_CHANGE_INFO:
				{
					NChatInfo info = new NChatInfo();
					info.readExternal(pack.body());
					Player p = c.player;
					p.roomid = info.roomid ?? string.Empty;
					p.tableid = info.tableid;
					p.roomidx = info.roomidx;
					p.rid = info.rid;
					p.id = info.id;
					NChatInfo mine = Info(p, true);
					foreach (ChatClient o in clients)
						if (o.listed && (o != c || c.listed))
							o.Send(NET_PROTO.UPID_CHANGE_INFO, mine);
					if (!c.listed)
					{
						NChatOnlineList list = new NChatOnlineList();
						foreach (ChatClient o in clients)
							if (o.listed || o == c)
								list.list.Add(Info(o.player, true));
						c.listed = true;
						c.Send(NET_PROTO.CHAT_ONLINE_LIST, list);
					}
					break;
				}
			case NET_PROTO.CHAT_MSG:
				{
					NChatMsg msg = new NChatMsg();
					msg.readExternal(pack.body());
					Player p = c.player;
					msg.fromid = p.uid;
					msg.fromname = p.username;
					msg.fromnick = p.nickname;
					Predicate<ChatClient> to;
					switch (msg.type)
					{
					case NChatMsg.TYPE_PRIVATE:
						to = o => o == c || o.player.uid == msg.toid;
						break;
					case NChatMsg.TYPE_WORLD:
					case NChatMsg.TYPE_ALL:
						to = o => true;
						break;
					case NChatMsg.TYPE_ROOM:
						to = o => o.player.id == p.id && o.player.tableid == p.tableid && o.player.roomid == p.roomid;
						break;
					case NChatMsg.TYPE_GM:
						to = o => p.vip == 9;
						break;
					default:
						to = o => false;
						break;
					}
					foreach (ChatClient o in clients)
						if (to(o))
							o.Send(NET_PROTO.CHAT_MSG, msg);
					break;
				}
			}
			return true;
		}

		// A system notice (UPID_CHAT_NOTIFY) to everyone on the chat server.
		public void Notify(string msg)
		{
			NChatNotify notify = new NChatNotify();
			notify.msg = msg;
			lock (server.state.Lock)
				foreach (ChatClient c in clients)
					if (c.listed)
						c.Send(NET_PROTO.UPID_CHAT_NOTIFY, notify);
		}

		// The player as the chat server tells of them (NChatInfo; `other` carries what f_other spreads).
		static NChatInfo Info(Player p, bool online)
		{
			NChatInfo info = new NChatInfo();
			info.uid = p.uid;
			info.golds = (ulong)Math.Max(p.golds, 0);
			info.online = online;
			info.roomid = p.roomid;
			info.tableid = p.tableid;
			info.other = new ASObject();
			info.other.Add("uid", p.uid);
			info.other.Add("username", p.username);
			info.other.Add("nickname", p.nickname);
			info.other.Add("level", p.level);
			info.other.Add("vip", p.vip);
			info.other.Add("id", p.id);
			info.other.Add("rid", p.rid);
			info.other.Add("roomidx", p.roomidx);
			return info;
		}
	}
}
