// Plays the engine's part: builds the scenes in code, runs frames of 0.1 s and takes typed commands
// on standard input (look, tap, wait, axis, quit). PlayerPrefs are kept in player.prefs in the
// folder it runs in.
using System;
using UnityEngine;

public static class Program
{
    private const string PrefsFile = "player.prefs";

    public static void Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : "Menu");
        Player.LoadPrefs(PrefsFile);
        Player.Start();
        Player.Step(Shell.Frame);
        string line;
        while ((line = System.Console.ReadLine()) != null && Shell.Run(line))
        {
        }
        Player.SavePrefs(PrefsFile);
    }
}
