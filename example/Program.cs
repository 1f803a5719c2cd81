using System;
using UnityEngine;

/// <summary>
/// The console start: registers the scenes, starts the engine on the splash scene and runs the
/// commands read from standard input, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Start("Splash");
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Execute(line, Console.Out);
    }
}
