using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MoneyTests
{
    // A new user switches the tutorials off in the main menu's options, then the level loads and runs at fast speed.
    static void Level(string level, params string[] hire)
    {
        Play.NewUser(level, tutorials: false);
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        foreach (string table in hire) Play.Type("click UI Root/hiringPanel/" + table + "/HiringEntry(Clone)");
        Play.Type("click UI Root/hiringPanel/btnHide", "click UI Root/SpeedSelector/btnFastForward");
    }

    // Game time passes until done holds (or a few game days have passed).
    static void WaitUntil(Func<bool> done)
    {
        for (int i = 0; i < 9000 && !done(); i++) Play.Type("wait 1");
    }

    static string[] Lines(string path)
    {
        return Play.Shown(path).Split(@"\n", StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void BudgetLabelShowsMoneyGradeAndProjectedChangeAfterTheFirstClass()
    {
        Level("Frederick");
        Assert.Equal("$17000", Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Equal("3", Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.Null(Play.Shown("UI Root/budgetLabel/txtGrade"));

        Level("Frederick", "mathTable");
        WaitUntil(() => Scheduler.ClassesHappened() && TimeManager.instance.currentEvent == SchoolEventType.ClassEnd);
        Play.Type("wait 1", "click UI Root/budgetLabel");

        Assert.Equal("$" + Money.instance.fruitcoins, Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Equal(Util.GetLetterGrade(Money.instance.GetSchoolGrade()), Play.Shown("UI Root/budgetLabel/txtGrade"));
        Assert.Equal(Util.GetMoneyString(Money.instance.GetSunsetCost()), Play.Shown("UI Root/budgetLabel/txtDelta"));
        Assert.Equal(Util.GetMoneyString(Money.instance.GetGradeDelta()), Play.Shown("UI Root/budgetPanel/txtSchoolGrade"));
        Assert.Equal("", Play.Errors());
    }

    // One math teacher: the 36 pupils miss English and History, so all are unenrolled.
    [Fact]
    public void SunsetSettlesTheDayAndItsReportAddsUp()
    {
        Level("Frederick", "mathTable");
        int salary = TeacherManager.instance.teachers.Single().salary;
        Play.Type("click UI Root/budgetLabel", "click UI Root/budgetPanel/btnPastReports");
        WaitUntil(() => TimeManager.instance.scaledRealTime.Hour == 17 && TimeManager.instance.scaledRealTime.Minute >= 50);
        int before = Money.instance.fruitcoins, grade = Money.instance.GetSchoolGrade();
        WaitUntil(() => Money.instance.budgetReports.Count == 1);

        // by hand: grade income per pupil, the salary, no faculty, $100 for each unenrolled pupil
        int delta = Money.instance.GetFruitcoinModifier(grade) * 36 - salary - 36 * 100;
        Assert.Equal(before + delta + Money.instance.todayPhoneCallCost, Money.instance.fruitcoins);   // a parent's call may fail right after
        Assert.Equal(Util.GetMoneyString(delta), Play.Shown("UI Root/WarningMessage/txt"));
        BudgetReport report = Money.instance.budgetReports.Single();
        Assert.Equal(36, report.numUnenrolled);
        Assert.All(StudentManager.instance.students, s => Assert.Contains(s.history, h => h.Contains("Was unenrolled.")));

        Assert.Equal("Mon, Nov 28", Play.Shown("UI Root/budgetPanel/pastReports/table/" + report.dateTime.DayOfYear + " Report/Label"));
        Play.Type("click UI Root/budgetPanel/pastReports/table/" + report.dateTime.DayOfYear + " Report");
        Assert.Equal(Util.GetMoneyString(report.fromSchoolGrade), Play.Shown("UI Root/budgetPanel/txtSchoolGrade"));
        Assert.Equal(new[] { "Teacher salaries", "Teacher hiring costs", "36 unenrolled students" }, Lines("UI Root/budgetPanel/txtOtherExplanations"));
        Assert.Equal(new[] { "-$" + salary, Util.GetMoneyString(report.hiringTeachers), "-$3600" }, Lines("UI Root/budgetPanel/txtOtherModifiers"));
        Assert.Equal(Util.GetMoneyString(-salary + report.hiringTeachers - 3600), Play.Shown("UI Root/budgetPanel/txtOther"));   // the unenrolled count in both totals
        Assert.Equal(Util.GetMoneyString(report.total), Play.Shown("UI Root/budgetPanel/txtTotal"));

        WaitUntil(() => Influence.instance.influence == 4);
        Assert.Equal("4", Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.Equal("", Play.Errors());
    }

    // A parent calls by chance (1 in 5 at each school open, class end and lunch) once classes are staffed.
    // The parent is satisfied when the child has the grade asked for by the evening, and charges the budget otherwise.
    [Theory]
    [InlineData(100, 0)]
    [InlineData(0, -500)]
    public void AParentCallIsListedThenSettledAtSunset(int grade, int charge)
    {
        for (int i = 0; i < 8 && (i == 0 || SchoolQuestManager.instance.activeEvents.Count == 0); i++)
        {
            Level("Frederick", "englishTable", "historyTable", "mathTable");
            Play.Type("click UI Root/AdminButtons/schoolQuests");
            WaitUntil(() => SchoolQuestManager.instance.activeEvents.Count > 0 || Scheduler.ClassesHappened() && TimeManager.instance.scaledRealTime.Hour >= 15);
        }
        var call = SchoolQuestManager.instance.activeEvents.Values.First();
        Assert.Equal("-$500", Play.Shown("UI Root/homeEventPanel/table/call" + call.uniqueID + "/txtPenalty"));
        WaitUntil(() => TimeManager.instance.scaledRealTime.Hour == 17 && TimeManager.instance.scaledRealTime.Minute >= 50);
        int before = Money.instance.fruitcoins, calls = SchoolQuestManager.instance.activeEvents.Count;
        foreach (var child in SchoolQuestManager.instance.activeEvents.Values.Select(q => q.getChild()))   // another parent may have called since
            foreach (var subject in child.grades.Keys.ToList())
                child.grades[subject] = new GradeData { subjectType = subject, grade = grade };
        int cost = Money.instance.GetSunsetCost();   // the new grades may move the school grade's reward

        WaitUntil(() => Money.instance.budgetReports.Count == 1);

        Assert.Equal(before + cost + charge * calls, Money.instance.fruitcoins);
        Assert.Null(Play.Shown("UI Root/homeEventPanel/table/call" + call.uniqueID + "/txtPenalty"));
        Assert.Equal(charge == 0 ? 0 : calls, SchoolQuestManager.instance.failedQuests.Count);
        Assert.NotNull(Play.Shown("UI Root/notificationPanel/table/Notification" + (charge == 0 ? "Won" : "Failed") + "SchoolQuest(Clone)/txtNotification"));
        Assert.Equal("", Play.Errors());
    }

    // No teacher: each sunset costs $3,600 for F grades and $3,600 for unenrolled pupils; the third leaves $17,000 spent.
    [Fact]
    public void BankruptcyEndsTheLevel()
    {
        Level("Frederick");
        WaitUntil(() => Money.instance.budgetReports.Count == 3);
        Play.Type("wait 1");

        Assert.Equal(17000 - 3 * 7200, Money.instance.fruitcoins);
        Assert.Equal("You went bankrupt.", Play.Shown("UI Root/endScreen/txtExplanation"));
        Assert.Equal("", Play.Errors());
    }
}
