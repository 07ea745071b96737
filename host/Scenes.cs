// The scenes of the build, in build order: what Unity's scene files hold, made from the game's
// classes with the values that the inspector would give them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build method runs when Engine loads its registered name. Objects are created in the order
/// their scripts should start, and the static fields pass the canvas parts to the managers made
/// after it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Indexed by card type minus one wherever an array is filled from them, as in
	/// activeConnectionColor.
	/// </summary>
	public static readonly Color red = new Color(0.9f, 0.25f, 0.25f, 1f);
	public static readonly Color blue = new Color(0.25f, 0.5f, 1f, 1f);
	public static readonly Color green = new Color(0.3f, 0.8f, 0.35f, 1f);

	// Link shapes of the hand cards: the two straights and the four corners (T, R, B, L).
	static readonly string[] shapes = { "TB", "LR", "TR", "RB", "BL", "TL" };

	// Made while the canvas is built, handed to GridManager afterwards.
	static Text hudScore;
	static Button buttonUndo;
	static Button buttonPause;
	static GameObject hud;
	static MessageController banner;

	/// <summary>
	/// The names are the ones Program's usage line offers and LoadLevel looks up.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Boot", BuildBoot);
		Engine.RegisterScene("GameScene", BuildGameScene);
		Engine.RegisterScene("tk2dDemo", BuildDemo);
	}

	/// <summary>
	/// Holds only BootScript; loading GameScene from here is what makes GameHost.Boot step a second
	/// scene.
	/// </summary>
	static void BuildBoot()
	{
		Obj("BootScript", null, Vector3.zero).AddComponent<BootScript>();
	}

	static void BuildDemo()
	{
		MakeCamera();
		GameObject button = Obj("DemoButton", null, Vector3.zero);
		button.AddComponent<tk2dSprite>().SetSprite("demo-button");
		button.AddComponent<tk2dDemoButtonController>();
		Obj("DemoReload", null, new Vector3(0f, -3f, 0f)).AddComponent<tk2dDemoReloadController>();
	}

	static void BuildGameScene()
	{
		MakeCamera();

		// Prefabs lie under an inactive root: nothing finds, wakes or updates them.
		Transform prefabs = Obj("Prefabs", null, Vector3.zero).transform;
		prefabs.gameObject.SetActive(false);

		// The canvas first: its scripts start before the game's managers.
		BuildCanvas();

		Obj("IngameStats", null, Vector3.zero).AddComponent<IngameStats>();

		ResourceManager resources = Obj("ResourceManager", null, Vector3.zero).AddComponent<ResourceManager>();
		// The restart confirmation treats the back key as cancel; the leave-game one does not.
		resources.confirmationPanelRestart = MakeConfirmation("ConfirmationRestart", prefabs, true);
		resources.confirmationPanelLeaveGame = MakeConfirmation("ConfirmationLeaveGame", prefabs, false);

		SoundManager sound = Obj("SoundManager", null, Vector3.zero).AddComponent<SoundManager>();
		sound.scores = new string[] { "C4, E4, G4, C5", "D4, F4, A4, D5" };

		AdsManager ads = Obj("AdsManager", null, Vector3.zero).AddComponent<AdsManager>();
		ads.showAdOnNewCards = 2;
		ads.showAdOnLinesCompleted = 0;
		ads.showMovieOnGameOver = true;

		Obj("PurchaseManager", null, Vector3.zero).AddComponent<PurchaseManager>();
		Obj("SocialManager", null, Vector3.zero).AddComponent<SocialManager>();
		Obj("DeviceOrientationChange", null, Vector3.zero).AddComponent<DeviceOrientationChange>();

		// CardsManager, GridManager, Theme: their Start methods run in this order.
		CardsManager cards = Obj("CardsManager", null, new Vector3(0f, -4.5f, 0f)).AddComponent<CardsManager>();
		// Three types times six shapes give 18 templates.
		cards.templatesCards = new Card[3 * shapes.Length];
		for (int type = 1; type <= 3; type++)
		{
			for (int i = 0; i < shapes.Length; i++)
			{
				string name = "Card " + ColorName(type) + " " + shapes[i];
				cards.templatesCards[(type - 1) * shapes.Length + i] = MakeCard(name, prefabs, type, shapes[i], "link-" + shapes[i]);
			}
		}

		GridManager grid = Obj("GridManager", null, new Vector3(0f, 1f, 0f)).AddComponent<GridManager>();
		grid.templateTile = MakeTile(prefabs);
		GameObject floating = Obj("FloatingText", prefabs, Vector3.zero);
		grid.templateFloatingText = floating.AddComponent<FloatingText>();
		grid.templateFloatingText.textMesh = floating.AddComponent<tk2dTextMesh>();
		grid.activeConnectionColor = new Color[] { red, blue, green };
		// A bomb is a type-1 card with no links; isBomb is set after MakeCard, which knows no
		// bombs.
		grid.templateBombCard = MakeCard("Bomb", prefabs, 1, "", "bomb");
		grid.templateBombCard.isBomb = true;
		// Three per side, one per colour, each linking inward: the top row's points link downward
		// (B), the left side's link to the right (R).
		grid.frameTopConnectors = MakeFramePoints("FrameTop", prefabs, "B");
		grid.frameBottomConnectors = MakeFramePoints("FrameBottom", prefabs, "T");
		grid.frameLeftConnectors = MakeFramePoints("FrameLeft", prefabs, "R");
		grid.frameRightConnectors = MakeFramePoints("FrameRight", prefabs, "L");
		grid.textScore = hudScore;
		grid.buttonUndo = buttonUndo;
		grid.buttonPause = buttonPause;
		grid.goHUD = hud;
		grid.messageController = banner;
		// Added here because the grid did not exist when MakeButton made the undo button without a
		// target.
		buttonUndo.onClick.AddPersistentListener(grid, "CallbackUndo");

		Theme theme = Obj("Theme", null, Vector3.zero).AddComponent<Theme>();
		theme.backgroundColor = new Color(0.1f, 0.1f, 0.14f, 1f);
		theme.backgroundTileColor = new Color(0.22f, 0.22f, 0.28f, 1f);
	}

	/// <summary>
	/// Tagged MainCamera so that Camera.main, which GameHost.ScreenPoint uses, finds it. An
	/// orthographic size of 8 shows 16 world units of height.
	/// </summary>
	static void MakeCamera()
	{
		GameObject go = Obj("Main Camera", null, new Vector3(0f, 0f, -10f));
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 8f;
	}

	#region canvas

	static void BuildCanvas()
	{
		Transform canvas = Ui("Canvas", null, 0f, 0f, 720f, 1280f);

		// The one panel that stays active: it takes the callbacks of the HUD.
		Panel callbacks = MakePanel("CallbackHandler", canvas, PanelType.CallbackHandler);

		// HUD elements get no panel of their own; pause goes through the CallbackHandler panel.
		hud = Ui("HUD", canvas, 0f, 0f, 720f, 1280f).gameObject;
		hudScore = Label("Score", hud.transform, 0f, 560f, "0", false);
		buttonUndo = MakeButton("ButtonUndo", hud.transform, -250f, 560f, null, null, null);
		buttonPause = MakeButton("ButtonPause", hud.transform, 250f, 560f, callbacks, "OnOpenPause", "pause");

		Panel start = MakePanel("StartPanel", canvas, PanelType.StartPanel);
		// Both layouts get the full button set under one StartPanel.
		StartButtons(Ui("interfacePortrait", start.transform, 0f, 0f, 720f, 1280f), start, false);
		StartButtons(Ui("interfaceLandscape", start.transform, 0f, 0f, 1280f, 720f), start, true);

		Panel over = MakePanel("GameOverPanel", canvas, PanelType.GameOverPanel);
		Label("TextGameOver", over.transform, 0f, 450f, "game over", true);
		Label("textScore", over.transform, 0f, 330f, "0", false);
		Label("NewHighscore", over.transform, 0f, 250f, "new highscore", true);
		MakeButton("ButtonNewGame", over.transform, 0f, 100f, over, "OnRestartWithoutConfirmation", "restart");
		MakeButton("ButtonBack", over.transform, 0f, 0f, over, "OnBackToStart", "back");
		ShareButton(MakeButton("ButtonShare", over.transform, 0f, -100f, over, "OnShare", "share"));
		MakeButton("ButtonLeaderboards", over.transform, 0f, -200f, over, "OnShowLeaderboards", "leaderboards");

		Panel help = MakePanel("HelpPanel", canvas, PanelType.HelpPanel);
		Label("TextTitle", help.transform, 0f, 500f, "how to play", true);
		Label("TextHelp", help.transform, 0f, 350f, "help_text", true);
		HelpAnimationController animation = Ui("HelpAnimation", help.transform, 0f, 0f, 500f, 200f).gameObject.AddComponent<HelpAnimationController>();
		animation.tiles = new GameObject[4];
		for (int i = 0; i < animation.tiles.Length; i++)
		{
			// Four tiles at x = -150, -50, 50 and 150, 100 apart.
			animation.tiles[i] = Ui("HelpTile " + (i + 1), animation.transform, -150f + i * 100f, 0f, 90f, 90f).gameObject;
			animation.tiles[i].AddComponent<Image>();
		}
		animation.textScore = Label("HelpScore", animation.transform, 0f, -100f, "", false);
		animation.numberOfColors = 1;
		animation.lineLength = 4;
		MakeButton("ButtonClose", help.transform, 0f, -500f, help, "OnClosePanel", "close");

		Panel stats = MakePanel("StatsPanel", canvas, PanelType.StatsPanel);
		Label("TextTitle", stats.transform, 0f, 550f, "stats", true);
		RectTransform scrollView = Ui("StatsScroll", stats.transform, 0f, 0f, 640f, 900f);
		ScrollRect scroll = scrollView.gameObject.AddComponent<ScrollRect>();
		// The content starts with no height; the baseline below is the row template that
		// StatsController receives.
		scroll.content = Ui("Content", scrollView, 0f, 450f, 640f, 0f);
		RectTransform baseLine = Ui("BaseLine", scroll.content, 0f, 0f, 640f, 34f);
		Label("Text", baseLine, -150f, 0f, "", false);
		Label("Value", baseLine, 220f, 0f, "", false);
		scrollView.gameObject.AddComponent<StatsController>().rtBaseLine = baseLine;
		MakeButton("ButtonClose", stats.transform, 0f, -550f, stats, "OnClosePanel", "close");

		Panel options = MakePanel("OptionsPanel", canvas, PanelType.OptionsPanel);
		Label("TextTitle", options.transform, 0f, 500f, "options", true);
		Toggle toggle = Ui("ToggleSound", options.transform, 0f, 350f, 400f, 70f).gameObject.AddComponent<Toggle>();
		// Set before the listener is added.
		toggle.isOn = true;
		toggle.onValueChanged.AddPersistentListener(options, "OnToggleSound");
		Label("Text", toggle.transform, 0f, 0f, "sound", true);
		MakeButton("ButtonRemoveAds", options.transform, 0f, 250f, options, "OnRemoveAds", "remove ads");
		MakeButton("ButtonRestorePurchases", options.transform, 0f, 150f, options, "OnRestorePurchases", "restore purchases");
		MakeButton("ButtonSupport", options.transform, 0f, 50f, options, "OnSupport", "support");
		MakeButton("ButtonFacebook", options.transform, 0f, -50f, options, "OnFacebook", "facebook");
		MakeButton("ButtonTwitter", options.transform, 0f, -150f, options, "OnTwitter", "twitter");
		MakeButton("ButtonClose", options.transform, 0f, -500f, options, "OnClosePanel", "close");

		RectTransform bannerRect = Ui("MessageBanner", canvas, 0f, 590f, 600f, 100f);
		banner = bannerRect.gameObject.AddComponent<MessageController>();
		banner.textMessage = Label("TextMessage", bannerRect, 0f, 0f, "", false);

		// The more-games teaser; a touch on it sends InterfaceTouched to the controller.
		RectTransform teaserRect = Ui("MoreGamesTeaser", canvas, 0f, -520f, 720f, 200f);
		SWMoreGamesController teaser = teaserRect.gameObject.AddComponent<SWMoreGamesController>();
		teaser.tfInterface = Ui("TeaserInterface", teaserRect, 0f, 0f, 300f, 120f);
		SWGameEntry entry = Ui("GameEntry", teaser.tfInterface, 0f, 0f, 300f, 120f).gameObject.AddComponent<SWGameEntry>();
		entry.textName = Label("TextName", entry.transform, 0f, 0f, "", false);
		// The entry is a template and stays inactive.
		entry.gameObject.SetActive(false);
		teaser.baseEntry = entry;

		// GridManager.Start opens the start panel.
		start.gameObject.SetActive(false);
		over.gameObject.SetActive(false);
		help.gameObject.SetActive(false);
		stats.gameObject.SetActive(false);
		options.gameObject.SetActive(false);
	}

	/// <summary>
	/// The three arrays are parallel by index. Portrait stacks one column at y = 420 - 90i, so the
	/// last button (i = 9) sits at -390. Landscape uses two columns: i = 9 gives x = 250 and y =
	/// 250 - 4 * 100 = -150.
	/// </summary>
	static void StartButtons(Transform root, Panel panel, bool landscape)
	{
		string[] names = { "ButtonStartGame", "ButtonRestart", "ButtonHelp", "ButtonStats", "ButtonOptions", "ButtonRate", "ButtonShare", "ButtonMoreGames", "ButtonAchievements", "ButtonLeaderboards" };
		string[] methods = { "OnStartGame", "OnRestartGame", "OnOpenHelp", "OnOpenStats", "OnOpenOptions", "OnRateGame", "OnShare", "OnMoreGames", "OnShowAchievements", "OnShowLeaderboards" };
		// The first button has no key; it gets the TextStartGame label instead.
		string[] keys = { null, "restart", "help", "stats", "options", "rate", "share", "more games", "achievements", "leaderboards" };
		for (int i = 0; i < names.Length; i++)
		{
			float x = landscape ? (i % 2) * 500f - 250f : 0f;
			float y = landscape ? 250f - (i / 2) * 100f : 420f - i * 90f;
			Button button = MakeButton(names[i], root, x, y, panel, methods[i], keys[i]);
			if (i == 0)
			{
				// No AutoLocalizer: InitPanel writes "start game" or "continue" here.
				Label("TextStartGame", button.transform, 0f, 0f, "start game", false);
			}
			else if (names[i] == "ButtonShare")
			{
				ShareButton(button);
			}
		}
		Label("AppVersion", root, 0f, landscape ? -320f : -600f, "", false);
	}

	/// <summary>
	/// The three images share one spot beside the text.
	/// </summary>
	static void ShareButton(Button button)
	{
		ShareButtonController share = button.gameObject.AddComponent<ShareButtonController>();
		share.imageApple = Ui("Apple", button.transform, -150f, 0f, 50f, 50f).gameObject.AddComponent<Image>();
		share.imageGoogle = Ui("Google", button.transform, -150f, 0f, 50f, 50f).gameObject.AddComponent<Image>();
		share.imageWindows = Ui("Windows", button.transform, -150f, 0f, 50f, 50f).gameObject.AddComponent<Image>();
	}

	static Panel MakePanel(string name, Transform canvas, PanelType type)
	{
		Panel panel = Ui(name, canvas, 0f, 0f, 720f, 1280f).gameObject.AddComponent<Panel>();
		panel.panelType = type;
		return panel;
	}

	#endregion

	#region prefabs

	/// <summary>
	/// The link letters are read from the string, so "" gives a card without links. The 0.9
	/// collider is what Press needs to pick the card, and it is slightly smaller than a tile's 1.0
	/// trigger.
	/// </summary>
	static Card MakeCard(string name, Transform parent, int type, string links, string sprite)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		go.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 0.9f);
		Card card = go.AddComponent<Card>();
		card.cardType = type;
		card.linkTop = links.Contains("T");
		card.linkRight = links.Contains("R");
		card.linkBottom = links.Contains("B");
		card.linkLeft = links.Contains("L");
		card.spriteBackground = Sprite("Background", go.transform, "kachel");
		card.spriteCard = Sprite("Card", go.transform, sprite);
		return card;
	}

	// One frame point of each type for a side, linking toward the grid.
	static Card[] MakeFramePoints(string name, Transform parent, string link)
	{
		Card[] points = new Card[3];
		for (int type = 1; type <= 3; type++)
		{
			points[type - 1] = MakeCard(name + " " + ColorName(type), parent, type, link, "frame-" + link);
			points[type - 1].isFramePoint = true;
		}
		return points;
	}

	/// <summary>
	/// The trigger collider lets a card dragged over the tile be seen by the trigger physics that
	/// GameHost.Drag steps for.
	/// </summary>
	static Tile MakeTile(Transform parent)
	{
		GameObject go = Obj("Tile", parent, Vector3.zero);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = Vector3.one;
		Tile tile = go.AddComponent<Tile>();
		tile.spriteBackground = Sprite("Background", go.transform, "kachel-leer");
		return tile;
	}

	/// <summary>
	/// The buttons get no key, so their labels are plain empty texts without an AutoLocalizer,
	/// referenced by textConfirm and textCancel.
	/// </summary>
	static ConfirmationPanel MakeConfirmation(string name, Transform parent, bool backKeyIsCancel)
	{
		RectTransform rect = Ui(name, parent, 0f, 0f, 600f, 400f);
		ConfirmationPanel panel = rect.gameObject.AddComponent<ConfirmationPanel>();
		panel.backKeyIsCancel = backKeyIsCancel;
		panel.textDescription = Label("Description", rect, 0f, 100f, "", false);
		Button confirm = MakeButton("ButtonConfirm", rect, -150f, -100f, panel, "OnConfirm", null);
		panel.textConfirm = Label("Text", confirm.transform, 0f, 0f, "", false);
		Button cancel = MakeButton("ButtonCancel", rect, 150f, -100f, panel, "OnCancel", null);
		panel.textCancel = Label("Text", cancel.transform, 0f, 0f, "", false);
		return panel;
	}

	#endregion

	#region helpers

	public static string ColorName(int cardType)
	{
		// Any other type gives "type" plus its number: 4 becomes "type4".
		return cardType == 1 ? "red" : cardType == 2 ? "blue" : cardType == 3 ? "green" : "type" + cardType;
	}

	static GameObject Obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// false keeps local values, so the localPosition below is measured from the parent.
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	static tk2dSprite Sprite(string name, Transform parent, string sprite)
	{
		tk2dSprite s = Obj(name, parent, Vector3.zero).AddComponent<tk2dSprite>();
		s.SetSprite(sprite);
		return s;
	}

	static RectTransform Ui(string name, Transform parent, float x, float y, float width, float height)
	{
		// Created with a RectTransform from the start. The position is local to the parent and
		// sizeDelta sets the width and height.
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rect = go.GetComponent<RectTransform>();
		if (parent != null)
		{
			rect.SetParent(parent, false);
		}
		rect.localPosition = new Vector3(x, y, 0f);
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	// A fixed text with an AutoLocalizer holds its localization key.
	static Text Label(string name, Transform parent, float x, float y, string text, bool localized)
	{
		// Each label is 400 by 60, whatever its text.
		Text label = Ui(name, parent, x, y, 400f, 60f).gameObject.AddComponent<Text>();
		label.text = text;
		if (localized)
		{
			label.gameObject.AddComponent<AutoLocalizer>();
		}
		return label;
	}

	// A button wired as the inspector does: a persistent call, remapped when cloned.
	static Button MakeButton(string name, Transform parent, float x, float y, Object target, string method, string key)
	{
		Button button = Ui(name, parent, x, y, 400f, 70f).gameObject.AddComponent<Button>();
		// Without a target no listener is added, as for the undo button; without a key there is no
		// label.
		if (target != null)
		{
			button.onClick.AddPersistentListener(target, method);
		}
		if (key != null)
		{
			Label("Text", button.transform, 0f, 0f, key, true);
		}
		return button;
	}

	#endregion
}
