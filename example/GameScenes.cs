// The Unity host's part: the game's assets, prefabs and scenes, built in code as the Unity editor holds them.
// Art, sounds and effects are blank placeholders. The example and the tests build the game with this class.
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SWS;
using PigeonCoopToolkit.Effects.Trails;

public static class GameScenes
{
    public const int Worlds = 3, LevelsPerWorld = 15;
    public static readonly Vector3 PathEnd = new Vector3(0, 0, 30);

    static WorldInfo worldAsset;
    static LevelInfo levelAsset;
    static CarInfo carAsset;
    static InAppInfo inAppAsset;

    // The assets, prefabs and every scene registered, nothing loaded yet: a fresh install, or a relaunch with the saved prefs.
    public static void Register(bool keepPrefs = false)
    {
        UnityHost.Reset(keepPrefs);
        worldAsset = Load<WorldInfo>("WorldInfo");
        levelAsset = Load<LevelInfo>("LevelInfo");
        carAsset = Load<CarInfo>("CarInfo");
        inAppAsset = Load<InAppInfo>("InAppInfo");
        foreach (InAppBase p in inAppAsset.InAppList)
            UnityEngine.Purchasing.UnityPurchasing.SetStorePrice(p.androidPurchaseId, "$" + p.price.ToString("0.00"));
        foreach (CarBase car in carAsset.CarList)
        {
            car.menuCar = UnityHost.Prefab("MenuCar" + car.carId);
            car.gameCar = GameCar(car.carId);
        }
        foreach (string effect in new[] { "FuelPickUpEffect", "StarPickUpEffect" })
        {
            GameObject fx = UnityHost.Prefab(effect);
            fx.AddComponent<ParticleSystem>();
            UnityHost.RegisterResource(effect, fx);
        }

        UnityHost.RegisterScene("Loader", Loader);
        UnityHost.RegisterScene("Loading", Loading);
        UnityHost.RegisterScene("CarSelection", CarSelection);
        UnityHost.RegisterScene("HowToPlay", HowToPlay);
        foreach (string empty in new[] { "MainMenu", "WorldSelection", "InApp" })
            UnityHost.RegisterScene(empty, () => { });
        for (int w = 0; w < Worlds; w++)
            for (int l = 0; l < LevelsPerWorld; l++)
            {
                int world = w, level = l;
                UnityHost.RegisterScene("Level" + (w + 1) + "_" + (l + 1), () => Level(world, level));
            }
    }

    static T Load<T>(string file) where T : ScriptableObject
    {
        using (var s = typeof(LevelManager).Assembly.GetManifestResourceStream("Data/" + file + ".json"))
        {
            T asset = JsonSerializer.Deserialize<T>(s, new JsonSerializerOptions { IncludeFields = true });
            asset.name = file;
            return asset;
        }
    }

    static GameObject Go(string name, Transform parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    // AddComponent with its serialized fields set, as the scene file holds them.
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) UnityHost.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static Text Txt(string name, Transform parent, bool active = true) { return Add<Text>(Go(name, parent, null, active)); }

    static Image Img(string name, Transform parent, bool active = true) { return Add<Image>(Go(name, parent, null, active)); }

    // clips: parameter, value, length, method (the animation event at the clip's end)
    static Animator Anim(GameObject go, AnimatorUpdateMode mode, params object[] clips)
    {
        Animator a = Add<Animator>(go, "updateMode", mode);
        for (int i = 0; i < clips.Length; i += 4)
            UnityHost.ClipEvent(a, (string)clips[i], (int)clips[i + 1], (float)clips[i + 2], (string)clips[i + 3]);
        return a;
    }

