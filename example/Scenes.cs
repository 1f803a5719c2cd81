using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the scripts expect them: each builder makes the objects, adds the
/// components and sets the fields that would be set in the editor; Awake and OnEnable run after it
/// returns. Object names have no spaces, so that a path is one word in a command.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("Splash", Splash);
        SceneManager.RegisterScene("Language", Language);
        SceneManager.RegisterScene("Loading", Loading);
        SceneManager.RegisterScene("Main Menu", MainMenu);
        SceneManager.RegisterScene("Game", Game);
        SceneManager.RegisterScene("Sensor Test", SensorTestScene);
    }

    static GameObject New(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component => New(name, parent, active).AddComponent<T>();

    static RectTransform Panel(string name, Component parent, float width, float height, bool active = true)
    {
        var panel = (RectTransform)New(name, parent, active).transform;
        panel.sizeDelta = new Vector2(width, height);
        return panel;
    }

    /// <summary>A text authored with a language tag (LanguageTranslator turns it into the language's string).</summary>
    static Text Label(string name, Component parent, string text, string tag = "ui_text_0")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        label.tag = tag;
        return label;
    }

    static Image Picture(string name, Component parent, string tag = "Untagged")
    {
        var image = Add<Image>(name, parent);
        image.tag = tag;
        return image;
    }

    /// <summary>The scene's canvas, its texts translated and coloured from the current card's theme.</summary>
    static Canvas Canvas(bool translated = true)
    {
        var canvas = Add<Canvas>("Canvas");
        if (translated)
        {
            canvas.gameObject.AddComponent<LanguageTranslator>();
            canvas.gameObject.AddComponent<ThemeApplier>();
        }
        return canvas;
    }

    static void Splash()
    {
        var splash = New("Splash");
        splash.AddComponent<LoadSceneInSeconds>();
        splash.AddComponent<ScreenLock>();
        splash.AddComponent<ScreenNeverSleep>();
        Add<LockFrameRate>("FrameRate");
        Add<FPSDebug>("FPSDebug").color = Color.white;
        Add<AdsManager>("AdsManager");
        var music = Add<MusicManager>("MusicManager");
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        music.audioSource.loop = true;
        Add<PlayMusic>("PlayMusic").music = Resources.Load<AudioClip>("Sounds/main_music");
    }

    static void Language()
    {
        var canvas = Canvas(translated: false);
        canvas.gameObject.AddComponent<LanguageTranslator>();
        var menu = Add<UILanguageMenu>("LanguageMenu", canvas);
        Label("Title", menu, "choose_language");
        menu.languageText = Label("Language", menu, "english");
        menu.continueButtonText = Label("Continue", menu, "continue");
    }

    static void Loading()
    {
        var loading = Add<UILoading>("Loading", Canvas(translated: false));
        loading.circleProgress = Add<UICircleProgress>("Progress", loading);
        loading.loadingText = Label("Text", loading, "");
    }
}
