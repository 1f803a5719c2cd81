/*
 * Each test starts a fresh Game with the language already chosen, drives it through Commands lines
 * and frame stepping, and then reads statics, component values or the captured log. FallIntoWindow
 * steps frames until the ball is falling between heights 0.3 and 0.6, so that a tap or a direct
 * Kick lands inside the kick window. The tests cover leaderboard scores after a round, the rise of
 * trick kicks, the movements slider, the snapping of the languages list, and choices that fall
 * outside the known languages or items.
 */
using System.Linq;
using GameSettings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MendTests
{
    static GameBehavior Behavior => SceneSingleton<GameBehavior>.instance;

    /// <summary>
    /// The negative vertical velocity check stops the ball from being caught on its way up through
    /// the same band.
    /// </summary>
    static void FallIntoWindow() => Game.Until(() => Behavior.ball.transform.position.y < 0.6f && Behavior.ball.transform.position.y > 0.3f
        && Behavior.ball.GetComponent<Rigidbody>().velocity.y < 0);

    [Fact]
    public void GameOverBestScoreAndSyncedRecordsStandOnTheSameLeaderboard()
    {
        using var game = new Game(languageChosen: true);
        // An easy record of 1 is saved before the round. The round then scores 2: the first tap
        // only starts it, and each of the two taps in the loop is a kick.
        MainSettings.AddRecord(1, true);
        // After "wait 4.2" the splash has reached the main menu, where the sign-in button is
        // clicked before the Game scene is loaded.
        game.Run("wait 4.2", "click Canvas/GooglePlayGames SignIn", "load Game", "wait 0.1", "click GameController SetTouchKick true", "tap 500 500");
        for (int kicks = 0; kicks < 2; kicks++)
        {
            FallIntoWindow();
            game.Run("tap 500 500");
        }
        Game.Until(() => Commands.Find("Canvas/GameOverScreen").activeSelf, 5);
        Social.ShowLeaderboardUI();
        // The lines after the "Leaderboards:" header in the captured log are the board entries,
        // with blank lines dropped. The easy board holds 2, the round's score, rather than the
        // saved 1, and the hard board holds 0.
        var boards = game.Log.Split('\n').SkipWhile(l => l != "Leaderboards:").Skip(1).Select(l => l.Trim()).Where(l => l != "").ToArray();
        Assert.Equal(new[] { GPGSIds.leaderboard_easy_mode + ": 2", GPGSIds.leaderboard_hard_mode + ": 0" }, boards);
    }

    [Fact]
    public void TrickKicksRiseWithinTheLowerHalfOfTheKickRange()
    {
        using var game = new Game(languageChosen: true);
        game.Run("load Game", "wait 0.1", "tap 500 500");
        // Seeding Random after the round has started makes the twelve kicks repeatable.
        Random.InitState(7);
        var tricks = new[] { GameBehavior.Moviments.ATW_In, GameBehavior.Moviments.ATW_Out, GameBehavior.Moviments.TradeFoot_And_ATW };
        var ball = Behavior.ball.GetComponent<Rigidbody>();
        // kick % 3 cycles through the three trick movements, four kicks each.
        for (int kick = 0; kick < 12; kick++)
        {
            FallIntoWindow();
            Behavior.DoMoviment(tricks[kick % 3]);
            Behavior.Kick();
            // rise = v² / (2g) is the height the ball climbs after the kick. For example, v = 4
            // with g = 9.81 gives 16 / 19.62 ≈ 0.82.
            float rise = ball.velocity.y * ball.velocity.y / (2 * -Physics.gravity.y);
            // The rise must lie between minKickHeight and the midpoint of the kick range, with
            // 1e-3 of slack for float rounding.
            Assert.InRange(rise, Behavior.minKickHeight, (Behavior.minKickHeight + Behavior.maxKickHeight) / 2 + 1e-3f);
        }
    }

    [Fact]
    public void SettingsOpenedWithMovementsSavedOffShowWhatIsPlayed()
    {
        using var game = new Game(languageChosen: true);
        // Movements are saved as off before the menu opens. The slider must then show the
        // setting's own value: 0 when off, 1 when on.
        MainSettings.doMoviments = false;
        game.Run("wait 4.2", "click Canvas/Menu SetMenu 1");
        Assert.Equal(MainSettings.doMoviments ? 1f : 0f, Game.Find<Slider>("Canvas/Menu/SettingsPanel/GameSettings/Moviments").value);
    }

    [Fact]
    public void ItemsSnapStaysOnTheSelectedItemAndSettlesOnTheNearestAfterADrag()
    {
        using var game = new Game(languageChosen: true);
        // SetMenu 4 opens the options panel, and the two seconds let its transition finish.
        game.Run("wait 4.2", "click Canvas/Menu SetMenu 4", "wait 2");
        var snap = Game.Find<ItemsSnap>("Canvas/Menu/OptionsPanel/Languages");
        var content = snap.GetComponent<ScrollRect>().content;
        game.Run("wait 1");
        Assert.Equal(0, snap.selectedItem);
        float first = content.localPosition.y;
        snap.SelectItem(1);
        game.Run("wait 1");
        Assert.Equal(1, snap.selectedItem);
        // Each item is 200 units of content height, so item 1 sits at first + 200 and item 2 at
        // first + 400.
        Assert.Equal(first + 200, content.localPosition.y, 1);

        snap.OnBeginDrag(new PointerEventData());
        // 370 lies between items 1 and 2. While the drag lasts, the snap leaves the content where
        // it was put. On OnEndDrag it settles on item 2, because 370 is 30 from 400 but 170 from
        // 200.
        content.localPosition = new Vector3(0, first + 370);
        game.Run("wait 0.5");
        Assert.Equal(first + 370, content.localPosition.y, 1);
        snap.OnEndDrag(new PointerEventData());
        game.Run("wait 1");
        Assert.Equal(2, snap.selectedItem);
        Assert.Equal(first + 400, content.localPosition.y, 1);
    }

    [Fact]
    public void AnUnknownLanguageAndAnIndexPastTheLastItemLeaveTheirChoiceAsItWas()
    {
        using var game = new Game(languageChosen: true);
        // Scene 1 is released before the menu loads. Even so, the card selection at index 2 below
        // is expected to leave the choice at 0.
        MainSettings.scenes[1].released = true;
        // "french" is not a known language. The current language, the translated text and the
        // saved preference all stay English.
        game.Run("wait 4.2", "click Canvas/Menu SetMenu 4", "click Canvas/Menu/OptionsPanel SetLanguage french", "wait 0.1");
        Assert.Equal("english", Language.currentLanguage);
        Assert.Equal("Play", Language.GetString("play"));
        Assert.Equal("english", PlayerPrefs.GetString("language"));

        // Index 3 in the languages list and index 2 in the cards carousel both leave their
        // selection at 0.
        game.Run("click Canvas/Menu SetMenu 4", "wait 2", "click Canvas/Menu/OptionsPanel/Languages SelectItem 3", "wait 1");
        Assert.Equal(0, Game.Find<ItemsSnap>("Canvas/Menu/OptionsPanel/Languages").selectedItem);
        game.Run("click Canvas/Menu SetMenu 2", "wait 2", "click Canvas/Menu/CardsPanel/Yours SelectItem 2", "wait 1");
        Assert.Equal(0, Game.Find<UIItemSnap>("Canvas/Menu/CardsPanel/Yours").selectedItem);
    }
}
