using System;
using System.IO;
using System.Text.RegularExpressions;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The project's own classes on the way of a job: the table link's reconnect, the hall's friend list after a table.
public class OwnCodeTests
{
	const string Panel = "/Canvas/GamePanel/";

	// From the hall to a table of the first room by the hall's room button.
	static void ToTable()
	{
		EngineHost.RunFor(0.2f);
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/roomPanel/room1"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)") != null, 10));
	}

	// With the room server gone while seated, every connect fails: the table link tries ten times, then the hall loads.
	[Fact]
	public void FailedReconnectsEndInTheHall()
	{
		TableExtrasTests.AtHall("own-reconnect");
		ToTable();
		EngineHost.RunFor(0.2f);
		EngineHost.Click(GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)"));
		Assert.True(EngineHost.RunUntil(() => BJPlayerManager.selfPlayer.pos > 0, 10));
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			TestWorld.server.sockets.Stop();
			Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 40));
		}
		finally
		{
			Console.SetOut(console);
			TestWorld.server.sockets.Listen(TestWorld.server.ports.room);
			TestWorld.server.sockets.Listen(TestWorld.server.ports.task);
		}
		Assert.Equal(BlackJackSocketHandler.MAX_RETRY_TIMES, Regex.Matches(log.ToString(), "^Socket Fail Connect", RegexOptions.Multiline).Count);
	}

	// The Friends panel, seen once in the hall; another player at the table makes friends (the table says so in the pack's
	// text); back in the hall the panel lists the new friend.
	[Fact]
	public void FriendAddedAtATableIsListedInTheHall()
	{
		TableExtrasTests.AtHall("own-friend");
		EngineHost.Click(HallButtEvent.intance.friendButt.gameObject);
		Assert.True(EngineHost.RunUntil(() => FPanelData.MyCardFriends != null, 10));
		ToTable();
		using TableExtrasTests.Peer peer = new TableExtrasTests.Peer("bj1");

		peer.Send("02FRID" + UserData.username);
		string message = "成功添加牌友 " + peer.player.nickname;
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("/Canvas/GameIPHONEMessageShowBoard(Clone)/textLabel")?.GetComponent<Text>().text == message, 10));
		EngineHost.Click(GameObject.Find(Panel + "toolbar/menuButt"));
		EngineHost.RunFor(0.5f);
		EngineHost.Click(GameObject.Find("/Canvas/menuContrals(Clone)/NormRoompanel/returnButt"));
		Transform dialog = null;
		Assert.True(EngineHost.RunUntil(() => (dialog = TestWorld.Alert()) != null, 10));
		EngineHost.RunFor(0.2f);
		EngineHost.Click(dialog.Find("sureButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));

		EngineHost.RunFor(0.2f);
		EngineHost.Click(HallButtEvent.intance.friendButt.gameObject);
		HallFriendManger friends = HallFriendManger.intance;
		Assert.True(EngineHost.RunUntil(() => friends.friendItemlist.Exists(f => f.nickname.text == peer.player.nickname), 10));
	}
}
