// The room and task servers' sockets. In: "<2-digit group><4-letter tag><args>\0" (BGSocketNew.sendString).
// Out: int32 little-endian length + UTF-8 "<9-digit decimal id><JSON>" or "_pong" (BGISocket.receiveData in
// BlackJackSocketHandler / BJTaskServerSocketHandler).
// The client takes both servers' addresses from the one list RoomData.roomServices, so every port listed there takes
// both logins, and the login decides what a connection is: 01CONN<pkey>|<roomid>.. a room (table) player,
// 01TONN<pkey> a task-server player. Any other command before a login closes the connection (the task client's first
// connection sends no login; the drop makes it send 01TONN). 01PING gets "_pong".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class GameConnection
	{
		public TcpClient tcp;
		public Player player;
		public bool task;		// logged in with 01TONN (else 01CONN: room)
		readonly object sendLock = new object();

		public void Send(string payload)
		{
			byte[] body = Encoding.UTF8.GetBytes(payload);
			byte[] frame = new byte[body.Length + 4];
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), body.Length);
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(frame, 0, 4);
			Array.Copy(body, 0, frame, 4, body.Length);
			lock (sendLock)
			{
				try { tcp.GetStream().Write(frame, 0, frame.Length); }
				catch (Exception) { tcp.Close(); }
			}
		}

		// A message: the id as 9 decimal digits, then the JSON body (never empty: the room client stalls on a bare id).
		public void Send(int id, object body)
		{
			Send(id.ToString("D9") + MiniJSON.jsonEncode(body));
		}

		public void Close()
		{
			tcp.Close();
		}
	}

	public class GameSockets
	{
		readonly Server server;
		readonly List<TcpListener> listeners = new List<TcpListener>();
		public readonly List<GameConnection> connections = new List<GameConnection>();
		public readonly TaskService task;
		public readonly RoomService room;

		public GameSockets(Server server)
		{
			this.server = server;
			task = new TaskService(server, this);
			room = new RoomService(server, this);
		}

		public int Listen(int port)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			listeners.Add(listener);
			Task.Run(() => HttpServer.AcceptEach(listener, tcp => Serve(new GameConnection { tcp = tcp })));
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			foreach (TcpListener l in listeners)
				l.Stop();
			lock (server.state.Lock)
				foreach (GameConnection c in connections.ToArray())
					c.Close();
		}

		void Serve(GameConnection c)
		{
			List<byte> line = new List<byte>();
			byte[] buffer = new byte[4096];
			try
			{
				Stream stream = c.tcp.GetStream();
				int n;
				while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					for (int i = 0; i < n; i++)
					{
						if (buffer[i] != 0)
						{
							line.Add(buffer[i]);
							continue;
						}
						string command = Encoding.UTF8.GetString(line.ToArray());
						line.Clear();
						if (command.Length > 0 && !Handle(c, command))
							return;
					}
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
					if (connections.Remove(c))
					{
						if (c.task)
							task.Leave(c);
						else
							room.Leave(c);
					}
				}
			}
		}

		// false closes the connection.
		bool Handle(GameConnection c, string command)
		{
			if (command.Length < 6)
				return false;
			string tag = command.Substring(2, 4), args = command.Substring(6);
			lock (server.state.Lock)
			{
				if (c.player == null)
				{
					if (tag != "TONN" && tag != "CONN")
						return false;
					c.player = server.state.ByPkey(args.Split('|')[0]);
					if (c.player == null)
						return false;
					c.task = tag == "TONN";
					connections.Add(c);
					if (c.task)
						task.Login(c);
					else
						room.Login(c, args.Split('|'));
					return true;
				}
				if (tag == "PING")
				{
					c.Send("_pong");
					return true;
				}
				if (c.task)
					task.Command(c, tag, args);
				else
					room.Command(c, tag, args);
				return c.tcp.Connected;
			}
		}
	}

	// The task server: login, online list, joins and leaves, world chat.
	public class TaskService
	{
		public const int TASKSERVER_LOGIN = 0x08002800;
		public const int TASKSERVER_CHAT = 0x08002802;
		public const int TASKSERVER_ONLINE = 0x08002805;
		public const int TASKSERVER_MSG = 0x08002806;

		readonly Server server;
		readonly GameSockets sockets;

		public TaskService(Server server, GameSockets sockets)
		{
			this.server = server;
			this.sockets = sockets;
		}

		IEnumerable<GameConnection> Players()
		{
			return sockets.connections.FindAll(c => c.task);
		}

		public void Login(GameConnection c)
		{
			Player p = c.player;
			foreach (GameConnection old in sockets.connections.FindAll(o => o.task && o != c && o.player == p))
			{
				sockets.connections.Remove(old);
				old.Close();
			}
			c.Send(TASKSERVER_LOGIN, new Hashtable { {"result", 1}, {"un", p.username}, {"nn", Uri.EscapeDataString(p.nickname)}, {"nGameId", 10} });
			ArrayList lines = new ArrayList();
			foreach (GameConnection o in Players())
				lines.Add(new Hashtable { {"roomtype", o.player.roomtype}, {"uid", o.player.uid}, {"tableid", o.player.tableid},
					{"roomidx", o.player.roomidx}, {"roomid", o.player.roomid} });
			c.Send(TASKSERVER_ONLINE, new Hashtable { {"lines", lines} });
			Notify(c, 0, true);
		}

		public void Leave(GameConnection c)
		{
			Notify(c, 1, false);
		}

		// TASKSERVER_MSG to the others: type 0 add, 1 remove, 2 join, 3 move, 4 leave (a room).
		public void Notify(GameConnection c, int type, bool online)
		{
			Player p = c.player;
			Hashtable msg = new Hashtable { {"type", type}, {"uid", p.uid}, {"online", online ? 1 : 0}, {"roomid", p.roomid},
				{"tableid", p.tableid}, {"golds", p.golds} };
			foreach (GameConnection o in Players())
				if (o != c)
					o.Send(TASKSERVER_MSG, msg);
		}

		public void Command(GameConnection c, string tag, string args)
		{
			switch (tag)
			{
			case "WORD":	// world chat
				foreach (GameConnection o in Players())
					o.Send(TASKSERVER_CHAT, new Hashtable { {"fun", c.player.username}, {"msg", args}, {"type", 1} });
				break;
			}
		}
	}
}
