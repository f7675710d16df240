using System;
using System.Collections;
using System.Net.Http;
using System.Net.Sockets;
using System.Xml.Linq;
using GameServer;
using Xunit;

public class ServerTests
{
	// Two guests log in over HTTP, then into the chat server at the address of the server list; A's world message reaches B.
	[Fact]
	public void ChatRelaysWorldMessage()
	{
		Server server = Server.Start(new Ports { http = 0, room = 0, task = 0, chat = 0 });
		try
		{
			HttpClient http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + server.ports.http) };
			Hashtable a = Login(http, "device-a"), b = Login(http, "device-b");
			string list = http.GetStringAsync("/main/serverlist.php?sessionKey=" + a["sessionKey"]).Result;
			Hashtable chat = (Hashtable)((ArrayList)MiniJSON.jsonDecode(XElement.Parse(list).Element("chatservices").Value))[0];

			ChatPeer pa = new ChatPeer(chat, a), pb = new ChatPeer(chat, b);
			NChatMsg msg = new NChatMsg();
			msg.msg = "hello";
			pa.Send(NET_PROTO.CHAT_MSG, msg);

			NChatMsg got = new NChatMsg();
			got.readExternal(pb.Next(NET_PROTO.CHAT_MSG).body());
			Assert.Equal("hello", got.msg);
			Assert.Equal(NChatMsg.TYPE_WORLD, got.type);
			Assert.Equal(Convert.ToInt32(((Hashtable)a["user"])["uid"]), got.fromid);
		}
		finally
		{
			server.Stop();
		}
	}

	static Hashtable Login(HttpClient http, string device)
	{
		return MiniJSON.jsonDecode(http.GetStringAsync("/main/login.php?type=guest&device=" + device).Result) as Hashtable;
	}

	// One chat connection as ChatDataHandler makes it: CHAT_LOGIN from the shortpkey, then UPID_CHANGE_INFO, then the online list.
	class ChatPeer
	{
		readonly TcpClient tcp;
		readonly ByteStream stream = new ByteStream();
		readonly NDataProtocol protocol = new NDataProtocol();

		public ChatPeer(Hashtable at, Hashtable login)
		{
			tcp = new TcpClient((string)at["host"], int.Parse((string)at["port"]));
			tcp.ReceiveTimeout = 5000;
			Hashtable key = MiniJSON.jsonDecode((string)login["shortpkey"]) as Hashtable;
			int uid = int.Parse(key["uid"].ToString());
			ChatLogin body = new ChatLogin();
			body.uid = uid;
			body.username = key["un"].ToString();
			body.nickname = key["nn"].ToString();
			body.pkey = (string)key["key"];
			Send(NET_PROTO.CHAT_LOGIN, body);
			Next(NET_PROTO.CHAT_LOGIN);
			NChatInfo info = new NChatInfo();
			info.uid = uid;
			info.other.Add("id", 0);
			Send(NET_PROTO.UPID_CHANGE_INFO, info);
			Next(NET_PROTO.CHAT_ONLINE_LIST);
		}

		public void Send(int type, NDataObject body)
		{
			byte[] frame = new NDataPack((short)type, 0, body).generate();
			tcp.GetStream().Write(frame, 0, frame.Length);
		}

		public NDataPack Next(int type)
		{
			byte[] buffer = new byte[4096];
			while (true)
			{
				while (protocol.exists(stream))
				{
					NDataPack pack = (NDataPack)protocol.next(stream);
					if (pack.type() == type)
						return pack;
				}
				int n = tcp.GetStream().Read(buffer, 0, buffer.Length);
				Assert.True(n > 0, "chat connection closed");
				stream.write(buffer, 0, n);
			}
		}
	}
}
