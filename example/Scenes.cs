// The build's scenes, each built with the objects that the scene holds and wired as in the editor.
// Art is blank placeholders: sprites and clips with names only.
using System.Linq;
using DG.Tweening;
using MadLevelManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register has to run before any scene load, since SceneManager.LoadScene finds scenes by name or
/// index in Engine.scenes. Host.Start calls it right after Engine.Reset.
/// </summary>
public static class Scenes {
    public static void Register() {
        // List order is build order, so Loading is index 0, the scene Host.Start loads.
        Engine.scenes.Clear();
        Engine.scenes.Add(("Loading", () => Add<Loading>("Loading")));
        foreach (var name in new[] { "Main Scene", "Main Menu", "MainMenu" }) Engine.scenes.Add((name, MainScene));
        foreach (var name in new[] { "MadLevel", "LevelSelection" }) Engine.scenes.Add((name, () => { }));
        Engine.scenes.Add(("Game", GameScene));

        // A fresh configuration is made on each call, so a restart never adds the levels twice.
        var config = MadLevel.activeConfiguration = new MadLevelConfiguration();
        // Levels leave groupId at 0, so all of them fall in this one group.
        config.groups.Add(new MadLevelConfiguration.Group { id = 0, name = "World 1" });
        config.levels.Add(new MadLevelConfiguration.Level { name = "Level Select", type = MadLevel.Type.Other, sceneName = "MadLevel" });
        for (int i = 0; i < 3; i++)
            config.levels.Add(new MadLevelConfiguration.Level { name = "Level " + (i + 1), type = MadLevel.Type.Level, sceneName = "Game", arguments = i.ToString(), order = i + 1 });
    }

    /// <summary>
    /// The new object adds itself to Engine.objects. During a scene build, Engine.building stops
    /// SetActive and AddComponent from calling Awake or OnEnable, and the load wakes every shown
    /// object afterwards.
    /// </summary>
    static GameObject Obj(string name, bool active = true, GameObject parent = null) {
        var o = new GameObject(name);
        o.SetActive(active);
        if (parent != null) o.transform.SetParent(parent.transform);
        return o;
    }

    static T Add<T>(string name, bool active = true, GameObject parent = null) where T : Component, new() {
        return Obj(name, active, parent).AddComponent<T>();
    }

    static Sprite Art(string name) { return new Sprite { name = name }; }

    static void MainScene() {
        Add<AudioSource>("SoundManager").gameObject.tag = "SoundManager";
        var bike = Add<CarRotation>("ShowroomBike");
        var view = Add<CanConrtoller>("MainCamera");
        // Camera.main needs both this tag and the Camera added next.
        view.gameObject.tag = "MainCamera";
        view.gameObject.AddComponent<Camera>();
        view.target = bike.transform;
        view.transform.position = new Vector3(6, 2, 0);
        var touch = new AudioClip { name = "Touch" };

        var menu = Add<GameStart>("Menu");
        menu.RateWind = Obj("RateWindow", false);
        menu.ExitWind = Obj("ExitWindow");
        menu.VolumeOnB = Art("VolumeOn");
        menu.VolumeOff = Art("VolumeOff");
        menu.VolumeButton = Obj("VolumeButton");
        menu.VolumeButton.AddComponent<Image>().sprite = menu.VolumeOnB;
        menu.Sound_Touch = touch;
        menu.totalScore = Add<TextMeshProUGUI>("Coins");
        menu.Sound_slider = Add<Slider>("MusicSlider");
        // The slider calls SetSound whenever its value changes, as with "set MusicSlider 0.3".
        menu.Sound_slider.onValueChanged = menu.SetSound;
        // It sits beside GameStart on the Menu object, so it also receives any "tap Menu" message.
        var tutorial = menu.gameObject.AddComponent<TutorialCheck>();
        tutorial.FlowChart = Obj("Tutorial", false);
        tutorial.head = Obj("Head");
        tutorial.dress = Obj("Dress");
        tutorial.select = Obj("Select");

        var shop = Add<Purchase>("Shop");
        // Five bikes, Bike0 to Bike4, each priced at the same index, with bike 0 at no cost.
        // GameScene builds five vehicles to match.
        shop.PlayerShow = Enumerable.Range(0, 5).Select(i => Art("Bike" + i)).ToArray();
        shop.PlayerPrice = new[] { 0, 500, 1000, 2000, 3000 };
        shop.AdsToWatch = 5;
        shop.iapBikeImage = Add<Image>("BikeImage");
        // Of the shop's objects, only the buy button and the three pop-ups start hidden.
        shop.BuyButton = Obj("BuyButton", false);
        shop.PlayButton = Obj("PlayButton");
        shop.purchasedImg = Obj("Owned");
        shop.BikesWatchVideo = Obj("WatchVideosForAllBikes");
        shop.BuyCanvas = Obj("BuyConfirmation", false);
        shop.NotEnough = Obj("NotEnough", false);
        shop.UnlockConfirmation = Obj("AllBikesUnlocked", false);
        shop.Sound_Touch = touch;
        shop.Score_Txt = Add<TextMeshProUGUI>("Price");
        shop.ScoreMenu = Add<TextMeshProUGUI>("ShopCoins");
        shop.adsWatched_txt = Add<TextMeshProUGUI>("AdsWatched");
        shop.power_br = Add<Image>("PowerBar");
        shop.weight_bar = Add<Image>("WeightBar");
        shop.grip_bar = Add<Image>("GripBar");
        shop.nitro_bar = Add<Image>("NitroBar");
        // AdsSequence sets its static instance in Awake, so each scene's copy takes over when that
        // scene loads.
        Add<AdsSequence>("Ads");
    }

