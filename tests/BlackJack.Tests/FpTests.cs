using System;
using System.Globalization;
using System.Net.Http;
using Cyrador.Game;
using GameServer;
using UnityEngine;
using Xunit;

// The older screens, created as their prefabs would be and driven through their own handlers, against the in-process server.
public class FpTests
{
	readonly Server server = TestWorld.server;
	readonly GameServer.Player me;

	// A guest logs in at the in-process server: the login reply's appserver (UserData.analyzeLoginInfo) sends the game's
	// requests there; the server list then fills the player, as after a login.
	public FpTests()
	{
		EngineHost.Reset();
		HttpClient http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + server.ports.http) };
		UserData.analyzeLoginInfo(http.GetStringAsync("/main/login.php?type=guest&device=fp-tests").Result);
		lock (server.state.Lock)
			me = server.state.BySession(UserData.sessionKey);
		new GameObject("Canvas", typeof(RectTransform));
		new GameObject("WebLoginManager").AddComponent<WebLoginManager>();
		HallInfo.instance.player.uid = 0;
		Global.reloadUserInfo();
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.uid == me.uid, 5));
	}

	// The screen's prefab (not in the project: a placeholder) loaded as the game loads its panels. The placeholders would give
	// every EventTriggerListener field the same listener; `buttons` get one each, as in the prefab, before the screen wakes.
	static T Open<T>(string prefab, params string[] buttons) where T : Component
	{
		GameObject panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
		panel.SetActive(false);
		T screen = panel.GetComponent<T>();
		foreach (string b in buttons)
			typeof(T).GetField(b).SetValue(screen, panel.transform.Find(b).GetComponent<EventTriggerListener>());
		panel.SetActive(true);
		return screen;
	}

	// Deposit 5000 then withdraw 2000: golds and bank follow the server's answers.
	[Fact]
	public void BankDepositThenWithdraw()
	{
		FpBase_bankInfo bank = Open<FpBase_bankInfo>("bankPanel", "InButt", "OutButt");
		Assert.True(EngineHost.RunUntil(() => bank.Panel.activeSelf, 5));

		EngineHost.Type(bank.inputChip.gameObject, "5000");
		EngineHost.Click(bank.InButt.gameObject);
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.bank == 5000, 5));
		Assert.Equal(15000, HallInfo.instance.player.golds);

		EngineHost.Type(bank.inputChip.gameObject, "2000");
		EngineHost.Click(bank.OutButt.gameObject);
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.bank == 3000, 5));
		Assert.Equal(17000, HallInfo.instance.player.golds);
		Assert.Equal(17000, me.golds);
		Assert.Equal("3,000", bank.bankerChip.text);
		Assert.Equal(2, bank.recordParent.GetComponentsInChildren<BankRecordInfo>().Length);
	}

	// A new nickname is taken by the server and becomes the player's; the dialog closes.
	[Fact]
	public void ChangeNickname()
	{
		FPChangeNameDr dialog = Open<FPChangeNameDr>("changeNamePanel", "okButt", "cancleButt");
		EngineHost.Tick();
		EngineHost.Type(dialog.InputName.gameObject, "Lucky Seven");
		EngineHost.Click(dialog.okButt.gameObject);

		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.nickname == "Lucky Seven", 5));
		Assert.Equal("Lucky Seven", me.nickname);
		EngineHost.Tick();
		Assert.True(dialog == null);
	}

	// The NGUI shop lists the gem exchange; a row's click trades the pack's gems for its chips.
	[Fact]
	public void ShopExchangesGemsForChips()
	{
		ShopPack pack = server.state.hall.exchange[1];
		long golds = me.golds + pack.golds, stones = me.stones - pack.stones;
		ChangeLanguage.language_index = 2;	// the hall's language picker has woken (en_US)
		FP_ShopManger shop = Open<FP_ShopManger>("ShopPrefab");
		FP_ShopItem row = shop.transform.Find("GetGems/Item_2").GetComponent<FP_ShopItem>();
		row.shopTable = 3;
		row.shopindex = 1;
		shop.items = new FP_ShopItem[0];
		shop.Gemitems = new FP_ShopItem[0];
		shop.ChipGemitems = new FP_ShopItem[] { row };
		Assert.True(EngineHost.RunUntil(() => row.fpPayItem != null, 5));
		Assert.Equal(pack.golds.ToString("N0", CultureInfo.InvariantCulture), row.chips.text);

		EngineHost.Click(row.gameObject);
		Assert.True(EngineHost.RunUntil(() => HallInfo.instance.player.golds == golds, 5));
		Assert.Equal(stones, HallInfo.instance.player.stones);
		Assert.Equal(stones, me.stones);
	}
}
