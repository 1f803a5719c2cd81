/*
 * Tests the startup flow through Game commands. On first start the game shows the language scene,
 * and the chosen language is saved to PlayerPrefs and settings. A later start passes through
 * Loading to the Main Menu, a saved language wins over the system culture, and unknown translation
 * tags are left alone.
 */
using GameSettings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartReachesTheLanguageScene()
    {
        using var game = new Game();
        string shown = game.Run("wait 5", "show");
        Assert.Equal("Language", Game.Scene);
        Assert.Contains("Canvas/LanguageMenu/Title: Choose your language", shown);
        // Unknown commands and missing objects come back as messages in the output and are not
        // thrown.
        Assert.Contains("Unknown command", game.Run("bogus"));
        Assert.Contains("Nothing is at", game.Run("click Nowhere Continue"));
    }

    [Fact]
    public void ChosenLanguageAndContinueReachTheMainMenu()
    {
        using var game = new Game();
        string shown = game.Run("wait 5", "click Canvas/LanguageMenu SetLanguage portuguese", "show");
        Assert.Contains("Canvas/LanguageMenu/Language: Português", shown);
        Assert.Contains("Canvas/LanguageMenu/Continue: Continuar", shown);
        game.Run("click Canvas/LanguageMenu Continue", "wait 5");
        Assert.Equal("Main Menu", Game.Scene);
        Assert.Equal("portuguese", PlayerPrefs.GetString("language"));
        Assert.True(MainSettings.languageSelected);
    }

    [Fact]
    public void LaterStartGoesStraightToTheMainMenu()
    {
        using var game = new Game();
        game.Run("wait 5", "click Canvas/LanguageMenu SetLanguage spanish");
        Assert.Equal("Español", Game.Find<Text>("Canvas/LanguageMenu/Language").text);
        game.Run("click Canvas/LanguageMenu Continue", "wait 5");
        // Restarts with the saved choice, so the Loading scene is showing at 1.1 s and the Main
        // Menu after another 4 s.
        game.Start();
        game.Run("wait 1.1");
        Assert.Equal("Loading", Game.Scene);
        game.Run("wait 4");
        Assert.Equal("Main Menu", Game.Scene);
        Assert.Equal("spanish", Language.currentLanguage);
    }

    [Fact]
    public void SavedLanguageWinsOverTheSystems()
    {
        // The system culture pt-BR is mapped to portuguese when no language has been saved yet.
        using var game = new Game("pt-BR");
        Assert.Equal("portuguese", Language.currentLanguage);
        Language.SetLanguage("spanish");
        // Language.SetLanguage saved spanish, and that saved choice must survive the restart.
        game.Start();
        Assert.Equal("spanish", Language.currentLanguage);
    }

    [Fact]
    public void UnknownTagGivesNullAndTheAuthoredTextStays()
    {
        using var game = new Game();
        Assert.Null(Language.GetString("no_such_tag"));
        var text = new GameObject("Label").AddComponent<Text>();
        text.text = "not a tag";
        text.gameObject.AddComponent<LanguageTranslator>();
        // The translator finds no tag matching the label's text, so the text the label was given
        // stays as it was.
        game.Run("wait 0.1");
        Assert.Equal("not a tag", text.text);
    }
}
