// The room (table) server: players that logged in with 01CONN<pkey>|<roomid>[|<roomidx>[|<tableid>|<gameid>]].
// The tables themselves (seats, bets, deal, settling) are in Table/ (RoomTables, TableGame).
using System;

namespace GameServer
{
	public class RoomService
	{
		readonly Server server;
		readonly GameSockets sockets;
		public readonly RoomTables tables;

		public RoomService(Server server, GameSockets sockets)
		{
			this.server = server;
			this.sockets = sockets;
			tables = new RoomTables(server.state.Lock);
			tables.extras = new TableExtras(server.state, tables);
		}

		// Called under server.state.Lock, as are Command and Leave.
		public void Login(GameConnection c, string[] args)
		{
			if (tables.extras.EventLogin(c, args))
				return;
			RoomConfig room = server.state.Room(args.Length > 1 ? args[1] : null);
			if (room != null)
			{
				c.player.roomid = room.roomid;
				c.player.roomtype = room.roomtype;
			}
			tables.Login(c, room);
		}

		public void Command(GameConnection c, string tag, string args)
		{
			if (!tables.extras.Command(c, tag, args))
				tables.Command(c, tag, args);
		}

		public void Leave(GameConnection c)
		{
			tables.Leave(c);
			c.player.roomid = string.Empty;
			c.player.roomtype = 0;
		}
	}
}
