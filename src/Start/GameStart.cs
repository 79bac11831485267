/*
 * The game's start: registers a builder for each scene the code loads, loads the main menu and hands
 * standard input to the host's loop, which reads the typed commands (README).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameStart
{
    public static void Main()
    {
        Register();
        SceneManager.LoadScene("slash");
        Host.Run(Console.In);
    }

    // One builder per scene name that the code loads.
    public static void Register()
    {
        MenuScenes.Register();
        LevelScene.Register();
    }
}
