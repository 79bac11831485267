using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fruitbol;
using Scenario;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The nine scenarios won and lost by their own rules, the morning autosave, continue and restart. A level's last day
// is reached by the clock: once school is open the clock is set to just before that day's sunset,
// or, on the day itself, the day runs to it.
public class ScenarioTests
{
    // A level scene with its tutorial switched off in the pause menu's options, at fast speed, just after school opens.
    static void Level(string scene)
    {
        Play.NewUser(scene);
        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnOptions", "click UI Root/optionsPanel/chkTutorials",
            "click UI Root/optionsPanel/btnBack", "click UI Root/SpeedSelector/btnFastForward");
        Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen);
    }

    // The clock goes to ten seconds before the sunset of day and the sunset passes.
    // On the day itself the day is lived at fast speed to its sunset.
    static void SunsetOn(string day)
    {
        DateTime sunset = DateTime.Parse(day).Date + new TimeSpan(18, 0, 0);
        if (TimeManager.instance.scaledRealTime.Date != sunset.Date)
            TimeManager.instance.scaledRealTime = sunset.AddSeconds(-10);
        for (int i = 0; i < 3000 && TimeManager.instance.scaledRealTime < sunset; i++) Play.Type("wait 1");
        Play.Type("wait 1");
    }

    [Fact]
    public void TheBasicsWithoutItsTutorialIsWonAtTheFirstSunsetAndTheNextLevelIsSaved()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnOptions", "click UI Root/Options/chkTutorials", "click UI Root/Options/btnBack", "click UI Root/Menu/btnNewGame", "wait 1");
        Assert.Equal("Midvale", SceneManager.GetActiveScene().name);
        Assert.Equal("The Basics", Play.Shown("UI Root/scenarioObjectivesPanel/txtTitle"));
        Assert.Equal("$20000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Play.Type("click UI Root/SpeedSelector/btnFastForward", "wait 60");

        SunsetOn("2016-09-05");

        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("You learned the basics!", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal(1, ES2.Load<int>(Util.saveFile + "?tag=freshLevel_index"));
        Play.Type("click UI Root/endScreen/btnNext");
        Assert.Equal("New Bellona", SceneManager.GetActiveScene().name);
        Assert.Equal("Do Not Lose", Play.Shown("UI Root/Scenario/txtScenarioTitle"));
        Assert.Equal("", Play.Errors());
    }

    // With its tutorial, The Basics ends five seconds after the Televiser lesson's box shows, which praises the teacher's
    // Televiser, and is lost if the teacher no longer casts Televiser then. The tutorial is followed as it asks over three days.
    [Fact]
    public void TheBasicsWithItsTutorialIsLostWhenTheSpellIsSwitchedAfterTheTeleviserLesson()
    {
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1", "click UI Root/TutorialManager/popupOK/btn", "hold UpArrow 1", "key Equals", "wait 1",
            "hold Mouse2 1", "click UI Root/SpeedSelector/btnFastForward");
        Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen);
        Play.Type("wait 10");
        Play.Type("click " + StudentManager.instance.pineapples.First(p => p.gameObject.activeSelf).name, "wait 1", "click UI Root/pineapplePanel/btnHide", "wait 1");
        Play.Type("click " + StudentManager.instance.children.First(c => c.gameObject.activeSelf).name, "wait 1", "click UI Root/TutorialManager/popupOK/btn",
            "click UI Root/childPanel/btnPin", "click UI Root/childPanel/btnHide", "wait 1", "click UI Root/AdminButtons/students", "wait 1");
        Play.Type("click UI Root/studentManagerPanel/table/" + PanelManager.instance.studentManagerPanel.table.GetChildList()[0].name, "click UI Root/studentManagerPanel/btnHide", "wait 1");
        Play.Type("click GhostTeacher", "click UI Root/TutorialManager/popupOK/btn", "click UI Root/TutorialManager/popupOK/btn", "key E", "click UI Root/spellPanel/table/1Memorizer",
            "click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide", "click UI Root/SpeedSelector/btnFastForward");
        Assert.Equal("Wait for the ▩ spell.", Play.Shown("UI Root/TutorialManager/popup/txt"));
        Day(DayOfWeek.Tuesday);
        Assert.Equal("The game saves each morning.", Play.Shown("UI Root/TutorialManager/popupOK/txt"));
        Play.Type("click UI Root/TutorialManager/popupOK/btn", "wait 1", "click GhostTeacher", "key E", "click UI Root/spellPanel/table/2Quantification",
            "click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide", "click UI Root/SpeedSelector/btnFastForward");
        Until(() => Play.Shown("UI Root/TutorialManager/popupOK/txt") != null);
        Assert.Equal("The ▩ spell failed. Low ˦ energy means less success.", Play.Shown("UI Root/TutorialManager/popupOK/txt"));
        Play.Type("click UI Root/TutorialManager/popupOK/btn", "click UI Root/SpeedSelector/btnFastForward");
        Day(DayOfWeek.Wednesday);
        Assert.Equal("Success depends on ˦ energy.", Play.Shown("UI Root/TutorialManager/popup/txt"));
        Play.Type("click GhostTeacher", "key E", "click UI Root/spellPanel/table/2Televiser", "click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide",
            "click UI Root/SpeedSelector/btnFastForward");
        Until(() => Play.Shown("UI Root/TutorialManager/popup/txt") is "Good job!" or "Not bad. Try a better ▩ spell next time.");
        Assert.Equal("Good job!", Play.Shown("UI Root/TutorialManager/popup/txt"));

        Play.Type("click GhostTeacher", "key E", "click UI Root/spellPanel/table/1Memorizer", "click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide", "wait 6");

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("You ran out of time.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // The level begun again from the pause menu, at fast speed.
    static void Restart()
    {
        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnRestart", "click UI Root/confirmationPanel/btnYes", "wait 1",
            "click UI Root/SpeedSelector/btnFastForward");
    }

    // Game time passes at fast speed, which the player sets again when a tutorial box has let time go at regular speed.
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
            Play.Type(Time.timeScale == 1 ? "click UI Root/SpeedSelector/btnFastForward" : "wait 1");
    }

    // Game time passes to the morning's school opening on day.
    static void Day(DayOfWeek day)
    {
        Until(() => TimeManager.instance.scaledRealTime.DayOfWeek == day && TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen);
        Play.Type("wait 10");
    }

    // Each level's own rule at its last day: a day's loss (Anana), short of the money (William), still solvent (Frederick),
    // the school's grade short of 90 when the time is out (John, Henry).
    [Theory]
    [InlineData("Anana", "2016-09-27", "You lost.", "You lost money.", 15200)]
    [InlineData("William", "2016-10-31", "You lost.", "After 11 days you earned only -$4800.", 35200)]
    [InlineData("Frederick", "2016-12-02", "You won!", "You made it to Friday!", 9800)]
    [InlineData("John", "2017-03-06", "You lost.", "3 weeks passed without an A.", 19000)]
    [InlineData("Henry", "2017-06-23", "You lost.", "Time ran out.", 19000)]
    public void EachLevelEndsByItsOwnRuleAtItsLastSunset(string scene, string lastDay, string declaration, string explanation, int money)
    {
        Level(scene);

        SunsetOn(lastDay);

        Assert.Equal(declaration, Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal(explanation, Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal(money, Money.instance.fruitcoins);
        Assert.Equal("", Play.Errors());
    }

    // Ixmelix, a cross-dresser, is teased (most often before the first class): the notification shows, and the next sunset
    // loses the level.
    [Fact]
    public void RutherfordIsLostOnceIxmelixIsTeased()
    {
        Level("Rutherford_new");
        const string notification = "UI Root/notificationPanel/table/NotificationIxmelix(Clone)/txtNotification";
        for (int i = 0; i < 400 && Play.Shown(notification) == null; i++) Play.Type("wait 1");
        Assert.Equal("Ixmelix is in trouble!", Play.Shown(notification));

        SunsetOn("2017-01-24");

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("Ixmelix was teased.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // Rutherford is won over its week by play. One teacher of each subject casts Memorizer at the top salary, and whenever
    // Ixmelix stands teased in the school, a free teacher with the XP for it fires the Anti-Tease Laser at him, pointed at
    // by the name that the student list shows, until Memorizer's cost in humanity has turned him into a pineapple.
    [Fact]
    public void RutherfordIsWonByTheAntiTeaseLaserWhileIxmelixIsAChild()
    {
        const string ixmelix = "Ixmelix Smith";
        Level("Rutherford_new");
        AynHire();
        Play.Type("click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/btnMemorizer", "set UI Root/teacherManagerPanel/salarySlider 1",
            "click UI Root/teacherManagerPanel/btnSetAllSalaries", "click UI Root/teacherManagerPanel/btnHide", "click UI Root/AdminButtons/students");
        Assert.Equal(ixmelix, Play.Shown("UI Root/studentManagerPanel/table/" + ixmelix + "/txtName"));
        Play.Type("click UI Root/studentManagerPanel/btnHide");
        var rutherford = (IxmelixScenario)ScenarioManager.currentScenario;
        int shots = 0;
        while (!rutherford.isDone && shots < 200)
        {
            Teacher teacher = null;
            Until(() => rutherford.isDone || rutherford.isChild && rutherford.IsIxmelixTeased() && rutherford.ixmelix.gameObject.activeSelf
                && (teacher = TeacherManager.instance.teachers.FirstOrDefault(t => t.isAvailable && t.energy >= 2 && (t.XP >= 1 || t.laser is Lasers.AntiTeasingLaser))) != null);
            if (teacher == null)
                continue;
            Play.Type("click UI Root/AdminButtons/teachers", "click " + AynRow(teacher), "click UI Root/teacherManagerPanel/btnHide");
            if (!(teacher.laser is Lasers.AntiTeasingLaser))
                Play.Type("key L", "click UI Root/laserPanel/table/Anti-Tease Laser", "click UI Root/laserPanel/table/Anti-Tease Laser", "click UI Root/laserPanel/btnHide");
            Play.Type("hover " + ixmelix, "key Mouse1", "wait 0.5", "click UI Root/teacherPanel/btnHide");
            shots++;
        }

        Assert.InRange(shots, 1, 199);
        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("Ixmelix made it through the week!", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // In John a subject taught by one teacher has classes of 21, overcrowded: +5 humanity and -5 grades at each cast; a
    // second teacher of the subject splits them.
    [Fact]
    public void JohnsClassesAreOvercrowdedWhereASubjectHasOneTeacher()
    {
        Level("John");
        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)#2", "wait 1",
            "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/englishTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");
        Until(() => SchoolEvent.isBlock(TimeManager.instance.currentEvent));
        Until(() => TimeManager.instance.currentEvent == SchoolEventType.ClassEnd);
        Play.Type("wait 1");

        const string panel = "UI Root/classroomPanel/ClassroomPanel(Clone)";
        Assert.Null(Play.Shown(panel + "/txtOvercrowded"));
        Assert.Null(Play.Shown(panel + "#2/txtOvercrowded"));
        Assert.Equal("Overcrowded: 21 students, more than 12. +5 ˧ humanity, -5 ˥ grades.", Play.Shown(panel + "#3/txtOvercrowded"));
        Assert.Equal("", Play.Errors());
    }

    // John is won by two teachers of each subject, so that no class is overcrowded, all on Memorizer with their subject's
    // textbook and at the top salary: a night's recharge pays for all five blocks with energy to spare, so that the casts
    // succeed, and Memorizer's cost in humanity turns the children into pineapples, whose grades no trait holds down, until
    // a day's grades make an A.
    [Fact]
    public void JohnIsWonByAnAOnceMemorizerHasTurnedTheChildrenIntoPineapples()
    {
        Level("John");
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        foreach (string subject in new[] { "cantaloupian", "english", "history", "math", "science" })
            Play.Type("click UI Root/hiringPanel/" + subject + "Table/HiringEntry(Clone)", "click UI Root/hiringPanel/" + subject + "Table/HiringEntry(Clone)");
        Play.Type("click UI Root/hiringPanel/btnHide", "click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/btnMemorizer",
            "set UI Root/teacherManagerPanel/salarySlider 1", "click UI Root/teacherManagerPanel/btnSetAllSalaries", "click UI Root/teacherManagerPanel/btnHide");
        foreach (Teacher teacher in TeacherManager.instance.teachers.ToList())
            AynEquip(teacher, teacher.subjectType == SubjectType.Cantaloupian ? "Kantaloepa Iliniutit" : teacher.subject.getName() + " Textbook");
        Assert.All(TeacherManager.instance.teachers, t => Assert.Equal(400, t.salary));
        for (int day = 0; day < 5 && Play.Shown("UI Root/endScreen/txtDeclaration") == null; day++)
        {
            Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolClose);
            Assert.All(TeacherManager.instance.teachers, t => Assert.True(t.energy > 0));
            Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen || Play.Shown("UI Root/endScreen/txtDeclaration") != null);
        }

        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.StartsWith("Your school grade is A", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // Henry is won by an A at a sunset with no pineapple left. The player hires the librarian, the vice principal and the
    // more rested teacher of each subject at the top salary; before each class the teachers are set as HenryPlan says.
    // The pineapples are children by the second sunset, and the third day's advanced spells bring the A; a level not won
    // by its fourth sunset is begun again, at most twice.
    [Fact]
    public void HenryIsWonByAnAOnceThePineapplesAreChildren()
    {
        try
        {
            Level("Henry");
            for (int attempt = 0; attempt < 3 && Play.Shown("UI Root/endScreen/txtDeclaration") != "You won!"; attempt++)
            {
                if (attempt > 0)
                {
                    Restart();
                    Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen);
                }
                Play.Type("click UI Root/AdminButtons/specialFaculty", "click UI Root/specialFacultyPanel/table/librarian",
                    "click UI Root/specialFacultyPanel/table/vicePrincipal", "click UI Root/specialFacultyPanel/btnHide");
                AynHire();
                Play.Type("click UI Root/AdminButtons/teachers", "set UI Root/teacherManagerPanel/salarySlider 1", "click UI Root/teacherManagerPanel/btnSetAllSalaries",
                    "click UI Root/teacherManagerPanel/btnHide");
                var henry = ScenarioManager.currentScenario;
                while (!henry.isDone && Money.instance.budgetReports.Count < 4)
                {
                    Until(() => henry.isDone || TimeManager.instance.currentEvent == SchoolEventType.ClassEnd);
                    foreach (Teacher teacher in TeacherManager.instance.teachers.ToList())
                        HenryPlan(teacher);
                    Until(() => henry.isDone || TimeManager.instance.currentEvent != SchoolEventType.ClassEnd);
                }
            }

            Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
            Assert.Equal("No pineapple left behind!", Play.Shown("UI Root/endScreen/txtExplanation"));
            Assert.Empty(StudentManager.instance.pineapples);
            Assert.True(Money.instance.budgetReports.Last().schoolGrade >= 90);
            Assert.False(CreditsScreen.gaveUp);   // Henry is the last level: its credits are a winner's
            Assert.Equal("", Play.Errors());
        }
        finally { CreditsScreen.gaveUp = true; }
    }

    // The teacher learns what its XP allows of its subject's two spells. While pineapples remain it casts Televiser with its
    // subject's humanity supply, if it has one; then the better spell it knows, with its textbook and Juice (Books in English).
    static void HenryPlan(Teacher teacher)
    {
        var spells = LessonPlanSpellManager.instance.spells;
        var subjectSpells = spells.Values.Where(s => s.subject != null && s.subject.subjectType == teacher.subjectType).OrderBy(s => s.prereq != null).ToList();
        foreach (var spell in subjectSpells)
            if (!teacher.spellBook.Contains(spell.spellType) && teacher.XP >= spell.xpCost && (spell.prereq == null || teacher.spellBook.Contains(spell.prereq.spellType)))
            {
                Play.Type("click " + AynOpenSpells(teacher, spell.getName()));
                AynCloseSpells();
            }
        bool pineapples = StudentManager.instance.pineapples.Count > 0;
        var best = pineapples ? spells[SpellType.Televiser] : subjectSpells.Last(s => teacher.spellBook.Contains(s.spellType));
        string textbook = teacher.subjectType == SubjectType.Cantaloupian ? "Kantaloepa Iliniutit" : teacher.subject.getName() + " Textbook";
        string[] supplies = !pineapples ? new[] { textbook, teacher.subjectType == SubjectType.English ? "Books" : "Juice" }
            : teacher.subjectType == SubjectType.Cantaloupian ? new[] { "Kantaloepalaane Vulkslid" } : teacher.subjectType == SubjectType.English ? new[] { "Books" }
            : teacher.subjectType == SubjectType.History ? new[] { "Neocolonialism" } : new string[0];
        if (teacher.spellType != best.spellType)
        {
            Play.Type("click " + AynOpenSpells(teacher, best.getName()));
            AynCloseSpells();
        }
        for (int slot = 0; slot < supplies.Length; slot++)
            if (teacher.supplyTypeMap[best.spellType][slot] == Supplies.SupplyType.EMPTY)
                Equip(teacher, best.getName(), "SupplySpellSlot(Clone)" + (slot > 0 ? "#2" : ""), supplies[slot]);
    }

    // A sunset before the last day ends no level, not even one that shares the last day's day of the month (Henry).
    [Theory]
    [InlineData("William", "2016-10-28")]
    [InlineData("Henry", "2017-05-23")]
    public void ALevelGoesOnBeforeItsLastDay(string scene, string day)
    {
        Level(scene);

        SunsetOn(day);

        Assert.Null(Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.False(ScenarioManager.currentScenario.isDone);
        Assert.Equal("", Play.Errors());
    }

    // Anana is won by hiring a Cantaloupian and a Math teacher on Memorizer each morning and firing them once school has
    // closed: no salary is paid at the sunset, so the day's net is what the grades bring. A day graded short of D+ loses
    // money, so a lost level is restarted, at most three times.
    [Fact]
    public void DoNotLoseIsWonWhenNoDayLosesMoney()
    {
        Level("Anana");
        for (int tries = 0; tries < 4 && Play.Shown("UI Root/endScreen/txtDeclaration") != "You won!"; tries++)
        {
            if (tries > 0) Play.Type("click UI Root/endScreen/btnNext", "wait 1");
            for (var day = DayOfWeek.Monday; day <= DayOfWeek.Tuesday && Play.Shown("UI Root/endScreen/txtDeclaration") == null; day++)
            {
                Day(day);
                Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)",
                    "click UI Root/hiringPanel/cantaloupianTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide", "click UI Root/AdminButtons/teachers",
                    "click UI Root/teacherManagerPanel/btnMemorizer", "click UI Root/teacherManagerPanel/btnHide");
                Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolClose);
                foreach (Teacher teacher in TeacherManager.instance.teachers.ToList())
                    Play.Type("click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/table/" + teacher.getName() + "/btnFire",
                        "click UI Root/teacherManagerPanel/btnHide");
                Until(() => !TimeManager.instance.isDay);
            }
        }

        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("You kept the school in the black!", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // William is won by a B- day: the player hires the more rested teacher of each subject, cuts every salary to the least,
    // has all cast Memorizer and hires the vice principal, whose auto-hack sends wandering pupils to class. A day graded 80
    // or more pays $75 a pupil, which is the $1000 at the first sunset; a day short of it (C+ or less) is restarted.
    [Fact]
    public void MakeMoneyIsWonOnceTheSchoolEarnsItsThousand()
    {
        Level("William");
        for (int attempt = 0; attempt < 15 && Play.Shown("UI Root/endScreen/txtDeclaration") == null; attempt++)
        {
            if (attempt > 0)
                Restart();
            Play.Type("click UI Root/AdminButtons/hireTeachers");
            foreach (string table in new[] { "englishTable", "mathTable" })
                Play.Type("click " + Play.MoreRested(table));
            Play.Type("click UI Root/hiringPanel/btnHide", "click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/btnMemorizer",
                "set UI Root/teacherManagerPanel/salarySlider 0", "click UI Root/teacherManagerPanel/btnSetAllSalaries", "click UI Root/teacherManagerPanel/btnHide",
                "click UI Root/AdminButtons/specialFaculty", "click UI Root/specialFacultyPanel/table/vicePrincipal", "click UI Root/specialFacultyPanel/btnHide");
            Assert.Equal(new[] { 70, 70 }, TeacherManager.instance.teachers.Select(t => t.salary));
            SunsetOn("2016-10-17");
        }

        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.True(Money.instance.fruitcoins >= 41000);
        Assert.Equal("You earned $" + (Money.instance.fruitcoins - 40000) + "!", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // Friday's week end (4 PM) comes while the buses still take pupils home: their dismissal goes on, so none stays at
    // school over the weekend and Monday's buses bring them all.
    [Fact]
    public void FridaysWeekEndLetsTheDismissalFinishAndMondaysBusesBringEveryPupil()
    {
        Level("William");
        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/englishTable/HiringEntry(Clone)",
            "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");
        foreach (DayOfWeek day in new[] { DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday }) Day(day);
        Until(() => TimeManager.instance.scaledRealTime.Hour >= 17);

        Assert.True(TimeManager.instance.isWeekend);
        Assert.DoesNotContain(StudentManager.instance.students, s => s.gameObject.activeSelf);
        Day(DayOfWeek.Monday);
        Until(() => TimeManager.instance.currentEvent == SchoolEventType.BlockA);
        Assert.All(StudentManager.instance.students, s => Assert.True(s.gameObject.activeSelf));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void FruitCupCountsAForfeitWithoutACoachAsALossAndBankruptcyEndsIt()
    {
        Level("Stephen");
        foreach (string day in new[] { "2017-03-20", "2017-03-21" })
        {
            SunsetOn(day);
            Play.Type("wait 150");
        }
        Assert.Null(Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("Won: 0 Lost: 2", Play.Shown("UI Root/scenarioObjectivesPanel/txtSpecialText"));
        Play.Type("click UI Root/scenarioObjectivesPanel/btn");
        Assert.Equal("[b]Win 3 of 5 matches.", Play.Shown("UI Root/scenarioObjectivesPanel/panel/txtShortDescription"));

        SunsetOn("2017-03-22");

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("You went bankrupt.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // A gym coach and a teacher for each of the five subjects on Memorizer keep the school solvent for four sunsets, while
    // Memorizer turns the children into pineapples. At each sunset the player sends out a team of one, the first pupil the
    // change panel lists, whom the other school's six mostly knock out; a sunset at which no pupil passes, or no pineapple
    // is left, is forfeited and counts as a loss too. Should the lone player win a match, the level is begun again (at
    // most three times).
    [Fact]
    public void FruitCupIsLostByThreeMatchesLost()
    {
        const string selection = "UI Root/fruitbolSelectionScreen/";
        Level("Stephen");
        for (int attempt = 0; attempt < 4 && Play.Shown("UI Root/endScreen/txtDeclaration") == null; attempt++)
        {
            if (attempt > 0)
                Restart();
            Play.Type("click UI Root/AdminButtons/specialFaculty", "click UI Root/specialFacultyPanel/table/gymCoach", "click UI Root/specialFacultyPanel/btnHide",
                "click UI Root/AdminButtons/hireTeachers");
            foreach (string subject in new[] { "math", "english", "history", "science", "cantaloupian" })
                Play.Type("click UI Root/hiringPanel/" + subject + "Table/HiringEntry(Clone)");
            Play.Type("click UI Root/hiringPanel/btnHide", "click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/btnMemorizer",
                "click UI Root/teacherManagerPanel/btnHide");
            var manager = FruitbolManager.instance;
            for (int sunset = 0; sunset < 5 && Play.Shown("UI Root/endScreen/txtDeclaration") == null && manager.winner != FruitbolManager.Winner.home; sunset++)
            {
                int reports = Money.instance.budgetReports.Count;
                for (int i = 0; i < 900 && Money.instance.budgetReports.Count == reports; i++) Play.Type("wait 5");
                Play.Type("wait 3");
                if (Play.Shown(selection + "txtAway") == null) continue;
                Play.Type("click " + selection + "keyGrip/btnChange", "click UI Root/fruitbolChangePanel/table/FruitbolChangeEntry(Clone)", "click " + selection + "btnPlay");
                for (int i = 0; i < 60 && !manager.btnLaunch.gameObject.activeSelf; i++) Play.Type("wait 1");
                Play.Type("click UI Root/btnLaunch");
                for (int i = 0; i < 200 && manager.gameState != FruitbolManager.GameState.noGame; i++) Play.Type("wait 1");
            }
        }

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("You lost 3 matches.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheUnionsStrengthMovesEachSunsetUntilTheSchoolIsBankrupt()
    {
        Level("Ayn");
        Play.Type("click UI Root/scenarioObjectivesPanel/btn");
        Assert.Equal("5 / 10", Play.Shown("UI Root/scenarioObjectivesPanel/unionPanel/txtStrength"));

        // Only the union's teachers teach, so theirs are the better grades and the strength rises at each sunset; their
        // salaries and the school's D and F grades leave it bankrupt before the strength can reach 10.
        for (int sunsets = 1; sunsets < 5 && Play.Shown("UI Root/endScreen/txtDeclaration") == null; sunsets++)
        {
            Until(() => Money.instance.budgetReports.Count == sunsets);
            Play.Type("wait 1");
            Assert.Equal(5 + sunsets + " / 10", Play.Shown("UI Root/scenarioObjectivesPanel/unionPanel/txtStrength"));
        }

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("You went bankrupt.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // Ayn is lost to the union when the school stays solvent for five sunsets while the union's grades lead: the player
    // fires all the day's hires once school has closed, so their salaries are never paid.
    [Fact]
    public void TheUnionTakesOverAfterFiveSunsetsOfItsBetterGrades()
    {
        AynWeek(60, hires => hires, "The union took over.");

        Assert.Equal("You lost.", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("The union took over.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.True(Money.instance.fruitcoins > 0);
        Assert.Equal("", Play.Errors());
    }

    // Ayn is won when the non-union grades are as good as the union's at five sunsets: the player keeps the day's English
    // hire, whose books add to its grades, on the lowest salary, and fires the others; on Monday the union's teachers cast
    // no Memorizer.
    [Fact]
    public void TheUnionIsBrokenByFiveSunsetsOfBetterNonUnionGrades()
    {
        AynWeek(100, hires => hires.Where(t => t.subjectType != SubjectType.English), "The union is gone!");

        Assert.Equal("You won!", Play.Shown("UI Root/endScreen/txtDeclaration"));
        Assert.Equal("The union is gone!", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }

    // Five days of Ayn. Each morning the player fires the teacher kept from the day before and hires the more rested
    // candidate of each subject into the second classroom; books go into the English hire's spells and polygons into the
    // Math hire's. Before each class a teacher casts Memorizer while it has the energy for one, else Televiser;
    // until Friday the union's keep energy for the days ahead: mondayKeep on Monday, then 60. Once school has closed the
    // player fires the hires that toFire picks and puts the others on the lowest salary. Parents' calls are ignored while
    // there is influence. A level that does not end with the explanation goal (bankrupt at a sunset, by the morning's
    // hiring or by a class's supplies, or the union's grades better on a day) is begun again, at most eight times.
    static void AynWeek(int mondayKeep, Func<IEnumerable<Teacher>, IEnumerable<Teacher>> toFire, string goal)
    {
        const string declaration = "UI Root/endScreen/txtDeclaration";
        Level("Ayn");
        for (int attempt = 0; attempt < 8 && (attempt == 0 || Play.Shown("UI Root/endScreen/txtExplanation") != goal); attempt++)
        {
            if (attempt > 0)
                Restart();
            for (int day = 1; day <= 5 && Play.Shown(declaration) == null; day++)
            {
                Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen);
                Play.Type("wait 10");
                AynFire(TeacherManager.instance.nonUnionizedTeachers);
                AynHire();
                if (Play.Shown(declaration) != null)
                    break;
                foreach (Teacher teacher in TeacherManager.instance.nonUnionizedTeachers.ToList())
                    if (teacher.subjectType == SubjectType.English || teacher.subjectType == SubjectType.Math)
                        AynEquip(teacher, teacher.subjectType == SubjectType.English ? "Book" : "Polygon");
                bool inClass = false;
                for (int classes = 0; classes < 5 && TimeManager.instance.currentEvent != SchoolEventType.SchoolClose
                    && Play.Shown(declaration) == null; )
                {
                    if (!inClass)
                    {
                        AynIgnoreCalls();
                        foreach (Teacher teacher in TeacherManager.instance.teachers.ToList())
                        {
                            int keep = !(teacher is UnionTeacher) || day == 5 ? 1 : day == 1 ? mondayKeep : 60;
                            AynSetSpell(teacher, teacher.energy - 5 >= keep ? "Memorizer" : "Televiser");
                        }
                    }
                    Until(() => SchoolEvent.isBlock(TimeManager.instance.currentEvent) != inClass || TimeManager.instance.currentEvent == SchoolEventType.SchoolClose
                        || PanelManager.instance.endScreen.gameObject.activeSelf);
                    if (inClass) classes++;
                    inClass = !inClass;
                }
                if (Play.Shown(declaration) != null)
                    break;
                Until(() => TimeManager.instance.currentEvent == SchoolEventType.SchoolClose);
                AynFire(toFire(TeacherManager.instance.nonUnionizedTeachers));
                foreach (Teacher teacher in TeacherManager.instance.nonUnionizedTeachers.ToList())
                    Play.Type("click UI Root/AdminButtons/teachers", "click " + AynRow(teacher), "set UI Root/teacherPanel/salarySlider 0",
                        "click UI Root/teacherPanel/btnHide", "click UI Root/teacherManagerPanel/btnHide");
                for (int i = 0; i < 3000 && Money.instance.budgetReports.Count < day && Play.Shown(declaration) == null; i++)
                {
                    AynIgnoreCalls();
                    Play.Type(Time.timeScale == 1 ? "click UI Root/SpeedSelector/btnFastForward" : "wait 1");
                }
                Play.Type("wait 1");
            }
        }
    }

    static void AynFire(IEnumerable<Teacher> teachers)
    {
        foreach (Teacher teacher in teachers.ToList())
            Play.Type("click UI Root/AdminButtons/teachers", "click " + AynRow(teacher) + "/btnFire", "click UI Root/teacherManagerPanel/btnHide");
    }

    // The teacher's row in the teachers panel (name#n for the n-th of rows with the same name).
    static string AynRow(Teacher teacher)
    {
        Transform row = PanelManager.instance.teacherManagerPanel.entries[teacher].transform, table = row.parent;
        int n = 0;
        for (int i = 0; i < table.childCount && (i == 0 || table.GetChild(i - 1) != row); i++)
            if (table.GetChild(i).name == row.name) n++;
        return "UI Root/teacherManagerPanel/table/" + row.name + (n > 1 ? "#" + n : "");
    }

    // The teacher's spell panel opens from its row; the returned path is the row of spell in it.
    static string AynOpenSpells(Teacher teacher, string spell)
    {
        if (!PanelManager.instance.teacherManagerPanel.gameObject.activeSelf)
            Play.Type("click UI Root/AdminButtons/teachers");
        Play.Type("click " + AynRow(teacher), "key E");
        string line = Host.Screen().Split('\n').First(l => l.StartsWith("UI Root/spellPanel/table/") && l.Contains(spell + "/txtSpellName: "));
        return line.Substring(0, line.IndexOf("/txtSpellName: "));
    }

    static void AynCloseSpells()
    {
        Play.Type("click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide");
        if (PanelManager.instance.teacherManagerPanel.gameObject.activeSelf)
            Play.Type("click UI Root/teacherManagerPanel/btnHide");
    }

    static void AynSetSpell(Teacher teacher, string spell)
    {
        if (teacher.spellType.ToString() == spell)
            return;
        Play.Type("click " + AynOpenSpells(teacher, spell));
        AynCloseSpells();
        Assert.Equal(spell, teacher.spellType.ToString());
    }

    // The supply goes into the slot of the teacher's Memorizer and of its Televiser.
    static void AynEquip(Teacher teacher, string supply)
    {
        foreach (string spell in new[] { "Memorizer", "Televiser" })
            Equip(teacher, spell, "SupplySpellSlot(Clone)", supply);
    }

    // The supply goes into the slot of the teacher's spell, chosen in the supply panel that the slot opens.
    static void Equip(Teacher teacher, string spell, string slot, string supply)
    {
        Play.Type("click " + AynOpenSpells(teacher, spell) + "/table/" + slot);
        string line = Host.Screen().Split('\n').First(l => l.StartsWith("UI Root/supplyPanel/") && l.Contains("/txtName: " + supply));
        Play.Type("click " + line.Substring(0, line.IndexOf("/txtName: ")));
        AynCloseSpells();
    }

    // Of the two candidates of each subject, the one with more energy.
    static void AynHire()
    {
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        foreach (string subject in new[] { "cantaloupian", "english", "history", "math", "science" })
            Play.Type("click " + Play.MoreRested(subject + "Table"));
        Play.Type("click UI Root/hiringPanel/btnHide");
    }

    static void AynIgnoreCalls()
    {
        var calls = SchoolQuestManager.instance.activeEvents.Values.ToList();
        if (calls.Count == 0 || Influence.instance.influence < 1)
            return;
        Play.Type("click UI Root/AdminButtons/schoolQuests");
        foreach (var call in calls.Take(Influence.instance.influence))
            Play.Type("click UI Root/homeEventPanel/table/call" + call.uniqueID);
        Play.Type("click UI Root/homeEventPanel/btnHide");
    }

    static string School()
    {
        return string.Join(", ", StudentManager.instance.students.Select(s => s.name).OrderBy(n => n)) + " | $" + Money.instance.fruitcoins
            + " | " + TimeManager.instance.scaledRealTime.ToString("d") + " | " + Influence.instance.influence
            + " | " + string.Join(", ", TeacherManager.instance.teachers.Select(t => t.getName() + " " + t.subjectType + " " + t.energy + " " + t.XP + " " + t.salary));
    }

    [Fact]
    public void TheSchoolSavedEachMorningIsTheSchoolThatContinues()
    {
        Level("William");
        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");
        Assert.Single(TeacherManager.instance.teachers);
        Assert.DoesNotContain("scenarioManager_index", ES2.GetTags(Util.saveFile));
        // A child has won its quest for an A in math: it is proud of its math grades.
        var proud = StudentManager.instance.children.First(c => !c.attributes.Any(a => a is ChildAttributes.ProudOfGradesAttribute));
        proud.AddAttribute(new ChildAttributes.ProudOfGradesAttribute(SubjectType.Math, proud));
        // Each child's bonus per subject from its lasting traits (the temporary ones are drawn again each morning).
        Func<string> bonuses = () => string.Join(", ", StudentManager.instance.children.OrderBy(c => c.uniqueID).Select(c => c.uniqueID + ":" + string.Join("/",
            Enum.GetValues(typeof(SubjectType)).Cast<SubjectType>().Select(s => c.attributes.Where(a => !a.IsTemporary()).Sum(a => a.getGradesModifier(s))))));
        SunsetOn("2016-10-17");
        Play.Type("wait 136");

        Assert.Equal("Saved.", Play.Shown("UI Root/SaveMessage/lbl"));
        Assert.DoesNotContain("freshLevel_index", ES2.GetTags(Util.saveFile));
        string school = School(), screen = Host.Screen(), traits = bonuses();
        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnMainMenu", "click UI Root/Menu/btnContinue", "wait 1");

        Assert.Equal("William", SceneManager.GetActiveScene().name);
        Assert.Equal(Loader.LoadType.loadedGame, Loader.loadType);
        Assert.Equal(school, School());
        Assert.Equal(traits, bonuses());
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void RestartingALevelStartsItFreshWithANewRoster()
    {
        Level("Anana");
        string school = School();

        Play.Type("click UI Root/AdminButtons/btnMainMenu", "click UI Root/pausePanel/btnRestart", "click UI Root/confirmationPanel/btnYes", "wait 1");

        Assert.Equal("Anana", SceneManager.GetActiveScene().name);
        Assert.Equal(1, ScenarioManager.instance.GetFreshIndex());
        Assert.NotEqual(school, School());
        Assert.Equal("$20000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ScenarioDebugKeysDoNothingOutsideTheWindowsEditor()
    {
        Play.NewUser();

        Play.Type("key Alpha5", "key Keypad5");

        Assert.Equal(0, ScenarioManager.currentScenario.GetIndex());
        Assert.Equal("New Game", Play.Shown("UI Root/Menu/btnNewGame/Label"));
        Assert.Equal("", Play.Errors());
    }
}
