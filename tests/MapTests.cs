/*
 * Covers the map scene and the flow between levels: choosing districts, sandbox and million
 * options, loading through the Loading scene, winning, losing and restarting. Progress writes
 * unlock progress into the ES2 save and reloads the menu so it reads those values. Tests then
 * drive the map with Play.Type and check panel text, budgets, rosters and scene names. Names gives
 * a sorted roster so two rosters can be compared whatever their order.
 */
using System.IO;
using System.Linq;
using Scenario;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Paths in the district panel are built from this prefix.
    /// </summary>
    const string Panel = "UI Root/Scenario/";

    // The progress a save holds, as the game writes it after a level is won or restarted; the menu then reads it.
    static void Progress(int index, int max)
    {
        // Both values go into the same save file under separate tags. The save comes before the
        // menu reload, and one frame is run so the menu reads the values.
        ES2.Save(index, Util.saveFile + "?tag=freshLevel_index");
        ES2.Save(max, Util.saveFile + "?tag=freshLevel_max");
        SceneManager.LoadScene("slash");
        Host.Frames(1);
    }

    static void TutorialsOff()
    {
        // Each click flips the check box. Calling this twice would therefore turn tutorials back
        // on.
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/chkTutorials", "click UI Root/Options/btnBack");
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static string[] Names()
    {
        // Sorting makes roster comparisons independent of order.
        return StudentManager.instance.students.Select(s => s.name).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void TheMapPicksAnUnlockedSchoolAndPlayLoadsItThroughALoadingFact()
    {
        Play.NewUser();
        // Progress of 0 of 2 is set, and the map toolbox is turned on from the map's own options.
        Progress(0, 2);
        Play.Type("click UI Root/Menu/btnMap", "click " + Panel + "btnOptions", "click UI Root/Options/chkMapToolbox", "click UI Root/Options/btnBack",
            "hover UI Root/Map/map/Little Cantaloupia");
        string tooltip = Play.Shown("UI Root/Map/tooltip/txtTooltip");
        Assert.StartsWith("Sandbox mode unlocked!", tooltip);
        // LastIndexOf finds a literal backslash followed by n, and adding 2 skips both characters.
        // What remains of the tooltip must be the school's flavor text.
        Assert.Equal(School.ananas.GetFlavorText(), tooltip.Substring(tooltip.LastIndexOf("\\n") + 2));

        // The map region and the school name differ: clicking Upper Mieville shows Midvale.
        Play.Type("click UI Root/Map/map/Upper Mieville");
        Assert.Equal("[u]Midvale", Play.Shown(Panel + "txtDistrictName"));

        Play.Type("click UI Root/Map/map/South Bellona");
        Assert.Equal("[u]South Bellona", Play.Shown(Panel + "txtDistrictName"));
        Assert.Equal("40000", Play.Shown(Panel + "txtBudget"));
        Assert.Equal("24 students", Play.Shown(Panel + "txtStudents"));
        Assert.Equal("11 days", Play.Shown(Panel + "txtDuration"));

        // Play passes through the Loading scene, whose fact must be a line of the current
        // language's Facts.txt. One wait later the level is loaded.
        Play.Type("click " + Panel + "btnPlay");
        Assert.Equal("Loading", Scene());
        Assert.Contains(Play.Shown("UI Root/Loading/txtFact"), File.ReadAllLines(Localizer.GetLangPath("Facts.txt")));

        Play.Type("wait 1");
        Assert.Equal("William", Scene());
        // The level's budget and student count must match what the district panel showed before
        // Play.
        Assert.Equal("$40000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Equal(24, StudentManager.instance.students.Count);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ABeatenSchoolReplaysAsASandboxWithAMillionAndOnlyWhenTicked()
    {
        Play.NewUser();
        Progress(1, 1);
        // With no district chosen, ticking sandbox stays unticked.
        Play.Type("click UI Root/Menu/btnMap", "click " + Panel + "chkSandbox");
        Assert.Null(Play.Shown(Panel + "chkSandbox/fill"));

        // At progress 1 of 1, only Midvale offers the sandbox tooltip, and Little Cantaloupia
        // shows none.
        Play.Type("hover UI Root/Map/map/Little Cantaloupia");
        Assert.Null(Play.Shown("UI Root/Map/tooltip/txtTooltip"));
        Play.Type("hover UI Root/Map/map/Midvale");
        Assert.Equal("Sandbox mode unlocked!", Play.Shown("UI Root/Map/tooltip/txtTooltip"));

        // Million alone stays unticked. It takes effect only after sandbox is ticked, and together
        // they give a budget of 1000000 and no objectives.
        Play.Type("click UI Root/Map/map/Midvale", "click " + Panel + "chkMillion");
        Assert.Null(Play.Shown(Panel + "chkMillion/fill"));
        Play.Type("click " + Panel + "chkSandbox", "click " + Panel + "chkMillion", "click " + Panel + "btnPlay", "wait 1");
        Assert.Equal("$1000000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Null(Play.Shown("UI Root/scenarioObjectivesPanel/txtTitle"));

        // Returning to the map and playing Midvale again without ticking anything gives the normal
        // scenario budget and objectives, so the sandbox choice does not carry over.
        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnNewBellona", "click UI Root/confirmationPanel/btnYes",
            "click UI Root/Map/map/Midvale", "click " + Panel + "btnPlay", "wait 1");
        Assert.Equal("$20000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Equal("The Basics", Play.Shown("UI Root/scenarioObjectivesPanel/txtTitle"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheLastSchoolOnceWonOpensItsSandbox()
    {
        Play.NewUser();
        // GAMEOVER is saved as true with full progress of 8 of 8, and then sandbox ticks even with
        // no district chosen.
        ES2.Save(true, Util.saveFile + "?tag=GAMEOVER");
        Progress(8, 8);
        Play.Type("click UI Root/Menu/btnMap", "click " + Panel + "chkSandbox");
        Assert.Equal("tick", Play.Shown(Panel + "chkSandbox/fill"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void WinningMidvaleShowsTheStatsAndNextOpensTheMapWithTheNextSchool()
    {
        Play.NewUser();
        TutorialsOff();
        // Fast forward and a wait of 2400 let the level run until its end screen appears. The end
        // screen holds time at 0.
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1", "click UI Root/SpeedSelector/btnFastForward", "wait 2400");

        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("Next", Play.Shown("UI Root/endScreen/txtNext"));
        Assert.StartsWith("Clicks: ", Play.Shown("UI Root/endScreen/txtBoringStats"));
        Assert.StartsWith("Average school grade: ", Play.Shown("UI Root/endScreen/txtFunStats"));
        Assert.Equal(0, Time.timeScale);

        // Next goes to the map with the next district selected, and Midvale's map layer then shows
        // its done image.
        Play.Type("click UI Root/endScreen/btnNext");
        Assert.Equal("New Bellona", Scene());
        Assert.Equal("[u]Little Cantaloupia", Play.Shown(Panel + "txtDistrictName"));
        Assert.Equal("MidvaleDone", Play.Shown("UI Root/Map/layers/Midvale"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void LosingAnanaOffersARestartThatStartsItAgain()
    {
        Play.NewUser();
        Progress(1, 1);
        TutorialsOff();
        // Continue loads the saved level. At progress 1 of 1 that is Anana, and this run ends in a
        // loss.
        Play.Type("click UI Root/Menu/btnContinue", "wait 1", "click UI Root/SpeedSelector/btnFastForward", "wait 2400");

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("Restart", Play.Shown("UI Root/endScreen/txtNext"));

        // Restart reloads the same level through Loading, with the starting budget and no end
        // screen.
        Play.Type("click UI Root/endScreen/btnNext");
        Assert.Equal("Loading", Scene());
        Play.Type("wait 1");
        Assert.Equal("Anana", Scene());
        Assert.Equal("$20000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Null(Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void RestartFromThePauseMenuAsksAndThenStartsTheLevelWithANewRoster()
    {
        Play.NewUser();
        TutorialsOff();
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1");
        // The roster is captured so the No answer can be shown to leave it unchanged.
        var names = Names();

        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnRestart");
        Assert.Equal("Restart this school?", Play.Shown("UI Root/confirmationPanel/txt"));
        Play.Type("click UI Root/confirmationPanel/btnNo");
        Assert.Equal(names, Names());

        Play.Type("click UI Root/pausePanel/btnRestart", "click UI Root/confirmationPanel/btnYes");
        Assert.Equal("Loading", Scene());
        Play.Type("wait 1");
        Assert.Equal("Midvale", Scene());
        Assert.Equal(12, Names().Length);
        // Comparing the sorted arrays, any difference in names after the restart passes. The count
        // must still be 12.
        Assert.NotEqual(names, Names());
        Assert.Equal("", Play.Errors());
    }
}
