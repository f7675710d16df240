using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cyrador.Game;
using GameServer;
using UnityEngine;
using Xunit;

public class Table2Tests
{
	static ServerState State => TestWorld.server.state;

	// Another player at the client's table, on a room connection of its own: commands as the client sends them ("05SITD1"),
	// replies by message id.
	class Peer : IDisposable
	{
		readonly TcpClient tcp = new TcpClient();
		readonly BlockingCollection<string> inbox = new BlockingCollection<string>();
		public readonly GameServer.Player player;

		public Peer(string roomid)
		{
			lock (State.Lock)
			{
				player = State.NewPlayer("Peer");
				State.NewSession(player);
			}
			tcp.Connect("127.0.0.1", TestWorld.server.ports.room);
			new Thread(Read) { IsBackground = true }.Start();
			Send("01CONN" + player.pkey + "|" + roomid);
			Next(BlackJackMessageHead.ACK | BlackJackMessageHead.OGID_ROOMSVR_ENTERROOM);
		}

		void Read()
		{
			try
			{
				NetworkStream s = tcp.GetStream();
				byte[] head = new byte[4];
				while (true)
				{
					s.ReadExactly(head);
					byte[] body = new byte[BitConverter.ToInt32(head)];
					s.ReadExactly(body);
					inbox.Add(Encoding.UTF8.GetString(body));
				}
			}
			catch (Exception) { }
		}

		public void Send(string command)
		{
			tcp.GetStream().Write(Encoding.UTF8.GetBytes(command + "\0"));
		}

		// The body of the next message with this id (the others are passed over); the client's frames run meanwhile.
		public object Next(int id)
		{
			string msg = null;
			while (EngineHost.RunUntil(() => inbox.TryTake(out msg), 10))
				if (msg.StartsWith(id.ToString("D9")))
					return MiniJSON.jsonDecode(msg.Substring(9));
			throw new TimeoutException("no message " + id.ToString("X"));
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}

	const string Panel = "/Canvas/GamePanel/";

	// A new guest, logged in through the login screen, at a table of the first room as the hall's room button takes it there.
	static void AtTable(string device)
	{
		lock (State.Lock)
			State.guests[device] = State.NewPlayer(null).uid;
		TestWorld.AtLogin();
		PlayerPrefs.SetString("deviceid", device);
		EngineHost.Click(GameObject.Find("/Canvas/GuestButton"));
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		new GameObject("roomPanel").AddComponent<HallRoomManger>().OnRoomClick(0);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)") != null, 10));
	}

	// The client sits down at the first free seat.
	static int SitDown()
	{
		EngineHost.RunFor(0.2f);
		EngineHost.Click(GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)"));
		Assert.True(EngineHost.RunUntil(() => BJPlayerManager.selfPlayer.pos > 0, 10));
		return BJPlayerManager.selfPlayer.pos;
	}

	// The table the client is at, and a free seat there.
	static TableGame ClientTable()
	{
		lock (State.Lock)
			return TestWorld.server.sockets.room.tables.tables.Find(t => t.watchers.Exists(c => c.player.uid == HallInfo.instance.player.uid));
	}

	// The peer sits at a free seat of the client's table.
	static int PeerSits(Peer peer, TableGame table)
	{
		int pos;
		lock (State.Lock)
		{
			Assert.Contains(table.watchers, c => c.player == peer.player);
			pos = Array.FindIndex(table.seats, 1, s => s == null);
		}
		peer.Send("05SITD" + pos);
		Assert.Equal(0, Convert.ToInt32(((Hashtable)peer.Next(BlackJackMessageHead.GLID_BLACKJACK_CHANGESIT))["result"]));
		return pos;
	}

	// Another player's emote (normal set, id 5) shows at that player's seat, 55 left of it, for the client.
	[Fact]
	public void EmoteShowsAtTheSendersSeat()
	{
		AtTable("table2-emote");
		using Peer peer = new Peer("bj1");
		int pos = PeerSits(peer, ClientTable());
		Assert.True(EngineHost.RunUntil(() => BJPlayerManager.instance.getPos(peer.player.username) == pos, 10));

		peer.Send("05SMIL050");
		GameObject emote = null;
		Assert.True(EngineHost.RunUntil(() => (emote = GameObject.Find(Panel + "RunEmoAnimPrefab(Clone)")) != null, 10));
		Vector3 seat = BJGameConfigs.getSeatPos(pos);
		Assert.Equal(new Vector3(seat.x - 55, seat.y, 0), emote.transform.localPosition);
		Assert.Equal("EmoAnimPrefab/1_005.gif", emote.GetComponent<GifTexture>().m_GifFileName);
	}

	// Another player kicks the seated client with five gems: the client is sent to the hall and is no longer at the table.
	[Fact]
	public void KickSendsThePlayerToTheHall()
	{
		AtTable("table2-kick");
		int mine = SitDown();
		TableGame table = ClientTable();
		using Peer peer = new Peer("bj1");
		PeerSits(peer, table);
		int stones = peer.player.stones;

		peer.Send("05KICK" + mine + "|1");
		Assert.Equal(0, Convert.ToInt32(((Hashtable)peer.Next(BlackJackMessageHead.GLID_BLACKJACK_Dismissed))["result"]));
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		lock (State.Lock)
		{
			Assert.DoesNotContain(table.watchers, c => c.player.uid == HallInfo.instance.player.uid);
			Assert.Null(table.seats[mine]);
			Assert.Equal(stones - State.table2.kickStones, peer.player.stones);
		}
	}

	// With the lotto on, a confirmed stake buys a ticket two seconds later: the seat's gold drops by the ticket, as at the server.
	[Fact]
	public void LottoTicketAfterABetMovesGold()
	{
		AtTable("table2-lotto");
		SitDown();
		EngineHost.Click(GameObject.Find(Panel + "LottoPanel2"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "betButtons/BJGameChipButt_1(Clone)") != null, 10));
		long golds = HallInfo.instance.player.golds;
		int lottery = BJGameSceneManager.intance.lottery;
		EngineHost.RunFor(0.2f);
		EngineHost.Click(GameObject.Find(Panel + "betButtons/BJGameChipButt_1(Clone)"));
		EngineHost.RunFor(0.2f);
		EngineHost.Click(GameObject.Find(Panel + "betButtons/BJGameSureBetButt(Clone)"));

		long after = golds - 100 - lottery;
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds == after, 10));
		lock (State.Lock)
			Assert.Equal(after, State.players[HallInfo.instance.player.uid].golds);
	}
}
