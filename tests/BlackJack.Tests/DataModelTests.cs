using System.Collections;
using Cyrador.Game;
using obtarix.framework.data.binding;
using UnityEngine;
using Xunit;

public class DataModelTests
{
	// The server's channel list and chip list become the hall's rooms and the table's channels.
	[Fact]
	public void ChannelListFillsRoomsAndChannels()
	{
		RoomData.analyzeChannelInfo("[{\"roomid\":\"101\",\"tablename\":\"Beginner\",\"onlineMaxNum\":\"6\",\"maxBanker\":\"3\",\"index\":\"1\","
			+ "\"minbosscoin\":\"100000\",\"lmchip\":\"100|5000\",\"base\":\"100\",\"betLeast\":\"1000\",\"minBringChip\":\"1000\","
			+ "\"maxBringChip\":\"0\",\"chipset\":\"100|500|1000\",\"rid\":\"15\",\"roomtype\":\"2\",\"name\":\"Newbie\",\"infoid\":\"1\"}]");
		RoomData.analyzeCoinsList("[100,500,1000,5000]");

		RoomInfo room = HallInfo.instance.roomlist[0];
		Assert.Single(HallInfo.instance.roomlist);
		Assert.Equal("Newbie", room.tableName);
		Assert.Equal("211501", room.id);
		Assert.Equal(5000, room.MaxBet);
		Assert.Same(room, RoomData.FindRoomByID("211501"));
		ChannelInfo channel = (ChannelInfo)RoomData.channelsInfo[0];
		Assert.Equal(new long[] { 100, 500, 1000 }, channel.coinsList);
		Assert.Equal(1000, RoomData.coinsList[channel.coinsIndexList[2]]);
	}

	// The login reply sets the session and the first-login data that the turn plate reads under the Cyrador name.
	[Fact]
	public void LoginReplyFillsUser()
	{
		UserData.analyzeLoginInfo("{\"name\":\"Tester\",\"sessionKey\":\"SK1\",\"param\":\"\",\"sex\":\"0\",\"golds\":5000,\"newplayer\":1,"
			+ "\"cdnserver\":\"" + Configs.CdnServer + "\",\"appserver\":\"" + Configs.HttpServerUrl + "\",\"new_user_login\":1,\"turn_plate\":{\"gift\":3}}");

		Assert.Equal("SK1", UserData.sessionKey);
		Assert.Equal(5000, UserData.gold);
		Assert.Equal(1, Cyrador.UserData.new_user_login);
		Assert.Equal(3.0, Cyrador.UserData.TableP_login_HT["gift"]);
	}

	class ChipLabel
	{
		public long shown;
		public long SetChip { set { shown = value; } }
	}

	// A panel bound to the player's golds shows each new value, also when it changes through chip.
	[Fact]
	public void BoundPanelFollowsGolds()
	{
		Player player = new Player();
		ChipLabel label = new ChipLabel();
		Binding.bind(player, label, new Hashtable { { "golds", "SetChip" } }, BindingMode.ONE_WAY);

		player.golds = 1234;
		Assert.Equal(1234, label.shown);
		player.chip -= 34;
		Assert.Equal(1200, label.shown);
	}

	// zh_TW texts come from the TW pack; a key it lacks gives the caller's default.
	[Fact]
	public void LangPackGivesTwTextOrDefault()
	{
		string before = LangPack.defaultLang;
		LangPack.defaultLang = Locale.zh_TW;
		try
		{
			Assert.Equal("購買失敗,請重試!", LangPack.getLang("pay_fail2", "buy failed"));
			Assert.Equal("fallback", LangPack.getLang("no_such_key", "fallback"));
		}
		finally
		{
			LangPack.defaultLang = before;
		}
	}

	// A request that gets no answer hands its callback null during a later frame.
	[Fact]
	public void FailedRequestGivesNull()
	{
		bool called = false;
		object result = "not called";
		BGHttpRequest.simpleRequest(data => { called = true; result = data; }, BGHttpRequest.RequestType.TEXT, "http://127.0.0.1:1/main/none.php");
		EngineHost.RunUntil(() => called, 10);

		Assert.True(called);
		Assert.Null(result);
	}
}
