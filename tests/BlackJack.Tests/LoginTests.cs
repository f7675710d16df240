using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One server stand-in for the whole test run, reached as the player reaches it: the HTTP proxy of every request to the
// game's hosts (loopback addresses go direct). Set as the test assembly loads, before any request fixes the proxy.
public static class TestWorld
{
	public static GameServer.Server server;

	[ModuleInitializer]
	internal static void Start()
	{
		// The tests read the English texts, whatever the machine's language.
		CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
		server = GameServer.Server.Start(new GameServer.Ports { http = 0, room = 0, task = 0, chat = 0 });
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.ports.http, true);
	}

	// A fresh engine with the player's scenes, at the login screen after its first frame, on a new device (a new guest).
	public static void AtLogin()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteKey("deviceid");
		Scenes.Register();
		EngineHost.LoadScene("Login");
		EngineHost.Tick();
	}

	// The alert dialog on the canvas (FPAlertDialog numbers them), or null.
	public static Transform Alert()
	{
		foreach (Transform t in GameObject.Find("/Canvas").transform)
			if (t.name.StartsWith("FP_AlertDialog_"))
				return t;
		return null;
	}
}

public class LoginTests
{
	// Guest login: the game-server login, the server list, then the hall showing the player the server keeps.
	[Fact]
	public void GuestLoginReachesHall()
	{
		TestWorld.AtLogin();
		EngineHost.Click(GameObject.Find("/Canvas/GuestButton"));

		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		GameServer.Player kept;
		lock (TestWorld.server.state.Lock)
			kept = TestWorld.server.state.players[HallInfo.instance.player.uid];
		Assert.Equal(kept.nickname, HallInfo.instance.player.nickname);
		Assert.Equal(kept.golds, HallInfo.instance.player.golds);
		Assert.Equal(kept.nickname, GameObject.Find("/Canvas/HallPanel/topPanel/nickname").GetComponent<Text>().text);
		Assert.Equal(UserData.LoginType.GUEST, UserData.loginType);
		Assert.Equal(4, HallInfo.instance.roomlist.Count);
		Assert.Equal(Application.version, Configs.version);	// taken at the start, for the settings page
	}

	// Ann's account (password "right") logs in from the login form with the password given.
	static void AccountLogin(string password)
	{
		lock (TestWorld.server.state.Lock)
			TestWorld.server.state.accounts["ann@example.com"] = new GameServer.Account { email = "ann@example.com", password = "right",
				token = "t-ann", uid = TestWorld.server.state.NewPlayer("Ann").uid };
		TestWorld.AtLogin();
		EngineHost.Click(GameObject.Find("/Canvas/CyradorButton"));
		EngineHost.Type(GameObject.Find("/Canvas/RegLogin/Login/emailRow/loginEmail"), "ann@example.com");
		EngineHost.Type(GameObject.Find("/Canvas/RegLogin/Login/passRow/loginPass"), password);
		EngineHost.Click(GameObject.Find("/Canvas/RegLogin/Login/ButtonLogin"));
	}

	// Account login: the hall is reached; the device keeps the e-mail for the form, not the password.
	[Fact]
	public void AccountLoginKeepsNoPassword()
	{
		AccountLogin("right");

		Assert.True(EngineHost.RunUntil(() => EngineHost.SceneName == "Hall", 10));
		Assert.Equal(UserData.LoginType.GardeVio, UserData.loginType);
		Assert.Equal("ann@example.com", PlayerPrefs.GetString("loginEmail", ""));
		Assert.Equal("", PlayerPrefs.GetString("loginPass", ""));
	}

	// Account login with a wrong password: the refusal is shown and the player stays at the login screen.
	[Fact]
	public void WrongPasswordIsRefused()
	{
		AccountLogin("wrong");

		Assert.True(EngineHost.RunUntil(() => TestWorld.Alert() != null, 10));
		Assert.Equal("Login failed. Please check your e-mail and password.", TestWorld.Alert().Find("title").GetComponent<Text>().text);
		EngineHost.RunFor(0.5f);
		Assert.Equal("Login", EngineHost.SceneName);
	}

}
