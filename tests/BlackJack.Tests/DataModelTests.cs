using Cyrador.Game;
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