    static GameObject GameCar(int id)
    {
        GameObject car = UnityHost.Prefab("Car" + id);
        GameObject body = Go("Body", car.transform);
        Animator animator = Anim(body, AnimatorUpdateMode.Normal,
            "TurnLeftStart", 1, 0.3f, "TurnLeftStartDone", "TurnLeftEnd", 1, 0.3f, "TurnLeftEndDone",
            "TurnRightStart", 1, 0.3f, "TurnRightStartDone", "TurnRightEnd", 1, 0.3f, "TurnRightEndDone",
            "TurnURightStart", 1, 0.4f, "TurnURightStartDone", "TurnURightEnd", 1, 0.4f, "TurnURightEndDone",
            "TurnULeftStart", 1, 0.4f, "TurnULeftStartDone", "TurnULeftEnd", 1, 0.4f, "TurnULeftEndDone");
        body.AddComponent<Collider>();
        Add<SensorLeftTrigger>(Go("SensorLeft", car.transform)).gameObject.AddComponent<Collider>();
        Add<SensorRightTrigger>(Go("SensorRight", car.transform)).gameObject.AddComponent<Collider>();
        Trail[] skids = { Add<Trail>(Go("SkidLeft", car.transform)), Add<Trail>(Go("SkidRight", car.transform)) };
        VehicleAnimator vehicleAnimator = Add<VehicleAnimator>(car, "animatorRef", animator);
        splineMove spline = car.AddComponent<splineMove>();
        VehicleController vehicle = Add<VehicleController>(car, "speed", 10f + id, "turnSpeed", 10f, "fuelConsumption", 40f,
            "vehicleAnimatorRef", vehicleAnimator, "vehicleSplineMoveRef", spline,
            "smokeObj", Go("Smoke", car.transform, null, false), "skidMarksRef", skids);
        Add<VehicleEventTrigger>(body, "vehicleConrtollerRef", vehicle);
        return car;
    }

    static void Loader()
    {
        Add<LevelManager>(Go("LevelManager"), "worldAsset", worldAsset, "levelAsset", levelAsset, "carAsset", carAsset);
        Go("GameManager").AddComponent<GameManager>();
        GameObject sound = Go("SoundManager");
        Add<SoundManager>(sound,
            "sfxSources", Enum.GetNames(typeof(EAudioSource)).Select(n => Go(n, sound.transform).AddComponent<AudioSource>()).ToArray(),
            "musicSource", Go("Music", sound.transform).AddComponent<AudioSource>(),
            "sfxClips", Clips(typeof(EGameSfx)), "musicClips", Clips(typeof(EGameMusic)));
        Go("EventManager").AddComponent<EventManager>();
        GameObject fader = Go("Fader");
        Add<Fader>(fader, "fadeImage", Img("FadeImage", fader.transform));
        Add<UnityIAPManager>(Go("UnityIAPManager"), "GooglePublicKey", "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAexample", "InAppAsset", inAppAsset);
        Add<UnityAdController>(Go("UnityAdController"), "gameId", "1234567");
        Go("InternetReachability").AddComponent<InternetReachability>();
        Add<MatTracking>(Go("MatTracking"), "AdvertiserId", "example-advertiser", "ConversionKey", "example-key");
        Add<OneSignalNotification>(Go("OneSignal"), "AppId", "example-app", "ProjectNumber", "000000000000");
        GameObject analytics = Go("GoogleAnalytics", null, "GoogleAnalytics");
        analytics.AddComponent<GoogleAnalyticsV4>();
        UnityEngine.Object.DontDestroyOnLoad(analytics);
        Go("GameLoader").AddComponent<GameLoaderController>();
    }

    static AudioClip[] Clips(Type sounds)
    {
        return Enum.GetNames(sounds).Select(n => new AudioClip { name = n }).ToArray();
    }

    static void Loading()
    {
        GameObject go = Go("LoadingManager");
        Add<LoadingManager>(go, "textDescription", Txt("TextTip", go.transform), "data", new[]
        {
            "Swipe left or right to turn at a crossing.",
            "Swipe down to make a U-turn.",
            "Pick up fuel before the bar runs out.",
            "Collect the star and beat the time for three stars."
        });
    }

