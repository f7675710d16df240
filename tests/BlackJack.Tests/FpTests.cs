using System;
using System.IO;
using System.Linq;
using Cyrador.Game;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The older NGUI screens of the hall, as a user opens them from the player's scenes after a guest login, against the test
// run's server.
public class FpTests
{
	static ServerState State => TestWorld.server.state;
	readonly string device = "fp-" + Guid.NewGuid().ToString("N");
	readonly GameServer.Player me;

	// A new guest on a device of its own, in the hall once the day's sign-in bonus is in.
	public FpTests()
	{
		lock (State.Lock)
		{
			me = State.NewPlayer(null);
			State.guests.Add(device, me.uid);
		}
		Login();
	}

	void Login()
	{
		TestWorld.AtLogin();
		PlayerPrefs.SetString("deviceid", device);
		Click("/Canvas/GuestButton");
		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		FPFreeBtDr sign = GameObject.Find("/Canvas/HallPanel/HallButtEvent/hallSignButt").GetComponent<FPFreeBtDr>();
		Assert.True(EngineHost.RunUntil(() => sign.islogin == "1" && HallInfo.instance.player.golds == Golds(), 5));
	}

	long Golds()
	{
		lock (State.Lock)
			return me.golds;
	}

	long Stones()
	{
		lock (State.Lock)
			return me.stones;
	}

	static void Click(string path)
	{
		EngineHost.Click(GameObject.Find(path));
	}

