using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A run of the example in this process: a fresh data folder, every static of the game, the
/// stand-ins and the example back to its first value, then the example's start on the splash scene.
/// </summary>
public sealed class Game : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("game-test").FullName;
    public string DataPath => Path.Combine(folder, "data");
    /// <summary>The Google Play Games account's file, outside the data folder.</summary>
    public string AccountPath => Path.Combine(folder, "account.json");
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    /// <param name="account">Another run's account file, as a new install signs in to the same account.</param>
    public Game(string culture = "en-US", bool languageChosen = false, string account = null)
    {
        Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
        Environment.SetEnvironmentVariable(GooglePlayGames.PlayGamesPlatform.AccountVariable, account ?? AccountPath);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Console.SetOut(log);
        Start(() => { if (languageChosen) PlayerPrefs.SetInt("language_selected", 1); });
    }

    /// <summary>Everything the Debug calls printed.</summary>
    public string Log => log.ToString();

    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Starts the game again on the same data folder, as a new launch would.</summary>
    public void Start(Action beforeEngine = null)
    {
        foreach (var assembly in new[] { typeof(Engine).Assembly, typeof(GameBehavior).Assembly, typeof(Scenes).Assembly })
            foreach (var type in assembly.GetTypes().SelectMany(t => new[] { t, t.BaseType, t.BaseType?.BaseType }).Distinct())
            {
                if (type == null || type.ContainsGenericParameters || (type.Assembly != assembly)) continue;
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                // The static constructor's code runs again (Invoke would not run an initializer twice);
                // generic types hold no initializers, and their shared code can't be called this way.
                if (type.TypeInitializer != null && !type.IsGenericType)
                    unsafe { ((delegate* managed<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
            }
        beforeEngine?.Invoke();
        Scenes.Register();
        Engine.Start("Splash");
    }

    /// <summary>Runs the example's commands and gives what they printed.</summary>
    public string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Commands.Execute(line, output);
        return output.ToString();
    }

    /// <summary>Steps frames until the condition holds, for at most that much game time.</summary>
    public static void Until(Func<bool> condition, float seconds = 10)
    {
        for (int frames = (int)(seconds * 60); !condition(); frames--)
        {
            Assert.True(frames > 0, "The condition did not come about in " + seconds + " s of game time.");
            Engine.Step();
        }
    }

    public static T Find<T>(string path) where T : Component => Commands.Find(path).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }
}