    static void CarSelection()
    {
        GameObject cam = Go("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        GameObject canvas = Go("Canvas");
        GameObject gemButton = Go("BtnGemPrice", canvas.transform);
        Txt("TextCarGemPrice", gemButton.transform);
        Add<CarSelection>(Go("CarSelection"), "mainCamRef", cam.GetComponent<Camera>(), "gemCount", Txt("TextGems", canvas.transform),
            "carName", Txt("TextCarName", canvas.transform), "vehicleObj", Go("Vehicles"),
            "canvasMessage", Go("CanvasMessage", null, null, false),
            "carButtons", new[] { gemButton, Go("BtnPlay", canvas.transform) });
    }

    static void HowToPlay()
    {
        Add<HowToPlay>(Go("HowToPlay"), "instImage", Img("Instruction", null),
            "instructions", new[] { "Swipe", "Fuel", "Star", "HideOut" }.Select(n => new Sprite { name = n }).ToArray());
    }

    static void Level(int world, int level)
    {
        GameObject cam = Go("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        CameraPathAnimator intro = Add<CameraPathAnimator>(cam, "animationDuration", 3f);
        intro.AnimationFinishedEvent += () => EventManager.Instance.ExecuteEvent("RobberRunFromBank");
        Add<CameraManager>(cam, "introPath", intro, "camFollowSpline", cam.AddComponent<CamFollowSpline>(), "camFollow", cam.AddComponent<CamFollow>());

        GameObject robberGo = Go("Robber");
        CameraPathAnimator robberPath = Add<CameraPathAnimator>(robberGo, "animationDuration", 2f);
        RobberController robber = Add<RobberController>(robberGo, "robberAnimatorRef", robberGo.AddComponent<Animator>(), "robberPathAnimtor", robberPath);
        robberPath.AnimationFinishedEvent += robber.RobberReachedVehicle;

        Go("StartPos", null, "StartPos");
        GameObject path = Go("VehiclePath", null, "VehiclePath");
        Add<PathManager>(path, "waypoints", new[] { 10f, 20f, PathEnd.z }.Select(z =>
        {
            Transform wp = Go("Waypoint", path.transform).transform;
            wp.position = new Vector3(0, 0, z);
            return wp;
        }).ToArray());
        Go("Minimap", null, "Minimap").AddComponent<bl_MiniMap>();

        string[] screenNames = { "CanvasMain", "CanvasTutorial", "CanvasRevive", "CanvasCrashed", "CanvasBusted", "CanvasFuelOver", "CanvasHideOut" };
        GameObject[] screens = screenNames.Select(n => Go(n, null, null, false)).ToArray();
        Transform main = screens[(int)EPopupScreens.SCREEN_MAIN].transform;
        GameObject pauseButton = Go("BtnPause", main);
        Slider fuel = Go("FuelSlider", main).AddComponent<Slider>();
        GameObject fuelEffect = Go("FuelEffect", main);
        FuelEffectController fuelEffectController = Add<FuelEffectController>(fuelEffect, "animatorRef", fuelEffect.AddComponent<Animator>());

        GameObject pause = Go("PausePopup", null, null, false);
        PauseController pauseController = Add<PauseController>(pause, "animatorRef",
            Anim(pause, AnimatorUpdateMode.UnscaledTime, "popstate", 1, 0.3f, "PopShowDone", "popstate", 2, 0.3f, "PopHideDone"));
        Add<PauseEventObserver>(pause, "pauseControllerRef", pauseController);

        GameObject revive = screens[(int)EPopupScreens.SCREEN_REVIVE];
        RevivalController revival = Add<RevivalController>(revive, "revivalTimer", Img("ImageTimer", revive.transform),
            "reviveGem", Txt("TextReviveGems", revive.transform), "message", Txt("TextMessage", revive.transform),
            "textGems", Txt("TextTotalGems", revive.transform),
            "animatorRef", Anim(revive, AnimatorUpdateMode.Normal, "popstate", 1, 0.3f, "PopShowDone", "popstate", 2, 0.3f, "PopHideDone"),
            "delay", 0.5f, "reviveBtn", new[] { Go("BtnWatchVideo", revive.transform), Go("BtnSpendGems", revive.transform) },
            "tryMessage", new[] { "So close!", "Try again!", "Don't give up!" });
        Add<RevivalEventObserver>(revive, "revivalControllerRef", revival);

        GameObject hideout = screens[(int)EPopupScreens.SCREEN_HIDEOUT];
        PopupController popup = Add<PopupController>(hideout, "delayTime", 0.5f, "rateUs", Go("BtnRateUs", hideout.transform),
            "animatorRef", Anim(hideout, AnimatorUpdateMode.Normal, "popstate", 1, 0.5f, "PopShowDone", "popstate", 2, 0.5f, "PopHideDone"));
        Add<PopupEventObserver>(hideout, "popupControllerRef", popup);
        CData[] results = new CData[3];
        for (int i = 0; i < 3; i++)
            results[i] = new CData { tick = Tick("Tick" + (i + 1), hideout.transform), cross = Tick("Cross" + (i + 1), hideout.transform),
                timeTaken = Txt("TextTimeTaken" + (i + 1), hideout.transform), timeRequired = Txt("TextTimeRequired" + (i + 1), hideout.transform) };
        StatsController stats = Add<StatsController>(hideout, "levelUnlocked", Txt("TextLevelUnlocked", hideout.transform, false),
            "levelcompleteImage", Go("ImageLevelComplete", hideout.transform, null, false),
            "imageStar", new[] { 1, 2, 3 }.Select(i => Img("Star" + i, hideout.transform)).ToArray(),
            "resultData", new CResult { levelData = results });

        GameObject objectives = Go("Objectives");
        ObjectivesShowController objShow = Add<ObjectivesShowController>(objectives,
            "objectivesAnimatorRef", Anim(objectives, AnimatorUpdateMode.Normal, "Show", 1, 0.5f, "ShowDone", "Hide", 1, 0.5f, "HideDone"),
            "objectiveStrikes", new[] { "Complete", "InTime", "Star" }.Select(n => Go("Strike" + n, objectives.transform)).ToArray(),
            "textTimer", Txt("TextTimer", objectives.transform));

        GameObject tv = Go("TouchTvHandler");
        Add<TouchTvHandler>(tv, "eventSystemRef", Go("EventSystem").AddComponent<EventSystem>(), "firstSelected", new FirstSelected[0]);

        Door("HideOutDoorClose", new Vector3(0, 0, 210), Door("HideOutDoorOpen", new Vector3(0, 0, 200), null));
        Pickup("Fuel", "FuelPickup", new Vector3(0, 0, 60));
        Pickup("Gem", "GemPickup", new Vector3(0, 0, 70));
        Pickup("Star", "StarPickup", new Vector3(0, 0, 80));
        Trigger("CheckPoint", "CheckPoint", new Vector3(0, 0, 40));
        Trigger("Barrier", "Barrier", new Vector3(0, 0, 100));
        Trigger("Police", "Police", new Vector3(0, 0, 150));

        Add<GameController>(Go("GameController"), "cameraManRef", cam.GetComponent<CameraManager>(), "robberControllerRef", robber,
            "textCounter", Txt("TextCounter", null), "pauseObjectRef", pause, "touchTvHandlerRef", tv.GetComponent<TouchTvHandler>(),
            "fuelSliderRef", fuel, "statsControllerRef", stats, "pauseButtonRef", pauseButton, "objShowControllerRef", objShow,
            "revivalControllerRef", revival, "canvasScreen", screens, "levelPlaying", Txt("TextLevelPlaying", null),
            "fuelEffectControllerRef", fuelEffectController);
    }

    static Image Tick(string name, Transform parent)
    {
        Image image = Img(name, parent, false);
        Anim(image.gameObject, AnimatorUpdateMode.Normal, null, 1, 0.4f, name + "Done");
        image.gameObject.AddComponent<TickObserver>();
        return image;
    }

    static GameObject Trigger(string name, string tag, Vector3 position, Transform parent = null)
    {
        GameObject go = Go(name, parent, tag);
        go.transform.position = position;
        go.AddComponent<Collider>();
        return go;
    }

    static void Pickup(string name, string tag, Vector3 position)
    {
        GameObject item = Go(name);
        item.transform.position = position;
        Add<bl_MiniMapItem>(item, "icon", Go(name + "Icon", item.transform));
        Trigger(name + "Trigger", tag, position, item.transform);
    }

    // The two door triggers drive one door animator.
    static Animator Door(string tag, Vector3 position, Animator door)
    {
        GameObject go = Trigger(tag, tag, position);
        door = door ?? Anim(go, AnimatorUpdateMode.Normal, "Close", 1, 1f, "DoorCloseDone");
        Add<HideOutDoorController>(go, "animatorRef", door);
        return door;
    }
}
