/*
 * Exercises the cards menu, the chance machine, the secret tap code, the coin store, the
 * rewarded-video button and Google Play Games sign-in through the Game harness. Each test creates
 * a Game in a using statement and drives it with command strings such as click, wait, tap, load
 * and show. It then checks objects found by path, the static MainSettings, PlayerPrefs and the
 * captured log. Tests set up cases by writing to MainSettings directly, and the chance-machine
 * tests reseed UnityEngine.Random with SeedFor just after a spin starts, so the reels stop where
 * the test wants.
 */
using System;
using System.Linq;
using System.Reflection;
using GameSettings;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class CardsTests
{
    /// <summary>
    /// Runs the optional setup after the Game is constructed but before any time passes, then waits
    /// the same 4.2 seconds the other tests wait before they use the menu.
    /// </summary>
    static Game Menu(Action before = null)
    {
        var game = new Game(languageChosen: true);
        before?.Invoke();
        game.Run("wait 4.2");
        return game;
    }

    static GameObject At(string path) => Commands.Find(path);

    /// <summary>A seed after which the next three reels stop as wanted (0 coin, 1 hit, other nothing).</summary>
    static int SeedFor(Func<int[], bool> wanted)
    {
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (wanted(new[] { UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5) })) return seed;
        }
    }

    static void SignIn(Game game)
    {
        game.Run("click Canvas/GooglePlayGames SignIn");
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void SelectingAnOwnedCardMakesItCurrentAndTheStoreTabOpensTheChanceMachine()
    {
        // Scene 1 is released before the menu is built, and both tabs are then expected to hold
        // two cards.
        using var game = Menu(() => MainSettings.scenes[1].released = true);
        game.Run("click Canvas/Menu SetMenu 2", "wait 2");
        Assert.Equal(2, At("Canvas/Menu/CardsPanel/Yours/Viewport/Content").transform.childCount);
        Assert.Equal(2, At("Canvas/Menu/CardsPanel/Store/Viewport/Content").transform.childCount);
        Assert.Equal(0, Game.Find<UIItemSnap>("Canvas/Menu/CardsPanel/Yours").selectedItem);
        game.Run("click Canvas/Menu/CardsPanel SetTab 1", "click Canvas/Menu/CardsPanel/Store SelectItem 1", "wait 1", "click Canvas/Menu/CardsPanel Select");
        Assert.True(At("Canvas/LuckyMachine/Machines/Level3").activeSelf);
        Assert.False(At("Canvas/LuckyMachine/Machines/Level2").activeSelf);
        MainSettings.scenes[3].LuckyMachineLevel = 4; // no machine of that level: the menu opens empty and still closes
        game.Run("click Canvas/LuckyMachine CloseMenu", "click Canvas/Menu/CardsPanel Select");
        Assert.False(At("Canvas/LuckyMachine/Machines/Level3").activeSelf);
        game.Run("click Canvas/LuckyMachine CloseMenu");
        Assert.False(At("Canvas/LuckyMachine").activeSelf);
        // Closes the machine outright, then selects owned item 1. The checks below show this makes
        // scene 1 current, with its skybox, background colour and music applied.
        game.Run("click Canvas/LuckyMachine SetActive false", "click Canvas/Menu/CardsPanel SetTab 0",
            "click Canvas/Menu/CardsPanel/Yours SelectItem 1", "wait 1", "click Canvas/Menu/CardsPanel Select", "wait 0.1");
        var street = MainSettings.scenes[1];
        Assert.Equal(1, MainSettings.currentScene);
        Assert.Equal("Main Menu", Game.Scene);
        Assert.Same(street.blurSkybox, RenderSettings.skybox);
        Assert.Equal(street.theme.backgroundColor.r, Game.Find<Image>("Canvas/Background").color.r);
        Assert.Same(street.musicClip, UnityEngine.Object.FindObjectOfType<MusicManager>().audioSource.clip);

        // Once every card is released, Select on the store tab is expected to be disabled.
        foreach (var card in MainSettings.scenes) card.released = true;
        game.Run("load Main Menu", "wait 0.1", "click Canvas/Menu SetMenu 2", "wait 1", "click Canvas/Menu/CardsPanel SetTab 1");
        Assert.False(Game.Find<Button>("Canvas/Menu/CardsPanel/Select").interactable);
    }

    [Fact]
    public void ChanceMachineSpinsForACoinAndWinsTheCardOnAllHits()
    {
        using var game = Menu();
        SignIn(game);
        game.Run("click Canvas/Menu SetMenu 2", "wait 2", "click Canvas/Menu/CardsPanel SetTab 1", "click Canvas/Menu/CardsPanel Select");
        // Money is 0 here, so a spin opens the store menu instead and takes nothing.
        game.Run("click Canvas/LuckyMachine/Machines/Level1 Spin");
        Assert.True(At("Canvas/StoreMenu").activeSelf);
        Assert.False(At("Canvas/LuckyMachine").activeSelf);
        Assert.Equal(0, MainSettings.money);

        Game.Find<MainMenuController>("Canvas/Menu").enabled = false; // its idle sway draws random numbers
        MainSettings.money = 1;
        game.Run("click Canvas/StoreMenu SetActive false", "click Canvas/Menu/CardsPanel Select", "click Canvas/LuckyMachine/Machines/Level1 Spin");
        // The spin has already started and taken the coin, so reseeding here fixes the reel stops
        // drawn during the following wait.
        UnityEngine.Random.InitState(SeedFor(reels => reels.All(r => r == 1)));
        var machine = Game.Find<UILuckyMachine>("Canvas/LuckyMachine/Machines/Level1");
        Assert.Equal(0, MainSettings.money);
        game.Run("wait 2");
        // After 2 seconds only the first reel has stopped, and the other two are still animating.
        Assert.Equal(new[] { false, true, true }, machine.roulettes.Select(r => r.animator.enabled));
        game.Run("click Canvas/LuckyMachine CloseMenu");
        // CloseMenu does not close the machine while the reels are still turning.
        Assert.True(At("Canvas/LuckyMachine").activeSelf);
        game.Run("wait 1");
        Assert.All(machine.roulettes, r => Assert.Same(machine.hitSprite, r.image.sprite));
        var street = MainSettings.scenes[1];
        Assert.True(street.released);
        Assert.Equal(1, PlayerPrefs.GetInt("map_street_released"));
        Assert.True(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_street_card).IsUnlocked);
        game.Run("wait 1");
        Assert.True(At("Canvas/CardUnlocked").activeSelf);
        Assert.Equal("StreetCard(Clone)", At("Canvas/CardUnlocked/Card").transform.GetChild(0).name);
        Assert.Equal(2, At("Canvas/Menu/CardsPanel/Yours/Viewport/Content").transform.childCount);
    }

    [Fact]
    public void ChanceMachinePaysOneCoinLessThanItsCoins()
    {
        using var game = Menu();
        Game.Find<MainMenuController>("Canvas/Menu").enabled = false;
        game.Run("click Canvas/Menu SetMenu 2", "wait 2", "click Canvas/Menu/CardsPanel SetTab 1", "click Canvas/Menu/CardsPanel Select");
        // Each row is a reel outcome and its payout, one coin less than the coins shown. Two coins
        // and no hit pay 1, three coins pay 2, and one coin pays 0.
        foreach (var (wanted, paid) in new (Func<int[], bool>, int)[] {
            (r => r.Count(x => x == 0) == 2 && r.All(x => x != 1), 1), (r => r.All(x => x == 0), 2), (r => r.Count(x => x == 0) == 1 && r.Count(x => x == 1) < 3, 0) })
        {
            MainSettings.money = 1;
            game.Run("click Canvas/LuckyMachine/Machines/Level1 Spin");
            UnityEngine.Random.InitState(SeedFor(wanted));
            // The reels have stopped after 3.1 seconds, but the payout only lands during the next
            // 1.5 seconds.
            game.Run("wait 3.1");
            Assert.Equal(0, MainSettings.money);
            game.Run("wait 1.5");
            Assert.Equal(paid, MainSettings.money);
        }
        // No row is three hits, so the card is never won.
        Assert.False(MainSettings.scenes[1].released);
    }

    [Fact]
    public void SecretCodeUnlocksItsCardAndAPauseClearsTheTaps()
    {
        using var game = Menu();
        var halloween = MainSettings.scenes[4];
        string[] code = { "tap 100 1800", "tap 100 1800", "tap 1000 100", "tap 100 100", "tap 1000 1800" }; // "..- /"
        // The fifth tap is wrong. The 2.1-second wait then lets the entered taps lapse before the
        // next attempt.
        game.Run(code.Take(4).Concat(new[] { "tap 100 100" }).ToArray());
        game.Run("wait 2.1");
        Assert.False(halloween.released);
        // These are the right taps, but a 2.1-second pause after the second one clears the first
        // two, so nothing unlocks.
        game.Run(code.Take(2).Concat(new[] { "wait 2.1" }).Concat(code.Skip(2)).ToArray());
        Assert.False(halloween.released);
        game.Run("wait 2.1");
        game.Run(code);
        Assert.True(halloween.released);
        Assert.True(At("Canvas/CardUnlocked").activeSelf);
        Assert.Equal("HalloweenCard(Clone)", At("Canvas/CardUnlocked/Card").transform.GetChild(0).name);
    }

    [Fact]
    public void StorePricesUnpaidPurchaseRestoreAndARewardedVideo()
    {
        using var game = Menu();
        game.Run("click Canvas/StoreMenu SetActive true");
        Assert.False(At("Canvas/StoreMenu/Packs").activeSelf);
        // The coin packs only appear after about a second.
        game.Run("wait 1.1");
        Assert.True(At("Canvas/StoreMenu/Packs").activeSelf);
        Assert.Contains("Canvas/StoreMenu/Packs/Price8: $0.99", game.Run("show"));
        // Purchases are declined and restore fails because the platform is fixed at LinuxEditor,
        // so neither coins nor ads-free change.
        game.Run("click Canvas/StoreMenu BuyPackOfCoins 0", "click Canvas/StoreMenu RestorePurchases");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'first_pack_of_coins', PurchaseFailureReason: PaymentDeclined", game.Log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxEditor", game.Log);
        Assert.Equal(0, MainSettings.money);
        Assert.False(MainSettings.adsFree);

        // The first press loads a video and turns the button into Watch video. The second press
        // plays it and pays 10 coins.
        game.Run("click Canvas/StoreMenu LoadVideoReward");
        Assert.Equal("Watch video", Game.Find<Text>("Canvas/StoreMenu/Video/Text").text);
        game.Run("click Canvas/StoreMenu LoadVideoReward");
        Assert.Equal(10, MainSettings.money);
        Assert.Equal("Load video", Game.Find<Text>("Canvas/StoreMenu/Video/Text").text);
    }

    /// <summary>
    /// Only keeps the controller that UnityPurchasing.Initialize hands over, so the test can build
    /// PurchaseEventArgs for real product objects.
    /// </summary>
    class Listener : IStoreListener
    {
        public IStoreController controller;
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) => this.controller = controller;
        public void OnInitializeFailed(InitializationFailureReason error) { }
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) => PurchaseProcessingResult.Complete;
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) { }
    }

    [Fact]
    public void ProcessPurchaseAddsEachPacksCoinsAndEndsTheAds()
    {
        using var game = Menu();
        var purchaser = Game.Find<Purchaser>("Canvas/StoreMenu");
        var listener = new Listener();
        // An extra product that the purchaser does not know is registered, to check that it is
        // logged and grants nothing.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct("unknown_pack", ProductType.Consumable);
        for (int pack = 0; pack < 8; pack++) builder.AddProduct(purchaser.GetPackOfCoinsID(pack), ProductType.Consumable);
        UnityPurchasing.Initialize(listener, builder);
        purchaser.ProcessPurchase(new PurchaseEventArgs(listener.controller.products.WithID("unknown_pack")));
        Assert.Equal(0, MainSettings.money);
        Assert.False(MainSettings.adsFree);
        Assert.Contains("Unrecognized product: 'unknown_pack'", game.Log);
        int total = 0;
        for (int pack = 0; pack < 8; pack++)
        {
            Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(new PurchaseEventArgs(listener.controller.products.WithID(purchaser.GetPackOfCoinsID(pack)))));
            // Pack n adds 100 << n coins: 100, 200, 400 and so on up to 12800. The running total
            // is 100, 300, 700 and so on, ending at 25500 after all eight packs, and any pack
            // turns ads off.
            total += 100 << pack;
            Assert.Equal(total, MainSettings.money);
            Assert.True(MainSettings.adsFree);
        }
    }

    [Fact]
    public void VideoButtonFollowsEachState()
    {
        using var game = Menu();
        game.Run("click Canvas/StoreMenu SetActive true");
        // The static property is set by reflection with a null target, so each state can be forced
        // without loading a video.
        var status = typeof(AdsManager).GetProperty(nameof(AdsManager.videoRewardStatus));
        // Each row is a state, the button text and whether the button is enabled. Only loading
        // disables it, and null shows the same text as done.
        foreach (var (state, text, interactable) in new[] { (null, "Load video", true), ("done", "Load video", true), ("failed", "Error, retry", true), ("loaded", "Watch video", true), ("loading", "Loading", false) })
        {
            status.SetValue(null, state);
            game.Run("wait 0.02");
            Assert.Equal(text, Game.Find<Text>("Canvas/StoreMenu/Video/Text").text);
            Assert.Equal(interactable, Game.Find<Button>("Canvas/StoreMenu/Video").interactable);
        }
    }

    [Fact]
    public void GooglePlayGamesSignInRecordsAchievementsAndLeaderboards()
    {
        using var game = new Game(languageChosen: true);
        // The record is added before any time passes, so after sign-in the leaderboard log shows
        // 42.
        MainSettings.AddRecord(42, true);
        game.Run("wait 4.2");
        Assert.True(At("Canvas/GooglePlayGames/Login").activeSelf);
        game.Run("click Canvas/Menu SetMenu 3", "wait 2");
        // Worldwide records stay disabled until the player is signed in.
        Assert.False(Game.Find<Button>("Canvas/Menu/RecordsPanel/Worldwide").interactable);
        SignIn(game);
        // The expected greeting is cut to 10 characters by the same rule as Shorten.
        Assert.Equal(Shorten("Hello " + Environment.UserName, 10), Game.Find<Text>("Canvas/GooglePlayGames/User").text);
        Assert.True(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_classic_card).IsUnlocked);
        game.Run("click Canvas/Menu SetMenu 0", "wait 2", "click Canvas/Menu SetMenu 3");
        Assert.True(Game.Find<Button>("Canvas/Menu/RecordsPanel/Worldwide").interactable);
        game.Run("click Canvas/Menu/RecordsPanel ShowWorldwideRecords");
        Assert.Contains("Leaderboards:", game.Log);
        Assert.Contains(": 42", game.Log);

        MainSettings.scenes[2].released = true; // as if its unlock had failed
        MainSettings.scenes[2].updatedWithCloud = false;
        // Waiting 10.1 seconds lets the game push the released card to the account, which unlocks
        // its achievement.
        game.Run("wait 10.1");
        Assert.True(PlayGamesPlatform.Instance.GetAchievement(GPGSIds.achievement_basketball_card).IsUnlocked);

        // After a restart the sign-in carries over, so the login button is hidden.
        game.Start();
        game.Run("wait 4.2");
        Assert.True(Social.localUser.authenticated);
        Assert.False(At("Canvas/GooglePlayGames/Login").activeSelf);
    }

    [Fact]
    public void ANewInstallSignsInToTheAccountsCardsAndBests()
    {
        using var first = new Game(languageChosen: true);
        MainSettings.AddRecord(42, true);
        first.Run("wait 4.2");
        SignIn(first);
        // Enters the secret code and then waits 10.1 seconds, so the unlocked card reaches the
        // account before the second install reads it.
        first.Run("tap 100 1800", "tap 100 1800", "tap 1000 100", "tap 100 100", "tap 1000 1800", "wait 10.1");
        Assert.True(MainSettings.scenes[4].released);

        // The second Game shares only the first one's account. Its cards and bests arrive from
        // that account at sign-in, and scene 3, never unlocked, stays locked.
        using var install = new Game(languageChosen: true, account: first.AccountPath);
        install.Run("wait 4.2");
        Assert.False(MainSettings.scenes[4].released);
        SignIn(install);
        Assert.True(MainSettings.scenes[4].released);
        Assert.False(MainSettings.scenes[3].released);
        install.Run("click Canvas/Menu SetMenu 3", "click Canvas/Menu/RecordsPanel ShowWorldwideRecords");
        Assert.Contains(GPGSIds.leaderboard_easy_mode + ": 42", install.Log);
    }

    /// <summary>
    /// Keeps length - 1 characters and adds a dot, so the result is exactly length long. For
    /// example, "Hello" with 4 becomes "Hel.", and text within the length is returned as it is.
    /// </summary>
    static string Shorten(string text, int length) => text.Length > length ? text.Substring(0, length - 1) + "." : text;

    [Fact]
    public void GreetingIsCutToItsLength()
    {
        using var game = Menu();
        // A limit of 4 turns the greeting into "Hel." by the same rule as Shorten.
        Game.Find<GooglePlayGamesManager>("Canvas/GooglePlayGames").maxNameLength = 4;
        SignIn(game);
        Assert.Equal("Hel.", Game.Find<Text>("Canvas/GooglePlayGames/User").text);
    }
}
