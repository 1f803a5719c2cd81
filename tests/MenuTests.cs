/*
 * The tests play the game through the splash to the main menu, then call menu methods, drag
 * sliders and carousels, and read the panels, the camera, the animator, audio mixer values, shown
 * texts and the captured log. Menu() returns a game that is already on the main menu. Several
 * tests call game.Start() on the same data folder to check that an earlier choice comes back after
 * a new launch. Together the tests cover panel switching, game settings and how the Game scene
 * uses them, records, options, coins and music, sharing and links, theme colours and alpha
 * handling.
 */
using System.IO;
using System.Linq;
using GameSettings;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>A later start, with the language chosen before: the splash goes through loading to the main menu.</summary>
    static Game Menu()
    {
        var game = new Game(languageChosen: true);
        // The splash and loading take a little over four seconds of game time before the main menu
        // becomes the active scene.
        game.Run("wait 4.2");
        Assert.Equal("Main Menu", Game.Scene);
        return game;
    }

    /// <summary>
    /// Commands.Find also returns inactive objects, because the tests read activeSelf as false on
    /// what it finds.
    /// </summary>
    static GameObject Panel(string name) => Commands.Find("Canvas/Menu/" + name);

    [Fact]
    public void SetMenuTurnsTheCameraAndShowsOnlyThatPanel()
    {
        using var game = Menu();
        // panels, turns and inputs are indexed by the menu number passed to SetMenu. For example,
        // menu 1, settings, turns the camera 45° about y and sets the animator input to (1, 0),
        // while menu 3, records, pitches it by -45° about x with input (0, 1).
        var panels = new[] { "MainPanel", "SettingsPanel", "CardsPanel", "RecordsPanel", "OptionsPanel" };
        var turns = new[] { Vector3.forward, Quaternion.Euler(0, 45, 0) * Vector3.forward, Quaternion.Euler(0, -45, 0) * Vector3.forward,
            Quaternion.Euler(-45, 0, 0) * Vector3.forward, Quaternion.Euler(45, 0, 0) * Vector3.forward };
        var inputs = new[] { (0f, 0f), (1f, 0f), (-1f, 0f), (0f, 1f), (0f, -1f) };
        var animator = Game.Find<Animator>("Canvas/Menu");
        // Menu 0 comes last, so the loop also checks the return to the main panel.
        foreach (int menu in new[] { 1, 2, 3, 4, 0 })
        {
            game.Run("click Canvas/Menu SetMenu " + menu);
            // The target panel is active right after the click. The other panels are only all off
            // once the two-second transition has passed.
            Assert.True(Panel(panels[menu]).activeSelf);
            game.Run("wait 2");
            Assert.Equal(new[] { panels[menu] }, panels.Where(p => Panel(p).activeSelf));
            Assert.InRange(Vector3.Angle(Camera.main.transform.rotation * Vector3.forward, turns[menu]), 0, 5);
            Assert.Equal(inputs[menu].Item1, animator.GetFloat("horizontal"), 1);
            Assert.Equal(inputs[menu].Item2, animator.GetFloat("vertical"), 1);
        }
        // The AdsFree button shows until adsFree is set. The menu reads that flag when the scene
        // loads again.
        Assert.True(Panel("MainPanel/AdsFree").activeSelf);
        MainSettings.adsFree = true;
        game.Run("load Main Menu", "wait 0.1");
        Assert.False(Panel("MainPanel/AdsFree").activeSelf);
    }

    [Fact]
    public void GameSettingsAreSavedAndPlayed()
    {
        using var game = Menu();
        game.Run("click Canvas/Menu SetMenu 1", "wait 2");
        // The first time settings opens, the tutorial panel shows in place of the game settings.
        // Only after SetShowTutorial false, and leaving and reopening the panel, does GameSettings
        // appear.
        Assert.True(Panel("SettingsPanel/Tutorial").activeSelf);
        Assert.False(Panel("SettingsPanel/GameSettings").activeSelf);
        game.Run("click Canvas/Menu/SettingsPanel SetShowTutorial false", "click Canvas/Menu SetMenu 0", "wait 2", "click Canvas/Menu SetMenu 1");
        Assert.True(Panel("SettingsPanel/GameSettings").activeSelf);
        // Hand 0 picks the left hand. The Left button then gets the theme's button colour at full
        // alpha, and the Right button is dimmed to 0.5.
        game.Run("click Canvas/Menu/SettingsPanel HandSliderChanged 0", "click Canvas/Menu/SettingsPanel MovimentsSliderChanged 1",
            "click Canvas/Menu/SettingsPanel DifficultySliderChanged 1", "click Canvas/Menu/SettingsPanel SensitivitySliderChanged 0.3");
        var theme = MainSettings.scenes[0].theme;
        Assert.Equal(theme.buttonColor.r, Game.Find<Image>("Canvas/Menu/SettingsPanel/GameSettings/Hand/Left").color.r);
        Assert.Equal(1f, Game.Find<Image>("Canvas/Menu/SettingsPanel/GameSettings/Hand/Left").color.a);
        Assert.Equal(0.5f, Game.Find<Image>("Canvas/Menu/SettingsPanel/GameSettings/Hand/Right").color.a);

        // A new launch on the same data folder. A sensitivity that reads back as 0.3 shows the
        // settings were saved.
        game.Start();
        game.Run("wait 4.2");
        Assert.Equal(0.3f, MainSettings.sensitivity, 3);
        // LoadGame from the settings panel needs a little over three seconds before the Game scene
        // is active.
        game.Run("click Canvas/Menu SetMenu 1", "click Canvas/Menu/SettingsPanel LoadGame", "wait 3.1");
        Assert.Equal("Game", Game.Scene);
        var behavior = SceneSingleton<GameBehavior>.instance;
        // The Game scene takes up the settings chosen above: a kick height of 0.5, the feet shown,
        // and the conduct bar on the left side, mirrored by an x scale of -1.
        Assert.Equal(0.5f, behavior.maxHeight2Kick, 3);
        Assert.True(Commands.Find("Canvas/GameScreen/Feet").activeSelf);
        Assert.Equal("LeftSide", Commands.Find("Canvas/GameScreen/LeftSide/ConductBar").transform.parent.name);
        Assert.Equal(-1f, Commands.Find("Canvas/GameScreen/LeftSide/ConductBar").transform.localScale.x);
    }

    [Fact]
    public void ADraggedSliderSnapsToItsEndAndADraggedCarouselToTheNextCard()
    {
        using var game = new Game(languageChosen: true);
        MainSettings.scenes[1].released = true;
        // The tutorial panel is hidden and the game settings are shown directly, so the hand
        // slider can be dragged without first turning the tutorial off.
        game.Run("wait 4.2", "click Canvas/Menu SetMenu 1", "wait 2", "click Canvas/Menu/SettingsPanel/Tutorial SetActive false",
            "click Canvas/Menu/SettingsPanel/GameSettings SetActive true", "drag Canvas/Menu/SettingsPanel/GameSettings/Hand 0.3", "wait 1");
        // Released at 0.3, the slider snaps to its nearer end, 0, which sets the left hand and
        // brightens the Left button.
        Assert.Equal(0f, Game.Find<Slider>("Canvas/Menu/SettingsPanel/GameSettings/Hand").value, 1);
        Assert.Equal(1f, Game.Find<Image>("Canvas/Menu/SettingsPanel/GameSettings/Hand/Left").color.a, 1);
        Assert.True(MainSettings.leftHanded);
        // A drag on an object with none of those components prints a message instead of failing.
        Assert.Contains("has no Slider, Scrollbar or ScrollRect", game.Run("drag Canvas/Menu/SettingsPanel 0.3"));

        // A drag of 460 units moves the carousel one card on, and Select then makes card 1 the
        // current scene.
        game.Run("click Canvas/Menu SetMenu 2", "wait 2", "drag Canvas/Menu/CardsPanel/Yours 460", "wait 1");
        Assert.Equal(1, Game.Find<UIItemSnap>("Canvas/Menu/CardsPanel/Yours").selectedItem);
        game.Run("click Canvas/Menu/CardsPanel Select", "wait 0.1");
        Assert.Equal(1, MainSettings.currentScene);

        // A drag of 3000 units goes far past the cards. The selection still stays on 1, and no
        // command prints an exception.
        string past = game.Run("click Canvas/Menu SetMenu 2", "wait 2", "drag Canvas/Menu/CardsPanel/Yours 3000", "wait 1", "click Canvas/Menu/CardsPanel Select", "wait 0.1");
        Assert.Equal(1, Game.Find<UIItemSnap>("Canvas/Menu/CardsPanel/Yours").selectedItem);
        Assert.DoesNotContain("Exception", past);
    }

    [Fact]
    public void RecordsShowTheSavedRounds()
    {
        using var game = new Game(languageChosen: true);
        // Records are saved before launch: 42 in easy and 7 in hard. The hard list's second place,
        // which was never filled, shows 0.
        MainSettings.AddRecord(42, true);
        MainSettings.AddRecord(7, false);
        game.Run("wait 4.2", "click Canvas/Menu SetMenu 3", "wait 2");
        // "show" prints each visible text as "path: text".
        string shown = game.Run("show");
        Assert.Contains("Canvas/Menu/RecordsPanel/Easy/1: 42", shown);
        Assert.Contains("Canvas/Menu/RecordsPanel/Hard/1: 7", shown);
        Assert.Contains("Canvas/Menu/RecordsPanel/Hard/2: 0", shown);
    }

    [Fact]
    public void OptionsSetTheMixerTheLanguageTheTutorialAndSnap()
    {
        using var game = Menu();
        // The mixer values are in decibels. A music volume of 0.5 sets both music groups to -40, a
        // sound volume of 0 sets both fx groups to -80, and a volume of 1 below gives 0.
        game.Run("click Canvas/Menu SetMenu 4", "click Canvas/Menu/OptionsPanel SetMusicVolume 0.5", "click Canvas/Menu/OptionsPanel SetSoundsVolume 0");
        var mixer = MainSettings.mainAudioMixer;
        foreach (var (name, value) in new[] { ("game_musics", -40f), ("ui_musics", -40f), ("game_sounds_fx", -80f), ("ui_sounds_fx", -80f) })
        {
            Assert.True(mixer.GetFloat(name, out float set));
            Assert.Equal(value, set, 3);
        }
        game.Run("click Canvas/Menu/OptionsPanel SetShowTutorial false", "click Canvas/Menu/OptionsPanel SetMusicVolume 1");
        Assert.False(MainSettings.showTutorial);
        Assert.True(mixer.GetFloat("game_musics", out float full));
        Assert.Equal(0, full, 3);

        // Released at 0.4, the options scrollbar settles at 0.5 within two seconds.
        game.Run("drag Canvas/Menu/OptionsPanel/Scrollbar 0.4", "wait 2");
        Assert.Equal(0.5f, Game.Find<Scrollbar>("Canvas/Menu/OptionsPanel/Scrollbar").value, 2);

        // The language switch takes effect at once: the play button reads "Jugar" without a
        // reload.
        game.Run("click Canvas/Menu/OptionsPanel SetLanguage spanish", "wait 0.1");
        Assert.Contains("Canvas/Menu/MainPanel/play: Jugar", game.Run("show"));
        // After the relaunch, the sound slider at 0 and the tutorial toggle turned off both come
        // back from the saved settings.
        game.Start();
        game.Run("wait 4.2", "click Canvas/Menu SetMenu 4");
        Assert.Equal(0f, Game.Find<Slider>("Canvas/Menu/OptionsPanel/Sounds").value);
        Assert.False(Game.Find<Toggle>("Canvas/Menu/OptionsPanel/ShowTutorial").isOn);
    }

    [Fact]
    public void CoinsMusicAndClickSound()
    {
        using var game = Menu();
        var coins = Game.Find<UICoinsDisplay>("Canvas/Coins");
        // Adding 5 coins updates the display to "5" within 0.1 s and plays the coin sound.
        MainSettings.money += 5;
        game.Run("wait 0.1");
        Assert.Equal("5", coins.text.text);
        Assert.True(coins.coinSound.isPlaying);

        // The music manager plays the current scene's music clip.
        var music = Object.FindObjectOfType<MusicManager>().audioSource;
        Assert.Same(MainSettings.scenes[0].musicClip, music.clip);
        Assert.True(music.isPlaying);
        MainSettings.musicVolume = 0.5f;
        game.Run("wait 2");
        // GetComponentsInChildren(true) also searches inactive children, and Single requires
        // exactly one source with the main_music clip. That source follows musicVolume to 0.5
        // within two seconds.
        var main = Commands.Find("SoundsManager").GetComponentsInChildren<AudioSource>(true).Single(s => s.clip.name == "main_music");
        Assert.Equal(0.5f, main.volume, 2);

        // A menu click plays the button click sound, which is routed to the UI sound fx mixer
        // group.
        game.Run("click Canvas/Menu SetMenu 1");
        var click = Game.Find<AudioSource>("Button Click Sound");
        Assert.Equal("UI Button Click", click.clip.name);
        Assert.Same(MainSettings.UISoundfxGroup, click.outputAudioMixerGroup);
    }

    [Fact]
    public void ShareSavesTheScreenAndLinksOpenTheirAddresses()
    {
        using var game = Menu();
        game.Run("click Canvas/Menu/MainPanel/Share ShareScreenshot");
        // Share writes exactly one PNG into the data folder. The first four bytes begin the PNG
        // signature. The eight bytes at offset 16 are the IHDR width and height as big-endian
        // 32-bit integers: 0x438 = 1080 and 0x780 = 1920.
        var png = File.ReadAllBytes(Directory.GetFiles(game.DataPath, "*.png").Single());
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 4, 56, 0, 0, 7, 128 }, png.Skip(16).Take(8)); // 1080 x 1920

        // The second OpenLink click, made 30 s after the first, opens a different game page, and
        // both addresses show in the log.
        game.Run("click Canvas/Menu/MainPanel/MoreGames OpenLink", "wait 30", "click Canvas/Menu/MainPanel/MoreGames OpenLink");
        Assert.Contains("details?id=com.example.penalties", game.Log);
        Assert.Contains("details?id=com.example.freekicks", game.Log);

        game.Run("load Game", "wait 0.1", "click GameController SetTouchKick true");
        var over = Game.Find<UIGameOver>("Canvas/GameOverScreen");
        // With the first interval at 0, the rate-us message comes with the first game over. The
        // round started by the tap ends by itself within 2.5 s.
        over.rateUsMessageFirstInterval = 0;
        game.Run("tap 500 500", "wait 2.5");
        Assert.True(over.rateUsMessage.gameObject.activeSelf);
        game.Run("click Canvas/GameOverScreen/RateUs OpenRateUsLink", "click Canvas/GameOverScreen CloseRateUsMessage");
        Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=", game.Log);
        // The interval is also 0 here, yet the game over after the restart shows the screen
        // without the message, once it has been opened and closed.
        over.rateUsMessageInterval = 0;
        game.Run("click Canvas/GameOverScreen RestartGame", "tap 500 500", "wait 2.5");
        Assert.True(over.gameObject.activeSelf);
        Assert.False(over.rateUsMessage.gameObject.activeSelf);
    }

    [Fact]
    public void ThemeColoursTranslatedTextsAndTheCardsSpecialText()
    {
        // The pt-BR UI culture gives Portuguese texts. Setting currentScene to 3 before launch
        // makes the menu use scene 3's theme and card special text.
        using var game = new Game("pt-BR", languageChosen: true);
        MainSettings.currentScene = 3;
        game.Run("wait 4.2");
        var theme = MainSettings.scenes[3].theme;
        Assert.Equal(theme.backgroundColor.g, Game.Find<Image>("Canvas/Background").color.g);
        Assert.Equal(theme.text1Color, Game.Find<Text>("Canvas/Menu/MainPanel/play").color);
        string shown = game.Run("show");
        Assert.Contains("Canvas/Menu/MainPanel/play: Jogar", shown);
        Assert.Contains("Canvas/Menu/MainPanel/Special: Samba football!", shown);
    }

    [Fact]
    public void ThemeByTagAndAButtonsColourBlock()
    {
        using var game = Menu();
        var theme = MainSettings.scenes[0].theme;
        // There are three images: one tagged with a Button, one tagged without a Button, and one
        // untagged. For the first, ApplyTheme sets the Button's colour block and leaves the image
        // white. The tagged plain image itself takes buttonColor, and the untagged one stays
        // white.
        var button = new GameObject("Button").AddComponent<Image>();
        button.tag = "ui_button";
        var block = button.gameObject.AddComponent<Button>();
        var plain = new GameObject("Plain").AddComponent<Image>();
        plain.tag = "ui_button";
        var untagged = new GameObject("Untagged").AddComponent<Image>();
        foreach (var graphic in new[] { button, plain, untagged }) ThemeApplier.ApplyTheme(graphic);
        Assert.Equal(theme.buttonColor, block.colors.normalColor);
        Assert.Equal(theme.buttonPressedColor, block.colors.pressedColor);
        Assert.Equal(theme.buttonDisabledColor, block.colors.disabledColor);
        Assert.Equal(Color.white, button.color);
        Assert.Equal(theme.buttonColor, plain.color);
        Assert.Equal(Color.white, untagged.color);
    }

    [Fact]
    public void GraphicAndTabAlphaComeFromTheThemeAndAreNotCompounded()
    {
        using var game = Menu();
        // The background's alpha of 0.8 comes from the theme.
        var background = Game.Find<SetGraphicAlpha>("Canvas/Background");
        var image = background.GetComponent<Image>();
        Assert.Equal(0.8f, image.color.a, 3);
        background.SetAlpha(0.5f);
        // Calling SetAlpha(0.5) twice still gives 0.5, not 0.25: the alpha is set rather than
        // multiplied, and the RGB stays the theme's.
        background.SetAlpha(0.5f);
        Assert.Equal(0.5f, image.color.a, 3);
        Assert.Equal(MainSettings.scenes[0].theme.backgroundColor.r, image.color.r);
        // With updateOnEnable, each re-enable restores the theme's 0.8, and two disable and enable
        // rounds in a row do not compound it.
        background.updateOnEnable = true;
        game.Run("click Canvas/Background SetActive false", "click Canvas/Background SetActive true", "click Canvas/Background SetActive false", "click Canvas/Background SetActive true");
        Assert.Equal(0.8f, image.color.a, 3);

        // Selecting tab 1 twice leaves YoursTab at 0.5, not 0.25, and StoreTab at 1, and hides the
        // Yours carousel.
        game.Run("click Canvas/Menu SetMenu 2", "click Canvas/Menu/CardsPanel SetTab 1", "click Canvas/Menu/CardsPanel SetTab 1");
        Assert.Equal(0.5f, Game.Find<Image>("Canvas/Menu/CardsPanel/YoursTab").color.a, 3);
        Assert.Equal(1f, Game.Find<Image>("Canvas/Menu/CardsPanel/StoreTab").color.a, 3);
        Assert.False(Commands.Find("Canvas/Menu/CardsPanel/Yours").activeSelf);
    }
}
