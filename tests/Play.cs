using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the game as a new user would: the start's scene builders, a fresh save folder, the shipped options,
// and the typed commands of the README. What the game logs is kept to be read back.
public static class Play
{
    static bool registered;
    public static StringWriter log = new StringWriter();

    // A new user at the main menu, who may switch the tutorials off in the options, then goes to scene.
    public static void NewUser(string scene = "slash", bool tutorials = true)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString()));
        string data = Path.Combine(Application.dataPath, "Data");
        File.Copy(Path.Combine(data, "default_config.txt"), Path.Combine(data, "config.txt"), true);
        File.Copy(Path.Combine(data, "KeyControlsDefault.csv"), Path.Combine(data, "KeyControls.csv"), true);
        log = new StringWriter();
        Console.SetOut(log);
        Time.timeScale = 1;
        Loader.NewGame();   // the game's statics as a new process has them: no scenario played yet
        if (!registered) GameStart.Register();
        registered = true;
        SceneManager.LoadScene("slash");
        Host.Frames(1);
        if (!tutorials) Type("click UI Root/Menu/btnOptions", "click UI Root/Options/chkTutorials", "click UI Root/Options/btnBack");
        if (scene == "slash") return;
        SceneManager.LoadScene(scene);
        Host.Frames(1);
    }

    public static void Type(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    // The text that `screen` shows at path, or null when nothing is shown there.
    public static string Shown(string path)
    {
        string line = Host.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
        return line?.Substring(path.Length + 2);
    }

    // Of the two candidates in a table of the open hiring panel, the one with more energy.
    public static string MoreRested(string table)
    {
        string entry = "UI Root/hiringPanel/" + table + "/HiringEntry(Clone)";
        Func<string, int> energy = path => int.Parse(Shown(path + "/energyBar/txt"));
        return energy(entry) >= energy(entry + "#2") ? entry : entry + "#2";
    }

    public static string Errors()
    {
        return string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith("Error:")));
    }
}
