// The room (table) server: players that logged in with 01CONN<pkey>|<roomid>[|<roomidx>[|<tableid>|<gameid>]].
// The table itself (seats, bets, deal, settling; table.md §1.3-1.5) is a later issue's work: it goes in Login, Command and Leave.
using System;

namespace GameServer
{
	public class RoomService
	{
		readonly Server server;
		readonly GameSockets sockets;

		public RoomService(Server server, GameSockets sockets)
		{
			this.server = server;
			this.sockets = sockets;
		}

		// Called under server.state.Lock, as are Command and Leave.
		public void Login(GameConnection c, string[] args)
		{
			RoomConfig room = server.state.Room(args.Length > 1 ? args[1] : null);
			if (room != null)
			{
				c.player.roomid = room.roomid;
				c.player.roomtype = room.roomtype;
			}
		}

		public void Command(GameConnection c, string tag, string args)
		{
		}

		public void Leave(GameConnection c)
		{
			c.player.roomid = string.Empty;
			c.player.roomtype = 0;
		}
	}
}
