// Does the engine's part for the game's scripts: builds the preloader and game scenes in code, runs frames,
// plays the phone, and reads commands from standard input, printing what the screen shows after each.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EVP;

public static class Host {
    // Health, extra time, top speed, reverse speed and steer angle of each car.
    static readonly int[][] cars = { new[] { 3, 0, 30, 10, 30 }, new[] { 4, 0, 35, 12, 32 }, new[] { 5, 5, 40, 15, 35 }, new[] { 3, 10, 45, 20, 40 } };
    static readonly string[] located = { "Car", "ParkingSpot", "TrafficCar", "Agent" };
    static readonly HashSet<GameObject> started = new HashSet<GameObject>();

    public static void Main(string[] args) {
        Launch(args.FirstOrDefault() ?? Path.Combine(Path.GetTempPath(), "car-parking"));
        Console.WriteLine(Show() + "\n" + Do("frames 2"));
        for (string line; (line = Console.ReadLine()) != null;) {
            try {
                Console.WriteLine(Do(line));
            } catch (Exception e) {
                Console.WriteLine(e.GetBaseException().Message);
            }
            if (line.Trim() == "quit") return;
        }
    }

    // A new start of the game, on a phone whose data folder is dataPath.
    public static void Launch(string dataPath) {
        GameObject.all.ToList().ForEach(UnityEngine.Object.Destroy);
        started.Clear();
        Application.isMobilePlatform = true;
        Application.persistentDataPath = dataPath;
        Input.axes["Vertical"] = 0;
        GlobalAdManager.Instance.videoReady = true;
        GooglePlayUtils.ActionAdvertisingIdLoaded = result => Debug.Log("advertising id: " + (result.success ? result.id + ", limit tracking " + result.isLimitAdTrackingEnabled : "failed"));
        SceneManager.sceneBuilder = name => BuildGame();
        Make("Preloader", null).AddComponent<Preloader1>().logo = Label("Logo", null, "Car Parking").gameObject;
    }

    public static string Do(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument(int i) => words.ElementAtOrDefault(i);
        GameObject target = GameObject.Find(argument(1));
        int frames = 1;
        switch (argument(0)) {
            case "press" when target?.GetComponent<Button>() != null:
                target.GetComponent<Button>().onClick.Invoke();
                break;
            case "send" when target != null:
                string text = argument(3);
                object value = bool.TryParse(text, out bool flag) ? flag : int.TryParse(text, out int whole) ? whole : float.TryParse(text, out float number) ? number : text;
                target.SendMessage(argument(2), value);
                break;
            case "axis":
                Input.axes["Vertical"] = float.Parse(argument(1));
                break;
            case "move" when target != null:
                if (target.GetComponent<RigidbodyPause>()?.pause == true) return "frozen: " + target.name + " does not move";
                target.transform.position = new Vector3(float.Parse(argument(2)), 0, float.Parse(argument(3)));
                break;
            case "frames":
                frames = int.Parse(argument(1));
                break;
            case "video":
                GlobalAdManager.Instance.videoReady = argument(1) == "on";
                break;
            case "adid":
                AN_GooglePlayUtilsProxy.advertisingId = argument(1) ?? "";
                AN_GooglePlayUtilsProxy.limitAdTracking = argument(2) == "true";
                GooglePlayUtils.Instance.GetAdvertisingId();
                break;
            case "quit":
                GameObject.all.ToList().ForEach(g => g.SendMessage("OnApplicationQuit"));
                return "saved, bye";
            default:
                return "no such command, or nothing shown by that name: " + line;
        }
        for (int i = 0; i < frames; i++) {
            Frame();
        }
        return Show();
    }

