/*
 * Covers the main menu and options. It checks New Game against Continue, and options and key
 * bindings written to Data/config.txt and Data/KeyControls.csv and read back after Restart reloads
 * the menu scene. It also covers save clearing, the credits and end credits, and feedback posted
 * to a local ChatWebhook. The file helpers at the end strip carriage returns and trailing
 * newlines, so Equals and Contains with multi-line strings behave the same on any line ending.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Binding rows are clones of one entry. A #n suffix tells same-named clones apart, while the
    /// bare name is the first row.
    /// </summary>
    const string Bindings = "UI Root/Options/keyBindings/";

    [Fact]
    public void MainMenuOffersANewGameAndLeadsToTheMap()
    {
        Play.NewUser();
        Assert.Equal("New Game", Play.Shown("UI Root/Menu/btnNewGame/Label"));
        // A new user has no save, so only New Game shows.
        Assert.Null(Play.Shown("UI Root/Menu/btnContinue/Label"));

        Play.Type("click UI Root/Menu/btnMap");

        Assert.Equal("New Bellona", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Errors());
    }

    // Job 5: the options are written to Data/config.txt and read back at the next start.
    [Fact]
    public void OptionsAreWrittenAndReadBackAtTheNextStart()
    {
        Play.NewUser();
        // Each click flips a box. The config stores each option as its key, a space and a value.
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/chkTutorials", "click UI Root/Options/chkMapToolbox");
        Assert.Contains("ShowTutorial 0", Config());
        Assert.Contains("MapToolbox 1", Config());

        // After the reload the file must be read back: tutorials unticked, with no fill, and the
        // map toolbox ticked.
        Restart();
        Play.Type("click UI Root/Menu/btnOptions");

        Assert.Null(Play.Shown("UI Root/Options/chkTutorials/fill"));
        Assert.Equal("tick", Play.Shown("UI Root/Options/chkMapToolbox/fill"));
        Assert.Equal("", Play.Errors());
    }

    // Job 6: releasing the music slider at 0 silences the menu music and writes the volume.
    [Fact]
    public void MusicSliderReleasedAtZeroStopsTheMusic()
    {
        Play.NewUser();
        // Setting the slider to 0 must mute the splash music and write "Music 0" at once.
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/btnAudioSettings", "set UI Root/Options/audioSettings/sliderMusic 0");

        Assert.Equal(0f, SplashManager.instance.music.volume);
        Assert.Contains("Music 0", Config());
        Assert.Equal("", Play.Errors());
    }

    // Job 7: vsync, anti-aliasing and camera effects are applied and written.
    [Fact]
    public void VideoSettingsAreAppliedAndWritten()
    {
        Play.NewUser();
        // The dropdowns are set by their labels, and the camera overlay click unticks it.
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/btnVideoSettings", "set UI Root/Options/videoSettings/drpVSync 2x",
            "set UI Root/Options/videoSettings/drpAA 8x", "click UI Root/Options/videoSettings/cameraOverlay");

        Assert.Equal(2, QualitySettings.vSyncCount);
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Null(Play.Shown("UI Root/Options/videoSettings/cameraOverlay/fill"));
        // VSync and AntiAliasing must sit on consecutive lines in this order.
        Assert.Contains("VSync 2\nAntiAliasing 8", Config());
        Assert.Contains("CameraFX 0", Config());
        Play.Type("click UI Root/Options/btnBack", "click UI Root/Menu/btnNewGame", "wait 1");
        // The camera effects setting carries into the level: the vignette effect there must be
        // disabled.
        Assert.False(UnityEngine.Object.FindObjectOfType<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled);
        Assert.Equal("", Play.Errors());
    }

    // Job 8: binding pause to P clears P from "School quests" on the panel and in the file, where the row stays for the
    // next start; a main key that is another row's alt clears that alt. The binding is saved and P pauses in a level.
    [Fact]
    public void ReboundKeyIsClearedElsewhereSavedAndWorksInALevel()
    {
        Play.NewUser();
        OpenKeyBindings();
        // Each set is followed by a short wait before the next step. P comes from row #4 and
        // KeypadPlus is the first row's alt, so both of those slots must empty.
        Play.Type("set " + Bindings + "entry(Clone)#15/main P", "wait 0.1", "set " + Bindings + "entry(Clone)#2/main KeypadPlus", "wait 0.1");

        Assert.Equal("P", Play.Shown(Bindings + "entry(Clone)#15/main"));
        Assert.Equal("", Play.Shown(Bindings + "entry(Clone)#4/main"));
        Assert.Equal("", Play.Shown(Bindings + "entry(Clone)/alt"));
        // In each row the third field is the main key and the fourth the alt key. open_parents
        // keeps its row with an empty main key.
        Assert.Contains("pause,key_pause,P,,0,Speed,01", KeyFile());
        Assert.Contains("open_parents,key_open_parents,,,0,Panel,02", KeyFile());
        Assert.Contains("zoom_in,key_zoom_in,Equals,,1,Cam,01\nzoom_out,key_zoom_out,KeypadPlus,KeypadMinus,1,Cam,02", KeyFile());
        Restart();
        OpenKeyBindings();
        // After the reload, row #4 still shows its label with no key.
        Assert.Equal("School quests", Play.Shown(Bindings + "entry(Clone)#4/txt"));
        Play.Type("click UI Root/Options/btnBack", "click UI Root/Menu/btnNewGame", "wait 1");
        // In the level the old pause key, Space, must leave the pause state as it was, while P
        // must flip it.
        bool paused = TimeManager.instance.isPaused;
        Play.Type("key Space", "wait 0.1");
        Assert.Equal(paused, TimeManager.instance.isPaused);
        Play.Type("key P", "wait 0.1");
        Assert.NotEqual(paused, TimeManager.instance.isPaused);
        Assert.Equal("", Play.Errors());
    }

    // Job 9: clearing the save deletes it and leaves only Midvale open on the map.
    [Fact]
    public void ClearSaveDeletesTheSaveAndLeavesOnlyMidvale()
    {
        Play.NewUser();
        // Starting a game writes a save, so after the reload the menu offers Continue.
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1");
        Restart();
        Assert.Equal("Continue", Play.Shown("UI Root/Menu/btnContinue/Label"));

        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/btnClearSave", "click UI Root/Options/clearSave/btnClearSaveYes");

        // Yes must delete the save file and close the dialog.
        Assert.False(ES2.Exists(Util.saveFile));
        Assert.Null(Play.Shown("UI Root/Options/clearSave/btnClearSaveYes/Label"));
        Play.Type("click UI Root/Menu/btnMap");
        // Screen lines read "path: text", and only one map layer line may remain.
        Assert.Equal(new[] { "UI Root/Map/layers/Midvale: Midvale" }, Host.Screen().Split('\n').Where(l => l.StartsWith("UI Root/Map/layers/")));
        Assert.Equal("", Play.Errors());
    }

    // Job 10: the credits panel lists the headers, people, donors and artwork of Data/Credits.xml.
    [Fact]
    public void CreditsPanelListsDataCredits()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnCredits");

        Assert.Equal("[u]Team", Play.Shown("UI Root/Credits/scroll/table/header(Clone)/txtTitle"));
        Assert.Equal("[b]Dana Reed[-]", Play.Shown("UI Root/Credits/scroll/table/entry(Clone)/txtName"));
        Assert.Equal("Design", Play.Shown("UI Root/Credits/scroll/table/entry(Clone)/txtJob"));
        Assert.Equal("Pat Moss", Play.Shown("UI Root/Credits/scroll/table/artwork(Clone)/txt"));
        // The verbatim string keeps each \n as a backslash and an n, the way the credits text is
        // shown.
        Assert.Equal(@"Map\nKim Lake (example.org) from example.org\nLicensed under Creative Commons BY 3.0\nRecolored",
            Play.Shown("UI Root/Credits/scroll/table/artwork(Clone)#2/txt"));
        // Hide must close the credits panel, after which its label reads null.
        Play.Type("click UI Root/Credits/btnHide");
        Assert.Null(Play.Shown("UI Root/Credits/btnHide/Label"));
        Assert.Equal("", Play.Errors());
    }

    // Job 11: the end credits of a player who gave up; a key returns to the menu.
    [Fact]
    public void EndCreditsShowTheResultAndAKeyReturnsToTheMenu()
    {
        // Loading the end credits scene directly uses the current gaveUp flag. The winner test
        // sets it false and puts it back to true.
        Play.NewUser("endCredits");
        Assert.Equal("You gave up.", Play.Shown("UI Root/Credits Screen/lblWinner"));
        Assert.Equal("Sam", Play.Shown("UI Root/Credits/scroll/table/entry(Clone)#2/txtName"));

        Play.Type("wait 5");
        // After a wait of 5 a poster image shows, and Space leaves for the menu.
        Assert.StartsWith("poster", Play.Shown("UI Root/Credits Screen/image"));
        Play.Type("key Space");

        Assert.Equal("slash", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Errors());
    }

    // Job 12: F1, the fields typed, Submit: the post reaches the chat webhook on loopback and the fields clear.
    [Fact]
    public void FeedbackReachesTheChatWebhook()
    {
        using (var hook = new ChatWebhook(0))
        {
            // The URL must be in the environment before NewUser starts the game, and it is cleared
            // afterwards so later tests do not post to it.
            Environment.SetEnvironmentVariable("WWW_SERVER", hook.url);
            Play.NewUser();
            Play.Type("key F1", "set UI Root/Feedback/inName Ana", "set UI Root/Feedback/inFeedback The map is lovely", "click UI Root/Feedback/btnSubmit");
            Environment.SetEnvironmentVariable("WWW_SERVER", null);

            // The timeout bounds the wait, so a post that never arrives fails instead of hanging.
            Assert.True(hook.posts.TryTake(out var post, 10000));
            Assert.Equal("#feedback", post["channel"]);
            Assert.Equal("Ana", post["Sender"]);
            Assert.Equal(VersionManager.version, post["Version"]);
            // A new user's scenario is Midvale, and that is what the post must report.
            Assert.Equal("Midvale", post["Scenario"]);
            Assert.Equal("1920x1080", post["Resolution"]);
            Assert.Equal("The map is lovely", post["text"]);
            // After sending, both input fields must be empty.
            Assert.Equal("", Play.Shown("UI Root/Feedback/inName"));
            Assert.Equal("", Play.Shown("UI Root/Feedback/inFeedback"));
            Assert.Equal("", Play.Errors());
        }
    }

    // ---------------------------------------------------------------- the rules these jobs rest on

    [Fact]
    public void ContinueReplacesNewGameOnceSavedAndLoadsTheSavedLevel()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1");
        Restart();
        // Once a save exists, New Game is replaced by Continue, which loads the saved level.
        Assert.Null(Play.Shown("UI Root/Menu/btnNewGame/Label"));

        Play.Type("click UI Root/Menu/btnContinue", "wait 1");

        Assert.Equal("Midvale", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void LanguageChangeAsksForARestartAndTheSameOneDoesNot()
    {
        // The shipped table is read first so the finally block can restore it whatever happens.
        string table = Path.Combine(Application.dataPath, "Resources", "Localization.csv"), shipped = File.ReadAllText(table);
        try
        {
            // a second language column, as a translation would add
            File.WriteAllText(table, shipped.Replace("KEY,English", "KEY,English,Pig Latin"));
            Play.NewUser();
            // Choosing the language already in use must show no restart message.
            Play.Type("click UI Root/Menu/btnOptions", "set UI Root/Options/drpLanguages English");
            Assert.Null(Play.Shown("UI Root/Options/lblRestartMessage"));

            Play.Type("set UI Root/Options/drpLanguages Pig Latin");

            Assert.Equal("Restart the game to change the language.", Play.Shown("UI Root/Options/lblRestartMessage"));
            Assert.Contains("Language Pig Latin", Config());

            // Going back to the language in use removes the message and writes that language to
            // the config.
            Play.Type("set UI Root/Options/drpLanguages English");   // the player thinks better of it

            Assert.Null(Play.Shown("UI Root/Options/lblRestartMessage"));
            Assert.Contains("Language English", Config());
            Assert.Equal("", Play.Errors());
        }
        finally { File.WriteAllText(table, shipped); }
    }

    [Fact]
    public void OptionsResetRestoresTheDefaultConfigAndKeys()
    {
        Play.NewUser();
        // A changed option and a changed binding are both undone by one Reset.
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/chkTutorials", "click UI Root/Options/btnShortcuts",
            "set " + Bindings + "entry(Clone)#15/main P", "wait 0.1", "click UI Root/Options/btnReset");

        Assert.Equal("tick", Play.Shown("UI Root/Options/chkTutorials/fill"));
        // Both files must equal the default files exactly after the same normalizing.
        Assert.Equal(Default("default_config.txt"), Config());
        Assert.Equal(Default("KeyControlsDefault.csv"), KeyFile());
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void KeyBindingsResetShowsAndSavesTheDefaults()
    {
        Play.NewUser();
        OpenKeyBindings();
        Play.Type("set " + Bindings + "entry(Clone)#15/main P", "wait 0.1", "click UI Root/Options/keyBindings/btnReset");

        // After a reset, pause is back on Space and row #4 gets P again.
        Assert.Equal("Space", Play.Shown(Bindings + "entry(Clone)#15/main"));
        Assert.Equal("P", Play.Shown(Bindings + "entry(Clone)#4/main"));
        Assert.Equal(Default("KeyControlsDefault.csv"), KeyFile());
        Assert.Equal("", Play.Errors());
    }

    // The harmless mistake the code checks: a row's main key set to its own alt key is refused.
    [Fact]
    public void MainKeySameAsTheRowsAltIsRefused()
    {
        Play.NewUser();
        OpenKeyBindings();
        // The first row's main key is set to KeypadPlus, which is the same row's alt.
        Play.Type("set " + Bindings + "entry(Clone)/main KeypadPlus", "wait 0.1");

        Assert.Equal("", Play.Shown(Bindings + "entry(Clone)/main"));
        Assert.Equal("KeypadPlus", Play.Shown(Bindings + "entry(Clone)/alt"));
        // The file row keeps Equals as main and KeypadPlus as alt.
        Assert.Contains("zoom_in,key_zoom_in,Equals,KeypadPlus,1,Cam,01", KeyFile());
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void AudioResetMovesTheSlidersToTheDefaults()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/btnAudioSettings", "set UI Root/Options/audioSettings/sliderSFX 0.2",
            "click UI Root/Options/audioSettings/btnReset");

        // Sliders report their value as text, and Reset must put both back to "1".
        Assert.Equal("1", Play.Shown("UI Root/Options/audioSettings/sliderSFX"));
        Assert.Equal("1", Play.Shown("UI Root/Options/audioSettings/sliderMusic"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ClearSaveNoKeepsTheSave()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1");
        Restart();
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/btnClearSave", "click UI Root/Options/clearSave/btnClearSaveNo");

        // No must keep the save file and close the dialog.
        Assert.True(ES2.Exists(Util.saveFile));
        Assert.Null(Play.Shown("UI Root/Options/clearSave/btnClearSaveNo/Label"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ClearSaveOnTheMapReturnsToTheMenuWithNewGame()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1");
        Restart();
        // Clearing the save from the map's options returns to the menu scene, which offers New
        // Game again.
        Play.Type("click UI Root/Menu/btnMap", "click UI Root/Scenario/btnOptions", "click UI Root/Options/btnClearSave",
            "click UI Root/Options/clearSave/btnClearSaveYes", "wait 0.1");

        Assert.Equal("slash", SceneManager.GetActiveScene().name);
        Assert.Equal("New Game", Play.Shown("UI Root/Menu/btnNewGame/Label"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void EndCreditsOfAWinnerPlayTheVoicedTrackAndItsEndReturnsToTheMenu()
    {
        // gaveUp is set false before the scene loads, so the winner version plays. It is restored
        // in finally for the tests that expect the gave-up version.
        CreditsScreen.gaveUp = false;
        try
        {
            Play.NewUser("endCredits");
            Assert.Equal("You won!", Play.Shown("UI Root/Credits Screen/lblWinner"));
            Assert.Equal("vox", UnityEngine.Object.FindObjectOfType<CreditsScreen>().GetAudioSource().clip.name);

            var shown = new System.Collections.Generic.HashSet<string>();   // each poster, the last too, shows in its turn
            // One wait per step, at most 181 steps, for as long as the end credits scene stays
            // active. The set keeps each image name once.
            for (int i = 0; i < 181 && SceneManager.GetActiveScene().name == "endCredits"; i++)
            {
                shown.Add(Play.Shown("UI Root/Credits Screen/image"));
                Play.Type("wait 1");
            }
            // Every sprite under credits/posters must have shown, the last included. Null readings
            // and non-poster images are left out of the count.
            Assert.Equal(Resources.LoadAll<Sprite>("credits/posters").Length, shown.Count(p => p != null && p.StartsWith("poster")));

            // The track ending must have returned to the menu within the loop.
            Assert.Equal("slash", SceneManager.GetActiveScene().name);
            Assert.Equal("", Play.Errors());
        }
        finally { CreditsScreen.gaveUp = true; }
    }

    [Fact]
    public void AnonymousFeedbackIsSignedSoAndCloseEmptiesTheFields()
    {
        using (var hook = new ChatWebhook(0))
        {
            Environment.SetEnvironmentVariable("WWW_SERVER", hook.url);
            Play.NewUser();
            // Submitting with only feedback typed signs the post as Anonymous. A name is typed
            // afterwards, and Quit then closes the panel.
            Play.Type("key F1", "set UI Root/Feedback/inFeedback Hi", "click UI Root/Feedback/btnSubmit", "set UI Root/Feedback/inName Bo", "click UI Root/Feedback/btnQuit");
            Environment.SetEnvironmentVariable("WWW_SERVER", null);

            Assert.True(hook.posts.TryTake(out var post, 10000));
            Assert.Equal("Anonymous", post["Sender"]);
            Assert.Null(Play.Shown("UI Root/Feedback/inName"));
            Play.Type("key F1");
            // Reopening the panel with F1 must show the name field emptied by Quit.
            Assert.Equal("", Play.Shown("UI Root/Feedback/inName"));
            Assert.Equal("", Play.Errors());
        }
    }

    // ---------------------------------------------------------------- helpers

    // The next start: the menu loaded again over the same data and save folders.
    static void Restart()
    {
        // Reloading the menu scene and running one frame stands for a fresh start over the same
        // files.
        SceneManager.LoadScene("slash");
        Host.Frames(1);
    }

    static void OpenKeyBindings()
    {
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/btnShortcuts");
    }

    static string Config()
    {
        // Carriage returns are removed and trailing newlines trimmed so that comparisons do not
        // depend on line endings.
        return File.ReadAllText(Path.Combine(Application.dataPath, "Data", "config.txt")).Replace("\r", "").TrimEnd('\n');
    }

    static string KeyFile()
    {
        return File.ReadAllText(Path.Combine(Application.dataPath, "Data", "KeyControls.csv")).Replace("\r", "").TrimEnd('\n');
    }

    static string Default(string file)
    {
        return File.ReadAllText(Path.Combine(Application.dataPath, "Data", file)).Replace("\r", "").TrimEnd('\n');
    }
}
