using System;
using Cyrador.Game;
using GameServer;
using UnityEngine;
using Xunit;

// The hall's jobs, as a user does them after a guest login at the player's scenes, against the test run's server.
public class HallTests
{
	readonly GameServer.Player me;

	// A new guest on a device of its own, in the hall.
	public HallTests()
	{
		string device = "hall-" + Guid.NewGuid().ToString("N");
		lock (TestWorld.server.state.Lock)
		{
			me = TestWorld.server.state.NewPlayer(null);
			TestWorld.server.state.guests.Add(device, me.uid);
		}
		TestWorld.AtLogin();
		PlayerPrefs.SetString("deviceid", device);
		EngineHost.Click(GameObject.Find("/Canvas/GuestButton"));
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		// the day's sign-in bonus is claimed on entering the hall; wait for it
		FPFreeBtDr sign = GameObject.Find("/Canvas/HallPanel/HallButtEvent/hallSignButt").GetComponent<FPFreeBtDr>();
		Assert.True(EngineHost.RunUntil(() => sign.islogin == "1" && HallInfo.instance.player.golds == Golds(), 5));
	}

	long Golds()
	{
		lock (TestWorld.server.state.Lock)
			return me.golds;
	}

	long Stones()
	{
		lock (TestWorld.server.state.Lock)
			return me.stones;
	}

	// A room of the list: the chat server hears the room's id, the room server gets 01CONN with the room, the table loads.
	[Fact]
	public void EnterRoomConnectsAndLoadsGame()
	{
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/roomPanel/room1"));

		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Game", 5));
		string id = HallInfo.instance.currentRoomInfo.id;
		Assert.True(EngineHost.RunUntil(() => { lock (TestWorld.server.state.Lock) return me.roomid == "bj1" && me.id.ToString() == id; }, 5));
	}

	// The first exchange pack, confirmed: the chips the server answers come in, its price in gems goes.
	[Fact]
	public void ShopExchangeTradesGemsForChips()
	{
		long golds = Golds(), stones = Stones();
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/HallButtEvent/shopButton"));
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/shopPanel/exchangeStoneButt"));
		Transform list = GameObject.Find("/Canvas/HallPanel/shopPanel/AlllistPanel/exchangeChipPanel").transform;
		Assert.True(EngineHost.RunUntil(() => list.childCount > 0, 5));
		EngineHost.Tick();
		HallShopItem pack = list.GetChild(0).GetComponent<HallShopItem>();
		EngineHost.Click(pack.gameObject);
		EngineHost.Click(TestWorld.Alert().Find("sureButton").gameObject);

		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds != golds, 5));
		Assert.Equal(golds + Convert.ToInt64(pack.fpPayItem.golds), Golds());
		Assert.Equal(stones - Convert.ToInt64(pack.fpPayItem.stones), Stones());
		Assert.Equal(Golds(), HallInfo.instance.player.golds);
		Assert.Equal(Stones(), HallInfo.instance.player.stones);
	}

	// The free spin of a new guest's first login: the wheel stops on the slot of the prize the server drew at the login, and
	// once it has run the prize is credited.
	[Fact]
	public void WheelSpinCreditsTheServersPrize()
	{
		long golds = Golds(), stones = Stones();
		Assert.Equal(1, Cyrador.UserData.new_user_login);
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/topPanel/turnTableButt"));
		EngineHost.Tick();
		Assert.True(HallInfo.instance.player.turn_plate > 0);
		EngineHost.Click(GameObject.Find("/Canvas/TurnTablePrefab(Clone)/panel/spinButt"));
		Assert.True(EngineHost.RunUntil(() => Golds() != golds || Stones() != stones, 25));
		Assert.Equal(0, Cyrador.UserData.new_user_login);
		HallState hall = TestWorld.server.state.hall;
		int num = Array.FindIndex(hall.wheelGolds, g => g == Golds() - golds);
		if (Golds() == golds)
			num = Array.FindIndex(hall.wheelStones, s => s == Stones() - stones);

		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds == Golds() && HallInfo.instance.player.stones == Stones(), 25));
		Assert.Equal(hall.wheelSlot[num], TurnTable.intance.GiftIndex);
	}

	// A chip pack for money goes to the phone's payment, which answers unpaid: nothing is credited.
	[Fact]
	public void PurchaseStaysUnpaid()
	{
		long golds = Golds(), stones = Stones();
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/HallButtEvent/shopButton"));
		Transform list = GameObject.Find("/Canvas/HallPanel/shopPanel/AlllistPanel/buyChipPanel").transform;
		Assert.True(EngineHost.RunUntil(() => list.childCount > 0, 5));
		EngineHost.Click(list.GetChild(0).gameObject);
		EngineHost.RunFor(1f);

		Assert.Equal(golds, HallInfo.instance.player.golds);
		Assert.Equal(stones, HallInfo.instance.player.stones);
		Assert.Equal(golds, Golds());
	}
}
