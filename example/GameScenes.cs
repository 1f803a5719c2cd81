/*
 * Builds each scene's hierarchy in code, creating objects and wiring them into the fields of the
 * game's controller and menu components. Game, MainMenu and SensorTestScene each assemble a whole
 * scene; MainMenu hands its canvas to Cards and GooglePlayGames for their sub-panels. The small
 * helpers above them make sounds, sprites, a tagged camera, arrow sets, particle systems and
 * sliders. Inside each builder, objects are created before anything that stores them, so shared
 * pieces can be passed along. Examples are the store menu reaching every lucky machine and the
 * unlocked-card screen reaching two owners.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// A named clip one second long; scenes tell their sounds apart only by this name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };

    /// <summary>
    /// A sprite carrying only a name, enough for components that pick or compare sprites.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Adds an AudioSource object under the parent; with no clip given it gets a new clip of the
    /// same name, so Sound("Kick", …) plays a clip named "Kick", while Sound("CoinSound", coins,
    /// Clip("coin")) plays "coin".
    /// </summary>
    static AudioSource Sound(string name, Component parent, AudioClip clip = null)
    {
        var source = Add<AudioSource>(name, parent);
        source.clip = clip ?? Clip(name);
        return source;
    }

    static Camera MainCamera(Vector3 position)
    {
        var camera = Add<Camera>("MainCamera");
        // The tag is what Unity's Camera.main lookup searches for, so components that reach the
        // camera that way find this one.
        camera.tag = "MainCamera";
        camera.transform.position = position;
        return camera;
    }

    /// <summary>A parent with the four arrows that GameController looks up by name.</summary>
    static GameController.CommandsDisplay Arrows(string name, Component parent)
    {
        var display = new GameController.CommandsDisplay { parent = Panel(name, parent, 180, 180) };
        // The arrows are children of the 180×180 panel, and the display keeps only that parent, so
        // each arrow must keep exactly these names for GameController to find it.
        foreach (var arrow in new[] { "Right", "Left", "Up", "Down" }) Picture(arrow, display.parent, "ui_panel_3");
        return display;
    }

    /// <summary>
    /// Defaults are a looping system that waits to be played; the coin effects below override these
    /// values to play once on enable.
    /// </summary>
    static UIParticleSystem Particles(string name, Component parent, bool playOnEnabled = false, bool loop = true)
    {
        var particles = Add<UIParticleSystem>(name, parent);
        particles.playOnEnabled = playOnEnabled;
        particles.loop = loop;
        return particles;
    }

    /// <summary>
    /// The canvas and camera come first because later steps store them in component fields;
    /// GameBehavior sits on the same object as GameController.
    /// </summary>
    static void Game()
    {
        var canvas = Canvas();
        canvas.gameObject.AddComponent<LoadAudioVolumes>();
        var camera = MainCamera(new Vector3(0, 1.2f, -1.6f));
        var controller = Add<GameController>("GameController");
        var behavior = controller.gameObject.AddComponent<GameBehavior>();

        behavior.camera = camera;
        behavior.trailEffect = Add<TrailRenderer>("Trail");
        // Loaded from a Resources path rather than built here, so the kick effect comes from
        // project assets.
        behavior.kickEffectPrefab = Resources.Load<GameObject>("Prefabs/Kick Effect");
        behavior.kickSounds = new[] { Clip("kick 1"), Clip("kick 2"), Clip("kick 3") };
        var sounds = New("Sounds");
        behavior.kickAudio = Sound("Kick", sounds.transform);
        behavior.slashAudio = Sound("Slash", sounds.transform);
        behavior.crowdCheerAudio = Sound("CrowdCheer", sounds.transform);
        behavior.crowdBooAudio = Sound("CrowdBoo", sounds.transform);
        // The chained assignment sets loop on both crowd sources; kick and slash stay one-shot.
        behavior.crowdCheerAudio.loop = behavior.crowdBooAudio.loop = true;

        var crowd = Add<RandomActionShot>("Crowd");
        crowd.gameObject.AddComponent<LookAtCamera>();
        crowd.transform.position = new Vector3(0, 1, 6);
        crowd.audioSource = crowd.gameObject.AddComponent<AudioSource>();
        crowd.animator = crowd.gameObject.AddComponent<Animator>();
        // Three actions: the first two use both a clip and an animation, while the third (animId
        // 3) has no clip and only animates.
        crowd.actions = new[]
        {
            new RandomActionShot.Action { audioClip = Clip("crowd chant"), animId = 1, useAudio = true, useAnimation = true },
            new RandomActionShot.Action { audioClip = Clip("crowd clap"), animId = 2, useAudio = true, useAnimation = true },
            new RandomActionShot.Action { animId = 3, useAnimation = true },
        };
        var character = Add<Animator>("Character");
        character.gameObject.AddComponent<CharacterBehavior>();

        // From here on, every object the controller drives lives under the canvas, mostly under
        // GameScreen.
        controller.canvas = canvas;
        controller.startScreen = New("StartScreen", canvas);
        Label("Text", controller.startScreen.transform, "tap_to_start");
        // GameScreen carries its own Animator plus UIReplayAnimation, and it is stored as a plain
        // GameObject.
        var gameScreen = Add<Animator>("GameScreen", canvas).gameObject;
        gameScreen.AddComponent<UIReplayAnimation>();
        controller.gameScreen = gameScreen;
        controller.pointsText = Label("Points", gameScreen.transform, "points");
        // The two side panels are 540 wide each, together the 1080×1920 size used by the
        // full-screen panels elsewhere.
        controller.rightSide = Panel("RightSide", gameScreen.transform, 540, 1920);
        controller.leftSide = Panel("LeftSide", gameScreen.transform, 540, 1920);
        var conductBar = Picture("ConductBar", controller.rightSide, "ui_panel_1");
        // Both bars are resized to 40×400; the conduct pointer and ball indicator placed in them
        // are cast to RectTransform, which the controller expects.
        conductBar.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 400);
        controller.conductPointer = (RectTransform)Picture("ConductPointer", conductBar, "ui_panel_3").transform;
        var ballBar = Picture("BallBar", controller.leftSide, "ui_panel_1");
        ballBar.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 400);
        controller.ballPositionDisplay = new GameController.BallPositionDisplay
        {
            kickAreaMark = (RectTransform)Picture("KickArea", ballBar, "ui_panel_2").transform,
            ballImage = Picture("BallIndicator", ballBar),
        };
        // This needs the ball image created in the initializer above, so it can only be set after
        // the struct is assigned.
        controller.ballPositionDisplay.ballIndicator = (RectTransform)controller.ballPositionDisplay.ballImage.transform;
        controller.commandsDisplay = Arrows("Commands", gameScreen.transform);
        // The target arrows are built like the player's arrows, but they sit inside a 200×300
        // TargetArea panel.
        controller.targetCommandsDisplay = Arrows("TargetCommands", Panel("TargetArea", gameScreen.transform, 200, 300));
        controller.feetRoot = Panel("Feet", gameScreen.transform, 200, 100);
        controller.rightFootImg = Picture("RightFoot", controller.feetRoot, "ui_panel_3");
        controller.leftFootImg = Picture("LeftFoot", controller.feetRoot, "ui_panel_3");
        controller.starParticleEffect = Particles("StarEffect", gameScreen.transform);
        controller.trashParticleEffect = Particles("TrashEffect", gameScreen.transform);

        // The game-over screen starts inactive, so a click or drag command on it or its children
        // fails Reach's active check until it is shown.
        var over = Add<UIGameOver>("GameOverScreen", canvas, active: false);
        controller.gameOverScreen = over.gameObject;
        over.controller = controller;
        over.animator = over.gameObject.AddComponent<Animator>();
        over.audioSource = over.gameObject.AddComponent<AudioSource>();
        // The two snapshots are made by name only; UIGameOver switches between them.
        over.playingSnapshot = new AudioMixerSnapshot { name = "Playing" };
        over.gameoverSnapshot = new AudioMixerSnapshot { name = "Game Over" };
        over.goldTrophySound = Clip("gold trophy");
        over.silverTrophySound = Clip("silver trophy");
        over.bronzeTrophySound = Clip("bronze trophy");
        over.newRecordSound = Clip("new record");
        over.noRecordSound = Clip("no record");
        over.goldenTrophySprite = Art("golden trophy");
        over.silverTrophySprite = Art("silver trophy");
        over.bronzeTrophySprite = Art("bronze trophy");
        over.newRecordTrophySprite = Art("new record trophy");
        over.nullTrophySprite = Art("no trophy");
        // Points and the trophy go under PointsRoot, while the texts, coin effect and the Restart
        // and Exit labels go under a separate 800×600 Panel.
        over.pointsRoot = Panel("PointsRoot", over, 800, 600);
        over.pointsText = Label("Points", over.pointsRoot, "points");
        over.newRecordText = Label("Record", over.pointsRoot, "new_record");
        over.trophyImage = Picture("Trophy", over.pointsRoot);
        over.ballImage = Picture("Ball", over.pointsRoot);
        over.panelRoot = Panel("Panel", over, 800, 600);
        over.GameOverText = Label("GameOver", over.panelRoot, "game_over");
        over.moneyWonText = Label("MoneyWon", over.panelRoot, "coins");
        // This effect plays once each time it is enabled, unlike the game screen's looping star
        // and trash effects.
        over.coinsParticle = Particles("CoinsEffect", over.panelRoot, playOnEnabled: true, loop: false);
        Label("Restart", over.panelRoot, "restart", "ui_text_1");
        Label("Exit", over.panelRoot, "exit", "ui_text_1");
        // The rate-us prompt starts hidden, and its MoreGamesLink gets an empty games array.
        over.rateUsMessage = Panel("RateUs", over, 800, 400, active: false);
        over.rateUsMessage.gameObject.AddComponent<MoreGamesLink>().games = new MoreGamesLink.GameSett[0];
        Label("Message", over.rateUsMessage, "rate_us_message");
        Label("RateUs", over.rateUsMessage, "rate_us", "ui_text_1");
        Label("NotNow", over.rateUsMessage, "not_now", "ui_text_1");
    }

    /// <summary>A slider whose onValueChanged calls the handler, as the editor wires it.</summary>
    static Slider SliderIn(string name, Component parent, bool snapping, UnityAction<float> changed)
    {
        // Snapping sliders get UISliderSnap on the same object.
        var slider = Add<Slider>(name, parent);
        if (snapping) slider.gameObject.AddComponent<UISliderSnap>();
        // Because the listener is attached here, setting the slider's value from a drag command
        // reaches the handler just as a player's drag would.
        slider.onValueChanged.AddListener(changed);
        return slider;
    }

    static UIGameSettings.SliderSelection Selection(string name, Component parent, string left, string right, UnityAction<float> changed)
    {
        // Always a snapping slider, with a Left and a Right button picture under it, each labelled
        // with one of the two given texts.
        var selection = new UIGameSettings.SliderSelection { slider = SliderIn(name, parent, true, changed) };
        selection.leftImage = Picture("Left", selection.slider, "ui_button");
        Label("Text", selection.leftImage, left, "ui_text_1");
        selection.rightImage = Picture("Right", selection.slider, "ui_button");
        Label("Text", selection.rightImage, right, "ui_text_1");
        return selection;
    }

    /// <summary>
    /// The canvas carries LoadAudioVolumes, as the game scene's does; the main, settings, cards,
    /// records and options panels all hang under the Menu object.
    /// </summary>
    static void MainMenu()
    {
        var canvas = Canvas();
        canvas.gameObject.AddComponent<LoadAudioVolumes>();
        // The background starts at 0.8 alpha through SetGraphicAlpha.
        Picture("Background", canvas, "ui_background").gameObject.AddComponent<SetGraphicAlpha>().startAlpha = 0.8f;
        var menu = Add<MainMenuController>("Menu", canvas);
        menu.camera = MainCamera(new Vector3(0, 1, -3)).transform;
        menu.animator = menu.gameObject.AddComponent<Animator>();
        menu.gameObject.AddComponent<UIButtonClickSound>();

        menu.mainMenu = Panel("MainPanel", menu, 1080, 1920);
        foreach (var item in new[] { "play", "cards", "records", "options" }) Label(item, menu.mainMenu, item, "ui_text_1");
        // Two scene-specific texts, keyed by scene name, for the Special label.
        Label("Special", menu.mainMenu, "special_text").gameObject.AddComponent<SpecialTextTranslation>().translations = new[]
        {
            new SpecialTextTranslation.Translation { sceneName = "brazil", specialText = "Samba football!" },
            new SpecialTextTranslation.Translation { sceneName = "halloween", specialText = "Boo! Keep it up!" },
        };
        menu.adsFreeButton = Panel("AdsFree", menu.mainMenu, 200, 100);
        Label("Text", menu.adsFreeButton, "ads_free", "ui_text_1");
        // Share is a FacebookManager object whose only child is its label.
        Label("Text", Add<FacebookManager>("Share", menu.mainMenu), "share", "ui_text_1");
        var moreGames = Add<MoreGamesLink>("MoreGames", menu.mainMenu);
        moreGames.gameImage = Picture("Image", moreGames);
        moreGames.games = new[]
        {
            new MoreGamesLink.GameSett { name = "Free Kicks", storeId = "com.example.freekicks", image = Art("free kicks") },
            new MoreGamesLink.GameSett { name = "Penalties", storeId = "com.example.penalties", image = Art("penalties") },
        };
        Label("Text", moreGames, "more_games", "ui_text_1");
        moreGames.gameObject.AddComponent<UIButtonClickSound>();

        menu.settings0Menu = Panel("SettingsPanel", menu, 1080, 1920);
        // UIGameSettings and UITutorialMenu share the settings panel object, and the slider
        // handlers below are bound to this settings instance, so it must exist first.
        var settings = menu.settings0Menu.gameObject.AddComponent<UIGameSettings>();
        var tutorial = menu.settings0Menu.gameObject.AddComponent<UITutorialMenu>();
        menu.settings0Menu.gameObject.AddComponent<UIButtonClickSound>();
        tutorial.gameSettings = Panel("GameSettings", menu.settings0Menu, 1080, 1920);
        // Hand, Moviments and Difficulty are two-sided snapping selections; sensitivity below uses
        // a plain, non-snapping slider.
        settings.hand = Selection("Hand", tutorial.gameSettings, "left_handed", "right_handed", settings.HandSliderChanged);
        settings.moviments = Selection("Moviments", tutorial.gameSettings, "no_moviments", "moviments", settings.MovimentsSliderChanged);
        settings.difficulty = Selection("Difficulty", tutorial.gameSettings, "easy", "hard", settings.DifficultySliderChanged);
        settings.sensibility = Panel("Sensitivity", tutorial.gameSettings, 800, 100);
        Label("Text", settings.sensibility, "sensitivity");
        // The sensitivity slider has no UISliderSnap, so its value stays wherever it is set.
        settings.sensibilitySlider = SliderIn("Slider", settings.sensibility, false, settings.SensitivitySliderChanged);
        var style = Add<StyleIndicatorAnimation>("StyleIndicator", tutorial.gameSettings);
        // The pointer is a 40×20 panel inside a 40×400 bar, the same bar size as in the game
        // scene.
        style.pointer = Panel("Pointer", Panel("Bar", style, 40, 400), 40, 20);
        style.starParticle = Particles("StarEffect", style);
        style.trashParticle = Particles("TrashEffect", style);
        Label("Play", tutorial.gameSettings, "play", "ui_text_1");
        tutorial.tutorial = Panel("Tutorial", menu.settings0Menu, 1080, 1920);
        Label("Text", tutorial.tutorial, "tutorial");
        Label("GotIt", tutorial.tutorial, "got_it", "ui_text_1");
        tutorial.computerTutorial = Panel("ComputerTutorial", menu.settings0Menu, 1080, 1920);
        Label("Text", tutorial.computerTutorial, "computer_tutorial");

        menu.ballsMenu = Panel("CardsPanel", menu, 1080, 1920);
        Cards(menu.ballsMenu, canvas);

        menu.recordsMenu = Panel("RecordsPanel", menu, 1080, 1920);
        var records = menu.recordsMenu.gameObject.AddComponent<UIRecordsMenu>();
        menu.recordsMenu.gameObject.AddComponent<UIButtonClickSound>();
        var easy = Panel("Easy", records, 500, 1000);
        Label("Title", easy, "easy_mode");
        // Ten labels named "1" to "10" per mode hold the easy and hard record lists.
        records.easyModeTexts = Enumerable.Range(1, 10).Select(i => Label(i.ToString(), easy, "points")).ToArray();
        var hard = Panel("Hard", records, 500, 1000);
        Label("Title", hard, "hard_mode");
        records.hardModeTexts = Enumerable.Range(1, 10).Select(i => Label(i.ToString(), hard, "points")).ToArray();
        records.worldwideButton = Add<Button>("Worldwide", records);
        Label("Text", records.worldwideButton, "worldwide", "ui_text_1");

        menu.optionsMenu = Panel("OptionsPanel", menu, 1080, 1920);
        var options = menu.optionsMenu.gameObject.AddComponent<UIOptionsMenu>();
        menu.optionsMenu.gameObject.AddComponent<UIButtonClickSound>();
        options.musicVolumeSlider = SliderIn("Music", options, false, options.SetMusicVolume);
        Label("Text", options.musicVolumeSlider, "music");
        options.soundsVolumeSlider = SliderIn("Sounds", options, false, options.SetSoundsVolume);
        Label("Text", options.soundsVolumeSlider, "sounds");
        options.showTutorialToggle = Add<Toggle>("ShowTutorial", options);
        Label("Text", options.showTutorialToggle, "show_tutorial");
        // A scrollbar snapped to three points.
        Add<Scrollbar>("Scrollbar", options).gameObject.AddComponent<UIScrollbarSnap>().points = 3;
        var languages = Add<ItemsSnap>("Languages", options);
        var list = languages.GetComponent<ScrollRect>();
        list.viewport = Panel("Viewport", languages, 600, 180);
        // Three 180-high items with 20 spacing fill 3×180 + 2×20 = 580, the content height; the
        // viewport is 180 high, so one language shows at a time, and Drag clamps the content's y
        // to ±(580 − 180)/2 = ±200.
        list.content = Panel("Content", list.viewport, 600, 580);
        list.content.gameObject.AddComponent<VerticalLayoutGroup>().spacing = 20;
        // Each language label is resized to one full viewport, 600×180.
        foreach (var language in new[] { "english", "portuguese", "spanish" })
            ((RectTransform)Label(language, list.content, language).transform).sizeDelta = new Vector2(600, 180);
        Label("Language", options, "language");

        var coins = Add<UICoinsDisplay>("Coins", canvas);
        coins.animator = coins.gameObject.AddComponent<Animator>();
        coins.coinSound = Sound("CoinSound", coins, Clip("coin"));
        coins.text = Label("Text", coins, "points");
        GooglePlayGames(canvas, records);
    }

    /// <summary>A carousel: a ScrollRect whose content, with a VerticalLayoutGroup, holds the cards.</summary>
    static UIItemSnap Carousel(string name, Component parent)
    {
        // The ScrollRect is fetched from the UIItemSnap object and wired to a viewport and a
        // content of the same 320×460 size.
        var snap = Add<UIItemSnap>(name, parent);
        var scroll = snap.GetComponent<ScrollRect>();
        scroll.viewport = Panel("Viewport", snap, 320, 460);
        scroll.content = Panel("Content", scroll.viewport, 320, 460);
        var layout = scroll.content.gameObject.AddComponent<VerticalLayoutGroup>();
        layout.spacing = 40;
        // As built, content and viewport are both 460 high, so Drag's clamp margin is (460 −
        // 460)/2 = 0 until the content's size changes.
        layout.padding = new RectOffset { top = 20, bottom = 20 };
        return snap;
    }

    static UILuckyMachine Machine(string name, Component parent, RectTransform store, RectTransform root)
    {
        // Each machine starts inactive and keeps the store menu and the lucky menu's root for its
        // own use.
        var machine = Add<UILuckyMachine>(name, parent, active: false);
        machine.storeMenu = store;
        machine.menuRoot = root;
        // Three reels, Reel1 to Reel3, each a picture with its own Animator.
        machine.roulettes = Enumerable.Range(1, 3).Select(i =>
        {
            var reel = Picture("Reel" + i, machine);
            return new UILuckyMachine.Roulette { image = reel, animator = reel.gameObject.AddComponent<Animator>() };
        }).ToArray();
        machine.leverImage = Picture("Lever", machine);
        machine.leverNormalSprite = Art("lever");
        machine.leverPulledSprite = Art("lever pulled");
        // Only the background sound loops; the roulette, lever, won and no-coins sounds are
        // one-shot.
        machine.backgroundSound = Sound("BackgroundSound", machine);
        machine.backgroundSound.loop = true;
        machine.rouletteSound = Sound("RouletteSound", machine);
        machine.leverSound = Sound("LeverSound", machine);
        machine.wonSound = Sound("WonSound", machine);
        machine.noCoinsSound = Sound("NoCoinsSound", machine);
        machine.hitSprite = Art("hit");
        machine.coinSprite = Art("coin");
        machine.nothingSprite = Art("nothing");
        Label("Spin", machine, "spin", "ui_text_1");
        return machine;
    }

    /// <summary>
    /// The cards panel gets tab switching between two carousels, Yours and Store, plus the store,
    /// lucky machine, unlocked-card and secret-card objects on the canvas.
    /// </summary>
    static void Cards(RectTransform panel, Canvas canvas)
    {
        var tabs = panel.gameObject.AddComponent<UITabMenu>();
        var yours = Carousel("Yours", panel);
        var store = Carousel("Store", panel);
        var cards = panel.gameObject.AddComponent<UICardsMenu>();
        panel.gameObject.AddComponent<UIButtonClickSound>();
        // Tab 0 is Yours and tab 1 is Store; the labels below index them that way.
        tabs.tabs = new[]
        {
            new UITabMenu.Tab { mainArea = (RectTransform)yours.transform, buttonBackground = Picture("YoursTab", panel, "ui_panel_2") },
            new UITabMenu.Tab { mainArea = (RectTransform)store.transform, buttonBackground = Picture("StoreTab", panel, "ui_panel_2") },
        };
        Label("Text", tabs.tabs[0].buttonBackground, "yours", "ui_text_1");
        Label("Text", tabs.tabs[1].buttonBackground, "store", "ui_text_1");
        cards.yoursItemSelection = yours;
        cards.storeItemSelection = store;
        // The card areas are each carousel's ScrollRect content, so the cards go where the
        // carousel's layout arranges them.
        cards.yoursCardsArea = yours.GetComponent<ScrollRect>().content;
        cards.storeCardsArea = store.GetComponent<ScrollRect>().content;
        cards.getOnGooglePlayMessage = Panel("GetOnGooglePlay", panel, 800, 300, active: false);
        Label("Text", cards.getOnGooglePlayMessage, "get_on_google_play");
        cards.selectButton = Add<Button>("Select", panel);
        cards.selectImage = cards.selectButton.gameObject.AddComponent<Image>();
        cards.selectText = Label("Text", cards.selectButton, "select", "ui_text_1");
        cards.selectSprite = Art("select");
        cards.buySprite = Art("buy");

        // The store menu is created before the machines because each machine stores its transform.
        var storeMenu = Add<UIStoreMenu>("StoreMenu", canvas, active: false);
        storeMenu.gameObject.AddComponent<UIButtonClickSound>();
        storeMenu.purchaser = storeMenu.gameObject.AddComponent<Purchaser>();
        storeMenu.videoRewardButton = Add<Button>("Video", storeMenu);
        storeMenu.videoRewardText = Label("Text", storeMenu.videoRewardButton, "load", "ui_text_1");
        storeMenu.storeButtons = Panel("Packs", storeMenu, 1000, 1200, active: false);
        // Eight price labels, Price1 to Price8, sit inside the Packs panel, which starts inactive.
        storeMenu.prices = Enumerable.Range(1, 8).Select(i => Label("Price" + i, storeMenu.storeButtons, "loading", "ui_text_1")).ToArray();
        storeMenu.loadingStoreText = (RectTransform)Label("Loading", storeMenu, "loading").transform;
        Label("Restore", storeMenu, "restore_purchases", "ui_text_1");
        Label("Close", storeMenu, "close", "ui_text_1");

        var lucky = Add<UILuckyMachineMenu>("LuckyMachine", canvas, active: false);
        lucky.gameObject.AddComponent<UIButtonClickSound>();
        cards.luckyMachineMenu = lucky;
        lucky.mainPanel = Panel("Machines", lucky, 1000, 1400);
        var root = (RectTransform)lucky.transform;
        // Four machines, Level0 to Level3, all under the Machines panel, are then assigned in
        // order to the menu's four level fields.
        var machines = Enumerable.Range(0, 4).Select(level => Machine("Level" + level, lucky.mainPanel, (RectTransform)storeMenu.transform, root)).ToArray();
        (lucky.machineLevel0, lucky.machineLevel1, lucky.machineLevel2, lucky.machineLevel3) = (machines[0], machines[1], machines[2], machines[3]);
        lucky.coinsParticle = Particles("CoinsEffect", lucky, loop: false);
        Label("Close", lucky, "close", "ui_text_1");

        // One unlocked-card screen is shared by the lucky machine menu and the secret card
        // unlocker.
        var unlocked = Add<UICardUnlockedScreen>("CardUnlocked", canvas, active: false);
        unlocked.winnerSound = Sound("WinnerSound", unlocked);
        unlocked.cardParent = Panel("Card", unlocked, 600, 840);
        Label("Text", unlocked, "card_unlocked");
        lucky.cardUnlockedScreen = unlocked;

        // SecretCards sits on the canvas itself, not in the cards panel, and reaches the cards
        // menu through its field.
        var secret = Add<SecretCardUnlocker>("SecretCards", canvas);
        secret.cardUnlockedScreen = unlocked;
        secret.cardsMenu = cards;
    }

    /// <summary>
    /// The login and error panels start inactive and sit under the manager on the canvas.
    /// </summary>
    static void GooglePlayGames(Canvas canvas, UIRecordsMenu records)
    {
        var manager = Add<GooglePlayGamesManager>("GooglePlayGames", canvas);
        manager.gameObject.AddComponent<UIButtonClickSound>();
        manager.userText = Label("User", manager, "hello");
        manager.userImage = Picture("Picture", manager);
        manager.logginMenu = Panel("Login", manager, 900, 600, active: false);
        Label("Text", manager.logginMenu, "sign_in_message");
        Label("SignIn", manager.logginMenu, "sign_in", "ui_text_1");
        Label("Close", manager.logginMenu, "close", "ui_text_1");
        manager.loginErrorMessage = Panel("LoginError", manager, 900, 300, active: false);
        Label("Text", manager.loginErrorMessage, "sign_in_error");
    }
    /// <summary>
    /// A named Rigidbody object placed at a world position.
    /// </summary>
    static Rigidbody Ball(string name, Vector3 position)
    {
        var ball = Add<Rigidbody>(name);
        ball.transform.position = position;
        return ball;
    }

    /// <summary>The developers' scene: the kick prototypes, each with its own ball, and the sensor graph.</summary>
    static void SensorTestScene()
    {
        // Uses the same camera position as the game scene; SensorTest is a bare object.
        var camera = MainCamera(new Vector3(0, 1.2f, -1.6f));
        Add<SensorTest>("SensorTest");

        // The old behavior gets its own ball, above and ahead of the origin, and a separate
        // camera-position marker at (0, 1, -2).
        var old = Add<GameBehavior_Old>("GameBehaviorOld");
        old.camera = camera;
        old.ball = Ball("OldBall", new Vector3(0, 1.8f, 1)).gameObject;
        old.cameraPosition = New("CameraPosition").transform;
        old.cameraPosition.position = new Vector3(0, 1, -2);
        old.trailEffect = Add<TrailRenderer>("Trail");
        var character = Add<Animator>("Character");
        old.character = character.gameObject;
        character.gameObject.AddComponent<CharacterBehavior>();
        // TesteCode turns a head 1.6 above the character root toward the old behavior's ball.
        var look = character.gameObject.AddComponent<TesteCode>();
        look.characterRoot = character.transform;
        look.head = New("Head", character).transform;
        look.head.localPosition = new Vector3(0, 1.6f, 0);
        look.target = old.ball.transform;

        // Four prototype balls sit in a row at x = -1, -0.5, 0.5 and 1, all at height 0.4;
        // PlayerControl is given its own Rigidbody and debug mode.
        var control = Ball("PlayerControlBall", new Vector3(-1, 0.4f, 1)).gameObject.AddComponent<PlayerControl>();
        control.ball = control.GetComponent<Rigidbody>();
        control.debug = true;
        Ball("BallKickBall", new Vector3(-0.5f, 0.4f, 1)).gameObject.AddComponent<BallKick>();
        Ball("BallKickerBall", new Vector3(0.5f, 0.4f, 1)).gameObject.AddComponent<BallKicker>();
        // This one is a BallAttributes object, not a Rigidbody, and PlayerControl2 on it uses it
        // as its ball.
        var control2 = Add<BallAttributes>("PlayerControl2Ball");
        control2.transform.position = new Vector3(1, 0.4f, 1);
        var reach = control2.gameObject.AddComponent<PlayerControl2>();
        reach.ball = control2;
        // The reach curve rises linearly from 0.5 at 0 to 1 at 1.
        reach.reachCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1));
    }
}
