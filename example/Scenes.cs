/*
 * Scene graphs are built in code: Register pairs each scene name with a builder for the host.
 * Every builder composes the same few helpers, where Make creates a named object under a parent
 * and the others add one component to it. The menu scenes go through Menus, then Panel and Buttons
 * for each panel, and call getPanels last. The court and bin scenes make a game script and hand it
 * references to the objects built here, including prefabs registered through Host.Prefab.
 * MenuOrigin and the two constants are the only shared values.
 */
using UnityEngine;

/// <summary>
/// The host's part of each scene: the smallest object graph that the scene's scripts read, laid
/// out where the editor would have put it. There is no art: materials, textures and sounds are
/// blank placeholders that carry only a name.
/// </summary>
public static class Scenes
{
	// Menus stand apart from the courts, in front of an orthographic camera.
	static readonly Vector3 MenuOrigin = new Vector3(1000, 0, 0);

	// Where a throw at OptimalPower, released at the screen's centre, drops through the hoop.
	public const float HoopHeight = 2.0f;
	/// <summary>
	/// How far behind its parent MainCamera puts the camera: local position (0, 2, -7.1), pitched
	/// 15 degrees down.
	/// </summary>
	public const float CameraBack = 7.1f;

	public static void Register()
	{
		Host.RegisterScene("Intro Scene", BuildIntro);
		Host.RegisterScene("FrontEnd Scene", BuildFrontEnd);
		// The Indoor, Outdoor and Yard scenes get the same graph from BuildCourt; nothing here
		// tells them apart.
		Host.RegisterScene("Indoor Scene", BuildCourt);
		Host.RegisterScene("Outdoor Scene", BuildCourt);
		Host.RegisterScene("Yard Scene", BuildCourt);
		Host.RegisterScene("Bins Scene", BuildBins);
		Host.RegisterScene("Scores Scene", BuildScores);
	}

	/// <summary>
	/// The parent is set before the position, so localPosition is relative to that parent; with a
	/// null parent the object is a root and local equals world.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// A material that has nothing but a name, which is what Look prints.
	/// </summary>
	static Material Blank(string name)
	{
		Material m = new Material();
		m.name = name;
		return m;
	}

