/*
 * Builds each scene's objects in code. Register maps MainMenu and Level_1 to Level_7 to builder
 * methods in Engine.Scenes. MainMenu makes the kept managers, the menu panels and the shop
 * buttons. Level(n) makes the item prefabs and the level's managers and, by level number, the
 * kick's method, the extra level 5 items or the level 4 stump, logs and rings. The helpers create
 * named objects with their components, and SetField writes fields by reflection. The active flags
 * and parents set here decide what Commands.Screen later reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes: each builder makes the objects and sets the fields that the scripts need, as a scene
/// file would. Art and clips are blank named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indexed by level - 1, so Level_1 uses Rock and Level_7 uses Fruit. It needs an entry for
    /// every level Register adds.
    /// </summary>
    static readonly string[] itemTags = { "Rock", "Wood", "Ball", "Log", "Box", "Bottle", "Fruit" };

    public static void Register()
    {
        Engine.Scenes["MainMenu"] = MainMenu;
        for (int level = 1; level <= 7; level++)
        {
            // A copy is made on each pass because the lambdas would otherwise share the one loop
            // variable, which ends at 8. Every builder would then index itemTags[7] and fail.
            int number = level;
            Engine.Scenes["Level_" + level] = () => Level(number);
        }
    }

    static GameObject Obj(string name, bool active = true, GameObject parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Obj(name, true, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent = null) { return Add<Text>(name, parent); }

    // Private [SerializeField] fields are set the way the scene file sets them.
    static void SetField(object target, string field, object value)
    {
        // Both public and private instance fields are reached. A name that isn't found gives null
        // from GetField, and the set then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static GameObject Solid(string name, string tag, GameObject parent = null)
    {
        var go = Obj(name, true, parent);
        go.tag = tag;
        go.AddComponent<Collider>();
        return go;
    }

    static GameObject ItemPrefab(string name, string tag)
    {
        var item = Engine.Prefab(name);
        item.tag = tag;
        // The ItemController is what Commands.Level counts as an item.
        item.AddComponent<ItemController>();
        item.AddComponent<Collider>();
        return item;
    }

    static void MainMenu()
    {
        // Managers kept across scenes.
        Add<GameModesController>("GameModesController");
        var sound = Add<SoundController>("SoundController");
        // Sound effects play on the controller's own object and music on its child named Music.
        sound.soundSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = Add<AudioSource>("Music", sound.gameObject);
        sound.dynamiteSound = new AudioClip("dynamite");
        sound.clockSound = new AudioClip("clock");
        sound.wipeSound = new AudioClip("wipe");
        sound.kickSound = new AudioClip("kick");
        sound.buttonClickSound = new AudioClip("buttonClick");
        sound.soundOnSprite = new Sprite("soundOn");
        sound.soundOffSprite = new Sprite("soundOff");
        sound.musicOnSprite = new Sprite("musicOn");
        sound.musicOffSprite = new Sprite("musicOff");
        Add<SELNONO_ScenesLoader>("ScenesLoader");
        Add<Leaderboard>("Leaderboard");
        var analytics = Add<My_GoogleAnalytics>("Analytics");
        analytics.googleAnalytics = analytics.gameObject.AddComponent<GoogleAnalyticsV4>();
        Add<Start_Admob>("Admob").rewardedAdUnitId = "rewarded-video";
        Add<Unity_PurchaiseIAP>("IAP");
        Add<Unity_SavedGame>("SavedGame");
        Add<SELNONO_iCloudSaved>("iCloudSaved");
        string url = Environment.GetEnvironmentVariable("CHECKVALUE_URL");
        // CHECKVALUE_URL, when set and not empty, replaces the default, which is a file URI of
        // CheckValue.json in the running program's folder.
        Add<CheckValue>("CheckValue").UrlJson = string.IsNullOrEmpty(url) ? new Uri(Path.Combine(AppContext.BaseDirectory, "CheckValue.json")).AbsoluteUri : url;

        // The menu.
        Add<MainMenuController>("MainMenuController").starText = Label("StarText");
        Add<BuyIslandsController>("BuyIslandsController");
        Add<UIController>("UI");
        // Both buttons start with the "on" sprites.
        Add<Image>("SoundButton").sprite = sound.soundOnSprite;
        Add<Image>("MusicButton").sprite = sound.musicOnSprite;
        var panels = Add<MainMenuPanelController>("MainMenuPanelController");
        var islands = Obj("IslandsPanel", false);
        // Islands is panel 0, the index OpenTheNecessaryStore needs to open it.
        panels.panels = new[] { islands };
        var stores = Add<StorePanelController>("StorePanelController");
        // Eight store panels, StorePanel0 to StorePanel7, all start hidden.
        stores.storePanels = Enumerable.Range(0, 8).Select(mode => Obj("StorePanel" + mode, false)).ToArray();
        stores.starsStore = Obj("StarsStore", false);
        stores.starsStore.AddComponent<SwipeStore>().storePanelController = stores;
        // Ten panels get a swipe: the start panel, the islands panel and the eight store panels.
        foreach (var panel in new[] { Obj("StartPanel"), islands }.Concat(stores.storePanels))
        {
            var swipe = panel.AddComponent<SwipeController>();
            swipe.mainMenuPanelController = panels;
            swipe.islandPanel = islands;
        }

        // The shop.
        var shop = Add<Unity_PurchaseButtonController>("Shop");
        // The four reward buttons start hidden; the other shop buttons start shown.
        shop.Button_Reward_1 = Obj("RewardButton1", false);
        shop.Button_Reward_2 = Obj("RewardButton2", false);
        shop.Button_Reward_1UP = Obj("RewardButton1UP", false);
        shop.Button_Reward_2UP = Obj("RewardButton2UP", false);
        shop.Button_StarForArcher2_1 = Obj("MoreGamesButton1");
        shop.Button_StarForArcher2_2 = Obj("MoreGamesButton2");
        shop.Button_StarForArcher2_1UP = Obj("MoreGamesButton1UP");
        shop.Button_StarForArcher2_2UP = Obj("MoreGamesButton2UP");
        shop.Button_NoAds = Obj("NoAdsButton");
        shop.Button_RestorePurch = Obj("RestorePurchasesButton");
    }

    static void Level(int level)
    {
        string itemTag = itemTags[level - 1];
        // Order matters: index 1 is the level's own item, which the tutorial uses below.
        var prefabs = new List<GameObject> { ItemPrefab("Clock", "Clock"), ItemPrefab(itemTag, itemTag), ItemPrefab("Star", "Star"), ItemPrefab("Heart", "Heart"), ItemPrefab("Dynamite", "Dynamite") };
        if (level == 5)
            for (int i = 5; i < 10; i++) prefabs.Add(ItemPrefab(itemTag + i, itemTag));
        Solid("Conveyor", "Conveyor");
        var spawnPoint = Obj("SpawnPoint");
        spawnPoint.transform.position = new Vector3(0f, 1f, -5f);

        var gameOverPanel = Obj("GameOverPanel", false);
        var game = Add<GameManager>("GameManager");
        game.currentItemTag = itemTag;
        game.conveyorSpeed = 1f;
        // Three heart icons; GameManager hides them from the last one down.
        game.hearts = Enumerable.Range(1, 3).Select(i => Obj("HeartIcon" + i)).ToArray();
        game.pausePanel = Obj("PausePanel", false);
        game.gameOverPanel = gameOverPanel;

        var stars = Add<StarController>("StarController");
        stars.starTextInGame = Label("StarText");
        // Labels under the inactive game over panel stay out of Screen until the panel opens.
        stars.starTextInGameOver = Label("RunStarsText", gameOverPanel);
        stars.allStarTextInGameOver = Label("AllStarsText", gameOverPanel);
        stars.continueStarCostText = Label("ContinueCostText", gameOverPanel);
        stars.adsButtons = new[] { Obj("AdsContinueButton", false, gameOverPanel), Obj("DoubleStarsButton", false, gameOverPanel) };
        stars.Money = Add<RectTransform>("StarIcon", gameOverPanel);
        stars.Double_Money = Add<RectTransform>("DoubleStarIcon", gameOverPanel);
        stars.Panel_double_coins = Obj("DoubleCoinsPanel");
        stars.double_money_count_text = Label("DoubleCoinsText", stars.Panel_double_coins);

        var time = Add<TimeController>("TimeController");
        time.slowMoSlider = Add<Slider>("SlowMoSlider");
        // The slider is hidden at start, so Screen shows no slow motion line until it is
        // activated.
        time.slowMoSlider.gameObject.SetActive(false);
        var spawn = Add<SpawnController>("SpawnController");
        // These two fields are set by name because SetField also reaches private fields.
        SetField(spawn, "itemsPrefab", prefabs.ToArray());
        SetField(spawn, "itemsSpawnTransform", spawnPoint.transform);
        spawn.itemsSpawnTransforms = new Transform[0];
        spawn.minSpawnTime = 1f;
        // Only level 1, whose item is Rock, spawns rotated items.
        spawn.rotated = itemTag == "Rock";
        spawn.isFifthLevel = level == 5;

        var pauseButton = Obj("PauseButton");
        var kickButton = Obj("KickButton");
        Add<UIController>("UI");
        var tutorial = Add<TutorialController>("TutorialController");
        tutorial.nomalGameControllers = new[] { pauseButton, time.gameObject, spawn.gameObject };
        tutorial.tutorialImage = Obj("TutorialImage");
        tutorial.kickButton = kickButton;
        tutorial.item = prefabs[1];
        tutorial.spawnTransform = spawnPoint.transform;
        tutorial.stopTime = new[] { 2f, 2f };

        // The tool: its kick clip plays the kick sound and pulses the force (a sneaker taps on Level_3).
        var tool = Add<ToolController>("Tool");
        tool.force = Solid("Force", "Untagged");
        // Both force objects go on layer 12 and start inactive.
        tool.force.layer = 12;
        tool.force.SetActive(false);
        var animator = tool.gameObject.AddComponent<Animator>();
        // The IsKick event names two methods: the kick sound first, then SneakerTap on level 3 or
        // AddToolForce on the other levels.
        animator.events["IsKick"] = new[] { "PlayKickAudio", level == 3 ? "SneakerTap" : "AddToolForce" };
        if (level == 3)
        {
            tool.sneakerTapController = Add<SneakerTapController>("Sneaker");
            tool.sneakerTapController.force = Solid("SneakerForce", "Untagged");
            tool.sneakerTapController.force.layer = 12;
            tool.sneakerTapController.force.SetActive(false);
        }

        Solid("GameOverZone", "Untagged").AddComponent<GameOverZone>();
        Solid("Ground", "Untagged").AddComponent<GroundController>();

        if (level == 4)
        {
            var stump = Solid("Stump", "Stump");
            // The stump's Rigidbody is handed to StumpMove, and Screen reports its z velocity.
            stump.AddComponent<StumpMove>().sutmpRB = stump.AddComponent<Rigidbody>();
            Solid("Splinter", "Splinter", stump);
            var longLog = Engine.Prefab("LongLog");
            longLog.tag = "LongLog";
            Solid("LogSpawner", "Untagged").AddComponent<SpawnLogController>().longLog = longLog;
            // RingHigh has isScale set, so Screen shows its height. RingDeep keeps the default, so
            // Screen shows its depth.
            Solid("RingHigh", "Ring").AddComponent<StartRing>().isScale = true;
            Solid("RingDeep", "Ring").AddComponent<StartRing>();
        }
    }
}
