using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FluorineFx;
using obtarix.framework.data.binding;
using UnityEngine;
using Xunit;

public class WireTests
{
	// A chat message from the chat server, sent in two pieces, reaches OnReceive as one pack whose body reads back in full.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ChatPackArrivesThroughSocket(bool compress)
	{
		EngineHost.Reset();
		NChatMsg msg = new NChatMsg();
		msg.type = NChatMsg.TYPE_ROOM;
		msg.fromid = 42;
		msg.fromname = "alice";
		msg.msg = "hi 你好";
		ASObject other = new ASObject();
		other["vip"] = 3;
		other["room"] = "r1";
		msg.other = other;
		byte[] wire = new NDataPack((short)NET_PROTO.CHAT_MSG, 5, msg).generate(compress);

		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Task serve = Task.Run(() =>
		{
			using (TcpClient c = server.AcceptTcpClient())
			{
				NetworkStream s = c.GetStream();
				s.Write(wire, 0, 5);
				Thread.Sleep(100);
				s.Write(wire, 5, wire.Length - 5);
				s.Read(new byte[1], 0, 1);
			}
		});
		RoomData.chatServices.Clear();
		RoomData.chatServices.Add(new RoomServiceInfo("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port));

		ByteSocketHanler socket = new GameObject("Socket").AddComponent<ByteSocketHanler>();
		List<NDataPack> packs = new List<NDataPack>();
		socket.OnReceive += packs.Add;
		socket.connectServer();
		Assert.True(EngineHost.RunUntil(() => packs.Count > 0, 5));
		socket.disconnectServer();
		server.Stop();

		NDataPack pack = Assert.Single(packs);
		Assert.Equal(NET_PROTO.CHAT_MSG, pack.type());
		Assert.Equal(5, pack.result());
		NChatMsg back = new NChatMsg();
		back.readExternal(pack.body());
		Assert.Equal(NChatMsg.TYPE_ROOM, back.type);
		Assert.Equal(42, back.fromid);
		Assert.Equal("alice", back.fromname);
		Assert.Equal("hi 你好", back.msg);
		Assert.Equal(3, back.other["vip"]);
		Assert.Equal("r1", back.other["room"]);
	}

	static byte[] roomFrame(string text)
	{
		byte[] body = Encoding.UTF8.GetBytes(text);
		byte[] frame = new byte[4 + body.Length];
		System.BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
		body.CopyTo(frame, 4);
		return frame;
	}

	// Room frames are split out of the byte chunks as they come and handed out one a frame; a bare head
	// and a head that isn't a number are dropped without holding up the frames behind them.
	[Fact]
	public void RoomFramesSplitAcrossChunks()
	{
		EngineHost.Reset();
		BlackJackSocketHandler handler = new GameObject("Socket").AddComponent<BlackJackSocketHandler>();
		List<string> got = new List<string>();
		handler.OnReceive += (head, body) => got.Add(head + ":" + body);

		List<byte> all = new List<byte>();
		all.AddRange(roomFrame("134230529{\"a\":1}"));
		all.AddRange(roomFrame("000012345{}"));
		all.AddRange(roomFrame("134230529"));
		all.AddRange(roomFrame("head12345{}"));
		all.AddRange(roomFrame("134230553{\"seat\":2}"));
		byte[] bytes = all.ToArray();
		int cut = bytes.Length - 6;
		BGISocket link = handler;
		link.receiveData(bytes[..cut]);
		EngineHost.Tick();
		Assert.Equal(new[] { "134230529:{\"a\":1}" }, got);
		EngineHost.Tick();
		EngineHost.Tick();
		Assert.Equal(2, got.Count);
		link.receiveData(bytes[cut..]);
		EngineHost.Tick();
		EngineHost.Tick();
		Assert.Equal(new[] { "134230529:{\"a\":1}", "12345:{}", "134230553:{\"seat\":2}" }, got);
	}

	public class FriendLabel : MonoBehaviour
	{
		public int sets;
		public string setfriendName { set { sets++; } }
	}

	// A panel bound to a chat entry gets each SET of the key until the panel is destroyed.
	[Fact]
	public void BindingPushesUntilTargetDestroyed()
	{
		EngineHost.Reset();
		NChatInfo info = new NChatInfo();
		FriendLabel label = new GameObject("FriendItem").AddComponent<FriendLabel>();
		Binding.bind(info, label, new Hashtable { { "nickname", "setfriendName" } }, BindingMode.ONE_WAY);
		info.nickname = "Bob";
		Assert.Equal(1, label.sets);
		Object.Destroy(label.gameObject);
		EngineHost.Tick();
		info.nickname = "Robert";
		Assert.Equal(1, label.sets);
	}
}
