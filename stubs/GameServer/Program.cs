// Stand-in for the game's servers: the HTTP server (account API, login, server list, avatars) and the TCP room, task
// and chat servers, all on 127.0.0.1. The client reaches the HTTP one as its proxy (HTTP_PROXY=http://127.0.0.1:8080)
// and the TCP ones at the addresses of the server list. Everything is kept in memory (ServerState).
using System;
using System.Threading;

namespace GameServer
{
	public class Ports
	{
		public int http = 8080;
		public int room = 8081;
		public int task = 8082;
		public int chat = 8083;

		// GAMESERVER_HTTP_PORT, GAMESERVER_ROOM_PORT, GAMESERVER_TASK_PORT, GAMESERVER_CHAT_PORT override the defaults.
		public static Ports FromEnvironment()
		{
			Ports p = new Ports();
			p.http = Env("GAMESERVER_HTTP_PORT", p.http);
			p.room = Env("GAMESERVER_ROOM_PORT", p.room);
			p.task = Env("GAMESERVER_TASK_PORT", p.task);
			p.chat = Env("GAMESERVER_CHAT_PORT", p.chat);
			return p;
		}

		static int Env(string name, int value)
		{
			string s = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(s) ? value : int.Parse(s);
		}
	}

	// The servers together. Start(ports) opens them (port 0 = any free port; `ports` then holds the bound ones).
	public class Server
	{
		public readonly ServerState state = new ServerState();
		public readonly HttpServer http = new HttpServer();
		public GameSockets sockets;
		public ChatServer chat;
		public Ports ports;

		public static Server Start(Ports ports)
		{
			Server s = new Server();
			s.sockets = new GameSockets(s);
			s.chat = new ChatServer(s);
			Web.Register(s);
			HallWeb.Register(s);
			HallSocialWeb.Register(s);
			FpWeb.Register(s);
			TableExtrasWeb.Register(s);
			s.ports = new Ports();
			s.http.Start(ports.http);
			s.ports.http = s.http.port;
			s.ports.room = s.sockets.Listen(ports.room);
			s.ports.task = s.sockets.Listen(ports.task);
			s.ports.chat = s.chat.Listen(ports.chat);
			return s;
		}

		public void Stop()
		{
			http.Stop();
			sockets.Stop();
			chat.Stop();
		}
	}

	static class Program
	{
		static void Main()
		{
			Server s = Server.Start(Ports.FromEnvironment());
			Console.WriteLine("GameServer: http " + s.ports.http + ", room " + s.ports.room + ", task " + s.ports.task + ", chat " + s.ports.chat + " on 127.0.0.1");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
