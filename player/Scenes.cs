// The scenes the game loads by name ("Login", "Hall", "Game", "empty"): each builds the scene's root objects, named as the
// code finds them, and adds the project's components. Missing art stays blank; fields left null get the engine's placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("Login", Login);
		EngineHost.RegisterScene("Hall", Hall);
		EngineHost.RegisterScene("Game", Game);
		EngineHost.RegisterScene("empty", () => { });
	}

	static GameObject Node(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static EventTriggerListener Button(string name, Transform parent, string label)
	{
		GameObject go = Node(name, parent, typeof(RectTransform), typeof(Image), typeof(EventTriggerListener));
		Node("Text", go.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = label;
		return go.GetComponent<EventTriggerListener>();
	}

	static Transform Canvas()
	{
		GameObject canvas = Node("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(UGUI_RootHelper));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1136, 640);
		return canvas.transform;
	}

	// The prefabs the login screens instantiate (Resources gives blank placeholder objects: on them Find makes a missing
	// child and GetComponent adds a missing component). The form shows or hides a field's parent.parent.
	static void LoginPrefabs()
	{
		Transform p = ((GameObject)Resources.Load("RegLoginPrefab")).transform;
		p.GetComponent<PositionTween>();
		CyradorRegLoginManager form = p.GetComponent<CyradorRegLoginManager>();
		form.title = p.Find("title").GetComponent<Text>();
		form.notice = p.Find("notice").GetComponent<Text>();
		form.backbutton = p.Find("backbutton").GetComponent<EventTriggerListener>();
		form.regEmail = p.Find("Register/emailRow/regEmail").GetComponent<InputField>();
		form.regNickname = p.Find("Register/nicknameRow/regNickname").GetComponent<InputField>();
		form.regPass = p.Find("Register/passRow/regPass").GetComponent<InputField>();
		form.ButtonReg = p.Find("Register/ButtonReg").GetComponent<EventTriggerListener>();
		form.ButtonGoLogin = p.Find("Register/ButtonGoLogin").GetComponent<EventTriggerListener>();
		form.loginEmail = p.Find("Login/emailRow/loginEmail").GetComponent<InputField>();
		form.loginPass = p.Find("Login/passRow/loginPass").GetComponent<InputField>();
		form.ButtonLogin = p.Find("Login/ButtonLogin").GetComponent<EventTriggerListener>();
		form.lostPassword = p.Find("Login/lostPassword").GetComponent<EventTriggerListener>();
		((GameObject)Resources.Load("FindPassword")).GetComponent<CyradorResetPass>();
	}

	// "Socket" (the room, task and chat connections) is kept across scenes; it is made again when Login loads without one.
	static void Login()
	{
		LoginPrefabs();
		if (GameObject.Find("Socket") == null)
			Node("Socket", null, typeof(ByteSocketHanler), typeof(ChatDataHandler), typeof(BlackJackSocketHandler),
				typeof(BJTaskServerSocketHandler), typeof(BJTaskServerGameDataSocketHandler));
		Node("WebLoginManager", null, typeof(WebLoginManager));
		Transform canvas = Canvas();

		GameObject form = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("RegLoginPrefab"), canvas);
		form.name = "RegLogin";
		GuestButtonScript cyrador = Button("CyradorButton", canvas, "Cyrador").gameObject.AddComponent<GuestButtonScript>();
		cyrador.LoginByCyrador = form.GetComponent<CyradorRegLoginManager>();
		Button("FacebookButton", canvas, "Facebook");
		Button("QQButton", canvas, "QQ").gameObject.AddComponent<TencentButtonScript>();

		ChangeLanguage language = Node("Language", canvas, typeof(RectTransform), typeof(ChangeLanguage)).GetComponent<ChangeLanguage>();
		language.currentLanguage = Button("currentLanguage", language.transform, "").gameObject;
		language.otherLanguage = Button("otherLanguage", language.transform, "").gameObject;
		language.theOther = Button("theOther", language.transform, "").gameObject;

		GameObject manager = Node("LoginSceneManager", null, typeof(LoginSceneManager), typeof(LocaleManager));
		LoginSceneManager login = manager.GetComponent<LoginSceneManager>();
		login.guestButt = Button("GuestButton", canvas, "Guest");
		LocaleManager locale = manager.GetComponent<LocaleManager>();
		locale.GuestChina = login.guestButt.gameObject;
		locale.CyradorChina = cyrador.gameObject;
		locale.Facebook = GameObject.Find("FacebookButton");
		locale.QQ = GameObject.Find("QQButton");
	}

	static void Hall()
	{
		LoginPrefabs();
		Transform hallPanel = Node("HallPanel", Canvas(), typeof(RectTransform)).transform;
		HallSettingPanel settings = Node("setPanel", hallPanel, typeof(RectTransform), typeof(HallSettingPanel)).GetComponent<HallSettingPanel>();
		settings.logout = Button("logOutButt", settings.transform, "Log out");
		Node("HallSceneManager", null, typeof(HallSceneManager));
		Node("NewAccountButton", Node("Panel", null).transform, typeof(CyradorHallNewAccountBtn));
	}

	static void Game()
	{
		Node("GamePanel", Canvas(), typeof(RectTransform));
		Node("GameSceneManager", null);
		Node("UICamera", null, typeof(Camera));
		Node("Panel", null);
	}
}
