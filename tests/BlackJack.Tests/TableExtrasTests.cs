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

public class TableExtrasTests
{
	static ServerState State => TestWorld.server.state;

	// Another player at the client's table, on a room connection of its own: commands as the client sends them ("05SITD1"),
	// replies by message id.
	internal class Peer : IDisposable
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
	static void AtTable(string device, Action<GameServer.Player> setup = null)
	{
		AtHall(device, setup);
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/roomPanel/room1"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)") != null, 10));
	}

	// A new guest (setup may change it first), logged in through the login screen, in the hall once its owned items are in.
	internal static void AtHall(string device, Action<GameServer.Player> setup = null)
	{
		lock (State.Lock)
		{
			GameServer.Player p = State.NewPlayer(null);
			setup?.Invoke(p);
			State.guests[device] = p.uid;
		}
		TestWorld.AtLogin();
		PlayerPrefs.SetString("deviceid", device);
		FPanelData.ProplistStr = null;
		EngineHost.Click(GameObject.Find("/Canvas/GuestButton"));
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall" && FPanelData.ProplistStr != null, 10));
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
		AtTable("tableextras-emote");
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
		AtTable("tableextras-kick");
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
			Assert.Equal(stones - State.tableExtras.kickStones, peer.player.stones);
		}
	}

	// A paid emote set that the player holds (the hall's list of owned items) is lit at the table, the other one stays dark.
	[Fact]
	public void OwnedPaidEmoteSetIsLit()
	{
		AtTable("tableextras-smile", p => { State.hall.Of(p.uid).smiles["8"] = HallState.Now() + 86400; State.hall.Of(p.uid).amounts["39"] = 1; });
		GameEmoManager emo = GameObject.Find(Panel + "emoPanel").GetComponent<GameEmoManager>();
		Assert.True(EngineHost.RunUntil(() => emo.EmoGrid2.childCount == 20, 10));

		Assert.True(emo.EmoGrid2.GetChild(0).GetComponent<GameEmoButton>().isBuyEmo);
		Assert.False(emo.EmoGrid3.GetChild(0).GetComponent<GameEmoButton>().isBuyEmo);
		Assert.Equal(1, HallInfo.instance.player.TcardNum);	// the dismiss card held, for the player panel's "pcs:1"
	}

	// With the lotto on, a confirmed stake buys a ticket two seconds later: the seat's gold drops by the ticket, as at the server.
	[Fact]
	public void LottoTicketAfterABetMovesGold()
	{
		AtTable("tableextras-lotto");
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
	// The client, seated, opens the seated peer's panel, picks gift pid and sends it.
	static void SendGift(int pos, int pid, Action chosen = null)
	{
		Assert.True(EngineHost.RunUntil(() => BJPlayerManager.instance.seatList[pos] != null, 10));
		EngineHost.RunFor(0.2f);
		EngineHost.Click((GameObject)BJPlayerManager.instance.seatList[pos]);
		EngineHost.RunFor(0.5f);
		EngineHost.Click(GameObject.Find("/Canvas/BJPlayerInfoPrefab(Clone)/openGiftButt"));
		EngineHost.Click(GameObject.Find("/Canvas/BJPlayerInfoPrefab(Clone)/normGiftParent/gift" + pid));
		EngineHost.RunFor(0.5f);
		chosen?.Invoke();
		EngineHost.Click(GameObject.Find("/Canvas/BJPlayerInfoPrefab(Clone)/sendGiftButt"));
	}

	// A gift chosen in another player's panel shows the server's description and, once sent, takes its price from the sender
	// and gives its charms to the receiver, at the server and on the client.
	[Fact]
	public void GiftPaysItsPriceAndReachesTheReceiver()
	{
		AtTable("tableextras-gift");
		SitDown();
		using Peer peer = new Peer("bj1");
		int pos = PeerSits(peer, ClientTable());
		long golds = HallInfo.instance.player.golds;

		SendGift(pos, 2, () => Assert.StartsWith("200 chips", BJGameUserInfoPanel.Instance.iteminfoText.text));
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds == golds - 200, 10));
		lock (State.Lock)
		{
			Assert.Equal(golds - 200, State.players[HallInfo.instance.player.uid].golds);
			Assert.Equal(2, peer.player.charms);
		}
	}

	// A player left with less than the room's minimum (here by a gift) is offered the first-charge packs when betting opens.
	[Fact]
	public void FirstChargeOfferWhenUnderTheRoomsMinimum()
	{
		AtTable("tableextras-broke", p => p.golds = State.rooms[0].minBringChip);
		SitDown();
		using Peer peer = new Peer("bj1");
		SendGift(PeerSits(peer, ClientTable()), 1);

		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "PreferentialValuePanel(Clone)") != null, 60));
	}
	// A seated player with the room's banker gold asks for the bank: it takes seat 0 when the round is over, and quitting
	// the bank with no round running frees it at once.
	[Fact]
	public void BeBankerThenQuit()
	{
		AtTable("tableextras-banker", p => p.golds = State.rooms[0].minbosscoin);
		SitDown();
		EngineHost.RunFor(0.2f);
		BJGameBeBankerButton button = BJGameBeBankerButton.intance;
		EngineHost.Click(button.gameObject);
		Assert.True(EngineHost.RunUntil(() => BJPlayerManager.instance.getPos(UserData.username) == 0, 40));
		Assert.Equal((int)BJGameBeBankerButton.BANKER_STATUS.BS_CANCEL, button.status);

		EngineHost.Click(button.gameObject);
		Assert.True(EngineHost.RunUntil(() => button.status == (int)BJGameBeBankerButton.BANKER_STATUS.BS_OK, 10));
		Assert.True(EngineHost.RunUntil(() => BJPlayerManager.instance.getPos(UserData.username) < 0, 10));
	}

	// A special room entered from the hall's event panel shows the system bank and counts down to the window's end; then
	// the room closes, and the result dialog's button takes the player back to the hall's event panel.
	[Fact]
	public void EventRoomCountsDownAndCloses()
	{
		lock (State.Lock)
		{
			State.hall.bastOffset = (int)HallState.Now() - 10;
			State.hall.bastLength = 25;
		}
		try
		{
			AtHall("tableextras-event");
			EngineHost.RunFor(0.2f);
			EngineHost.Click(GameObject.Find("/Canvas/HallPanel/HallButtEvent/ActiveButton"));
			EngineHost.RunFor(2f);	// the panel's rooms and the event's window come from the server
			EngineHost.Click(GameObject.Find("/Canvas/hallActivetypanel(Clone)/bastRoomScrip/bastFangButt"));
			EngineHost.Click(GameObject.Find("/Canvas/hallActivetypanel(Clone)/bastRoomScrip/bastEnterButt"));
			Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)") != null, 10));
			Assert.True(BJGameSceneManager.intance.is_EnterBastRoom);
			Assert.Equal(State.hall.bastRooms[0].bossGolds.ToString("N0"), BJGameSceneManager.intance.sysGold_lab.text);
			Assert.Matches("00:[01][0-9]", GameObject.Find(Panel + "LottoPanel2/timeLabel").GetComponent<UnityEngine.UI.Text>().text);
			SitDown();

			Transform dialog = null;
			Assert.True(EngineHost.RunUntil(() => (dialog = TestWorld.Alert()) != null, 30));
			EngineHost.RunFor(0.2f);
			EngineHost.Click(dialog.Find("sureButton").gameObject);
			Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("/Canvas/hallActivetypanel(Clone)") != null, 10));
		}
		finally
		{
			lock (State.Lock)
			{
				State.hall.bastOffset = 0;
				State.hall.bastLength = 1800;
			}
		}
	}
}
