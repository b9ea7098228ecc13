/*
 * Builds each scene's objects in code and registers the builders with the engine by name. Register
 * makes the jetpack mesh objects that the scenes share and maps MainMenu, Tutorial and Level1 to
 * Level3 to builder methods. MainMenu wires the save with its DBInitializer, sound, shop, lives
 * shop, spin wheel and worlds panels, filling each script's fields by hand. Level builds the
 * player and its scripts, the speedometer, the finish, the clock and the score panel, and adds
 * hints for the Tutorial. OnValueChanged is filled here and read by Program.Set after it changes a
 * slider or toggle.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as their scene files would hold them: the objects, their scripts and
/// the inspector fields. Art is a blank placeholder. Panels a player opens start inactive.
/// </summary>
public static class Scenes
{
    /// <summary>The handler that a slider's or toggle's onValueChanged calls, by the control's name.</summary>
    public static readonly Dictionary<string, (GameObject target, string method)> OnValueChanged = new Dictionary<string, (GameObject, string)>();

    /// <summary>
    /// Two mixers, and each snapshot keeps its mixer, so Describe can print the current snapshot of
    /// each one separately.
    /// </summary>
    static readonly AudioMixer Master = new AudioMixer { name = "Master" }, Music = new AudioMixer { name = "Music" };
    static readonly AudioMixerSnapshot Menu = Snapshot("Menu", Master), InGame = Snapshot("InGame", Master), Mute = Snapshot("Mute", Master),
        MusicOn = Snapshot("MusicOn", Music), MusicOff = Snapshot("MusicOff", Music);
    /// <summary>
    /// Slot i of the wheel gets tag i; ten slots 36° apart fill the circle.
    /// </summary>
    static readonly string[] SpinTags = { "SpinPU7", "SpinPU10", "SpinPU15", "SpinPU20", "SpinLife+1", "SpinLife+2", "SpinLife+3", "SpinLife+5", "SpinPU50", "Spin+2" };
    /// <summary>
    /// Indexed like the shop entries: jetpack i costs Prices[i].
    /// </summary>
    static readonly int[] Prices = { 30, 0, 60, 120, 200, 300, 450, 600, 800 };
    static readonly Color Gold = new Color(1, 0.8f, 0), Grey = new Color(0.5f, 0.5f, 0.5f), Green = new Color(0, 1, 0);
    /// <summary>
    /// Made once in Register and reused by every MainMenu build.
    /// </summary>
    static GameObject[] Meshes;

    static AudioMixerSnapshot Snapshot(string name, AudioMixer mixer) => new AudioMixerSnapshot { name = name, audioMixer = mixer };

    /// <summary>
    /// Each builder runs when its scene loads. Tutorial and Level1 both use level index 0; Level2
    /// uses 1 and leads to Level3; Level3 leads back to MainMenu.
    /// </summary>
    public static void Register()
    {
        // A new array on each Register, so a second Start gets new mesh objects.
        Meshes = new GameObject[9];
        for (int i = 0; i < Meshes.Length; i++)
        {
            Meshes[i] = new GameObject("JetpackMesh" + i);
            // Given to Engine.Asset rather than placed in a scene's hierarchy.
            Engine.Asset(Meshes[i]);
        }
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["Tutorial"] = () => Level(0, "Level1", true);
        Engine.Scenes["Level1"] = () => Level(0, "Level2", false);
        Engine.Scenes["Level2"] = () => Level(1, "Level3", false);
        Engine.Scenes["Level3"] = () => Level(2, "MainMenu", false);
    }

    /// <summary>
    /// Every object made here has a RectTransform, UI or not; a null parent leaves the object at
    /// the scene root, and it is deactivated only after it is parented.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var o = new GameObject(name, typeof(RectTransform));
        o.transform.parent = parent;
        if (!active) o.SetActive(false);
        return o;
    }

    /// <summary>
    /// Creates the object and returns its one added component of type T.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    /// <summary>The save's inspector defaults: every part, nine jetpacks and a level a world.</summary>
    static JetpackXmlManager DataLoader()
    {
        // Every scene gets its own object named DataLoader, the name that Program's scene-change
        // report looks for.
        var save = Add<JetpackXmlManager>("DataLoader", null);
        // Every part of the save is created, so none of them is null when scripts first read it.
        save.JetpackDB = new SavedItems { Energy = new Energy(), Dates = new Dates(), Lives = new Lives(), Settings = new Settings(), Score = new Score(), Facebook = new Facebook() };
        // Nine jetpacks match the nine shop entries and meshes; three levels match the three
        // worlds and OxygenLevel.Oxygen's three entries.
        for (int i = 0; i < 9; i++) save.JetpackDB.list.Add(new Jetpack());
        for (int i = 0; i < 3; i++) save.JetpackDB.Level.Add(new Level());
        return save;
    }

    static SoundManager Sound()
    {
        var sound = Add<SoundManager>("SoundManager", null);
        sound.UiShot = Menu; sound.InGameSnapshot = InGame; sound.MuteSnapshot = Mute; sound.MusicOn = MusicOn; sound.MusicOff = MusicOff;
        // Both music objects are children of the SoundManager.
        sound.UIMusic = Make("UIMusic", sound.transform);
        sound.InGameMusic = Make("InGameMusic", sound.transform);
        return sound;
    }

    /// <summary>
    /// Makes "&lt;name&gt;Button" with a child "&lt;name&gt;Text" that shows the name; the text
    /// comes back through out so the caller can store it straight into a field.
    /// </summary>
    static Button Choice(string name, Transform parent, out TMP_Text text)
    {
        var button = Add<Button>(name + "Button", parent);
        text = Add<TMP_Text>(name + "Text", button.transform);
        text.text = name;
        return button;
    }

    static void MainMenu()
    {
        JetpackXmlManager save = DataLoader();
        // The initializer lives on the DataLoader object, and the two point at each other.
        var init = save.gameObject.AddComponent<DBInitializer>();
        save.DBInitializer = init; init.JetpackXmlManager = save; init.DataLoader = save.gameObject;
        // Left active at the root so its Awake runs and it can be found by CallAddValueFX.
        Add<AddedValueFX>("AddedValueFX", null);
        SoundManager sound = Sound();
        var plutonium = Add<Text>("Plutonium", null);
        var lives = Add<Text>("Lives", null);
        // The popup starts inactive; the jetpack shop and the lives shop share it and its text.
        var popup = Add<PopupAnim>("ErrorPopup", null, false);
        var error = Add<TMP_Text>("ErrorText", popup.transform);

        var language = Add<ChangeLanguage>("Language", null, false);
        // Gold marks the selected language.
        language.JetpackXmlManager = save; language.SelectColor = Gold;
        language.EnglishButton = Choice("English", language.transform, out language.EnglishText);
        language.ArabicButton = Choice("Arabic", language.transform, out language.ArabicText);
        language.FrenshButton = Choice("French", language.transform, out language.FrenshText);
        language.SpanichButton = Choice("Spanish", language.transform, out language.SpanichText);
        language.ChineseButton = Choice("Chinese", language.transform, out language.ChineseText);
        language.PortugueseButton = Choice("Portuguese", language.transform, out language.PortugueseText);
        language.RussianButton = Choice("Russian", language.transform, out language.RussianText);

        var settings = Add<SoundControl>("Settings", null, false);
        // White for enabled, grey for disabled.
        settings.SoundManager = sound; settings.NormalColor = Color.white; settings.DisableColor = Grey;
        settings.SoundToggle = Add<Toggle>("SoundToggle", settings.transform);
        settings.SoundToggleText = Add<TMP_Text>("SoundText", settings.SoundToggle.transform);
        settings.MusicToggle = Add<Toggle>("MusicToggle", settings.transform);
        settings.MusicToggleText = Add<TMP_Text>("MusicText", settings.MusicToggle.transform);
        // Both toggles send CheckSound to the Settings object.
        OnValueChanged["SoundToggle"] = OnValueChanged["MusicToggle"] = (settings.gameObject, "CheckSound");
        var link = settings.gameObject.AddComponent<WebsiteLink>();
        link.JetpackXmlManager = save;
        // LinkButton is a child object of Settings that carries a Button.
        link.LinkButton = Make("LinkButton", settings.transform);
        link.LinkButton.AddComponent<Button>();

        var shop = Add<JetpackPurchase>("Shop", null, false);
        // TransmetedInfo sits on the shop object; its GetInfo fills the static fields that the
        // level reads later.
        shop.JetpackXmlManager = save; shop.TransmetedInfo = shop.gameObject.AddComponent<TransmetedInfo>();
        shop.JetpackHolder = Make("JetpackHolder", shop.transform);
        shop.ErrorPopup = popup; shop.ErrorPopupText = error; shop.PlotoniumGlobalText = plutonium;
        shop.HandlingFill = Add<Image>("HandlingFill", shop.transform);
        shop.BoostSpeedFill = Add<Image>("BoostSpeedFill", shop.transform);
        shop.TankSizeFill = Add<Image>("TankSizeFill", shop.transform);
        shop.MyAudioSource = shop.gameObject.AddComponent<AudioSource>();
        // Clips that carry only a name.
        shop.Unlock = new AudioClip { name = "Unlock" }; shop.Use = new AudioClip { name = "Use" };
        // Stats are interpolated over i from 0 to 8. For i = 0: consumption 1.5, boost 1.5, tank
        // 25. For i = 4: 1.5 - 2.8/8 = 1.15, then 2.0, then 25 + 900/8 = 137 with integer
        // division. For i = 8: 0.8, 2.5, 250. GradeNeeded i/3 gives 0,0,0,1,1,1,2,2,2.
        for (int i = 0; i < 9; i++)
        {
            var button = Add<Button>("Jetpack" + i, shop.transform);
            // A GradeScarf child holding a TMP_Text named "Text" under each button, for
            // JetpackPurchase.OnEnable to find.
            Add<TMP_Text>("Text", Make("GradeScarf", button.transform).transform);
            shop.Jetpacks.Add(new Jetpacks
            {
                MyButton = button, GradeNeeded = i / 3, Price = Prices[i], Mesh = Meshes[i],
                EnergyConsumption = 1.5f - 0.7f * i / 8, BoostSpeed = 1.5f + i / 8f, TankSize = 25 + 225 * i / 8,
                PriceText = Add<Text>("Price" + i, button.transform), ConfirmText = Add<TMP_Text>("Confirm" + i, button.transform, false)
            });
        }

        // LivesShop starts inactive; PurchaseLives sits on a child of its button.
        var livesItem = Add<PurchaseLives>("LivesItem", Add<Button>("LivesButton", Make("LivesShop", null, false).transform).transform);
        // One life for 40; Again is set.
        livesItem.JetpackXmlManager = save; livesItem.Price = 40; livesItem.Value = 1; livesItem.Again = true;
        livesItem.PriceText = Add<Text>("LivesPrice", livesItem.transform);
        livesItem.ValueText = Add<Text>("LivesValue", livesItem.transform);
        livesItem.Confirm = Add<TMP_Text>("LivesConfirm", livesItem.transform, false);
        livesItem.LivesCount = lives; livesItem.ErrorPopup = popup; livesItem.ErrorPopupText = error; livesItem.PlotoniumGlobalText = plutonium;

        // The SpinSystem's own trigger is the pointer, over the top of the wheel.
        var spin = Add<SpinSystem>("Spin", null, false);
        // Raised 100 so the pointer collider sits exactly on slot 0, which lies at (0, 100) around
        // the wheel at the origin.
        spin.transform.position = new Vector3(0, 100, 0);
        var pointer = spin.gameObject.AddComponent<Collider2D>();
        // Adjacent slot centres are 2·100·sin 18° ≈ 62 apart, more than the pointer's 5 plus a
        // slot's 10, so at most one slot touches the pointer at a time.
        pointer.isTrigger = true; pointer.radius = 5;
        spin.JetpackXmlManager = save; spin.AudioSource = spin.gameObject.AddComponent<AudioSource>(); spin.Roulette = new AudioClip { name = "Roulette" };
        spin.Wheel = Make("Wheel", spin.transform);
        spin.Wheel.AddComponent<Image>();
        // Placed after parenting so the wheel sits at the world origin instead of following Spin's
        // offset; rotating it swings the slots around that point.
        spin.Wheel.transform.position = new Vector3(0, 0, 0);
        for (int i = 0; i < SpinTags.Length; i++)
        {
            var slot = Add<Collider2D>("Slot" + i, spin.Wheel.transform);
            slot.gameObject.tag = SpinTags[i]; slot.radius = 10;
            // Slot 0 is at 90° (the top) and each next slot is 36° further counter-clockwise, so
            // slot 1 is at 126°.
            double angle = (90 + 36 * i) * Math.PI / 180;
            slot.transform.localPosition = new Vector3((float)(100 * Math.Cos(angle)), (float)(100 * Math.Sin(angle)), 0);
        }
        spin.SpinButton = Add<Button>("SpinButton", spin.transform);
        spin.Arrows = Make("Arrows", spin.transform);
        spin.UiAnimation = spin.gameObject.AddComponent<UiAnimation>();
        spin.SpinText = Add<Text>("SpinText", spin.transform);
        // SpinText gets its own AudioSource.
        spin.SpinText.gameObject.AddComponent<AudioSource>();
        spin.PuText = Add<Text>("SpinPlutonium", spin.transform);
        spin.LivesText = Add<Text>("SpinLives", spin.transform);
        // WinFX and the ad button start hidden.
        spin.WinFX = Make("WinFX", spin.transform, false);
        spin.SpinAdsButton = Make("SpinAdsButton", spin.transform, false);
        var timer = spin.gameObject.AddComponent<SpinGenerator>();
        // Cycle time 30, at most 5 ad spins, and 1 spin added each time.
        timer.JetpackXmlManager = save; timer.OnCycleTime = 30; timer.MaxVideoAdsSpins = 5; timer.SpinAddValue = 1;
        timer.InitColor = Color.white; timer.TweenColor = Gold;
        timer.SpinsText = Add<TMP_Text>("SpinsLeft", spin.transform);
        timer.VideoAdsSpinsText = Add<TMP_Text>("AdSpinsLeft", spin.transform);
        timer.RemainingTimeText = Add<TMP_Text>("RemainingTime", spin.transform);
        timer.FillAmount = Add<Image>("TimerFill", spin.transform);
        // The spin button doubles as the timer's Container and is given an Image.
        timer.Container = spin.SpinButton.gameObject;
        timer.Container.AddComponent<Image>();
        timer.PushNotification = spin.gameObject.AddComponent<PushNotification>();

        // The worlds panel starts inactive.
        var worlds = Add<WorldManager>("Worlds", null, false);
        worlds.JetpackXmlManager = save; worlds.ConfirmColor = Green; worlds.UnconfirmColor = Color.white;
        worlds.ControlSlider = Add<Slider>("ControlSlider", worlds.transform);
        worlds.TiltButton = Add<Image>("TiltButton", worlds.transform);
        worlds.JoystickButton = Add<Image>("JoystickButton", worlds.transform);
        worlds.ControlPopup = Make("ControlPopup", worlds.transform, false);
        // The popup repeats the slider and the two buttons; each slider has its own handler,
        // Control or Control2.
        worlds.ControlSliderPopup = Add<Slider>("ControlSliderPopup", worlds.ControlPopup.transform);
        worlds.TiltButton2 = Add<Image>("TiltButton2", worlds.ControlPopup.transform);
        worlds.JoystickButton2 = Add<Image>("JoystickButton2", worlds.ControlPopup.transform);
        OnValueChanged["ControlSlider"] = (worlds.gameObject, "Control");
        OnValueChanged["ControlSliderPopup"] = (worlds.gameObject, "Control2");
        // World 2 needs 3 stars and world 3 needs 6.
        worlds.RequiredStarsWorld2 = 3; worlds.RequiredStarsWorld3 = 6;
        worlds.RequiredStarsWorld2Text = Add<TMP_Text>("World2Stars", worlds.transform);
        worlds.RequiredStarsWorld3Text = Add<TMP_Text>("World3Stars", worlds.transform);
        worlds.World2Scarf = Make("World2Scarf", worlds.transform);
        worlds.World3Scarf = Make("World3Scarf", worlds.transform);
        // RequiredScore of worlds 1 to 3, in order.
        int[] altitudes = { 0, 1500, 3000 };
        for (int i = 0; i < altitudes.Length; i++)
        {
            var world = Add<Button>("World" + (i + 1), worlds.transform);
            // Each World<n> button has a child World<n>Fill image.
            worlds.Worlds.Add(new Worlds { World = world, RequiredScore = altitudes[i], StarFillAmount = Add<Image>("World" + (i + 1) + "Fill", world.transform) });
        }
    }

    /// <summary>A level, or the Tutorial with its hints; the finish is at the top of the 5700 climb.</summary>
    static void Level(int levelNum, string nextScene, bool tutorial)
    {
        // Each level has its own DataLoader and SoundManager, but no DBInitializer.
        JetpackXmlManager save = DataLoader();
        SoundManager sound = Sound();

        // Tagged Player, which is the tag Finish's trigger checks.
        var player = new GameObject("Player") { tag = "Player" };
        var control = player.AddComponent<ControlSystem>();
        control.RB = player.AddComponent<Rigidbody2D>();
        // Starts kinematic; SetTransmitedInfo turns physics on.
        control.RB.isKinematic = true;
        player.AddComponent<Collider2D>().radius = 1;
        var info = player.AddComponent<SetTransmitedInfo>();
        info.ControlSystem = control; info.JetpackXmlManager = save; info.EUStat = player.AddComponent<EUStat>();
        // A plain GameObject, so unlike objects made by Make it has no RectTransform.
        info.JetpackHolder = new GameObject("JetpackHolder");
        info.JetpackHolder.transform.parent = player.transform;
        var shield = player.AddComponent<ShieldSystem>();
        shield.JetpackXmlManager = save;
        // The shield's particle system is a child of the player and carries its own AudioSource.
        shield.ShieldFXOn = Add<ParticleSystem>("ShieldFX", player.transform);
        shield.ShieldFXOn.gameObject.AddComponent<AudioSource>();

        var speed = Add<SpeedDisplayer>("Speedometer", null);
        speed.gameObject.AddComponent<Image>();
        // Red marks boost.
        speed.ControlSystem = control; speed.NormalColor = Color.white; speed.BoostColor = new Color(1, 0, 0);
        // The cast holds because Make always adds a RectTransform.
        speed.Indicator = (RectTransform)Make("Needle", speed.transform).transform;
        speed.SpeedText = Add<Text>("Speed", speed.transform);

        var finish = new GameObject("Finish").AddComponent<Finish>();
        // The player starts at y = 0, so ControlSystem.Altitude counts the climb from there
        // towards this height.
        finish.transform.position = new Vector3(0, 5700, 0);
        var line = finish.gameObject.AddComponent<Collider2D>();
        // The finish is a trigger with radius 100.
        line.isTrigger = true; line.radius = 100;

        // Its PlayTime starts counting when the level loads.
        var clock = new GameObject("Static").AddComponent<Static>();
        clock.GPS = new GameObject("GPS");

        var sprite = new GameObject("Sprite");
        sprite.AddComponent<SpriteRenderer>();
        var animator = sprite.AddComponent<SpriteAnimator>();
        // Four placeholder frames, switched every 0.1 s.
        animator.SwitchTime = 0.1f;
        animator.Sprites = new Sprite[4];
        for (int i = 0; i < animator.Sprites.Length; i++) animator.Sprites[i] = new Sprite { name = "Frame" + i };

        // Hidden at first; it reads the player, the finish and the clock, and NextScene comes from
        // Register's mapping.
        var score = Add<ScoreSettings>("ScorePanel", null, false);
        score.JetpackXmlManager = save; score.ControlSystem = control; score.Finish = finish; score.Static = clock; score.SoundManager = sound;
        score.NextScene = nextScene; score.LevelNum = levelNum;
        score.PlotoniumText = Add<Text>("ScorePlutonium", score.transform);
        score.AltitudeText = Add<Text>("Altitude", score.transform);
        score.BestAltitudeText = Add<Text>("BestAltitude", score.transform);
        score.LivesText = Add<Text>("ScoreLives", score.transform);
        score.GradeText = Add<Text>("Grade", score.transform);
        score.StarFillAmount = Add<Image>("StarFill", score.transform);
        // The star fill starts empty.
        score.StarFillAmount.fillAmount = 0;
        score.BestAltitudeFX = Add<Image>("BestAltitudeFX", score.transform, false);
        score.FBHolder = Make("FB", score.transform);
        score.UnityAds = Make("Ads", score.transform);

        // Only the Tutorial gets TutoManager and its tilt and joystick hints.
        if (tutorial)
        {
            var tuto = new GameObject("Tuto").AddComponent<TutoManager>();
            tuto.TiltText = Make("TiltHint", tuto.transform);
            tuto.JoystickText = Make("JoystickHint", tuto.transform);
        }
    }
}