	/// <summary>
	/// One material per name, in the order the names are given.
	/// </summary>
	static Material[] Blanks(params string[] names)
	{
		return System.Array.ConvertAll(names, Blank);
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	/// <summary>
	/// The text's own object takes the given name; the text starts as given, often empty until a
	/// script fills it.
	/// </summary>
	static TextMesh Text(string name, Transform parent, Vector3 localPosition, string text)
	{
		TextMesh mesh = Make(name, parent, localPosition).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// x and y become the local position, and GUIText reads it as a fraction of the screen, so y
	/// 0.95 sits near the top.
	/// </summary>
	static GUIText Label(string name, Transform parent, float x, float y)
	{
		return Make(name, parent, new Vector3(x, y, 0)).AddComponent<GUIText>();
	}

	static PlaneMesh Icon(string name, Transform parent, Vector3 localPosition)
	{
		return Make(name, parent, localPosition).AddComponent<PlaneMesh>();
	}

	/// <summary>
	/// Cameras are made as roots, with a world rotation; MainCamera re-parents its own afterwards.
	/// </summary>
	static Camera MakeCamera(string name, Vector3 position, Quaternion rotation, bool orthographic)
	{
		Camera camera = Make(name, null, position).AddComponent<Camera>();
		camera.transform.rotation = rotation;
		camera.isOrthoGraphic = orthographic;
		return camera;
	}

	/// <summary>
	/// Moves the root to MenuOrigin and puts an orthographic camera 10 units in front of it with
	/// identity rotation, looking along +z at the panels, which sit at the root's origin.
	/// </summary>
	static FrontEndPanelManager Menus(GameObject go)
	{
		go.transform.position = MenuOrigin;
		FrontEndPanelManager manager = go.AddComponent<FrontEndPanelManager>();
		manager.panelCameras = new Camera[] { MakeCamera("GUI Camera", MenuOrigin + new Vector3(0, 0, -10), Quaternion.identity, true) };
		return manager;
	}

	// A panel's event handlers are made as the editor makes them.
	static FrontEndPanel Panel(FrontEndPanelManager manager, string name)
	{
		FrontEndPanel panel = Make(name, manager.transform, Vector3.zero).AddComponent<FrontEndPanel>();
		panel.addEventHandlers();
		return panel;
	}

	// A button in the panel's column, slot 0 at the top, in front of the panel's own box. Its
	// label shows its name until a script sets it.
	static FrontEndButton Button(Component panel, string name, int slot)
	{
		// The row is y = 4 - slot, so slot 0 is at 4 and slot 6 at -2; z -1 is toward the camera
		// at -10.
		GameObject go = Make(name, panel.transform, new Vector3(0, 4 - slot, -1));
		FrontEndButton button = go.AddComponent<FrontEndButton>();
		go.AddComponent<PlaneMesh>();
		// A BoxCollider must already be on the object here, or GetComponent returns null and this
		// line throws; 0.8 high on rows one unit apart leaves a 0.2 gap, so a ray through a row
		// meets one button.
		go.GetComponent<BoxCollider>().size = new Vector3(4, 0.8f, 0.2f);
		// The label is a child named after the button plus "Label", showing the button's name.
		button.textItem = Text(name + "Label", go.transform, Vector3.zero, name);
		button.errorSound = Clip("button error");
		return button;
	}

	/// <summary>
	/// Returned in slot order, so callers can pick one by index, as MainMenu does with [6] and
	/// HiScores with [2].
	/// </summary>
	static FrontEndButton[] Buttons(Component panel, params string[] names)
	{
		FrontEndButton[] buttons = new FrontEndButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = Button(panel, names[i], i);
		}
		return buttons;
	}

	/// <summary>
	/// Both the intro and the front end start with this same logo panel.
	/// </summary>
	static FrontEndPanel LogoPanel(FrontEndPanelManager manager)
	{
		FrontEndPanel logo = Panel(manager, "Logo");
		logo.gameObject.AddComponent<CyraRelLogoScript>();
		Buttons(logo, "CyraRelLogo");
		return logo;
	}

	static void BuildIntro()
	{
		FrontEndPanelManager manager = Menus(new GameObject("Intro"));
		manager.gameObject.AddComponent<IntroScript>();
		LogoPanel(manager);
		Buttons(Panel(manager, "TitleMenu"), "TitleLogo");
		// Runs only after every panel exists under the manager, as in each menu builder here.
		manager.getPanels();
	}

	static void BuildFrontEnd()
	{
		GameObject root = new GameObject("FrontEnd");
		FrontEndPanelManager manager = Menus(root);
		FrontEndScript frontEnd = root.AddComponent<FrontEndScript>();
		root.AddComponent<AdvertsScript>().adMobPubliserId = "publisher";
		root.AddComponent<OnLineScoresScript>();

		LogoPanel(manager);

		FrontEndPanel title = Panel(manager, "TitleMenu");
		Buttons(title, "TitleLogo");
		// Sits below the title button at y -4 and stays empty until a script sets it.
		frontEnd.licenceStatus = Text("LicenceStatus", title.transform, new Vector3(0, -4, 0), string.Empty);

		FrontEndPanel profiles = Panel(manager, "ProfileSelect");
		ProfileSelectScript profileSelect = profiles.gameObject.AddComponent<ProfileSelectScript>();
		profileSelect.profileNames = new TextMesh[5];
		for (int i = 0; i < 5; i++)
		{
			// Each profile name is the label of a button, so the text the script writes shows on
			// the row that is tapped; for i = 2 that is button Profile2 with label Profile2Name.
			profileSelect.profileNames[i] = Button(profiles, "Profile" + i, i).textItem;
			profileSelect.profileNames[i].name = "Profile" + i + "Name";
		}

		FrontEndPanel main = Panel(manager, "MainMenu");
		main.gameObject.AddComponent<MainMenuScript>();
		main.overideAdPlacement = true;
		main.adAtTop = true;
		// Like stands for the buttons that the trial withholds.
		Buttons(main, "PlayArcade", "PlayTraditional", "PlayMarathon", "PlayHasBins", "Options", "Rate", "Like")[6].fullGameOnly = true;

		FrontEndPanel options = Panel(manager, "OptionsMenu");
		options.gameObject.AddComponent<OptionsMenuScript>();
		Buttons(options, "SelectProfile", "HiScores", "Back");

		FrontEndPanel level = Panel(manager, "LevelMenu");
		level.gameObject.AddComponent<LevelMenuScript>();
		Buttons(level, "Beginner", "Amateur", "Pro", "NBAStar", "Back");

		FrontEndPanel arena = Panel(manager, "ArenaMenu");
		arena.gameObject.AddComponent<ArenaMenuScript>();
		Buttons(arena, "Park", "Gym", "Yard", "Back");

		FrontEndPanel preGame = Panel(manager, "PreGameMenu");
		PreGameMenuScript pre = preGame.gameObject.AddComponent<PreGameMenuScript>();
		// The three icons stand in a row at x -2, 0 and 2, below the panel's buttons.
		pre.gameModeIcon = Icon("GameModeIcon", preGame.transform, new Vector3(-2, -3, 0));
		pre.skillIcon = Icon("SkillIcon", preGame.transform, new Vector3(0, -3, 0));
		pre.venueIcon = Icon("VenueIcon", preGame.transform, new Vector3(2, -3, 0));
		pre.gameModeMaterials = Blanks("Arcade icon", "25 Shots icon", "Marathon icon", "Has Bins icon");
		pre.skillMaterials = Blanks("Beginner icon", "Amateur icon", "Pro icon", "NBA Star icon");
		// The venue materials run Park, Yard, Gym, Arena, which is not the ArenaMenu's button
		// order.
		pre.venueMaterials = Blanks("Park icon", "Yard icon", "Gym icon", "Arena icon");
		Buttons(preGame, "Play", "Back");

		// The loading panel has a script but no buttons.
		Panel(manager, "LoadingMenu").gameObject.AddComponent<LoadingMenuScript>();
		Buttons(Panel(manager, "QuitMenu"), "QuitGame", "Back");
		// The front end's table gets no Facebook wrapper; only the scores scene passes one.
		HiScoresPanel(manager, null);
		manager.getPanels();
	}

	// A row of the table: position, name, percentage or time, and score.
	static HiScoreItemScript Row(string name, Transform parent, float y)
	{
		HiScoreItemScript row = Make(name, parent, new Vector3(0, y, 0)).AddComponent<HiScoreItemScript>();
		// Columns at x -2.5, -1.5, 1 and 2; Look prints them in this order, joined by " | ".
		row.scorePos = Text("Pos", row.transform, new Vector3(-2.5f, 0, 0), string.Empty);
		row.scoreName = Text("Name", row.transform, new Vector3(-1.5f, 0, 0), string.Empty);
		row.scorePerc = Text("Perc", row.transform, new Vector3(1, 0, 0), string.Empty);
		row.scoreScore = Text("Score", row.transform, new Vector3(2, 0, 0), string.Empty);
		return row;
	}

	// The table, its first row (Awake copies it for the other nine), and its navigation.
	static HiScoreTable HiScoresPanel(FrontEndPanelManager manager, FacebookWrapper facebook)
	{
		FrontEndPanel panel = Panel(manager, "HiScores");
		HiScoresMenuScript menu = panel.gameObject.AddComponent<HiScoresMenuScript>();
		menu.gameModeText = Text("GameModeText", panel.transform, new Vector3(0, 4.5f, 2), string.Empty);
		menu.gameModeMaterials = new Material[0];

		// The table sits at z 2, behind the buttons at z -1; the title row is at y 4 and the first
		// row just below at 3.5.
		HiScoreTable table = Make("Table", panel.transform, new Vector3(0, 0, 2)).AddComponent<HiScoreTable>();
		table.tableTitle = Row("Title", table.transform, 4);
		// Ten slots, of which only slot 0 is filled here.
		table.scoreItems = new HiScoreItemScript[10];
		table.scoreItems[0] = Row("Row", table.transform, 3.5f);
		table.highlightMaterial = Blank("highlight");
		table.facebook = facebook;
		menu.hiScoreTable = table;

		HiScoreNavScript nav = panel.gameObject.AddComponent<HiScoreNavScript>();
		nav.table = table;
		panel.gameObject.AddComponent<HiScoreTableToggle>().hiScoreTable = table;
		// The OnLine button, slot 2, is the one the navigation script toggles.
		nav.toggleButton = Buttons(panel, "Up", "Down", "OnLine", "HiScoreTableToggle", "GameMode", "Back")[2];
		return table;
	}

	// The pause menu: its own panel manager over one panel, inactive until Escape.
	static PauseMenuScript PauseMenu()
	{
		GameObject root = new GameObject("PauseMenu");
		// The pause menu goes through Menus too, so its root also moves to MenuOrigin and it gets
		// a GUI Camera of its own.
		FrontEndPanelManager manager = Menus(root);
		Buttons(Panel(manager, "PausePanel"), "Resume", "Quit");
		manager.getPanels();
		// The pause script is added after getPanels, so the panel list is complete before it
		// exists.
		return root.AddComponent<PauseMenuScript>();
	}

	// The ball's script sits on a child, so reset() puts it back at the root that the game moves.
	static GameObject BallPrefab()
	{
		GameObject root = new GameObject("BasketBall");
		GameObject ball = Make("Ball", root.transform, Vector3.zero);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<MeshRenderer>();
		BasketBall_Script script = ball.AddComponent<BasketBall_Script>();
		script.Materials.AddRange(Blanks("ball 0", "ball 1", "ball 2", "ball 3"));
		script.throwSound = Clip("throw");
		script.netSound = Clip("net");
		// The shadow is a sibling of Ball under the root and follows the Ball child's transform,
		// not the root's.
		Make("Shadow", root.transform, Vector3.zero).AddComponent<BallShadow_Script>().toFollow = ball.transform;
		// Registered after all its children exist, so the prefab carries the ball and its shadow.
		Host.Prefab(root);
		return root;
	}

	static PowerBarScript PowerBar()
	{
		// Placed beside the menus at x 1002.5; its three icons share one spot, and Throw reads the
		// Power icon's y scale.
		PowerBarScript bar = Make("PowerBar", null, MenuOrigin + new Vector3(2.5f, 0, 0)).AddComponent<PowerBarScript>();
		bar.frame = Icon("Frame", bar.transform, Vector3.zero);
		bar.power = Icon("Power", bar.transform, Vector3.zero);
		bar.target = Icon("Target", bar.transform, Vector3.zero);
		return bar;
	}

	static CountDown MakeCountDown()
	{
		// (0.5, 0.5) is the centre of the screen for its GUI text and texture.
		GameObject go = Make("CountDown", null, new Vector3(0.5f, 0.5f, 0));
		go.AddComponent<GUIText>();
		go.AddComponent<GUITexture>();
		CountDown countDown = go.AddComponent<CountDown>();
		for (int i = 0; i < 4; i++)
		{
			Texture2D texture = new Texture2D(128, 128);
			// Textures are named Go, 1, 2 and 3, so index 0 is the Go picture and the other
			// indices show their own digit.
			texture.name = i == 0 ? "Go" : i.ToString();
			countDown.Textures.Add(texture);
		}
		countDown.blipSound = Clip("blip");
		return countDown;
	}

	static ScoreboardScript Scoreboard(BaseGameScript game)
	{
		ScoreboardScript board = Make("Scoreboard", null, Vector3.zero).AddComponent<ScoreboardScript>();
		board.GameScript = game;
		// Five labels along the top at y 0.95, from x 0.1 to 0.8.
		board.Minutes = Label("Minutes", board.transform, 0.1f, 0.95f);
		board.Seconds = Label("Seconds", board.transform, 0.2f, 0.95f);
		board.Shots = Label("Shots", board.transform, 0.4f, 0.95f);
		board.Hoops = Label("Hoops", board.transform, 0.6f, 0.95f);
		board.TotalScore = Label("TotalScore", board.transform, 0.8f, 0.95f);
		return board;
	}

	static Camera MainCamera(Transform parent)
	{
		Camera camera = MakeCamera("Main Camera", Vector3.zero, Quaternion.identity, false);
		// Parented after it is made, so the local position below is measured from the parent; with
		// a null parent, as in the bins, it is the world position (0, 2, -7.1).
		camera.transform.parent = parent;
		camera.transform.localPosition = new Vector3(0, 2, -CameraBack);
		camera.transform.localRotation = Quaternion.Euler(15, 0, 0);
		return camera;
	}

	static void BuildCourt()
	{
		Game_Script game = new GameObject("Game").AddComponent<Game_Script>();

		CourtScript court = new GameObject("Court").AddComponent<CourtScript>();
		// The hoop stands HoopHeight above the court, and scoreLocation sits at its centre.
		court.hoopAndNetRoot = Make("Hoop", court.transform, new Vector3(0, HoopHeight, 0));
		court.scoreLocation = Make("ScoreLocation", court.hoopAndNetRoot.transform, Vector3.zero);
		game.currentCourt = court;

		// The shot rotator turns about the hoop, carrying the camera round it.
		game.ShotRotator = new GameObject("ShotRotator");
		game.MainCamera = MainCamera(game.ShotRotator.transform);
		game.BallPrefab = BallPrefab();

		GameObject scoreItem = new GameObject("ScoreItem");
		scoreItem.AddComponent<AnimatedInfo>();
		// The notification object becomes a prefab that the game script can copy.
		Host.Prefab(scoreItem);
		game.ScoreItemPrefab = scoreItem;

		game.powerBar = PowerBar();
		game.countDown = MakeCountDown();
		Scoreboard(game);
		// The two hoop effects are children of the hoop, so they move with it; the four ball
		// effects are roots with a TrackObject.
		game.hoopFire = Make("HoopFire", court.hoopAndNetRoot.transform, Vector3.zero);
		game.hoopMagic = Make("HoopMagic", court.hoopAndNetRoot.transform, Vector3.zero);
		game.ballFire = new GameObject("BallFire").AddComponent<TrackObject>();
		game.ballMagic = new GameObject("BallMagic").AddComponent<TrackObject>();
		game.ballTime = new GameObject("BallTime").AddComponent<TrackObject>();
		game.ballSimplify = new GameObject("BallSimplify").AddComponent<TrackObject>();
		game.startOfGameSound = Clip("start of game");
		game.endOfGameSound = Clip("end of game");
		game.countDownSound = Clip("count down");
		game.powerUpSuccess = Clip("power-up success");
		game.powerUpFail = Clip("power-up fail");
		game.pauseMenu = PauseMenu();
		new GameObject("Adverts").AddComponent<AdMobAndroidAdapter>().adMobPubliserId = "publisher";
	}

	static void BuildBins()
	{
		BinGame_Script game = new GameObject("BinGame").AddComponent<BinGame_Script>();
		game.MainCamera = MainCamera(null);
		game.BallPrefab = BallPrefab();
		game.powerBar = PowerBar();
		game.countDown = MakeCountDown();
		Scoreboard(game);
		game.pauseMenu = PauseMenu();
		game.startOfGameSound = Clip("start of game");
		game.endOfGameSound = Clip("end of game");
		game.detonator = new GameObject("Detonator").AddComponent<Detonator>();

		// The floor holds a bin up: the engine stand-in computes no contacts, so it has no gravity.
		BinScript bin = new GameObject("Bin").AddComponent<BinScript>();
		bin.gameObject.AddComponent<Rigidbody>().useGravity = false;
		bin.gameObject.AddComponent<MeshRenderer>();
		// Three stage materials, stage 0 named for fire.
		bin.stageMaterials = Blanks("bin stage 0 (fire)", "bin stage 1", "bin stage 2");
		bin.fireEffect = Make("Fire", bin.transform, Vector3.zero);
		bin.fireEffect.AddComponent<AudioSource>();
		bin.explodeSfx = Clip("bin fuse");
		bin.timeText = Text("Time", bin.transform, new Vector3(0, 0, 1), string.Empty);
		// The bin is set up in full before it becomes the prefab that every spawner holds.
		Host.Prefab(bin.gameObject);

		// Spawners stand in a row ahead; a bin's forward axis points up while it stands.
		for (int i = 0; i < 5; i++)
		{
			// x = 2i - 4 puts the spawners at -4, -2, 0, 2 and 4, six units ahead.
			BinSpawnerScript spawner = Make("Spawner" + i, game.transform, new Vector3(2 * i - 4, 0, 6)).AddComponent<BinSpawnerScript>();
			// A -90 degree turn about x swings forward (+z) round to +y.
			spawner.transform.rotation = Quaternion.Euler(-90, 0, 0);
			spawner.binTypes = new BinScript[] { bin };
		}
	}

	static void BuildScores()
	{
		GameObject root = new GameObject("ScoreMenus");
		FrontEndPanelManager manager = Menus(root);
		ScoreMenusScript scores = root.AddComponent<ScoreMenusScript>();
		FacebookWrapper facebook = new GameObject("Facebook").AddComponent<FacebookWrapper>();

		Buttons(Panel(manager, "Purchase"), "Buy", "PurchaseContinue");
		Buttons(Panel(manager, "RatePanel"), "Rate", "RateContinue");

		FrontEndPanel panel = Panel(manager, "ScorePanel");
		Buttons(panel, "PlayAgain", "HiScores", "FBShare", "Quit");
		// The order of fields fixes the indices read below: texts[0] is Score through texts[7]
		// GameType, at y 4 down to -3.
		string[] fields = { "Score", "Shots", "Hoops", "Percentage", "Time", "Rank", "Rating", "GameType" };
		TextMesh[] texts = new TextMesh[fields.Length];
		for (int i = 0; i < fields.Length; i++)
		{
			texts[i] = Text(fields[i], panel.transform, new Vector3(-2, 4 - i, 2), string.Empty);
		}
		scores.scoreText = texts[0];
		scores.shotsText = texts[1];
		scores.hoopsText = texts[2];
		scores.percentageText = texts[3];
		scores.timeText = texts[4];
		scores.rankText = texts[5];
		scores.ratingText = texts[6];
		scores.gameTypeText = texts[7];

		// The same table builder as the front end, this time with the Facebook wrapper.
		scores.hiScores = HiScoresPanel(manager, facebook);
		manager.getPanels();
	}
}
