// The scenes as their scene files would hold them: only the objects the scripts find by name or tag and
// the components the scripts use, with their inspector fields set. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Links each scene name to the method that builds it; Program calls this before Host.Start, so
	/// any scene it starts or loads must be added here.
	/// </summary>
	public static void Register()
	{
		Host.AddScene("TempHome", TempHome);
		Host.AddScene("CarShop", CarShop);
		Host.AddScene("Level", Level);
	}

	/// <summary>
	/// With the default tag Untagged the object is skipped by Camera.main, which looks only at
	/// objects tagged MainCamera.
	/// </summary>
	static GameObject Make(string name, Component parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null)
			g.transform.SetParent(parent.transform);
		return g;
	}

	/// <summary>
	/// Each component gets a new object of its own, so the name passed is the name scripts find it
	/// by.
	/// </summary>
	static T Add<T>(string name, Component parent = null, string tag = "Untagged") where T : Component => Make(name, parent, tag).AddComponent<T>();

	static AudioSource Sound(string name, Component parent, string clip)
	{
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = new AudioClip { name = clip };
		return source;
	}

	/// <summary>A button that sends func to the object named receiver (N_BT).</summary>
	static Button Button(string name, Component parent, string receiver = null, string func = null)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<Image>();
		// With no func, no N_BT is added and the button sends nothing by itself; BtPromo, Buy_ and
		// Share get their own script from the caller instead.
		if (func != null)
		{
			N_BT bt = button.gameObject.AddComponent<N_BT>();
			bt.Receiver = receiver;
			bt.Func = func;
		}
		return button;
	}

	/// <summary>An object whose children are the given points.</summary>
	static Transform Points(string name, params Vector3[] points)
	{
		// The holder keeps its default position and each child is placed at its point in world
		// space; children are made in the order given, so GetChild(i) returns the object at
		// points[i].
		Transform holder = Make(name).transform;
		for (int i = 0; i < points.Length; i++)
			Make(name + "_" + i, holder).transform.position = points[i];
		return holder;
	}

	public static void TempHome()
	{
		Add<Camera>("Main Camera", null, "MainCamera");
		GameObject menu = Make("MenuCanvas", null, "MenuCanvasManager");
		Canvas menuCanvas = menu.AddComponent<Canvas>();
		// The menu canvas starts disabled; the screen print shows it as hidden until a script
		// enables it.
		menuCanvas.enabled = false;
		menu.AddComponent<MenuCanvasManager>().receiver = "TempManager";
		// These three send their function to the object named MenuCanvas, the one made above that
		// holds MenuCanvasManager.
		Button("Play", menuCanvas, "MenuCanvas", "PlayGame");
		Button("Rate", menuCanvas, "MenuCanvas", "RateGame");
		Button("LeaderBoard", menuCanvas, "MenuCanvas", "LeaderBoard");

		// One object holds both LoadingManager and GameServicesLib, carries the LoadingManager
		// tag, and both components share the child LoadingCanvas.
		GameObject lib = Make("GameServicesLib", null, "LoadingManager");
		Canvas loading = Add<Canvas>("LoadingCanvas", lib.transform);
		LoadingManager loader = lib.AddComponent<LoadingManager>();
		loader.canvas = loading;
		loader.background = Add<Image>("Background", loading);
		loader.menuCanvas = menuCanvas;
		loader.duration = 1.5f;
		GameServicesLib services = lib.AddComponent<GameServicesLib>();
		services.enableGameServices = services.enableInApp = services.enableAdMob = services.enablePersonalAds = services.enableGoogleAnalytics = true;
		services.GameID = 1;
		services.AndroidInterstitialUnityId = "ca-app-pub-0000000000000000/1111111111";
		services.LEADERBOARD_ID = "drift_score";
		services.RateGameUrl = "market://details?id=com.studio.driftgame";
		services.defaultMarketUrl = "market://search?q=pub:studio";
		services.defaultAdNetwork = "admob";
		services.productName = "Drift";
		services.loadingCanvas = loading;
		services.pictureSound = Sound("PictureSound", lib.transform, "shutter");

		TempManager home = Add<TempManager>("TempManager");
		home.CheatPanel = Add<Image>("CheatPanel", home);
		home.CheatPanel.gameObject.SetActive(false);
		// The Text and the LogoAnim object are what the screen print reports: the text's content
		// and the logo's scale, which LogoAnim.DelayedStart animates up from zero.
		Add<Text>("LoadingTEXTHome");
		Add<LogoAnim>("logo_dorrara");
		Button promo = Button("BtPromo", null);
		promo.gameObject.AddComponent<SetBtPromoButton>().button = promo;
		// Because this GameManager is in the scene, it takes the singleton place when it wakes, so
		// GameManager.instance returns it with its cashSound instead of building a bare one; its
		// Init keeps it across scene loads.
		GameManager game = Add<GameManager>("GameManager");
		game.cashSound = Sound("CashSound", game, "cash");
		Add<ButtonActionManager>("ButtonActionManagerObj");
		Add<MeshRenderer>("PlaneImage");
	}

	public static void CarShop()
	{
		Add<Camera>("Main Camera", null, "MainCamera");
		Add<MeshRenderer>("PlaneImage");
		Add<Shop>("Shop");
		GameObject[] cars = new GameObject[3];
		for (int i = 0; i < cars.Length; i++)
		{
			// The constructor adds all seven components at once; the three cars stand at the same
			// point, each with an Audio child.
			cars[i] = new GameObject("ShopCar_" + i, typeof(Rigidbody), typeof(CarControl), typeof(CarSettings), typeof(CarDamage), typeof(CarVisuals), typeof(CarSound), typeof(CarExternalInput));
			cars[i].transform.position = new Vector3(3, 0, 5);
			Add<AudioSource>("Audio", cars[i].transform);
		}
		Add<Desactivate>("Garage").Cars = cars;
		// Each SKU gets a Buy_ button carrying SetItemButton, with that SKU as itemName.
		foreach (string sku in new[] { "packa", "packb", "packc", "packd", "packe" })
		{
			Button buy = Button("Buy_" + sku, null);
			SetItemButton item = buy.gameObject.AddComponent<SetItemButton>();
			item.itemButton = buy;
			item.itemName = sku;
		}
	}

	public static void Level()
	{
		// The follow camera's target is left null here, so its LateUpdate does nothing until
		// SetTarget is called.
		Add<Camera>("Camera", null, "MainCamera").gameObject.AddComponent<CarFollowCamera>();
		GameObject car = new GameObject("DriftCar", typeof(Rigidbody), typeof(Collider), typeof(CarControl), typeof(CarVisuals)) { tag = "Player" };
		Make("CamTarget", car.transform).transform.localPosition = new Vector3(0, 1, 0);
		// The car, with a CamTarget child one unit above it, is marked through Host.MarkPrefab and
		// becomes LevelManager's only car prefab.
		Host.MarkPrefab(car);

		Canvas ui = Add<Canvas>("LevelCanvas");
		LevelManager level = Add<LevelManager>("LevelManager");
		level.carPrefabs = new[] { car.transform };
		level.SpawnContainer = Points("SpawnContainer", new Vector3(0, 0, 0), new Vector3(60, 0, 0), new Vector3(0, 0, -60));
		ControllerJS controller = Add<ControllerJS>("Controller");
		controller.ControlTilt = Make("ControlTilt", ui).transform;
		controller.ControlTouch = Make("ControlTouch", ui).transform;
		controller.TiltControl = true;
		level.Ctlr = controller;
		level.ScoreTxt = Add<Text>("ScoreTxt", ui);
		level.carSpeedTXT = Add<Text>("SpeedTxt", ui);
		level.PowerDriftIndicator = Add<Image>("PowerDrift", ui);
		level.MessageTxt = Add<Text>("MessageTxt", ui);
		level.TimeText = Add<Text>("TimeText", ui);
		level.chronoText = Add<Text>("ChronoText", ui);
		level.EndBT = Make("EndBT", ui).transform;
		level.Musiques = new[] { Sound("Music_0", level, "music_0"), Sound("Music_1", level, "music_1") };
		foreach (AudioSource music in level.Musiques)
			music.enabled = false;
		level.EndPanel = Add<Image>("EndGamePanel", ui);
		// EndPanel and EndGamePanel refer to the same object, once as Image and once as Transform.
		level.EndGamePanel = level.EndPanel.transform;
		Button("Replay", level.EndPanel, "LevelManager", "ReplayLevel");
		Button("Garage", level.EndPanel, "LevelManager", "GoToGarage");
		Button("Home", level.EndPanel, "LevelManager", "GoHome");
		Button("Rank", level.EndPanel, "LevelManager", "ShowRank");
		Button("Rate", level.EndPanel, "LevelManager", "OpenRateGame");
		Button("Screenshot", level.EndPanel, "LevelManager", "captureScreenShot");
		Button share = Button("Share", level.EndPanel);
		share.gameObject.AddComponent<SetShareButton>().shareButton = share;
		level.sp_CrashBonusTXT = Add<Text>("CrashBonus", level.EndPanel);
		level.sp_DriftPointTXT = Add<Text>("DriftPoints", level.EndPanel);
		level.sp_TotalDriftTXT = Add<Text>("TotalDrift", level.EndPanel);
		level.sp_TotalScoreTXT = Add<Text>("TotalScore", level.EndPanel);
		level.ShareImage = Add<Image>("ShareImage", level.EndPanel);

		Add<TextMesh>("ScoreScreenshot");
		Camera shot = Add<Camera>("ScreenshotCam");
		// The screenshot camera starts disabled and untagged, so Camera.main never returns it.
		shot.enabled = false;
		shot.gameObject.AddComponent<ScreenshotCam>();
		// Level builds its own ButtonActionManagerObj, since only GameManager's Init keeps its
		// object across loads.
		Add<ButtonActionManager>("ButtonActionManagerObj");
		Add<MeshRenderer>("PlaneImage");
		Add<FlipCar>("FlipCar").SpawnZoneObj = Points("SpawnZone", new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(0, 0, 100)).gameObject;
		Add<DesactivateFAR>("IaManager");

		Vector3[] way = new Vector3[20];
		for (int i = 0; i < way.Length; i++)
			way[i] = Quaternion.Euler(0, i * 18, 0) * new Vector3(0, 0, 120);
		Points("AIWay", way).gameObject.AddComponent<SpawnAICAR>();
		Host.RegisterResource("CivileCars/CivileCar_0", new GameObject("CivileCar_0", typeof(SmartAICar2_3)));

		Camera cut = Add<Camera>("CutCam", null, "CutCam");
		cut.transform.position = new Vector3(0, 5, 30);
		cut.gameObject.AddComponent<SimpleCutCamera>();
		Collider zone = cut.gameObject.AddComponent<Collider>();
		zone.isTrigger = true;
		// The trigger box is centred on the cut camera at (0, 5, 30) and, with size 20, spans 10
		// units each way, so z runs from 20 to 40.
		zone.size = new Vector3(20, 20, 20);
	}
}
