using System;
using System.Net.Sockets;
using Cyrador.Game;
using GameServer;
using UnityEngine;
using Xunit;

public class HallSocialTests
{
	static ServerState State => TestWorld.server.state;

	// A new player of the server, the guest of a device of its own (set up before the login), and that device.
	static GameServer.Player Guest(out string device)
	{
		lock (State.Lock)
		{
			GameServer.Player p = State.NewPlayer(null);
			device = "hallsocial-" + Guid.NewGuid().ToString("N");
			State.guests.Add(device, p.uid);
			return p;
		}
	}

	// The login screen's guest login on this device, into the hall.
	static void InHall(string device)
	{
		TestWorld.AtLogin();
		PlayerPrefs.SetString("deviceid", device);
		EngineHost.Click(GameObject.Find("/Canvas/GuestButton"));
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		// the day's sign-in bonus, claimed on entering the hall, comes in on its own; wait for it
		FPFreeBtDr sign = GameObject.Find("/Canvas/HallPanel/HallButtEvent/hallSignButt").GetComponent<FPFreeBtDr>();
		Assert.True(EngineHost.RunUntil(() => sign.islogin == "1", 5));
	}

	// The welcome mail: its text comes with the read, then collect-all takes its chips on both sides.
	[Fact]
	public void MailIsReadAndItsChipsCollected()
	{
		string device;
		GameServer.Player me = Guest(out device);
		InHall(device);
		// the hall's mail poll replaces the list of an earlier login
		Assert.True(EngineHost.RunUntil(() => FPanelData.EmailList != null && FPanelData.EmailList.Count == 1 && ((FPEmail)FPanelData.EmailList[0]).toid == me.uid.ToString(), 10));
		EngineHost.Click(HallButtEvent.intance.emailButt.gameObject);
		FPEmailManager mail = null;
		Assert.True(EngineHost.RunUntil(() => (mail = FPEmailManager.intance) != null && mail.sysprefabsList.Count == 1, 10));
		EngineHost.Click(mail.sysButt.gameObject);
		Assert.True(EngineHost.RunUntil(() => mail.emailMsg.text == State.hallSocial.welcomeText, 10));

		long golds = HallInfo.instance.player.golds;
		EngineHost.Click(mail.quickCollectButt.gameObject);
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds == golds + State.hallSocial.welcomeGolds, 10));
		Assert.Equal("0", mail.chipPrize.text);
		lock (State.Lock)
		{
			Assert.Equal(golds + State.hallSocial.welcomeGolds, me.golds);
			Assert.Equal(0, State.hallSocial.Of(me.uid).mails[0].golds);
		}
	}

	// Another player, Bob, with a session, and the chat login his own connection sends.
	static ChatLogin Bob(out GameServer.Player bob)
	{
		lock (State.Lock)
		{
			bob = State.NewPlayer("Bob");
			State.NewSession(bob);
		}
		ChatLogin login = new ChatLogin();
		login.uid = bob.uid;
		login.username = bob.username;
		login.nickname = bob.nickname;
		login.pkey = bob.pkey;
		return login;
	}

	// A chat connection of the test's own, which has sent these packs.
	static TcpClient ChatConnection(params NDataPack[] packs)
	{
		TcpClient tcp = new TcpClient("127.0.0.1", TestWorld.server.ports.chat);
		foreach (NDataPack pack in packs)
		{
			byte[] frame = pack.generate();
			tcp.GetStream().Write(frame, 0, frame.Length);
		}
		return tcp;
	}

	// Another player's world line, sent on a chat connection of its own, shows in the hall's float chat.
	[Fact]
	public void WorldChatReachesTheHall()
	{
		string device;
		Guest(out device);
		InHall(device);
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.onlineListSort.ContainsKey(HallInfo.instance.player.uid), 10));
		GameServer.Player bob;
		NChatMsg msg = new NChatMsg();
		msg.msg = "hello hall";
		using (ChatConnection(new NDataPack((short)NET_PROTO.CHAT_LOGIN, 0, Bob(out bob)), new NDataPack((short)NET_PROTO.CHAT_MSG, 0, msg)))
		{
			Assert.True(EngineHost.RunUntil(() => FloatChatManager.intance.chatText.text.Contains("Bob:hello hall"), 10));
		}
		NChatMsg got = FPanelData.pubNChatMsgList[FPanelData.pubNChatMsgList.Count - 1];
		Assert.Equal(bob.uid, got.fromid);
		Assert.Equal(NChatMsg.TYPE_WORLD, got.type);
	}

	// Bob's private line shows in the older hall chat, and a click on it opens Bob's card.
	[Fact]
	public void PrivateLineReachesTheOlderHallChat()
	{
		string device;
		GameServer.Player me = Guest(out device), bob;
		InHall(device);
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.onlineListSort.ContainsKey(me.uid), 10));
		NChatMsg msg = new NChatMsg();
		msg.type = NChatMsg.TYPE_PRIVATE;
		msg.toid = me.uid;
		msg.msg = "hello you";
		HallGameChatTextLine line = null;
		using (ChatConnection(new NDataPack((short)NET_PROTO.CHAT_LOGIN, 0, Bob(out bob)), new NDataPack((short)NET_PROTO.CHAT_MSG, 0, msg)))
		{
			Assert.True(EngineHost.RunUntil(() => (line = GameObject.Find("/Canvas/HallPanel/ChatBGameObject/ChatBPanel").GetComponentInChildren<HallGameChatTextLine>()) != null, 10));
		}
		Assert.StartsWith("Bob", line.textLabel.text);
		Assert.EndsWith("hello you", line.textLabel.text);
		EngineHost.Click(line.gameObject);
		Assert.True(EngineHost.RunUntil(() => UserInfoPanel.insance != null && UserInfoPanel.insance.nameLabel.text == "Bob", 10));
	}

	// The friends the server keeps, as cards ranked by their chips.
	[Fact]
	public void FriendsAreListedByGold()
	{
		string device;
		GameServer.Player me = Guest(out device);
		lock (State.Lock)
		{
			GameServer.Player ann = State.NewPlayer("Ann"), ben = State.NewPlayer("Ben");
			ann.golds = 5000;
			ben.golds = 900000;
			State.hallSocial.MakeFriends(me.uid, ann.uid);
			State.hallSocial.MakeFriends(me.uid, ben.uid);
		}
		InHall(device);
		EngineHost.Click(HallButtEvent.intance.friendButt.gameObject);
		HallFriendManger friends = HallFriendManger.intance;
		Assert.True(EngineHost.RunUntil(() => friends.friendItemlist.Count == 2, 10));

		Assert.Equal(new[] { "Ben", "Ann" }, friends.friendItemlist.ConvertAll(f => f.nickname.text));
		Assert.Equal(new[] { "1", "2" }, friends.friendItemlist.ConvertAll(f => f.rank.text));
		Assert.Equal("900,000", friends.friendItemlist[0].chipText.text);
	}

	// The older hall's online list: Bob's row opens his card, and the private input's line goes to Bob's chat connection.
	[Fact]
	public void PrivateLineFromTheOnlineList()
	{
		string device;
		GameServer.Player me = Guest(out device), bob;
		ChatLogin login = Bob(out bob);
		NChatInfo info = new NChatInfo();
		info.uid = bob.uid;
		// Bob is online before the hall's chat login lists the players
		using (TcpClient tcp = ChatConnection(new NDataPack((short)NET_PROTO.CHAT_LOGIN, 0, login), new NDataPack((short)NET_PROTO.UPID_CHANGE_INFO, 0, info)))
		{
			InHall(device);
			FriendInfoitem row = null;
			Assert.True(EngineHost.RunUntil(() => (row = Array.Find(GameObject.Find("/Canvas/HallPanel/FriendSelectPlane/OnlinePlayerButton/grid")
				.GetComponentsInChildren<FriendInfoitem>(), r => r.name.text == "Bob")) != null, 10));
			EngineHost.Click(row.gameObject);
			Assert.True(EngineHost.RunUntil(() => UserInfoPanel.insance != null && UserInfoPanel.insance.nameLabel.text == "Bob", 10));

			GameObject input = GameObject.Find("/Canvas/HallPanel/ChatBGameObject/privateInput");
			EngineHost.Click(input);
			EngineHost.Type(input, "hello Bob");
			EngineHost.Click(input.transform.Find("sendButton").gameObject);
			NChatMsg got = null;
			ByteStream stream = new ByteStream();
			NDataProtocol protocol = new NDataProtocol();
			byte[] buffer = new byte[4096];
			tcp.ReceiveTimeout = 10000;
			while (got == null)
			{
				int n = tcp.GetStream().Read(buffer, 0, buffer.Length);
				Assert.True(n > 0);
				stream.write(buffer, 0, n);
				while (got == null && protocol.exists(stream))
				{
					NDataPack pack = (NDataPack)protocol.next(stream);
					if (pack.type() == NET_PROTO.CHAT_MSG)
						(got = new NChatMsg()).readExternal(pack.body());
				}
			}
			Assert.Equal(NChatMsg.TYPE_PRIVATE, got.type);
			Assert.Equal(me.uid, got.fromid);
			Assert.Equal(bob.uid, got.toid);
			Assert.Equal("hello Bob", got.msg);
		}
	}
}