    static void GameScene() {
        Add<AudioSource>("SoundManager").gameObject.tag = "SoundManager";
        Add<AdsSequence>("Ads");
        var game = Add<GameController>("GameController");
        // All five vehicles start shown, and Host.Hit moves the first shown one.
        game.PlayerVehicle = Enumerable.Range(0, 5).Select(Vehicle).ToArray();
        game.levels = new GameObject[3];
        game.startPoint = new GameObject[3];
        for (int i = 0; i < 3; i++) {
            var level = game.levels[i] = Obj("Level" + (i + 1));
            var start = game.startPoint[i] = Obj("Start" + (i + 1), parent: level);
            // Start i sits at z = 1000 × i, facing 90 × i degrees about Y, so Start3 is at (0, 0,
            // 2000) facing 180.
            start.transform.position = new Vector3(0, 0, 1000 * i);
            start.transform.rotation = Quaternion.Euler(new Vector3(0, 90 * i, 0));
            // Contacts follow every 100 along z. Level 1 has its checkpoint at 100, spikes at 200,
            // fail point at 300 and end at 400, and level 2 has the same from 1100 to 1400.
            var checkpoint = Contact<CPRotation>("Checkpoint" + (i + 1), "checkPoint", true, level, 1000 * i + 100);
            // Only the first level's checkpoint turns the revived bike.
            if (i == 0) {
                // Levels 2 and 3 leave reviveTarget unset.
                checkpoint.reviveTarget = Obj("CheckpointHeading1", parent: level);
                checkpoint.reviveTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 45, 0));
            }
            Contact<Collider>("Spikes" + (i + 1), "spikes", true, level, 1000 * i + 200);
            // This is the only contact that is not a trigger, so Host.Hit sends OnCollisionEnter
            // for it rather than OnTriggerEnter.
            Contact<Collider>("FailPoint" + (i + 1), "failPoint", false, level, 1000 * i + 300);
            Contact<Collider>("EndPoint" + (i + 1), "endPoint", true, level, 1000 * i + 400);
        }
        game.mytime = new[] { 60, 90, 3725 };
        game.timeText = Add<Text>("Timer");
        game.BikeControlls = Obj("BikeControls", false);

        var ui = Add<UIHandler>("UI");
        ui.successPanel = Obj("SuccessPanel", false);
        // It sits under the hidden success panel, so it is hidden in the hierarchy as well as
        // disabled.
        Add<Animator>("SuccessAnimation", parent: ui.successPanel).enabled = false;
        ui.mainUIPanel = Obj("MainUI");
        ui.failPanel = Obj("FailPanel", false);
        ui.pausePanel = Obj("PausePanel", false);
        ui.ratePanel = Obj("RatePanel", false);
        ui.instructionPanel = Obj("InstructionPanel", false);
        ui.revivePanel = Obj("RevivePanel", false);
        ui.successTween = ui.successPanel.AddComponent<DOTweenAnimation>();
        ui.failTween = ui.failPanel.AddComponent<DOTweenAnimation>();
        ui.pauseTween = ui.pausePanel.AddComponent<DOTweenAnimation>();
        ui.instructionTween = ui.instructionPanel.AddComponent<DOTweenAnimation>();
        ui.reviveTween = ui.revivePanel.AddComponent<DOTweenAnimation>();
        ui.levelDemoImage = Add<Image>("LevelPicture");
        ui.totalScore_txt = Add<Text>("TotalCoins");
        ui.failScore_txt = Add<TextMeshProUGUI>("FailCoins");
        ui.successScore_txt = Add<TextMeshProUGUI>("SuccessCoins");
        ui.instruction_txt = Add<TextMeshProUGUI>("Instruction");
        ui.levelNumber_txt = Add<TextMeshProUGUI>("LevelNumber");
        ui.Sound_slider = Add<Slider>("MusicSlider");
        ui.Sound_slider.onValueChanged = ui.SetSound;
        // Entry n - 1 holds level n's text and picture.
        ui.instructions = Enumerable.Range(1, 3).Select(n => new UIHandler.Instructions {
            instructions = "Reach the end of level " + n, instructSprites = Art("Level" + n + "Picture") }).ToArray();

        var gui = Add<GuiControl>("Gui");
        gui.btn_Sound = new AudioClip { name = "Click" };
        gui.pausWindow = Obj("PauseWindow", false);
        gui.hintWindow = Obj("HintWindow");
        gui.TimeHint = Obj("TimeHint");
        gui.gfBar = Obj("GfBar");
        gui.screnPanel = Obj("ScreenPanel");
    }

    static GameObject Vehicle(int i) {
        var vehicle = Obj("Vehicle" + i);
        vehicle.AddComponent<PlayerController>();
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<RCC_CarControllerV3>();
        vehicle.AddComponent<BikeControl>();
        // SendMessage reaches only the vehicle's own scripts, so the wheel's Rotation gets none of
        // Host.Hit's contact messages.
        Add<Rotation>("Wheel" + i, parent: vehicle);
        return vehicle;
    }

    /// <summary>Something in a level that the bike can touch, on the level's line at distance z.</summary>
    static T Contact<T>(string name, string tag, bool trigger, GameObject level, float z) where T : Component, new() {
        var o = Obj(name, parent: level);
        o.tag = tag;
        // Transform.position ignores the parent, so z is measured from the origin, not from the
        // level object.
        o.transform.position = new Vector3(0, 0, z);
        o.AddComponent<Collider>().isTrigger = trigger;
        // The collider is added first, so Contact<Collider> returns that same collider with
        // isTrigger set, while any other T is added beside it.
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }
}
