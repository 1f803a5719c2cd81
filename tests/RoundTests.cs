/*
 * The tests play rounds in the Game scene. Play loads that scene straight away with the language
 * chosen and movements on or off, and optionally turns on touch kicks. Taps, tilts, swipes or
 * direct Kick and DoMoviment calls then drive the ball, and the tests read points, conduct, the
 * game over screen, coins, records, ads and trophies. SetPoints writes the static points property
 * through reflection, so the game over screen can be opened for a chosen score without playing for
 * it.
 */
using System.Reflection;
using GameSettings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    static GameBehavior Behavior => SceneSingleton<GameBehavior>.instance;
    static float BallHeight => Behavior.ball.transform.position.y;
    static GameObject OverScreen => Commands.Find("Canvas/GameOverScreen");

    /// <summary>The language chosen and the Game scene loaded, as Play does from the menu.</summary>
    static Game Play(bool touch = true, bool moviments = false)
    {
        var game = new Game(languageChosen: true);
        // doMoviments is set before the load, so the scene reads it as it starts.
        MainSettings.doMoviments = moviments;
        game.Run("load Game", "wait 0.1");
        // With touch kicks on, a tap kicks. Games started with touch off are kicked by a tilt
        // flick instead.
        if (touch) game.Run("click GameController SetTouchKick true");
        return game;
    }

    /// <summary>Steps until the falling ball is well inside the kick window.</summary>
    static void FallIntoWindow() => Game.Until(() => BallHeight < 0.6f && BallHeight > 0.3f && Behavior.ball.GetComponent<Rigidbody>().velocity.y < 0);

    /// <summary>
    /// points is a static property, so SetValue takes null as its target.
    /// </summary>
    static void SetPoints(int points) => typeof(GameBehavior).GetProperty("points").SetValue(null, points);

    [Fact]
    public void RoundByTapsScoresAndEndsWhenTheBallDrops()
    {
        using var game = Play();
        // With one point per coin, easy mode pays points / 2 coins, using integer division, as the
        // asserts below check.
        MainSettings.pointsPerCoin = 1;
        // The first tap only starts the round and scores nothing.
        game.Run("tap 500 500", "wait 0.1");
        Assert.True(Behavior.playing);
        Assert.Equal(0, GameBehavior.points);
        // Only the taps that meet the ball inside the window score, so the test asks for at least
        // 3 points rather than an exact count.
        for (int i = 0; i < 45; i++) game.Run("tap 500 500", "wait 0.1");
        int points = GameBehavior.points;
        Assert.True(points >= 3, "points: " + points);
        Assert.Equal(points.ToString(), Game.Find<Text>("Canvas/GameScreen/Points").text);
        // Once the taps stop, the ball drops and the game over screen opens within three seconds.
        Game.Until(() => OverScreen.activeSelf, 3);
        string shown = game.Run("show");
        Assert.Contains("Canvas/GameOverScreen/PointsRoot/Points: " + points, shown);
        Assert.Contains("Canvas/GameOverScreen/Panel/GameOver: Game over", shown);
        Assert.Contains("Canvas/GameOverScreen/Panel/MoneyWon: " + points / 2 + " coin", shown);
        Assert.Equal(points / 2, MainSettings.money);
        Assert.Equal(points, MainSettings.recordsEasyMode[0]);
    }

    [Fact]
    public void FlickKicks()
    {
        using var game = Play(touch: false);
        game.Run("tap 500 500");
        FallIntoWindow();
        // Tilting z to -1 and back, 0.05 s apart, is a flick. It kicks: one point, with the ball
        // now rising.
        game.Run("tilt 0 0 -1", "wait 0.05", "tilt 0 0 0", "wait 0.05");
        Assert.Equal(1, GameBehavior.points);
        Assert.True(Behavior.ball.GetComponent<Rigidbody>().velocity.y > 0);

        // The seconds of the game over screen are no force: a slow tilt after a restart kicks nothing.
        Game.Until(() => OverScreen.activeSelf);
        // The tilt is already at -0.06 before the round starts, so the later change to -0.03 is a
        // step of only 0.03.
        game.Run("click Canvas/GameOverScreen RestartGame", "tilt 0 0 -0.06", "tap 500 500");
        FallIntoWindow();
        game.Run("tilt 0 0 -0.03", "wait 0.1");
        Assert.Equal(0, GameBehavior.points);
    }

    [Fact]
    public void SwipeThatMeetsTheTargetMoveRaisesTheConduct()
    {
        using var game = Play(moviments: true);
        Behavior.maxDifficultyPoints = 1; // every kick after the first asks for a move
        game.Run("tap 500 500");
        FallIntoWindow();
        // The second tap is the first kick in the window. Right after it the game asks for a
        // target move.
        game.Run("tap 500 500", "wait 0.02");
        Assert.NotEqual(GameBehavior.Moviments.None, Behavior.targetMoviment);
        Assert.True(Commands.Find("Canvas/GameScreen/TargetArea/TargetCommands").activeInHierarchy);
        // Each swipe runs 300 pixels from the centre: right for ATW_Out, left for ATW_In, up for
        // TradeFoot_And_ATW, and down for every other move.
        string swipe = Behavior.targetMoviment switch
        {
            GameBehavior.Moviments.ATW_Out => "swipe 500 500 800 500",
            GameBehavior.Moviments.ATW_In => "swipe 500 500 200 500",
            GameBehavior.Moviments.TradeFoot_And_ATW => "swipe 500 500 500 800",
            _ => "swipe 500 500 500 200",
        };
        // trade is true for TradeFoot_And_ATW and for any move declared after it. It must match
        // which foot kicks after the swipe, and the left foot's alpha is 1 when it kicks and 0.333
        // when it does not.
        bool trade = Behavior.targetMoviment >= GameBehavior.Moviments.TradeFoot_And_ATW;
        FallIntoWindow();
        float before = Behavior.conduct;
        game.Run(swipe);
        Assert.Equal(2, GameBehavior.points);
        // Meeting the target raises conduct by just under 0.2, allowing for its steady drop during
        // the frame.
        Assert.InRange(Behavior.conduct, before + 0.19f, before + 0.2f);
        Assert.Equal(trade, Behavior.leftFoot);
        Assert.Equal(trade ? 1f : 0.333f, Game.Find<Image>("Canvas/GameScreen/Feet/LeftFoot").color.a, 3);
    }

    [Fact]
    public void ConductGameOverOpensTheScreenAfterThreeSeconds()
    {
        using var game = Play(moviments: true);
        // A decrease speed of 100 empties conduct within the first 0.1 s. The round ends on
        // conduct, and the screen opens three seconds later: not yet at 2.9 s, but by 3.1 s.
        Behavior.conductDecreaseSpeed = 100;
        game.Run("tap 500 500", "wait 0.1");
        Assert.True(Behavior.gameOver);
        game.Run("wait 2.8");
        Assert.False(OverScreen.activeSelf);
        game.Run("wait 0.2");
        Assert.True(OverScreen.activeSelf);
        Assert.Equal("The crowd booed you off!", Game.Find<Text>("Canvas/GameOverScreen/Panel/GameOver").text);
    }

    [Fact]
    public void RestartStartsANewRoundOrShowsALoadedInterstitialFirst()
    {
        using var game = Play();
        // The round is started and left to drop, and the screen comes within one more second.
        game.Run("tap 500 500", "wait 2");
        Game.Until(() => OverScreen.activeSelf, 1);
        // With no interstitial ready, RestartGame hides the screen, waits for a new tap, resets
        // the points text to 0 and shows the start screen again.
        game.Run("click Canvas/GameOverScreen RestartGame");
        Assert.False(OverScreen.activeSelf);
        Assert.False(Behavior.playing);
        Assert.Equal("0", Game.Find<Text>("Canvas/GameScreen/Points").text);
        Assert.True(Commands.Find("Canvas/StartScreen").activeSelf);

        // More than 40 s of game time pass before this restart. That restart shows the
        // interstitial instead of restarting, and the next one restarts.
        game.Run("tap 500 500", "wait 40");
        Assert.True(OverScreen.activeSelf);
        game.Run("click Canvas/GameOverScreen RestartGame");
        Assert.Contains("Interstitial ad shown.", game.Log);
        Assert.True(OverScreen.activeSelf);
        game.Run("click Canvas/GameOverScreen RestartGame");
        Assert.False(OverScreen.activeSelf);
    }

    [Fact]
    public void NoInterstitialWhenAdsFree()
    {
        using var game = Play();
        MainSettings.adsFree = true;
        game.Run("wait 41");
        // While adsFree is set, ShowInterstitial returns false even after 41 s. Clearing the flag
        // lets the same call show an ad.
        Assert.False(AdsManager.ShowInterstitial());
        MainSettings.adsFree = false;
        game.Run("wait 0.1");
        Assert.True(AdsManager.ShowInterstitial());
    }

    [Fact]
    public void KickOutsideTheWindowOrInTheCooldownIsRefusedAndDropsTheQueuedMove()
    {
        using var game = Play(moviments: true);
        // kicked starts as TradeFoot, so a later None shows the wrapped KickEvent fired. The
        // original handler is still called.
        GameBehavior.Moviments kicked = GameBehavior.Moviments.TradeFoot;
        var shown = Behavior.KickEvent;
        Behavior.KickEvent = (moviment, target) => { kicked = moviment; shown(moviment, target); };
        game.Run("tap 500 500");
        Behavior.DoMoviment(GameBehavior.Moviments.ATW_In);
        Behavior.Kick(); // the ball is above the window
        FallIntoWindow();
        // This kick is in the window and scores. ATW_In was queued before the refused kick, and
        // that kick dropped it, so this one reports None.
        Behavior.Kick();
        Assert.Equal(1, GameBehavior.points);
        Assert.Equal(GameBehavior.Moviments.None, kicked);
        Behavior.DoMoviment(GameBehavior.Moviments.ATW_Out);
        Behavior.Kick(); // in the cooldown
        Assert.Equal(1, GameBehavior.points);
        // After 0.35 s the cooldown is over. ATW_Out, queued during the cooldown, was dropped as
        // well.
        game.Run("wait 0.35");
        FallIntoWindow();
        Behavior.Kick();
        Assert.Equal(2, GameBehavior.points);
        Assert.Equal(GameBehavior.Moviments.None, kicked);
    }

    [Fact]
    public void WithoutMovementsTheWindowsTopIsLowered()
    {
        // The same kick, made just below height 0.85, scores with movements and is refused without
        // them. Each pass disposes its game at the end of the loop body.
        foreach (bool moviments in new[] { false, true })
        {
            using var game = Play(moviments: moviments);
            game.Run("tap 500 500");
            Game.Until(() => BallHeight < 0.85f);
            Behavior.Kick();
            Assert.Equal(moviments ? 1 : 0, GameBehavior.points);
        }
    }

    [Fact]
    public void CoinsPerPointInEasyAndHardAndTheCoinText()
    {
        using var game = Play();
        // Each row opens the screen for a difficulty and a score. 20 points gives 1 coin in easy
        // and 2 in hard, and 19 easy points give 0; the plural "coins" is used for 0 and 2. Each
        // opening pays out, so money ends at 1 + 2 + 0 = 3.
        foreach (var (hard, points, text) in new[] { (false, 20, "1 coin"), (true, 20, "2 coins"), (false, 19, "0 coins") })
        {
            MainSettings.difficultHard = hard;
            SetPoints(points);
            OverScreen.SetActive(true);
            Assert.Equal(text, Game.Find<Text>("Canvas/GameOverScreen/Panel/MoneyWon").text);
            OverScreen.SetActive(false);
        }
        Assert.Equal(3, MainSettings.money);
    }

    [Fact]
    public void RecordThatTiesIsNotTakenAndTheEleventhIsDropped()
    {
        using var game = new Game();
        // Ten records fill the list. The second 40 joins it and pushes the lowest, 5, off the end.
        // A 5 added later does not beat the last place, 6.
        foreach (int record in new[] { 50, 40, 30, 20, 10, 9, 8, 7, 6, 5 }) MainSettings.AddRecord(record, true);
        MainSettings.AddRecord(40, true);
        Assert.Equal(new[] { 50, 40, 40, 30, 20, 10, 9, 8, 7, 6 }, MainSettings.recordsEasyMode);
        MainSettings.AddRecord(5, true);
        Assert.Equal(6, MainSettings.recordsEasyMode[9]);
        // The relaunch loads the same ten records, which shows they were saved.
        game.Start();
        Assert.Equal(new[] { 50, 40, 40, 30, 20, 10, 9, 8, 7, 6 }, MainSettings.recordsEasyMode);
    }

    [Fact]
    public void EachTrophyPlace()
    {
        using var game = Play();
        var over = OverScreen.GetComponent<UIGameOver>();
        // Each opening saves its score, so each row's place counts the rows before it. 5 is first
        // and 3 is second. The first 1 is third, while the second 1 ties it and comes only fourth,
        // which gives "New record!". 0 gets no trophy.
        foreach (var (points, trophy, text) in new[] { (5, over.goldenTrophySprite, "Highest score ever!"), (3, over.silverTrophySprite, "Second highest score!"),
            (1, over.bronzeTrophySprite, "Third highest score!"), (1, over.newRecordTrophySprite, "New record!"), (0, over.nullTrophySprite, "Maybe next time") })
        {
            SetPoints(points);
            OverScreen.SetActive(true);
            Assert.Same(trophy, over.trophyImage.sprite);
            Assert.Equal(text, over.newRecordText.text);
            OverScreen.SetActive(false);
        }
    }
}
