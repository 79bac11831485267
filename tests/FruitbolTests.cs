using System;
using System.Collections.Generic;
using System.Linq;
using Fruitbol;
using UnityEngine;
using Xunit;

// Fruitbol in Fruit Cup (Stephen): a team picked at sunset, then the match played to its end.
public class FruitbolTests
{
    const string Selection = "UI Root/fruitbolSelectionScreen/";
    static readonly string[] Jobs = Enum.GetNames(typeof(BollerStats.BollerJobType));

    // Day one with the tutorials off, a gym coach and a Math teacher on Memorizer, fast-forwarded to the selection screen.
    // With one subject taught a pupil has one class to pass. When fewer than six pass, no team can be filled and the level
    // is begun again (at most three times).
    static void SelectionDay()
    {
        for (int attempt = 1; ; attempt++)
        {
            Play.NewUser("Stephen");
            Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnOptions", "click UI Root/optionsPanel/chkTutorials",
                "click UI Root/optionsPanel/btnBack", "click UI Root/SpeedSelector/btnFastForward",
                "click UI Root/AdminButtons/specialFaculty", "click UI Root/specialFacultyPanel/table/gymCoach", "click UI Root/specialFacultyPanel/btnHide",
                "click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide",
                "click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/btnMemorizer", "click UI Root/teacherManagerPanel/btnHide");
            for (int i = 0; i < 900 && Play.Shown(Selection + "txtAway") == null; i++) Play.Type("wait 5");
            Play.Type("click " + Selection + "keyGrip/btnChange");
            if (Candidates().Count() >= Jobs.Length || attempt == 3) return;
        }
    }

    // The change panel's rows, by path, with the names they show.
    static ILookup<string, string> Candidates()
    {
        return Host.Screen().Split('\n').Where(l => l.StartsWith("UI Root/fruitbolChangePanel/table/") && l.Contains("/txtName: "))
            .ToLookup(l => l.Substring(l.IndexOf(": ") + 2), l => l.Substring(0, l.IndexOf("/txtName: ")));
    }

    // Each job gets the first child of the change panel's list whose name no slot shows yet (the panel takes a name
    // already in a slot out of that slot), then Play; returns the names the slots showed.
    static string[] PickTeam()
    {
        foreach (string job in Jobs)
        {
            Play.Type("click " + Selection + job + "/btnChange");
            var taken = Jobs.Select(j => Play.Shown(Selection + j + "/txtName")).ToList();
            Play.Type("click " + Candidates().First(c => !taken.Contains(c.Key)).First());
        }
        var names = Jobs.Select(job => Play.Shown(Selection + job + "/txtName")).ToArray();
        Play.Type("click " + Selection + "btnPlay");
        return names;
    }

    [Fact]
    public void ATeamIsPickedAtSunsetAndTheMatchSetUp()
    {
        SelectionDay();
        Assert.Equal("Bananas", Play.Shown(Selection + "txtHome"));
        string away = Play.Shown(Selection + "txtAway");
        Assert.Equal(FruitbolManager.GameState.teamSelection, FruitbolManager.instance.gameState);
        Assert.Null(Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.All(Jobs, job => Assert.Equal("[i]None", Play.Shown(Selection + job + "/txtName")));
        string fruit = Play.Shown(Selection + "pineapple 1/txtName");
        Assert.Contains(StudentManager.instance.pineapples, p => p.getName() == fruit);

        var names = PickTeam();
        Assert.Null(Play.Shown(Selection + "txtHome"));
        Assert.Equal(Jobs.Length, names.Distinct().Count());
        Assert.All(names, n => Assert.True(StudentManager.instance.canPlayFruitbol.Any(c => c.getName() == n), n));
        Assert.Equal(FruitbolManager.GameState.pending, FruitbolManager.instance.gameState);
        Assert.Equal("Bananas", Play.Shown("UI Root/fruitbolStatusUI/txtHome"));
        Assert.Equal(away, Play.Shown("UI Root/fruitbolStatusUI/txtAway"));
        Assert.Equal("6", Play.Shown("UI Root/fruitbolStatusUI/txtHomeScore"));
        Assert.Equal("6", Play.Shown("UI Root/fruitbolStatusUI/txtAwayScore"));
        Assert.Equal("0:00", Play.Shown("UI Root/fruitbolStatusUI/txtTime"));
        var home = FruitbolManager.instance.bollers[FruitbolManager.instance.home].Values;
        Assert.Equal(names.OrderBy(n => n), home.Select(b => b.stats.name).OrderBy(n => n));
        Assert.Equal(6, FruitbolManager.instance.fruits.Count);
        Assert.Contains(FruitbolManager.instance.fruits, f => f.fruit.id == fruit);
        Assert.Equal("", Play.Errors());
    }

    // Day one with a teacher of each subject on Memorizer and no coach, so that its match is forfeited. The game saved on
    // the second morning gets the four matches of a longer cup, played against every school listed before Stephen's, and
    // is continued; the player hires a coach and keeps only the Math teacher, so that a pupil has one class to pass and the
    // pineapples stay. The session's first rival, at that sunset, is the next school, not the home school.
    [Fact]
    public void TheFirstRivalOfAContinuedGameIsNotTheHomeSchool()
    {
        Play.NewUser("Stephen");
        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnOptions", "click UI Root/optionsPanel/chkTutorials",
            "click UI Root/optionsPanel/btnBack", "click UI Root/SpeedSelector/btnFastForward", "click UI Root/AdminButtons/hireTeachers");
        foreach (string subject in new[] { "math", "english", "history", "science", "cantaloupian" })
            Play.Type("click UI Root/hiringPanel/" + subject + "Table/HiringEntry(Clone)");
        Play.Type("click UI Root/hiringPanel/btnHide", "click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/btnMemorizer",
            "click UI Root/teacherManagerPanel/btnHide");
        for (int i = 0; i < 1800 && ES2.GetTags(Util.saveFile).Contains("freshLevel_index"); i++) Play.Type("wait 5");
        ES2.Save(new List<int> { 0, 1, 2, 3 }, Util.saveFile + "?tag=fruitbolManager");
        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnMainMenu", "click UI Root/Menu/btnContinue", "wait 1",
            "click UI Root/AdminButtons/specialFaculty", "click UI Root/specialFacultyPanel/table/gymCoach", "click UI Root/specialFacultyPanel/btnHide");
        foreach (Teacher teacher in TeacherManager.instance.teachers.Where(t => t.subjectType != SubjectType.Math).ToList())
            Play.Type("click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/table/" + teacher.getName() + "/btnFire", "click UI Root/teacherManagerPanel/btnHide");
        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        for (int i = 0; i < 900 && Play.Shown(Selection + "txtAway") == null; i++) Play.Type("wait 5");

        Assert.Equal("Bananas", Play.Shown(Selection + "txtHome"));
        Assert.Equal("Eagles", Play.Shown(Selection + "txtAway"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheMatchIsLaunchedAndPlayedToItsEnd()
    {
        SelectionDay();
        PickTeam();
        var manager = FruitbolManager.instance;
        for (int i = 0; i < 60 && !manager.btnLaunch.gameObject.activeSelf; i++) Play.Type("wait 1");
        Assert.Equal(FruitbolManager.GameState.ready, manager.gameState);
        int influence = Influence.instance.influence;
        string away = manager.away.GetName();

        Play.Type("click UI Root/btnLaunch", "wait 3");
        Assert.False(manager.btnLaunch.gameObject.activeSelf);
        Assert.Equal(FruitbolManager.GameState.playing, manager.gameState);
        Assert.NotEqual("0:00", Play.Shown("UI Root/fruitbolStatusUI/txtTime"));
        for (int i = 0; i < 200 && manager.gameState == FruitbolManager.GameState.playing; i++) Play.Type("wait 1");
        Assert.Equal(FruitbolManager.GameState.noGame, manager.gameState);
        Assert.Null(Play.Shown("UI Root/fruitbolStatusUI/txtTime"));

        bool won = manager.winner == FruitbolManager.Winner.home;
        Assert.Equal(won ? "Won: 1 Lost: 0" : "Won: 0 Lost: 1", Play.Shown("UI Root/scenarioObjectivesPanel/txtSpecialText"));
        Assert.Equal((influence + (won ? 2 : -1)).ToString(), Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.Equal((won ? "Bananas" : away) + " win the match!", Play.Shown("UI Root/WarningMessage/txt"));
        Assert.Contains(won ? "Fruitbol match won! +2" : "Fruitbol match lost. -1", Host.Screen());
        Play.Type("wait 2");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Boller>());
        Assert.Equal("", Play.Errors());
    }
}