    // Start once for each object, then Update and FixedUpdate, for every object shown.
    static void Frame() {
        foreach (string message in new[] { "Start", "Update", "FixedUpdate" }) {
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy).ToList()) {
                if (g.activeInHierarchy && (message == "Start" ? started.Add(g) : started.Contains(g))) g.SendMessage(message);
            }
        }
    }

    static string Show() {
        List<GameObject> shown = GameObject.all.Where(g => g.activeInHierarchy).ToList();
        StringBuilder text = new StringBuilder();
        UserInterface ui = UserInterface.Instance;
        if (ui != null) text.AppendLine("screen: " + Names(ui.screenObjects.Where(s => s.activeSelf)) + " | panels: " + Names(shown.Where(g => g.name.EndsWith("Panel"))));
        foreach (GameObject g in shown) {
            string value = g.GetComponent<Text>()?.text ?? g.GetComponent<Slider>()?.value.ToString("0.00") ?? g.GetComponent<Image>()?.transform.localScale.x.ToString("0.00");
            if (located.Contains(g.name)) value = "at " + g.transform.position + (g.GetComponent<Agent>() != null ? " heading to waypoint " + g.GetComponent<Agent>().wayPoint : "");
            if (value != null) text.AppendLine("  " + g.name + ": " + value);
        }
        text.AppendLine("buttons: " + Names(shown.Where(g => g.GetComponent<Button>() != null)));
        DataManager data = DataManager.Instance;
        DataManager.PersistentObject progress = data.persistentObject;
        return text.Append($"diamonds {progress.diamonds}, car {data.currentCar}, level {data.currentLevelNormal + 1}, unlocked {progress.unlockedLevels}, stars [{string.Join(" ", progress.levelStars)}]").ToString();
    }

    static string Names(IEnumerable<GameObject> objects) => string.Join(" ", objects.Select(g => g.name));

    static GameObject Make(string name, GameObject parent, bool active = true) {
        GameObject g = new GameObject(name);
        g.SetActive(active);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static GameObject At(string name, GameObject parent, float x, float z) {
        GameObject g = Make(name, parent);
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    static Text Label(string name, GameObject parent, string text) {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, Action click) {
        GameObject g = Make(name, parent);
        Button button = g.AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return g;
    }

    static GameObject Car(string name, GameObject parent, int[] car) {
        GameObject g = Make(name, parent, false);
        CarsSpecials specials = g.AddComponent<CarsSpecials>();
        specials.carHealth = car[0];
        specials.extraTime = car[1];
        VehicleController vehicle = g.AddComponent<VehicleController>();
        vehicle.maxSpeedForward = car[2];
        vehicle.maxSpeedReverse = car[3];
        vehicle.maxSteerAngle = car[4];
        vehicle.defaultGroundGrip = 1;
        g.AddComponent<RigidbodyPause>();
        return g;
    }

    static LevelClass Level(string name, GameObject parent, GameObject map, float[] timeLevel, float spotX, float spotZ) {
        LevelClass level = Make(name, parent).AddComponent<LevelClass>();
        level.timeLevel = timeLevel;
        level.mapObject = map;
        level.startPoint = Make("Start", level.gameObject).transform;
        level.parkingSpot = At("ParkingSpot", level.gameObject, spotX, spotZ).transform;
        return level;
    }

    // The game scene. Screens are built hidden and the UI shown last, so each OnEnable finds its fields.
    static void BuildGame() {
        Make("GooglePlayUtils", null).AddComponent<GooglePlayUtils>();
        GameObject uiRoot = Make("UI", null, false), world = Make("GameContainer", null, false);
        UserInterface ui = uiRoot.AddComponent<UserInterface>();
        GameObject title = Make("Titlescreen", uiRoot, false), game = Make("Game", uiRoot, false), garageScreen = Make("Garage", uiRoot, false);
        ui.screenObjects = new[] { title, game, garageScreen };
        ui.storePanel = Make("StorePanel", uiRoot, false);
        Button("BackButton", ui.storePanel, ui.goBack);

        world.AddComponent<GameController>();
        LevelContainer levels = Make("Levels", null).AddComponent<LevelContainer>();
        levels.maps = new[] { Make("Map1", world), Make("Map2", world) };
        levels.levels = new[] { Level("Level1", world, levels.maps[0], new[] { 20f, 30, 40 }, 10, 0), Level("Level2", world, levels.maps[1], new[] { 25f, 40, 60 }, 0, 15) };
        PlayerCar player = Make("PlayerCar", world).AddComponent<PlayerCar>();
        player.skins = cars.Select(car => Car("Car", player.gameObject, car)).ToArray();

        TrafficManager traffic = Make("Traffic", world).AddComponent<TrafficManager>();
        GameObject track = Make("Track", traffic.gameObject);
        track.AddComponent<WayPoints>().wayPoints = new[] { At("WP0", track, 0, 20), At("WP1", track, 20, 20), At("WP2", track, 20, 40), At("WP3", track, 0, 40) }.Select(g => g.transform).ToArray();
        traffic.tracks = new[] { track };
        TrafficAI truck = At("TrafficCar", traffic.gameObject, 0, 20).AddComponent<TrafficAI>();
        truck.agent = At("Agent", traffic.gameObject, 0, 20).AddComponent<Agent>();
        truck.agent.gameObject.AddComponent<NavMeshAgent>();
        truck.agent.car = truck;
        Make("Sensor", truck.gameObject).AddComponent<FrontDetection>().truck = truck.gameObject;

        GameHud hud = game.AddComponent<GameHud>();
        hud.gameContainer = world;
        hud.playercar = player;
        hud.hudPanel = Make("HudPanel", game);
        hud.timeLabel = Label("TimeLabel", hud.hudPanel, "");
        hud.playerHealthText = Label("Health", hud.hudPanel, "").gameObject;
        hud.heartObjects = new[] { Make("Heart", hud.hudPanel) };
        hud.starsObjects = new[] { "Star1", "Star2", "Star3" }.Select(star => Label(star, hud.hudPanel, "*").gameObject).ToArray();
        hud.parkingBar = Make("ParkingBar", hud.hudPanel, false).AddComponent<ParkingBar>();
        hud.parkingBar.progressBar = hud.parkingBar.gameObject.AddComponent<Slider>();
        hud.parkingBar.timerLabel = Label("ParkingTimer", hud.parkingBar.gameObject, "");
        hud.tutorialPanel = Make("TutorialPanel", game);
        Button("BackButton", hud.tutorialPanel, ui.goBack);
        Button("HelpButton", hud.hudPanel, () => ui.goToPanel(hud.tutorialPanel));
        Button("AbandonButton", hud.hudPanel, hud.clickAbandonLevel);

        hud.failPanel = Make("FailPanel", game);
        FailPanel fail = hud.failPanel.AddComponent<FailPanel>();
        fail.titleLabel = Label("FailTitle", hud.failPanel, "");
        fail.timeTargetLabel = Label("TargetTime", hud.failPanel, "");
        fail.continueButton = Button("ContinueButton", hud.failPanel, hud.clickContinueForFree);
        Button("Continue1Button", hud.failPanel, hud.clickContinueFor1);
        hud.completePanel = Make("CompletePanel", game);
        Button("NextButton", hud.completePanel, hud.clickContinueFromWin);
        Button("NextAdButton", hud.completePanel, hud.clickContinueFromWinAd);
        foreach (GameObject panel in new[] { hud.failPanel, hud.completePanel }) {
            Button("RestartButton", panel, hud.restartClick);
            Button("MenuButton", panel, hud.menuClick);
            Button("LevelsButton", panel, hud.levelClick);
            Button("GarageButton", panel, hud.garageClick);
        }

        Button("PlayButton", title, () => ui.changeScreen(ScreenName.Garage));
        Button("LevelsButton", title, () => ui.goToPanel(ui.levelSelect));
        Button("ResetButton", title, hud.resetProgress);
        Button("UnlockButton", title, hud.unlockLevels);
        Button("CoinsButton", title, hud.giveCoins);
        ui.levelSelect = Make("LevelSelectPanel", title, false);
        Button("BackButton", ui.levelSelect, ui.goBack);

        Garage garage = garageScreen.AddComponent<Garage>();
        GameObject menu = garage.menuPanel = Make("MenuPanel", garageScreen);
        garage.leftButton = Button("LeftButton", menu, null);
        garage.rightButton = Button("RightButton", menu, null);
        garage.playButton = Button("PlayButton", menu, null);
        garage.buyButton = Button("BuyButton", menu, null);
        garage.buyLabel = Label("Price", garage.buyButton, "");
        garage.lockedCarPanel = Make("LockedCarPanel", menu);
        garage.specialHudLife = Make("ExtraLife", menu);
        garage.specialTextLife = Label("LifeText", garage.specialHudLife, "").gameObject;
        garage.specialHudTime = Make("ExtraTime", menu);
        garage.specialTextTime = Label("TimeText", garage.specialHudTime, "").gameObject;
        garage.speedFill = Make("SpeedBar", menu).AddComponent<Image>();
        garage.accFill = Make("AccelerationBar", menu).AddComponent<Image>();
        garage.handlingFill = Make("HandlingBar", menu).AddComponent<Image>();
        garage.handlingConst = 45;
        garage.garageObject = Make("GarageWorld", null, false);
        garage.vehicleCamera = Make("Camera", garage.garageObject).AddComponent<VehicleCameraController>();
        garage.carsArray = garage.carsPerformance = cars.Select((car, i) => Car("Car" + i, garage.garageObject, car)).ToArray();

        Make("CoinIndicator", null).AddComponent<HideCoinIndicator>().coinI = Label("Coins", null, "Diamonds").gameObject;
        uiRoot.SetActive(true);
    }
}