	// The props screen slid in, with its rows.
	static void OpenProps()
	{
		Click("/Panel/propsButton");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("/Panel/PropsPrefab/diamondList/Diamond_5") != null, 5));
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	// The NGUI shop, opened from a props row: two exchanges trade gems for chips, a third with too few gems asks nothing; a gem
	// row's iPay gets an order and hands the pack clicked to the phone's payment, which answers unpaid.
	[Fact]
	public void ShopExchangesAndPays()
	{
		OpenProps();
		Click("/Panel/PropsPrefab/diamondList/Diamond_1/getGems");
		Click("/Panel/ShopPrefab/GemGetChips");
		FP_ShopItem row = GameObject.Find("/Panel/ShopPrefab/GemGetChipsList/Item_2").GetComponent<FP_ShopItem>();
		FP_ShopItem lastRow = GameObject.Find("/Panel/ShopPrefab/GemGetChipsList/Item_3").GetComponent<FP_ShopItem>();
		Assert.True(EngineHost.RunUntil(() => lastRow.fpPayItem != null, 5));
		ShopPack pack = State.hall.exchange[2];
		long golds = Golds(), stones = Stones();
		for (int i = 1; i <= 2; i++)
		{
			EngineHost.Click(row.gameObject);
			Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds == golds + i * pack.golds, 5));
			Assert.Equal(stones - i * pack.stones, Stones());
		}
		Assert.True(Stones() < pack.stones);
		EngineHost.Click(row.gameObject);
		EngineHost.RunFor(1f);
		Assert.Equal(golds + 2 * pack.golds, Golds());

		Click("/Panel/ShopPrefab/GetGems");
		FP_ShopItem gems = GameObject.Find("/Panel/ShopPrefab/GetGemsList/Item_1").GetComponent<FP_ShopItem>();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			EngineHost.Click(gems.gameObject);
			Click("/Panel/ShopPrefab/payMethod/OtherPayBtn");
			EngineHost.RunFor(1f);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("native call 7 ", log.ToString());
		Assert.Contains("\"orderId\"", log.ToString());
		Assert.Contains("\"ProductName\":\"" + gems.fpPayItem.name + "\"", log.ToString());
		Assert.Contains("\"status\":\"1\"", log.ToString());
		Assert.Equal(stones - 2 * pack.stones, Stones());
	}

	// The props screen: a card and a polish card bought with gems come into my items, and the card's chips of the day are claimed.
	[Fact]
	public void PropsBuyTwiceAndClaimACard()
	{
		OpenProps();
		const string list = "/Panel/PropsPrefab/diamondList/", mine = "/Panel/PropsPrefab/myDiamondList/";
		Assert.Equal("Blue Diamond Card", Label(list + "Diamond_5/diamondName"));
		Assert.Equal("Polishing Card", Label(list + "Diamond_1/diamondName"));
		long golds = Golds(), stones = Stones();
		Click(list + "Diamond_5/receiveBtn");
		Assert.True(EngineHost.RunUntil(() => Stones() == stones - State.hall.Item("18").pstones, 5));
		Click(list + "Diamond_1/receiveBtn");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(mine + "MyDiamond_1") != null, 5));
		Assert.Equal(stones - State.hall.Item("18").pstones - State.hall.Item("31").pstones, Stones());
		Assert.Equal("Polishing Card", Label(mine + "MyDiamond_0/diamondName"));
		Assert.Equal("Blue Diamond Card", Label(mine + "MyDiamond_1/diamondName"));

		Click(mine + "MyDiamond_1/receiveBtn");
		Assert.True(EngineHost.RunUntil(() => Golds() == golds + State.hall.Item("18").bonuschips && HallInfo.instance.player.golds == Golds(), 5));
	}

	// The buy screen lists the cards; a card bought with gems (on the props screen) shows in My Tools with its days left, and
	// using it credits the day's chips.
	[Fact]
	public void BuyScreenUsesACardBoughtWithGems()
	{
		OpenProps();
		long stones = Stones();
		Click("/Panel/PropsPrefab/diamondList/Diamond_5/receiveBtn");
		Assert.True(EngineHost.RunUntil(() => Stones() < stones, 5));
		FPanelData.WorkAndPreItems = FPanelData.MyWorkCardList = null;
		Click("/Panel/buyButton");
		Assert.True(EngineHost.RunUntil(() => FPanelData.WorkAndPreItems != null && FPanelData.MyWorkCardList != null, 5));

		Click("/Panel/BuyPanel/checkTabs/PropsShop");
		Assert.Equal(State.hall.mall.Count(m => m.group != "count_card"), GameObject.Find("/Panel/BuyPanel/checkTabs/PropsShop/list/grid").transform.childCount);
		Click("/Panel/BuyPanel/checkTabs/MyTools");
		Transform card = GameObject.Find("/Panel/BuyPanel/checkTabs/MyTools/list/grid").transform.GetChild(0);
		Assert.Equal("Blue diamond", card.Find("Card_name").GetComponent<UILabel>().text);
		Assert.Contains(State.hall.Item("18").timelen.ToString(), card.Find("Card_timeLen").GetComponent<UILabel>().text);
		long golds = Golds();
		EngineHost.Click(card.Find("ButtonBuy").gameObject);
		Assert.True(EngineHost.RunUntil(() => Golds() == golds + State.hall.Item("18").bonuschips && HallInfo.instance.player.golds == Golds(), 5));
	}

	// The bank: two deposits and two withdrawals move chips between golds and bank as the server answers; a withdrawal of more
	// than the bank holds is refused with the server's message.
	[Fact]
	public void BankDepositsWithdrawsAndRefusesTooMuch()
	{
		Click("/Panel/bankButton");
		const string content = "/Canvas/HallPanel/bankPanel/content/";
		Assert.True(EngineHost.RunUntil(() => GameObject.Find(content + "bankerChip")?.GetComponent<Text>().text == "0", 5));
		long golds = Golds();
		foreach ((string button, long amount, long bank) in new[] { ("InButt", 5000L, 5000L), ("InButt", 1000L, 6000L), ("OutButt", 2000L, 4000L), ("OutButt", 500L, 3500L) })
		{
			EngineHost.Type(GameObject.Find(content + "inputChip"), amount.ToString());
			Click(content + button);
			Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.bank == bank, 5));
		}
		Assert.Equal(golds - 3500, Golds());
		Assert.Equal(Golds(), HallInfo.instance.player.golds);
		Assert.Equal("3,500", GameObject.Find(content + "bankerChip").GetComponent<Text>().text);
		Assert.Equal(4, GameObject.Find(content + "records").GetComponentsInChildren<BankRecordInfo>().Length);

		EngineHost.Type(GameObject.Find(content + "inputChip"), "999999");
		Click(content + "OutButt");
		Assert.True(EngineHost.RunUntil(() => TestWorld.Alert() != null, 5));
		Assert.Equal("The bank doesn't hold that many chips.", TestWorld.Alert().Find("title").GetComponent<Text>().text);
		lock (State.Lock)
			Assert.Equal(3500, me.bank);
	}

	// The VIP panel shows the rebate amount of the player (FPBaseValueDriver) and refuses a claim under VIP without asking; with a
	// blue diamond card bought, the next login makes the player VIP: the panel shows the day's rebate, which is claimed once.
	[Fact]
	public void VipRefusesUnderVipAndACardGivesTheRebateOnce()
	{
		Click("/Panel/vipButton");
		EngineHost.Tick();
		Assert.Equal(NumberUtil.formatAddDou(HallInfo.instance.player.vipbonus), GameObject.Find("/Canvas/HallPanel/vipPanel/rebitChipNum").GetComponent<Text>().text);
		long golds = Golds();
		Click("/Canvas/HallPanel/vipPanel/receiveButt");
		Assert.Equal("Only VIP players can collect the rebate.", TestWorld.Alert().Find("title").GetComponent<Text>().text);
		EngineHost.RunFor(0.5f);
		Assert.Equal(golds, Golds());

		OpenProps();
		long stones = Stones();
		Click("/Panel/PropsPrefab/diamondList/Diamond_5/receiveBtn");
		Assert.True(EngineHost.RunUntil(() => Stones() < stones, 5));
		Login();
		Click("/Panel/vipButton");
		EngineHost.Tick();
		Assert.Equal(NumberUtil.formatAddDou(State.fp.vipBonus.ToString()), GameObject.Find("/Canvas/HallPanel/vipPanel/rebitChipNum").GetComponent<Text>().text);
		Click("/Canvas/HallPanel/vipPanel/receiveButt");
		Assert.True(EngineHost.RunUntil(() => TestWorld.Alert() != null && HallInfo.instance.player.golds == golds + State.fp.vipBonus, 5));
		Click(TestWorld.Alert().name + "/sureButton");
		Click("/Canvas/HallPanel/vipPanel/receiveButt");
		Assert.True(EngineHost.RunUntil(() => TestWorld.Alert()?.Find("title").GetComponent<Text>().text == "Today's rebate has been taken.", 5));
		Assert.Equal(golds + State.fp.vipBonus, Golds());
	}

	// Rename: an empty name is refused at once, one too long by the server; a new nickname is taken and the dialog closes.
	[Fact]
	public void RenameTakesANameAndRefusesEmptyAndTooLong()
	{
		Click("/Panel/renameButton");
		FPChangeNameDr dialog = GameObject.Find("/Canvas/HallPanel/changeNamePanel").GetComponent<FPChangeNameDr>();
		string nickname = me.nickname;
		Click("/Canvas/HallPanel/changeNamePanel/okButt");
		Assert.NotNull(TestWorld.Alert());
		Click(TestWorld.Alert().name + "/sureButton");

		EngineHost.Type(dialog.InputName.gameObject, new string('x', State.fp.nicknameMax + 1));
		Click("/Canvas/HallPanel/changeNamePanel/okButt");
		Assert.True(EngineHost.RunUntil(() => TestWorld.Alert() != null && dialog.okButt.gameObject.activeSelf, 5));
		Click(TestWorld.Alert().name + "/sureButton");
		Assert.Equal(nickname, me.nickname);

		EngineHost.Type(dialog.InputName.gameObject, "Lucky Seven");
		Click("/Canvas/HallPanel/changeNamePanel/okButt");
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.nickname == "Lucky Seven", 5));
		Assert.Equal("Lucky Seven", me.nickname);
		EngineHost.Tick();
		Assert.True(dialog == null);
	}

	// Account settings: auto-login switched off stays off when the settings open again at the next start.
	[Fact]
	public void AccountSettingsKeepAutoLoginOff()
	{
		PlayerPrefs.DeleteKey("autoLogin");
		Click("/Panel/settingsButton");
		Assert.True(GameObject.Find("/Panel/AccountSettings/autoLogin").GetComponent<UICheckbox>().isChecked);
		Click("/Panel/AccountSettings/autoLogin");
		EngineHost.RunFor(0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("autoLogin", 1));

		Login();
		Click("/Panel/settingsButton");
		EngineHost.RunFor(0.5f);
		Assert.False(GameObject.Find("/Panel/AccountSettings/autoLogin").GetComponent<UICheckbox>().isChecked);
		Assert.Equal(0, PlayerPrefs.GetInt("autoLogin", 1));
	}
}
