using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Sprite Art(string name) => new Sprite { name = name };

    static AudioSource Sound(string name, Component parent, AudioClip clip = null)
    {
        var source = Add<AudioSource>(name, parent);
        source.clip = clip ?? Clip(name);
        return source;
    }

    static Camera MainCamera(Vector3 position)
    {
        var camera = Add<Camera>("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = position;
        return camera;
    }

    /// <summary>A parent with the four arrows that GameController looks up by name.</summary>
    static GameController.CommandsDisplay Arrows(string name, Component parent)
    {
        var display = new GameController.CommandsDisplay { parent = Panel(name, parent, 180, 180) };
        foreach (var arrow in new[] { "Right", "Left", "Up", "Down" }) Picture(arrow, display.parent, "ui_panel_3");
        return display;
    }

    static UIParticleSystem Particles(string name, Component parent, bool playOnEnabled = false)
    {
        var particles = Add<UIParticleSystem>(name, parent);
        particles.playOnEnabled = playOnEnabled;
        return particles;
    }

    static void Game()
    {
        var canvas = Canvas();
        canvas.gameObject.AddComponent<LoadAudioVolumes>();
        var camera = MainCamera(new Vector3(0, 1.2f, -1.6f));
        var controller = Add<GameController>("GameController");
        var behavior = controller.gameObject.AddComponent<GameBehavior>();

        behavior.camera = camera;
        behavior.trailEffect = Add<TrailRenderer>("Trail");
        behavior.kickEffectPrefab = Resources.Load<GameObject>("Prefabs/Kick Effect");
        behavior.kickSounds = new[] { Clip("kick 1"), Clip("kick 2"), Clip("kick 3") };
        var sounds = New("Sounds");
        behavior.kickAudio = Sound("Kick", sounds.transform);
        behavior.slashAudio = Sound("Slash", sounds.transform);
        behavior.crowdCheerAudio = Sound("CrowdCheer", sounds.transform);
        behavior.crowdBooAudio = Sound("CrowdBoo", sounds.transform);
        behavior.crowdCheerAudio.loop = behavior.crowdBooAudio.loop = true;

        var crowd = Add<RandomActionShot>("Crowd");
        crowd.gameObject.AddComponent<LookAtCamera>();
        crowd.transform.position = new Vector3(0, 1, 6);
        crowd.audioSource = crowd.gameObject.AddComponent<AudioSource>();
        crowd.animator = crowd.gameObject.AddComponent<Animator>();
        crowd.actions = new[]
        {
            new RandomActionShot.Action { audioClip = Clip("crowd chant"), animId = 1, useAudio = true, useAnimation = true },
            new RandomActionShot.Action { audioClip = Clip("crowd clap"), animId = 2, useAudio = true, useAnimation = true },
            new RandomActionShot.Action { animId = 3, useAnimation = true },
        };
        var character = Add<Animator>("Character");
        character.gameObject.AddComponent<CharacterBehavior>();

        controller.canvas = canvas;
        controller.startScreen = New("StartScreen", canvas);
        Label("Text", controller.startScreen.transform, "tap_to_start");
        var gameScreen = Add<Animator>("GameScreen", canvas).gameObject;
        gameScreen.AddComponent<UIReplayAnimation>();
        controller.gameScreen = gameScreen;
        controller.pointsText = Label("Points", gameScreen.transform, "points");
        controller.rightSide = Panel("RightSide", gameScreen.transform, 540, 1920);
        controller.leftSide = Panel("LeftSide", gameScreen.transform, 540, 1920);
        var conductBar = Picture("ConductBar", controller.rightSide, "ui_panel_1");
        conductBar.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 400);
        controller.conductPointer = (RectTransform)Picture("ConductPointer", conductBar, "ui_panel_3").transform;
        var ballBar = Picture("BallBar", controller.leftSide, "ui_panel_1");
        ballBar.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 400);
        controller.ballPositionDisplay = new GameController.BallPositionDisplay
        {
            kickAreaMark = (RectTransform)Picture("KickArea", ballBar, "ui_panel_2").transform,
            ballImage = Picture("BallIndicator", ballBar),
        };
        controller.ballPositionDisplay.ballIndicator = (RectTransform)controller.ballPositionDisplay.ballImage.transform;
        controller.commandsDisplay = Arrows("Commands", gameScreen.transform);
        controller.targetCommandsDisplay = Arrows("TargetCommands", Panel("TargetArea", gameScreen.transform, 200, 300));
        controller.feetRoot = Panel("Feet", gameScreen.transform, 200, 100);
        controller.rightFootImg = Picture("RightFoot", controller.feetRoot, "ui_panel_3");
        controller.leftFootImg = Picture("LeftFoot", controller.feetRoot, "ui_panel_3");
        controller.starParticleEffect = Particles("StarEffect", gameScreen.transform);
        controller.trashParticleEffect = Particles("TrashEffect", gameScreen.transform);

        var over = Add<UIGameOver>("GameOverScreen", canvas, active: false);
        controller.gameOverScreen = over.gameObject;
        over.controller = controller;
        over.animator = over.gameObject.AddComponent<Animator>();
        over.audioSource = over.gameObject.AddComponent<AudioSource>();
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
        over.pointsRoot = Panel("PointsRoot", over, 800, 600);
        over.pointsText = Label("Points", over.pointsRoot, "points");
        over.newRecordText = Label("Record", over.pointsRoot, "new_record");
        over.trophyImage = Picture("Trophy", over.pointsRoot);
        over.ballImage = Picture("Ball", over.pointsRoot);
        over.panelRoot = Panel("Panel", over, 800, 600);
        over.GameOverText = Label("GameOver", over.panelRoot, "game_over");
        over.moneyWonText = Label("MoneyWon", over.panelRoot, "coins");
        over.coinsParticle = Particles("CoinsEffect", over.panelRoot, playOnEnabled: true);
        Label("Restart", over.panelRoot, "restart", "ui_text_1");
        Label("Exit", over.panelRoot, "exit", "ui_text_1");
        over.rateUsMessage = Panel("RateUs", over, 800, 400, active: false);
        over.rateUsMessage.gameObject.AddComponent<MoreGamesLink>().games = new MoreGamesLink.GameSett[0];
        Label("Message", over.rateUsMessage, "rate_us_message");
        Label("RateUs", over.rateUsMessage, "rate_us", "ui_text_1");
        Label("NotNow", over.rateUsMessage, "not_now", "ui_text_1");
    }

    static void MainMenu() { }
    static void SensorTestScene() { }
}
