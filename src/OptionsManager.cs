/*
 * Reads and writes the game's options in Data/config.txt, one "Key value" pair per line, where Key
 * names an OptionType. Load parses the file, pushes each setting to the tutorial, camera, quality,
 * sound, localization and map code, then caches the default file's values. Write rereads the file
 * and rewrites it with one value changed. ResetAllToDefault copies the default file over the
 * config and reloads it.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public static class OptionsManager
{
    public enum OptionType
    {
        ShowTutorial,
        CameraFX,
        Music,
        SoundFX,
        Language,
        VSync,
        AntiAliasing,
        MapToolbox
    }

    static Dictionary<OptionType, string> _defaultConfig;
    /// <summary>
    /// Null until Load has run once.
    /// </summary>
    public static Dictionary<OptionType, string> defaultConfig
    {
        get { return _defaultConfig; }
    }

    static string fileName
    {
        get
        {
            return Application.dataPath + "/Data/config.txt";
        }
    }

    static string defaultFileName
    {
        get
        {
            return Application.dataPath + "/Data/default_config.txt";
        }
    }

    static Dictionary<OptionType, string> GetOptions(string file)
    {
        Dictionary<OptionType, string> config = new Dictionary<OptionType, string>();
        using (StreamReader reader = new StreamReader(file))
        {
            string attrs = reader.ReadToEnd();
            string[] lines = attrs.Split('\n');
            foreach (string line in lines)
            {
                // Trim also removes a carriage return left by Windows line endings.
                if (line.Trim() == string.Empty)
                    continue;
                // For "Music 75" the key is Music and the value is "75". Tokens beyond the second
                // are ignored, an unknown key makes Enum.Parse throw, and a repeated key makes Add
                // throw.
                string[] keyValue = line.Trim().Split(' ');
                OptionType optionType = (OptionType)Enum.Parse(typeof(OptionType), keyValue[0]);
                config.Add(optionType, keyValue[1]);
            }
        }
        return config;
    }

    static Dictionary<OptionType, string> GetOptions()
    {
        return GetOptions(fileName);
    }

    public static void Load()
    {
        Dictionary<OptionType, string> config = GetOptions();

        // Every key read here must be present in the file, or the indexer throws
        // KeyNotFoundException.
        TutorialManager.SetFromConfig(config[OptionType.ShowTutorial] == "1");
        PlanarCameraController.SetFromConfig(config[OptionType.CameraFX] == "1");
        QualitySettings.vSyncCount = int.Parse(config[OptionType.VSync]);
        QualitySettings.antiAliasing = int.Parse(config[OptionType.AntiAliasing]);

        int musicVolume = int.Parse(config[OptionType.Music]);
        int sfxVolume = int.Parse(config[OptionType.SoundFX]);
        // Converts percent to a factor, so 75 becomes 0.75.
        float music = musicVolume * .01f;
        float sfx = sfxVolume * .01f;
        MetaSoundManager.SetFromConfig(sfx, music);

        string language = config[OptionType.Language];
        // The dictionary is reloaded only when the language actually changes.
        if (Localization.language != language)
        {
            Localization.language = language;
            Localizer.LoadDictionary();
        }
        MapManager.SetToolboxFromConfig(config[OptionType.MapToolbox] == "1");

        _defaultConfig = GetOptions(defaultFileName);
    }

    public static void Write(OptionType optionType, string message)
    {
        Dictionary<OptionType, string> config = GetOptions();

        config[optionType] = message;

        string writeMe = string.Empty;
        // Entries are written one per line in the dictionary's enumeration order, with no trailing
        // newline.
        foreach (OptionType option in config.Keys)
        {
            if (writeMe != string.Empty)
                writeMe += "\n";
            writeMe += option.ToString() + " " + config[option];
        }

        File.WriteAllText(fileName, writeMe);
    }

    public static void ResetAllToDefault()
    {
        string configText = File.ReadAllText(defaultFileName);
        File.WriteAllText(fileName, configText);
        KeyManager.ResetMap();
        Load();
    }

    public static string GetLanguage()
    {
        Dictionary<OptionType, string> config = GetOptions();
        return config[OptionType.Language];
    }
}
