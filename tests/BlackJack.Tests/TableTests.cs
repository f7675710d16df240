using System.Collections.Generic;
using Cyrador.Game;
using UnityEngine;
using Xunit;

// The table ("Game" scene) against the room server: a guest logs in, enters the first room with the hall's room button,
// sits down, stakes a chip with its button and confirms; the server deals from a deck the test stacks (the player's first
// card, the banker's, the player's second, the banker's hole card, then the draws).
public class TableTests
{
	const string Panel = "/Canvas/GamePanel/";

	static void Click(string path)
	{
		EngineHost.RunFor(0.2f);	// a new button hooks its click in Start
		EngineHost.Click(GameObject.Find(Panel + path));
	}

	static BJGameOperateButtonsManager Operate { get { return BJGameSelfManager.instance.operateButtonsManager; } }

	// A guest logs in and enters the first room, up to the seats to sit down on.
	static void AtTable()
	{
		TestWorld.AtLogin();
		EngineHost.Click(GameObject.Find("/Canvas/GuestButton"));
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		EngineHost.RunFor(0.2f);
		EngineHost.Click(GameObject.Find("/Canvas/HallPanel/roomPanel/room1"));
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "seats/BJGameSitDownButt(Clone)") != null, 10));
	}

	// Up to the player's turn (or, ahead, the actions to pick before it), the operate buttons live; the gold before the
	// stake is returned.
	static long StakeAndDeal(string deck, int chip = 1, bool ahead = false)
	{
		SitDown(deck);
		long golds = HallInfo.instance.player.golds;
		Stake(chip, ahead);
		return golds;
	}

	// A guest at the first room sits down on the deck given; the player's table is returned.
	static GameServer.TableGame SitDown(string deck)
	{
		TestWorld.server.sockets.room.tables.NewDeck = () => new List<string>(deck.Split(','));
		AtTable();
		GameServer.RoomTables tables = TestWorld.server.sockets.room.tables;
		GameServer.TableGame table;
		lock (tables.Lock)
			table = tables.tables.Find(t => t.watchers.Exists(c => c.player.uid == HallInfo.instance.player.uid));
		// a round that an earlier test's player began deals from its own deck: sit down once the table is idle
		Assert.True(EngineHost.RunUntil(() => table.state == GameServer.TableGame.INVALID, 30));
		Click("seats/BJGameSitDownButt(Clone)");
		return table;
	}

	static void Stake(int chip, bool ahead)
	{
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "betButtons/BJGameChipButt_1(Clone)") != null, 10));
		Click("betButtons/BJGameChipButt_" + chip + "(Clone)");
		Click("betButtons/BJGameSureBetButt(Clone)");
		Assert.True(EngineHost.RunUntil(() => Operate.stopButton.gameObject.activeInHierarchy && Operate.stopButton.isActive
			&& Operate.isPerDone == ahead, 15));
	}

	// 19 stands against the banker's 17: the stake of 2,000 (room 1's top chip) is won, on the seat, in the hall's player
	// and at the server. The win brings the exp to level 2: the level's gold is paid, the new exp shows and the level-up
	// animation starts.
	[Fact]
	public void RoundPaysTheSettledAmount()
	{
		long golds = StakeAndDeal("sT,c8,s9,h9", 4);
		Assert.Equal(2000, BJPlayerManager.instance.getSelfGamePlayer().head.betGold);
		GameServer.ServerState state = TestWorld.server.state;
		lock (state.Lock)
			state.players[HallInfo.instance.player.uid].exp = (int)GameServer.TableExtrasState.LevelExp(2) - state.tableExtras.expWin;
		Click("operateButtons/stopButton");

		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.level == 2, 15));
		long won = golds + 2000 + state.tableExtras.levelGolds * 2;
		Assert.Equal(won, HallInfo.instance.player.golds);
		Assert.Equal(2000, BJGameSelfManager.instance.record);
		lock (state.Lock)
			Assert.Equal(won, state.players[HallInfo.instance.player.uid].golds);
		Assert.Equal(NumberUtil.formatLongNumber(won.ToString(), 0), BJPlayerManager.instance.getSelfGamePlayer().head.goldLabel.text);
		Assert.Equal(GameServer.TableExtrasState.LevelExp(2).ToString(), PlayerInfocontrol.intances.expText.text);
		Assert.NotNull(GameObject.Find(Panel + "LevelUpAnimPrefab(Clone)"));
	}

	// 16 takes a king: the hand is bust and over (the buttons go, the bust flag shows) and the stake is lost.
	[Fact]
	public void HitThatBustsEndsTheHand()
	{
		long golds = StakeAndDeal("sT,c8,s6,h9,sK");
		Click("operateButtons/givePokerButton");

		BJGamePokersSet hand = BJPlayerManager.instance.getSelfGamePlayer().pokersSet;
		Assert.True(EngineHost.RunUntil(() => hand.flag1.activeInHierarchy, 10));
		Assert.False(Operate.givePokerButton.gameObject.activeInHierarchy);
		Assert.Equal(3, hand.line1Pokers.Count);
		Assert.True(EngineHost.RunUntil(() => BJGameSelfManager.instance.record == -100, 10));
		Assert.Equal(golds - 100, HallInfo.instance.player.golds);
	}

	// A pair of eights splits: two hands of two cards, the stake laid again for the second; both lose to the banker's 19.
	[Fact]
	public void SplitMakesTwoHands()
	{
		long golds = StakeAndDeal("s8,c9,h8,hT,d3,c2");
		Click("operateButtons/splitButton");

		BJGamePlayer seat = BJPlayerManager.instance.getSelfGamePlayer();
		Assert.True(EngineHost.RunUntil(() => seat.pokersSet.line1Pokers.Count == 2 && seat.pokersSet.line2Pokers.Count == 2, 10));
		Assert.Equal(200, seat.head.betGold);
		Assert.Equal(golds - 200, HallInfo.instance.player.golds);
		Assert.True(EngineHost.RunUntil(() => Operate.stopButton.gameObject.activeInHierarchy && Operate.stopButton.isActive, 10));
		Click("operateButtons/stopButton");
		Assert.True(EngineHost.RunUntil(() => Operate.stopButton.gameObject.activeInHierarchy && Operate.stopButton.isActive, 10));
		Click("operateButtons/stopButton");
		Assert.True(EngineHost.RunUntil(() => BJGameSelfManager.instance.record == -200, 15));
		Assert.Equal(golds - 200, HallInfo.instance.player.golds);
	}

	// A pair of aces splits: each hand holds an ace and a five, and both count it as 1 or 11.
	[Fact]
	public void SplitAcesCountEachAceSoft()
	{
		StakeAndDeal("s1,c9,h1,hT,d5,c5");
		Click("operateButtons/splitButton");

		BJGamePokersSet hand = BJPlayerManager.instance.getSelfGamePlayer().pokersSet;
		Assert.True(EngineHost.RunUntil(() => hand.line1Pokers.Count == 2 && hand.line2Pokers.Count == 2, 10));
		EngineHost.RunFor(1);
		Assert.Equal("6/16", hand.point1.GetComponent<BJGamePokerPoint>().pointLabel.text);
		Assert.Equal("6/16", hand.point2.GetComponent<BJGamePokerPoint>().pointLabel.text);
	}

	// Under the banker's ace a double is picked ahead and the insurance box left open; the banker's blackjack ends the
	// round before any turn. The next round starts with no box and nothing picked, and its turn waits for a click.
	[Fact]
	public void BankersBlackjackLeavesNothingForTheNextRound()
	{
		StakeAndDeal("s9,h1,s7,hK", 1, true);
		Assert.NotNull(GameObject.Find("/Canvas/BJGameBuyInsurPrefab(Clone)"));
		Click("operateButtons/doubleButton");
		TestWorld.server.sockets.room.tables.NewDeck = () => new List<string>("sT,c8,s9,h9".Split(','));
		Assert.True(EngineHost.RunUntil(() => BJGameSelfManager.instance.record == -100, 20));

		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "betButtons/BJGameChipButt_1(Clone)") != null, 15));
		Assert.Null(GameObject.Find("/Canvas/BJGameBuyInsurPrefab(Clone)"));
		Assert.False(Operate.doubleButton.perDoneMark.activeSelf);
		Stake(1, false);
		EngineHost.RunFor(1);
		Assert.True(Operate.doubleButton.gameObject.activeInHierarchy);
		Assert.Equal(100, BJPlayerManager.instance.getSelfGamePlayer().head.betGold);
	}

	// The device stalls as the betting opens, so the betting ends before its own confirm is due: a stake of exactly the
	// room's least bet (room 1's first chip) is sent then and dealt, not left on the table while the cards are shuffled.
	[Fact]
	public void LeastStakeIsSentWhenBettingEnds()
	{
		GameServer.TableGame table = SitDown("sT,c8,s9,h9");
		Assert.True(EngineHost.RunUntil(() => table.state == GameServer.TableGame.RIFF, 10));
		System.Threading.Thread.Sleep(4000);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "betButtons/BJGameChipButt_1(Clone)") != null, 10));
		Click("betButtons/BJGameChipButt_1(Clone)");

		Assert.True(EngineHost.RunUntil(() => table.state == GameServer.TableGame.RIFF
			|| Operate.stopButton.gameObject.activeInHierarchy && Operate.stopButton.isActive, 20));
		Assert.NotEqual(GameServer.TableGame.RIFF, table.state);
	}

	// The quick bet: the slider is let go at the middle, then minus and plus bring the stake back; the label shows the stake.
	[Fact]
	public void QuickBetLabelFollowsPlusAndMinus()
	{
		AtTable();
		Click("seats/BJGameSitDownButt(Clone)");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(Panel + "betButtons/BJGameChipButt_1(Clone)") != null, 30));
		BJGameBetController bet = BJGameBetController.intance;
		Click("betController/quickBetButton");
		bet.sliderObj.value = 0.5f;
		bet.ChangeValue();
		long set = bet.currentBetTotal;
		Click("betController/sliderPanel/minusButton");
		Click("betController/sliderPanel/plusButton");
		Assert.Equal(set, bet.currentBetTotal);
		Assert.Equal(NumberUtil.formatLongNumber(set.ToString()), bet.betValue.text);
	}
}
