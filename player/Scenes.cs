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

	// A settings panel (the hall's, the table's): it tells its buttons apart by their objects' names. Its pages under maskPanel
	// (0 main, 1 account, 2 rules) slide in from the right.
	static Transform SettingsPrefab(string path)
	{
		Transform pages = Prefab(path).Find("maskPanel");
		foreach (string page in new[] { "main", "account", "rules" })
			pages.Find(page).localPosition = new Vector3(page == "main" ? 0 : 822, 0, 0);
		return Wire<HallSettingPanel>(Prefab(path), "closePanel", "closeButt", "backButt", "backButton", "logout", "maskPanel/main/logOutButt",
			"soundButt", "maskPanel/main/soundButt", "volumeButt", "maskPanel/main/volumeButt", "taqButt", "maskPanel/main/TaqTitleBg",
			"editButt", "maskPanel/main/editTitleBg", "virText", "maskPanel/main/virText", "loginTip", "maskPanel/account/loginTip",
			"emailText", "maskPanel/account/emailText", "loginButt", "maskPanel/account/QQOrfacebookButt", "taqText", "maskPanel/rules/taqText").transform;
	}

	static void Hall()
	{
		LoginPrefabs();
		Transform hallPanel = Node("HallPanel", Canvas(), typeof(RectTransform)).transform;
		GameObject top = Node("topPanel", hallPanel, typeof(RectTransform), typeof(HallPlayerInfoManger));
		// The settings panel is hidden until SetButton opens it.
		Instance(SettingsPrefab("setPanel"), "setPanel", hallPanel).SetActive(false);
		HallSceneManager manager = Node("HallSceneManager", null, typeof(HallSceneManager), typeof(HallStartBastData)).GetComponent<HallSceneManager>();
		manager.topPanel = (RectTransform)top.transform;
		Node("NewAccountButton", Node("Panel", null).transform, typeof(CyradorHallNewAccountBtn));
		HallSocial(hallPanel);
		HallRoomsAndShops(hallPanel, manager);
		HallFp(hallPanel);
	}

	static UUIEventListener Tab(string name, Transform parent, string label)
	{
		UUIEventListener tab = Listener(name, parent);
		Add<Image>("Image", tab.transform);
		Add<Text>("Text", tab.transform).text = label;
		return tab;
	}

	// Rooms, special rooms, shop, mall, lucky wheel, relief fund, daily sign-in, help, rate-us, top lotto.
	// The top bar: the player, the wheel, the relief fund (hidden until the server offers it), the top lotto (its list has
	// a return button). The shop and the mall are active at load (their intance is used before they open), parked below the
	// screen; the menu bar (HallButtEvent) is the menu that "menuButton" opens and closes.
	static void HallRoomsAndShops(Transform hallPanel, HallSceneManager manager)
	{
		GameObject.Find("SoundsManager").GetComponent<SoundsManager>().TurnTableSound = Resources.Load<AudioClip>("TurnTableSound");
		Wire<TurnTable>(Prefab("TurnTablePrefab"), "spinButt", "panel/spinButt", "moreSpinButt", "panel/moreSpinButt", "backButt", "tipInfo/backButt",
			"Turntable_bottom1", "panel/wheel", "itemParent", "panel/wheel/items");
		Wire<FPFreeGoldsDr>(Prefab("HallSignPrizePanel"));
		Wire<HallBastTop>(Prefab("HallBastRankPanel"), "listContral", "list/listContral");
		Wire<HallBastRoomEvent>(Prefab("hallActivetypanel").GetComponent<HallActiveManger>().bastRoomScrip.transform);
		Wire<HallShopItem>(Prefab("shopItemPrefab"), "stonePriceTxt", "stonePrice/stonePriceTxt");
		Prefab("FP_RateUsPrefab").Find("closeButton").GetComponent<FPAlertClose>();
		Prefab("HelpPrefab").Find("pages").GetComponent<HelpMove>();
		Prefab("HelpPrefab").Find("closeButton").GetComponent<HelpHide>().panel = Prefab("HelpPrefab").gameObject;

		HallPlayerInfoManger info = hallPanel.Find("topPanel").GetComponent<HallPlayerInfoManger>();
		info.nickname = Add<Text>("nickname", info.transform);
		info.golds = Add<Text>("golds", info.transform);
		info.stones = Add<Text>("stones", info.transform);
		info.turnTableButt = Tab("turnTableButt", info.transform, "Lucky wheel");
		Hall_ReliefFund relief = Node("AlmsButton", info.transform, typeof(RectTransform), typeof(Image), typeof(Hall_ReliefFund)).GetComponent<Hall_ReliefFund>();
		manager.AlmsButton = relief.AlmsButton = relief.gameObject;
		relief.timeLabel = Add<Text>("timeLabel", relief.transform);
		Hall_openTopLotto lotto = SendsOnClick<Hall_openTopLotto>(Button("topLottoButton", info.transform, "Top lotto").gameObject);
		lotto.Hall = Node("lottoPanel", hallPanel, typeof(RectTransform), typeof(BJGameOptionsController), typeof(BoxCollider), typeof(Hall_TopLottoValue));
		lotto.Hall_TopLottoPrefab = Node("topLotto", lotto.Hall.transform, typeof(RectTransform));
		lotto.Hall_FreeGemsPrefab = Node("freeGems", lotto.Hall.transform, typeof(RectTransform), typeof(BJGameOptionsController));
		Hall_TopLottoValue lottoList = lotto.Hall.GetComponent<Hall_TopLottoValue>();
		lottoList.todaySum = Add<UILabel>("todaySum", lotto.Hall_TopLottoPrefab.transform);
		lottoList.names = new UILabel[5];
		lottoList.values = new UILabel[5];
		for (int i = 0; i < 5; i++)
		{
			Transform row = Node("row" + (i + 1), lotto.Hall_TopLottoPrefab.transform, typeof(RectTransform)).transform;
			lottoList.names[i] = Add<UILabel>("name", row);
			lottoList.values[i] = Add<UILabel>("value", row);
		}
		Hall_openTopLotto back = SendsOnClick<Hall_openTopLotto>(Button("returnButton", lotto.Hall_TopLottoPrefab.transform, "Back").gameObject);
		back.buttons = Hall_openTopLotto.ButtonController.retunTopLotto;
		back.Hall = lotto.Hall;
		back.Hall_TopLottoPrefab = lotto.Hall_TopLottoPrefab;
		back.Hall_FreeGemsPrefab = lotto.Hall_FreeGemsPrefab;
		lotto.Hall_TopLottoPrefab.SetActive(false);
		lotto.Hall_FreeGemsPrefab.SetActive(false);

		Transform rooms = Node("roomPanel", hallPanel, typeof(RectTransform), typeof(HallRoomManger)).transform;
		for (int i = 1; i <= 4; i++)
		{
			HallRoomItem room = Node("room" + i, rooms, typeof(RectTransform), typeof(Image), typeof(EventTriggerListener), typeof(HallRoomItem)).GetComponent<HallRoomItem>();
			room.index = i;
			room.buttEvent = room.GetComponent<EventTriggerListener>();
			room.name = Add<Text>("name", room.transform);
			room.enterCondition = Add<Text>("enterCondition", room.transform);
			room.bankerLimit = Add<Text>("bankerLimit", room.transform);
		}

		HallShopManger shop = Node("shopPanel", hallPanel, typeof(RectTransform), typeof(PositionTween), typeof(HallShopManger)).GetComponent<HallShopManger>();
		shop.transform.localPosition = new Vector3(0, -1000, 0);
		manager.shopmanger = shop;
		shop.chipNum = Add<Text>("chipNum", shop.transform);
		shop.stoneNum = Add<Text>("stoneNum", shop.transform);
		shop.backButt = Tab("backButt", shop.transform, "Back");
		shop.buyChipButt = Tab("buyChipButt", shop.transform, "Chips");
		shop.buyStoneButt = Tab("buyStoneButt", shop.transform, "Gems");
		shop.exchangeChipButt = Tab("exchangeStoneButt", shop.transform, "Exchange");
		shop.AlllistPanel = Node("AlllistPanel", shop.transform, typeof(RectTransform));
		shop.buyChipPanel = Node("buyChipPanel", shop.AlllistPanel.transform, typeof(RectTransform)).transform;
		shop.buyStonePanel = Node("buyStonePanel", shop.AlllistPanel.transform, typeof(RectTransform)).transform;
		shop.exchangeChipPanel = Node("exchangeChipPanel", shop.AlllistPanel.transform, typeof(RectTransform)).transform;

		// The mall's lists and its price and buy button are each shown and hidden through their parent.
		HallMallManger mall = Node("PropPanel", hallPanel, typeof(RectTransform), typeof(PositionTween), typeof(HallMallManger)).GetComponent<HallMallManger>();
		mall.transform.localPosition = new Vector3(0, -1000, 0);
		mall.golds = Add<Text>("golds", mall.transform);
		mall.stones = Add<Text>("stones", mall.transform);
		mall.backButt = Tab("backButt", mall.transform, "Back");
		mall.propButt = Tab("propButt", mall.transform, "Mall");
		mall.myProp = Tab("myProp", mall.transform, "My items");
		mall.myPropHot = Add<Image>("point", mall.myProp.transform);
		mall.BuySeniorVipButt = Tab("BuySeniorVipButt", mall.transform, "Senior VIP");
		mall.propGrid = Add<UpdateGrid_WidthOrHight>("propGrid", Node("propList", mall.transform, typeof(RectTransform)).transform).transform;
		mall.myPropGrid = Add<UpdateGrid_WidthOrHight>("myPropGrid", Node("myPropList", mall.transform, typeof(RectTransform)).transform).transform;
		mall.panel = Node("panel", mall.transform, typeof(RectTransform));
		mall.PropUI = Node("propUI", mall.panel.transform, typeof(RectTransform)).transform;
		mall.currentPropInfo = Add<Text>("currentPropInfo", mall.panel.transform);
		mall.currentPropInfo.gameObject.AddComponent<TextWidth>();
		mall.currentStone = Add<Text>("currentStone", Node("price", mall.panel.transform, typeof(RectTransform)).transform);
		mall.buyPropButt = Tab("buyPropButt", Node("buyRow", mall.panel.transform, typeof(RectTransform)).transform, "Buy");
		mall.buyPropButt.gameObject.AddComponent<Button>();

		HallButtEvent bar = hallPanel.Find("HallButtEvent").GetComponent<HallButtEvent>();
		manager.bottomPanel = (RectTransform)bar.transform;
		bar.shopPanel = shop.gameObject;
		bar.PropPanel = mall.gameObject;
		SendsOnClick<FPFreeBtDr>(bar.signButt.gameObject);
		SendsOnClick<HelpButton>(bar.helpButt.gameObject).pan = hallPanel.gameObject;
		HallMenu menu = Node("menu", hallPanel, typeof(RectTransform), typeof(HallMenu)).GetComponent<HallMenu>();
		menu.menuButt = Button("menuButton", menu.transform, "Menu");
		menu.menuPanel = bar.gameObject;
		menu.menuPoint = Add<Image>("point", menu.menuButt.transform);
		menu.emailPoint = Add<Image>("point", bar.emailButt.transform);
		menu.propPoint = Add<Image>("point", bar.propButt.transform);
		menu.activePoint = Add<Image>("point", bar.activeButt.transform);
	}

	// Mail, friends, ranks, activities and chat. The mail panel shows a list as its grid's
	// parent.parent; a rank grid's parent is its board. The menu opens the mail, activity and friend panels by button name.
	static void HallSocial(Transform hallPanel)
	{
		// The write page is hidden until its tab opens it, so it builds its friend list after it has the chosen friend.
		GameObject write = Wire<FPEmailManager>(Prefab("HallEmailPanel"), "writeEmailbutt", "writeButt",
			"friendGrid", "friendList/view/friendGrid", "sysGrid", "sysList/view/sysGrid").writeEmailPanel;
		Wire<HallWriteEmailToFriend>(write.transform);
		write.SetActive(false);
		// An activity's info panel and a row's selection mark show only once its row is chosen. The panel's content (its field
		// Panel) has a name of its own: the older screens find the root "Panel" by name.
		HallActiveManger active = Wire<HallActiveManger>(Prefab("hallActivetypanel"), "Panel", "content");
		Wire<HallRedPackInfo>(active.redPackScrip.transform).gameObject.SetActive(false);
		Wire<HallTurnPlateTimeInfo>(active.turnPlateScrip.transform).gameObject.SetActive(false);
		Wire<HallDianZanInfoPanel>(active.dianZanScrip.transform).gameObject.SetActive(false);
		Wire<NormalActiveInfoPanel>(active.normScrip.transform).gameObject.SetActive(false);
		active.bastRoomScrip.gameObject.SetActive(false);
		Wire<HallActiveButtPanel>(Prefab("activeButtPanel")).selectItem.SetActive(false);
		Wire<RebateDialog>(Prefab("RebateDialogPrefab"));
		Wire<HallFriendManger>(Prefab("friendPanel")).GetComponent<PositionTween>();
		// A friend card: info hides the card's front (its buttons) and shows back, which turns it over again.
		Wire<FriendItemPrefab>(Prefab("friendlistPrefab"), "infoButt", "front/infoButt", "emailButt", "front/emailButt",
			"deletButt", "front/deletButt").backButt.gameObject.SetActive(false);
		HallGradeRankManger rank = Wire<HallGradeRankManger>(Prefab("rankPanel"), "allRankButt", "scope/allRankButt", "fbRankButt", "scope/fbRankButt");
		rank.grid = new Transform[8];
		for (int i = 0; i < 8; i++)
			rank.grid[i] = Prefab("rankPanel").Find("board" + i + "/grid");
		Wire<FloatChatManager>(Prefab("FloatChatPanel"));

		Wire<HallButtEvent>(Prefab("HallButtEvent"), "ShopButt", "shopButton", "propButt", "PropButton", "emailButt", "EmailButton",
			"activeButt", "ActiveButton", "friendButt", "FriendButton", "setButt", "SetButton", "helpButt", "hallHelpButt", "signButt", "hallSignButt");
		HallButtEvent menu = Instance(Prefab("HallButtEvent"), "HallButtEvent", hallPanel).GetComponent<HallButtEvent>();
		menu.setPanel = hallPanel.Find("setPanel").gameObject;
		menu.friendPanel = Instance(Prefab("friendPanel"), "friendPanel", hallPanel);
		Instance(Prefab("rankPanel"), "rankPanel", hallPanel);
		Instance(Prefab("FloatChatPanel"), "FloatChatPanel", hallPanel);
		Node("HallData", null, typeof(HallFloatChatMsg), typeof(HallStartRedPackData), typeof(HallStartTurnPlateData));
		// The online list of the older NGUI hall: a row a player the chat server lists.
		Wire<OnLinePlayerScript>(Prefab("OnlinePlayerButton")).tmpObject = Wire<FriendInfoitem>(Prefab("onlineRow")).gameObject;
		Prefab("OnlinePlayerButton").Find("bg").GetComponent<UISlicedSprite>();
		Transform plane = Node("FriendSelectPlane", hallPanel, typeof(UIPanel), typeof(UIStopWhereOnChild)).transform;
		Instance(Prefab("OnlinePlayerButton"), "OnlinePlayerButton", plane);
		Node("bg", Node("OnlineFriendsButton", plane, typeof(OnLineFriendsScript)).transform, typeof(UISlicedSprite));
		HallChat(hallPanel);
	}

	// The rest of the older NGUI hall: the root "UI Root (3D)/Camera/Panel" where a player's card (UserInfoPanel) opens from
	// the online list or a chat line, and the chat: its lines, its channel buttons, and the private input, whose send button
	// speaks to the player on the card (a click on the input shows to whom).
	static void HallChat(Transform hallPanel)
	{
		Node("Panel", Node("Camera", Node("UI Root (3D)", null, typeof(UIRoot)).transform, typeof(Camera), typeof(UICamera)).transform, typeof(UIPanel));
		HallGameChatManager chat = Node("ChatBGameObject", hallPanel, typeof(HallGameChatManager)).GetComponent<HallGameChatManager>();
		chat.chatTextLinePerfab = Prefab("hallChatTextLine").gameObject;
		chat.chatTextPanelGridObject = Node("ChatBPanel", chat.transform, typeof(UIPanel), typeof(UIDraggablePanel));
		Func<string, int, GameObject> channel = (name, index) => {
			HallChatChannelButton button = Node(name, chat.transform, typeof(HallChatChannelButton)).GetComponent<HallChatChannelButton>();
			button.channelIndex = index;
			button.background = Node("bg", button.transform, typeof(UISlicedSprite));
			return button.gameObject;
		};
		chat.personChannelButton = channel("personChannelButton", (int)HallChatChannelButton.ChannelType.PERSON);
		chat.publicChannelButton = channel("publicChannelButton", (int)HallChatChannelButton.ChannelType.PUBLIC);
		chat.worldChannelButton = channel("worldChannelButton", (int)HallChatChannelButton.ChannelType.WORLD);
		InputPrivate input = Node("privateInput", chat.transform, typeof(UIInput), typeof(InputPrivate), typeof(UIButtonMessage)).GetComponent<InputPrivate>();
		input.GetComponent<UIButtonMessage>().functionName = "PrivateChat";
		input.ChatFont = Node("chatText", input.transform, typeof(UILabel));
		input.GetComponent<UIInput>().label = input.ChatFont.GetComponent<UILabel>();
		input.NameFont = Node("nameText", input.transform, typeof(UILabel));
		SendButtonScript send = Node("sendButton", input.transform, typeof(SendButtonScript)).GetComponent<SendButtonScript>();
		send.IsPrivateChat = true;
		send.chatInput = input.GetComponent<UIInput>();
		input.SendButton = send.gameObject;
	}

	// A button whose click entry calls its own object's SendMessage("OnClick"), for the component T that waits for NGUI's OnClick.
	static T SendsOnClick<T>(GameObject button) where T : Component
	{
		button.AddComponent<Button>().onClick.AddListener(() => button.SendMessage("OnClick"));
		return button.AddComponent<T>();
	}

	// The older screens. Under the NGUI root "Panel": the props screen, parked below until its button slides it
	// in; the shop, opened from a props row (FPDiamondItemDr.MoveShop), its pages switched by the title buttons (FP_ShopItemTitle
	// on each), its rows sharing the pay-method box; the buy screen, its tabs a radio group each showing its own list, a row
	// five levels under it (FPBuyItemDr.onPayFinish); the account settings. Under HallPanel the bank and VIP rebate (with
	// FPBaseValueDriver for the rebate amount) dialogs. The account settings and the bank start hidden, each with a button
	// whose FPStart activates its UIButtonMessage's target, and close with their SetActiveHide button; a row's buttons send to
	// their row. The buy screen, the VIP dialog and the rename dialog load their data when they start and are destroyed when
	// done (HidePanel; the rename dialog's FPCHNameClose destroys its grandparent), so each button makes a new one from its
	// prefab at each click. A prefab outlives a scene load: its parts are found by Find and GetComponent, which make them once.
	static void HallFp(Transform hallPanel)
	{
		Transform panel = GameObject.Find("/Panel").transform;
		Func<string, Transform, GameObject, string, GameObject> send = (name, parent, target, function) => {
			GameObject go = parent.Find(name) != null ? parent.Find(name).gameObject : Node(name, parent);
			UIButtonMessage m = go.GetComponent<UIButtonMessage>() ?? go.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = function;
			return go;
		};
		Action<string, GameObject, string> opener = (name, screen, label) => {
			GameObject go = send(name, panel, screen, null);
			go.AddComponent<FPStart>();
			Add<UILabel>("Label", go.transform).text = label;
			Node("closeButton", screen.transform, typeof(SetActiveHide));
			screen.SetActive(false);
		};
		Action<string, Transform, string, string> cloner = (name, parent, prefab, label) => {
			GameObject go = Node(name, panel);
			go.AddComponent<Button>().onClick.AddListener(() => FPanelHelper.CloneObj(parent, prefab).name = prefab);
			Add<UILabel>("Label", go.transform).text = label;
		};

		GameObject shop = Node("ShopPrefab", panel, typeof(PositionTween), typeof(FP_ShopManger));
		shop.transform.localPosition = new Vector3(0, -1000, 0);
		FP_ShopManger shopManger = shop.GetComponent<FP_ShopManger>();
		shopManger.gemCounts = Add<UILabel>("gemCounts", shop.transform);
		shopManger.Diamonds = Add<UILabel>("Diamonds", shop.transform);
		GameObject payMethod = Node("payMethod", shop.transform);
		string[] payButtons = { "googlePayBtn", "OtherPayBtn", "PayPalPayBtn" }, payLabels = { "Google Pay", "IPay", "PayPal" };
		for (int p = 0; p < 3; p++)
			Add<UILabel>("Label", send(payButtons[p], payMethod.transform, null, null).transform).text = payLabels[p];
		payMethod.SetActive(false);
		string[] titles = { "GetChips", "GetGems", "GemGetChips" }, titleLabels = { "Chips", "Gems", "Chips for gems" };
		GameObject[] titleButts = new GameObject[3], pages = new GameObject[3];
		FP_ShopItem[][] rows = { new FP_ShopItem[6], new FP_ShopItem[6], new FP_ShopItem[4] };
		for (int t = 0; t < 3; t++)
		{
			titleButts[t] = Node(titles[t], shop.transform, typeof(FP_ShopItemTitle));
			Node("bg", titleButts[t].transform, typeof(UISprite));
			Node("selected", titleButts[t].transform, typeof(UISprite));
			Add<UILabel>("Label", titleButts[t].transform).text = titleLabels[t];
			pages[t] = Node(titles[t] + "List", shop.transform);
			for (int i = 0; i < rows[t].Length; i++)
			{
				FP_ShopItem row = rows[t][i] = Node("Item_" + i, pages[t].transform, typeof(FP_ShopItem)).GetComponent<FP_ShopItem>();
				row.shopTable = t + 1;
				row.shopindex = i;
				row.chips = Add<UILabel>("chips", row.transform);
				row.money = Add<UILabel>("money", row.transform);
				row.desc = Add<UILabel>("desc", row.transform);
				row.hot = Add<UISprite>("hot", row.transform);
				row.alertpanel = payMethod;
			}
			pages[t].SetActive(t == 0);
		}
		foreach (GameObject title in titleButts)
		{
			title.GetComponent<FP_ShopItemTitle>().GemTitleButt = titleButts;
			title.GetComponent<FP_ShopItemTitle>().GemButt = pages;
		}
		shopManger.items = rows[0];
		shopManger.Gemitems = rows[1];
		shopManger.ChipGemitems = rows[2];
		Node("closeButton", shop.transform, typeof(SetActiveHide));
		shop.SetActive(false);

		Prefab("FP_DiamondItemPrefab").GetComponent<FPDiamondItemDr>().ShopPrefab = Prefab("FP_MyDiamondItemPrefab").GetComponent<FPDiamondItemDr>().ShopPrefab = shop;
		Transform item = Wire<FPDiamondItemDr>(Prefab("FP_DiamondItemPrefab")).transform;
		send("receiveBtn", item, item.gameObject, "BuyDiamondReq");
		send("DiamondCardButton", item, item.gameObject, "ChangeList");
		send("getGems", item, item.gameObject, "MoveShop");
		Transform myItem = Wire<FPDiamondItemDr>(Prefab("FP_MyDiamondItemPrefab")).transform;
		send("receiveBtn", myItem, myItem.gameObject, "OnReceiveDiamondHandler");
		send("DiamondCardButton", myItem, myItem.gameObject, "myChangList");
		FPPropManager props = Node("PropsPrefab", panel, typeof(PositionTween), typeof(FPPropManager)).GetComponent<FPPropManager>();
		props.transform.localPosition = new Vector3(0, -1000, 0);
		props.diamondItemParent = Node("diamondList", props.transform);
		props.diamondItemPrefab = item.gameObject;
		props.mydiamondItemParent = Node("myDiamondList", props.transform, typeof(UIGrid));
		props.myDiamondItemPrefab = myItem.gameObject;
		props.Diamonds = Add<UILabel>("Diamonds", props.transform);
		props.gemProp = Add<UILabel>("gemProp", props.transform);
		send("backButton", props.transform, props.gameObject, "ReturnPosition");
		Add<UILabel>("Label", send("propsButton", panel, props.gameObject, "SetPositon").transform).text = "Props";

		Transform buyItem = Wire<FPBuyItemDr>(Prefab("FPanelBuyItemPrefab")).transform;
		send("ButtonBuy", buyItem, buyItem.gameObject, "buyButtonOnClick");
		Transform toolItem = Wire<FPMyToolItemDr>(Prefab("FPanelToolsItemPrefab")).transform;
		send("ButtonBuy", toolItem, toolItem.gameObject, "buyButtonOnClick");
		FPBuyManager buy = Wire<FPBuyManager>(Prefab("BuyPanel"));
		string[] tabs = { "BuyGolds", "PropsShop", "MyTools" }, tabLabels = { "Chips", "Props", "My tools" };
		Type[] lists = { typeof(FPBuyGodsRefresh), typeof(FPBuyWorkCardRe), typeof(FPMyToolsRe) };
		UIGrid[] grids = new UIGrid[3];
		for (int i = 0; i < 3; i++)
		{
			Transform tab = buy.checkTabs.transform.Find(tabs[i]);
			tab.GetComponent<UICheckbox>().radioButtonRoot = buy.checkTabs.transform;
			tab.GetComponent(lists[i]);
			tab.Find("Label").GetComponent<UILabel>().text = tabLabels[i];
			tab.GetComponent<UICheckboxControlledObject>().target = tab.Find("list").gameObject;
			grids[i] = tab.Find("list/grid").GetComponent<UIGrid>();
		}
		FPBuyGodsRefresh goldsTab = buy.checkTabs.GetComponentInChildren<FPBuyGodsRefresh>();
		goldsTab.FPanelBuyItemPrefab = buyItem.gameObject;
		goldsTab.FPanelListViewGrid = grids[0];
		FPBuyWorkCardRe cardsTab = buy.checkTabs.GetComponentInChildren<FPBuyWorkCardRe>();
		cardsTab.FPanelBuyItemPrefab = buyItem.gameObject;
		cardsTab.FPanelListViewGrid = grids[1];
		FPMyToolsRe toolsTab = buy.checkTabs.GetComponentInChildren<FPMyToolsRe>();
		toolsTab.FPanelToolsItemPrefab = toolItem.gameObject;
		toolsTab.FPanelListViewGrid = grids[2];
		goldsTab.GetComponent<UICheckbox>().isChecked = true;
		buy.transform.Find("closeButton").GetComponent<HidePanel>().hidePanel = buy.gameObject;
		cloner("buyButton", panel, "BuyPanel", "Buy");

		FP_Set_AccountS settings = Node("AccountSettings", panel, typeof(FP_Set_AccountS)).GetComponent<FP_Set_AccountS>();
		settings.soundSlider = Node("soundSlider", settings.transform, typeof(UISlider)).GetComponent<UISlider>();
		settings.soundSlider.eventReceiver = settings.gameObject;
		settings.musicSlider = Node("musicSlider", settings.transform, typeof(UISlider)).GetComponent<UISlider>();
		settings.musicSlider.eventReceiver = settings.gameObject;
		settings.musicSlider.functionName = "OnSliderChangeMusic";
		settings.autologin = Node("autoLogin", settings.transform, typeof(UICheckbox)).GetComponent<UICheckbox>();
		settings.autologin.eventReceiver = settings.gameObject;
		settings.autologin.functionName = "OnAutoLogin";
		settings.button_Bg = Node("button_Bg", settings.autologin.transform);
		settings.button_Amation = Node("button_Amation", settings.autologin.transform);
		UICheckbox effect = Node("effect", settings.transform, typeof(UICheckbox)).GetComponent<UICheckbox>();
		effect.isChecked = PlayerPrefs.GetInt("hasEffect", 1) == 1;
		effect.eventReceiver = settings.gameObject;
		effect.functionName = "OnHasEffect";
		opener("settingsButton", settings.gameObject, "Settings");

		FpBase_bankInfo bank = Node("bankPanel", hallPanel, typeof(RectTransform), typeof(FpBase_bankInfo)).GetComponent<FpBase_bankInfo>();
		bank.Panel = Node("content", bank.transform, typeof(RectTransform));
		bank.bankerChip = Add<Text>("bankerChip", bank.Panel.transform);
		bank.recordParent = Add<UpdateGrid_WidthOrHight>("records", bank.Panel.transform).transform;
		bank.inputChip = Add<InputField>("inputChip", bank.Panel.transform);
		bank.InButt = Button("InButt", bank.Panel.transform, "Deposit");
		bank.OutButt = Button("OutButt", bank.Panel.transform, "Withdraw");
		bank.tipTxt = Add<Text>("tipTxt", bank.transform);
		opener("bankButton", bank.gameObject, "Bank");

		Prefab("vipPanel").GetComponent<FPBaseValueDriver>();
		// a tab's page is its tip text's parent.parent
		FpBase_vipInfo vip = Wire<FpBase_vipInfo>(Prefab("vipPanel"), "SeniorButt", "seniorVipButt", "vipTipText", "vipPage/view/tip",
			"SeniorVipTipText", "seniorVipPage/view/tip");
		string[] vipButtons = { "vipButt", "seniorVipButt", "receiveButt", "OpenVipTypeButt" }, vipLabels = { "VIP", "Senior VIP", "Claim the rebate", "VIP types" };
		for (int b = 0; b < 4; b++)
			vip.transform.Find(vipButtons[b] + "/Text").GetComponent<Text>().text = vipLabels[b];
		vip.vipTipText.GetComponent<TextWidth>();
		vip.SeniorVipTipText.GetComponent<TextWidth>();
		vip.transform.Find("closeButton").GetComponent<HidePanel>().hidePanel = vip.gameObject;
		cloner("vipButton", hallPanel, "vipPanel", "VIP");

		Wire<FPChangeNameDr>(Prefab("changeNamePanel")).transform.Find("bg/closeButton").GetComponent<FPCHNameClose>();
		cloner("renameButton", hallPanel, "changeNamePanel", "Rename");
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Node(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
	}

	static UUIEventListener Listener(string name, Transform parent)
	{
		return Node(name, parent, typeof(RectTransform), typeof(Image), typeof(UUIEventListener)).GetComponent<UUIEventListener>();
	}

	// The table's prefabs: a seat (its head), a hand's cards (the flags' parent is shown and hidden; a flag has three images),
	// the chip buttons (hidden until betting opens), the bet's OK button (it calls okBetButtonClicked on its target), the
	// insurance box and the menu.
	static void GamePrefabs()
	{
		Transform seat = Prefab("GamePrefab/BJGamePlayerPrefab");
		BJGamePlayer player = seat.GetComponent<BJGamePlayer>();
		player.head = seat.Find("head").GetComponent<BJGamePlayerHead>();
		player.headObj = player.head.gameObject;
		Transform hand = Wire<BJGamePokersSet>(Prefab("GamePrefab/BJGamePokersSetPrefab"), "flag1", "flags/flag1", "flag2", "flags/flag2").transform;
		foreach (string flag in new[] { "flags/flag1", "flags/flag2" })
			hand.Find(flag).GetComponent<BJGamePokerFlag>().pokerflags = new Image[3];	// bust, five cards, blackjack
		for (int i = 1; i <= 5; i++)
			Prefab("GamePrefab/BJGameChipButt_" + i).gameObject.SetActive(false);
		Transform sure = Prefab("GamePrefab/BJGameSureBetButt");
		sure.GetComponent<Image>();
		sure.GetComponent<BJGameSureBetButton>();
		sure.GetComponent<UIButtonMessage>().functionName = "okBetButtonClicked";
		Wire<BJBuyInsuranceMessageBox>(Prefab("GamePrefab/BJGameBuyInsurPrefab"), "okButtonHelper", "okButton", "cancelButtonHelper", "cancelButton");
		Transform menu = Wire<BJGameMenuContral>(Prefab("GamePrefab/menuContrals")).transform;
		menu.Find("NormRoompanel/standUpButt").GetComponent<BJStandUp>();
		menu.Find("NormRoompanel/changeTableButt").GetComponent<BJChangeTableButton>();
		menu.Find("NormRoompanel/returnButt").GetComponent<BJReturnButton>();
	}

	// The table: the managers on "GameSceneManager", the seats, cards, chips and buttons under
	// Canvas/GamePanel, the operate buttons (0 double, 1 stand, 2 split, 3 hit), the quick bet, the toolbar with its menu.
	static void Game()
	{
		GamePrefabs();
		TableExtrasPrefabs();
		Transform panel = Node("GamePanel", Canvas(), typeof(RectTransform)).transform;
		Node("UICamera", null, typeof(Camera));
		Node("Panel", null);
		GameObject manager = Node("GameSceneManager", null, typeof(BJGameSceneManager), typeof(BJPlayerManager), typeof(BJGameSelfManager),
			typeof(BlackJackGameDataSocketHandler));

		BJGameSceneManager scene = manager.GetComponent<BJGameSceneManager>();
		scene.roomName = Add<Text>("roomName", panel);
		scene.waitProgressController = Add<BJGameWaitProgressController>("waitProgress", panel);
		scene.beDealer = Add<BJGameBeBankerButton>("beDealer", panel).gameObject;
		scene.LottoPanel2 = Node("LottoPanel2", panel, typeof(RectTransform), typeof(BJLottoBtn), typeof(BJBastGameTime));
		scene.LottoPanel2.GetComponent<BJBastGameTime>().lottButt = Listener("lottButt", scene.LottoPanel2.transform);
		Add<Text>("lottoValue", scene.LottoPanel2.transform);
		Add<Text>("timeValue", scene.LottoPanel2.transform);
		scene.sysGold_lab = Add<Text>("sysGold_lab", Node("sysGoldPanel", panel, typeof(RectTransform)).transform);
		scene.BustSprite = Add<Image>("BustSprite", panel);

		BJPlayerManager players = manager.GetComponent<BJPlayerManager>();
		players.seatParent = Node("seats", panel, typeof(RectTransform)).transform;
		players.pokerInfoParent = Node("pokers", panel, typeof(RectTransform)).transform;
		players.chipsParent = Node("chips", panel, typeof(RectTransform)).transform;
		players.anim_3dParent = Node("anim3d", panel, typeof(RectTransform)).transform;
		players.BetButtParent = Node("betButtons", panel, typeof(RectTransform));
		players.lightController = Add<BJGameLightController>("light", panel);

		BJGameSelfManager self = manager.GetComponent<BJGameSelfManager>();
		self.recordLabel = Add<Text>("record", panel);
		self.lotteryLabel = Add<Text>("jackpot", panel);
		self.leveling = Listener("backButton", panel).gameObject;
		Add<PlayerInfocontrol>("playerInfo", panel);
		BJGameOperateButtonsManager operate = Add<BJGameOperateButtonsManager>("operateButtons", panel);
		string[] names = { "doubleButton", "stopButton", "splitButton", "givePokerButton" };
		BJGameOperateButton[] buttons = new BJGameOperateButton[4];
		for (int i = 0; i < 4; i++)
		{
			buttons[i] = Node(names[i], operate.transform, typeof(RectTransform), typeof(Image), typeof(BJGameOperateButton)).GetComponent<BJGameOperateButton>();
			buttons[i].index = i;
		}
		operate.doubleButton = buttons[0];
		operate.stopButton = buttons[1];
		operate.splitButton = buttons[2];
		operate.givePokerButton = buttons[3];
		self.operateButtonsManager = operate;

		// The quick bet: the first click opens the slider, + and - step it, the second click bets.
		BJGameBetController bet = Add<BJGameBetController>("betController", panel);
		bet.Panel = Node("sliderPanel", bet.transform, typeof(RectTransform));
		bet.sliderObj = Add<Slider>("slider", bet.Panel.transform);
		UUIEventListener.Get(bet.sliderObj.gameObject).onUp += go => bet.ChangeValue();
		bet.jiaButt = Listener("plusButton", bet.Panel.transform);
		bet.jianButt = Listener("minusButton", bet.Panel.transform);
		bet.betValue = Add<Text>("betValue", bet.Panel.transform);
		BJGameBetButton quick = Add<BJGameBetButton>("quickBetButton", bet.transform);
		quick.butt = quick.gameObject.AddComponent<UUIEventListener>();
		bet.quickBetButt = quick.gameObject;
		bet.reBetButtonObj = Add<BJBetAgainButton>("reBetButton", bet.transform).gameObject;

		BJGameButtsContral bar = Add<BJGameButtsContral>("toolbar", panel);
		bar.menuButt = Listener("menuButt", bar.transform);
		bar.shopButt = Listener("shopButt", bar.transform);
		bar.chestButt = Listener("chestButt", bar.transform);
		bar.SendExpressButt = Listener("SendExpressButt", bar.transform);
		bar.chatButt = Listener("chatButt", bar.transform);
		bar.lottoButt = Listener("lottoButt", bar.transform);
		TableExtras(panel, scene, self, bar);
	}

	// The prefabs of the table's extras, wired before the scene has listeners of its own: the player panel
	// (a gift's click calls the panel's itemButtonClick(1..6), as the prefab's entry does), the paid emote buttons (an image
	// to darken), the menu's settings, the settings panel, the chat panel, the first-charge offer.
	static void TableExtrasPrefabs()
	{
		Transform info = Wire<BJGameUserInfoPanel>(Prefab("GamePrefab/BJPlayerInfoPrefab")).transform;
		for (int i = 1; i <= 6; i++)
		{
			PrefabCall gift = info.Find("normGiftParent/gift" + i).GetComponent<PrefabCall>();
			gift.method = "itemButtonClick";
			gift.argument = i;
		}
		for (int i = 1; i <= 20; i++)
		{
			Prefab("EmoAnimButtPrefab/moFaEmoButt_" + i).GetComponent<Image>();
			Prefab("EmoAnimButtPrefab/xuanWuEmoButt_" + i).GetComponent<Image>();
		}
		Transform menu = Prefab("GamePrefab/menuContrals");
		menu.Find("NormRoompanel/setButt").GetComponent<BJSetButt>();
		menu.Find("bastRoomPanel/setButt").GetComponent<BJSetButt>();
		menu.Find("bastRoomPanel/returnButt").GetComponent<BJReturnButton>();
		SettingsPrefab("hallSettingPanel");
		Wire<FloatChatManager>(Prefab("FloatChatPanel"));
		// The first-charge offer's buy buttons are shop items: the gem price sits in its own row, as in the shop's items.
		BJPreferentialValuePanel offer = Wire<BJPreferentialValuePanel>(Prefab("PreferentialValuePanel"));
		foreach (GameObject buy in new[] { offer.buyButt_1, offer.buyButt_2 })
			Wire<HallShopItem>(buy.transform, "stonePriceTxt", "stonePrice/stonePriceTxt");
	}

	// The table's extras: the emote picker parked above the table (its tabs are told apart by name), the chest on the
	// toolbar, the chat panel below the table, the away button (shown while away) and the first-charge offer's button.
	static void TableExtras(Transform panel, BJGameSceneManager scene, BJGameSelfManager self, BJGameButtsContral bar)
	{
		GameEmoManager emo = Node("emoPanel", panel, typeof(RectTransform), typeof(GameEmoManager)).GetComponent<GameEmoManager>();
		emo.transform.localPosition = new Vector3(0, 1000, 0);
		emo.boxImage = Listener("boxImage", emo.transform);
		emo.EmoButt1 = Listener("EmoButt_1", emo.transform);
		emo.EmoButt2 = Listener("EmoButt_2", emo.transform);
		emo.EmoButt3 = Listener("EmoButt_3", emo.transform);
		emo.EmoGrid1 = Add<UpdateGrid_WidthOrHight>("EmoGrid1", Node("normPanel", emo.transform, typeof(RectTransform)).transform).transform;
		emo.EmoGrid2 = Add<UpdateGrid_WidthOrHight>("EmoGrid2", Node("moFaPanel", emo.transform, typeof(RectTransform)).transform).transform;
		emo.EmoGrid3 = Add<UpdateGrid_WidthOrHight>("EmoGrid3", Node("xuanWuPanel", emo.transform, typeof(RectTransform)).transform).transform;

		bar.chestButt.gameObject.AddComponent<BJGiftController>();
		bar.chatMangerPanel = Instance(Prefab("FloatChatPanel"), "chatMangerPanel", panel).transform;
		bar.chatMangerPanel.localPosition = new Vector3(0, -1000, 0);
		self.leveling.SetActive(false);
		scene.PreferChipButt = Node("PreferChipButt", panel, typeof(RectTransform), typeof(Image), typeof(BJPreferChipInfo));
		scene.PreferChipButt.SetActive(false);
		// The offer's panel is made when the server offers it: the field is empty until then, not the engine's placeholder.
		FrameDelayCall.Add(() => scene.PreferValuePanel = null, 1);
	}
}
