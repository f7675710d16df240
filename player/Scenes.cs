// The scenes the game loads by name ("Login", "Hall", "Game", "empty"): each builds the scene's root objects, named as the
// code finds them, and adds the project's components. Missing art stays blank; fields left null get the engine's placeholders.
using System;
using System.Reflection;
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

	// What every scene has: the UGUI root "Canvas" and the sounds.
	static Transform Canvas()
	{
		Node("SoundsManager", null, typeof(AudioListener), typeof(SoundsManager));
		GameObject canvas = Node("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(UGUI_RootHelper));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1136, 640);
		return canvas.transform;
	}

	// A prefab from Resources: a blank placeholder object, on which Find makes a missing child and GetComponent adds a
	// missing component.
	static Transform Prefab(string path)
	{
		return ((GameObject)Resources.Load(path)).transform;
	}

	// The component T on a prefab, each of its object fields wired to the child at paths[field] (by default the field's name).
	// Done here rather than left to the engine, which would hand such a field any EventTriggerListener already in the scene.
	static T Wire<T>(Transform prefab, params string[] paths) where T : Component
	{
		T c = prefab.GetComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)))
				continue;
			int at = Array.IndexOf(paths, f.Name);
			Transform t = prefab.Find(at >= 0 ? paths[at + 1] : f.Name);
			f.SetValue(c, f.FieldType == typeof(GameObject) ? t.gameObject : t.GetComponent(f.FieldType));
		}
		return c;
	}

	static GameObject Instance(Transform prefab, string name, Transform parent)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab.gameObject);
		go.name = name;
		go.transform.SetParent(parent, false);
		return go;
	}

	// The prefabs of the login form (the form shows or hides a field's parent.parent) and of the lost-password panel.
	static void LoginPrefabs()
	{
		Prefab("RegLoginPrefab").GetComponent<PositionTween>();
		Wire<CyradorRegLoginManager>(Prefab("RegLoginPrefab"), "regEmail", "Register/emailRow/regEmail", "regNickname", "Register/nicknameRow/regNickname",
			"regPass", "Register/passRow/regPass", "ButtonReg", "Register/ButtonReg", "ButtonGoLogin", "Register/ButtonGoLogin",
			"loginEmail", "Login/emailRow/loginEmail", "loginPass", "Login/passRow/loginPass", "ButtonLogin", "Login/ButtonLogin",
			"lostPassword", "Login/lostPassword", "target", "");
		Wire<CyradorResetPass>(Prefab("FindPassword"));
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

		GameObject form = Instance(Prefab("RegLoginPrefab"), "RegLogin", canvas);
		GuestButtonScript cyrador = Button("CyradorButton", canvas, "Cyrador").gameObject.AddComponent<GuestButtonScript>();
		cyrador.LoginByCyrador = form.GetComponent<CyradorRegLoginManager>();
		GameObject facebook = Button("FacebookButton", canvas, "Facebook").gameObject;
		GameObject qq = Button("QQButton", canvas, "QQ").gameObject;
		qq.AddComponent<TencentButtonScript>();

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
		locale.Facebook = facebook;
		locale.QQ = qq;
	}

	static void Hall()
	{
		LoginPrefabs();
		Transform hallPanel = Node("HallPanel", Canvas(), typeof(RectTransform)).transform;
		GameObject top = Node("topPanel", hallPanel, typeof(RectTransform), typeof(HallPlayerInfoManger));
		// The settings panel tells its buttons apart by their objects' names.
		Wire<HallSettingPanel>(Prefab("setPanel"), "closePanel", "closeButt", "backButt", "backButton", "logout", "logOutButt",
			"taqButt", "TaqTitleBg", "editButt", "editTitleBg", "loginButt", "QQOrfacebookButt");
		Instance(Prefab("setPanel"), "setPanel", hallPanel);
		Node("HallSceneManager", null, typeof(HallSceneManager)).GetComponent<HallSceneManager>().topPanel = (RectTransform)top.transform;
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
