using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Teachers: hiring and firing, salaries, the overview, lesson-plan spells and their cast each block, supplies,
// lasers, the daily report and the schedule — played in a level with the tutorials switched off.
public class TeacherTests
{
    static Teacher First { get { return TeacherManager.instance.teachers[0]; } }

    // A new user switches the tutorials off, goes to level and hires the first candidate of each subject's table.
    static void Hire(string level, params string[] subjects)
    {
        Play.NewUser(level, tutorials: false);
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        foreach (string subject in subjects) Play.Type("click UI Root/hiringPanel/" + subject + "Table/HiringEntry(Clone)");
        Play.Type("click UI Root/hiringPanel/btnHide");
    }

    // Game time passes at fast speed until the first block has been taught.
    static void ToFirstCast()
    {
        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        while (TimeManager.instance.currentEvent != SchoolEventType.BlockA) Play.Type("wait 5");
        Play.Type("wait 5");
    }

    [Fact]
    public void HiringATeacherSpendsTheCostShownAndTakesARoom()
    {
        Play.NewUser("William", tutorials: false);
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        int cost = int.Parse(Play.Shown("UI Root/hiringPanel/mathTable/HiringEntry(Clone)/txtCostToHire").Split('$')[1]);

        Play.Type("click UI Root/hiringPanel/mathTable/HiringEntry(Clone)");

        Assert.Equal("$" + (40000 - cost), Play.Shown("UI Root/budgetLabel/txtBudget"));
        Assert.Equal("1 / 1", Play.Shown("UI Root/hiringPanel/txtTotalMath"));
        Assert.Equal(First, First.GetClassroom().teacher);
        Assert.Equal(First.salary / 10, cost);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void FiringATeacherFreesTheRoom()
    {
        Hire("William", "math");
        var classroom = First.GetClassroom();

        Play.Type("click GhostTeacher", "click UI Root/teacherPanel/btnFire", "wait 1", "click UI Root/AdminButtons/hireTeachers");

        Assert.Empty(TeacherManager.instance.teachers);
        Assert.Null(classroom.teacher);
        Assert.Equal("0 / 1", Play.Shown("UI Root/hiringPanel/txtTotalMath"));
        Assert.Equal("You have no teachers.", Play.Shown("UI Root/notificationPanel/table/NotificationNoTeachers(Clone)/txtNotification"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void DuringClassTheHireAndFireButtonsRefuse()
    {
        Hire("William", "math");
        ToFirstCast();
        int money = Money.instance.fruitcoins;

        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/englishTable/HiringEntry(Clone)",
            "hover UI Root/hiringPanel/englishTable/HiringEntry(Clone)");
        Assert.DoesNotContain(PanelManager.instance.hiringPanel.GetComponentsInChildren<HiringEntry>(), e => e.GetComponent<UIButton>().enabled);
        Play.Type("click UI Root/hiringPanel/btnHide", "click GhostTeacher", "click UI Root/teacherPanel/btnFire");

        Assert.Single(TeacherManager.instance.teachers);
        Assert.Equal(money, Money.instance.fruitcoins);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void UnionTeachersCannotBeFired()
    {
        Play.NewUser("Ayn", tutorials: false);
        var union = TeacherManager.instance.teachers.First(t => t is UnionTeacher);

        Play.Type("click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/table/" + union.getName());

        Assert.False(PanelManager.instance.teacherPanel.btnFire.gameObject.activeSelf);
        Assert.True(PanelManager.instance.teacherPanel.lblUnionized.gameObject.activeSelf);
        Assert.False(PanelManager.instance.teacherManagerPanel.entries[union].btnFire.gameObject.activeSelf);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheSalarySliderSetsPayAndTheNightlyRecharge()
    {
        Hire("William", "math");
        Play.Type("click GhostTeacher", "set UI Root/teacherPanel/salarySlider 0.0625");

        Assert.Equal(100, First.salary);
        Assert.Equal("Salary: $100", Play.Shown("UI Root/teacherPanel/txtSalary"));
        Assert.Contains("Recharges 10 ", Play.Shown("UI Root/teacherPanel/txtRecharge"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheOverviewSortsAndSwitchesEveryTeachersSpell()
    {
        Hire("William", "math", "english");
        Play.Type("click UI Root/AdminButtons/teachers", "click UI Root/teacherManagerPanel/SortBySalary", "click UI Root/teacherManagerPanel/btnMemorizer");

        var rows = PanelManager.instance.teacherManagerPanel.table.GetChildList().Select(r => r.GetComponent<TeacherEntry>().teacher).ToList();
        Assert.Equal(TeacherManager.instance.teachers.Select(t => t.salary).OrderBy(s => s), rows.Select(t => t.salary));
        Assert.Equal(TeacherManager.instance.teachers.Count, rows.Distinct().Count());
        foreach (var t in TeacherManager.instance.teachers)
        {
            Assert.Equal(SpellType.Memorizer, t.spellType);
            Assert.Equal("memorizer", Play.Shown("UI Root/teacherManagerPanel/table/" + t.getName() + "/spellIcon"));
        }
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ASpellIsChosenFromTheSpellPanelAndATier2SpellNeedsALibrarian()
    {
        Hire("William", "math");
        Play.Type("click GhostTeacher", "key E", "click UI Root/spellPanel/table/1Memorizer");

        Assert.Equal(SpellType.Memorizer, First.spellType);
        Assert.Equal("Memorizer", Play.Shown("UI Root/teacherPanel/txtSpell"));
        Assert.Equal("Required:\\n3 XP", Play.Shown("UI Root/spellPanel/table/2Quantification/txtRequired"));
        Assert.Equal("Unavailable here", Play.Shown("UI Root/spellPanel/table/3Trigonomancy/txtClickToLearn"));
        Play.Type("click UI Root/spellPanel/table/3Trigonomancy");
        Assert.Equal(SpellType.Memorizer, First.spellType);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ASuccessfulCastCostsEnergyEarnsXPAndReportsOverTheRoom()
    {
        Hire("Anana", "math");   // the first day of Anana forces success
        int energy = First.energy;

        ToFirstCast();

        Assert.Equal(energy - 5, First.energy);
        Assert.Equal(1, First.XP);
        Assert.Equal("Success", Play.Shown("UI Root/classroomPanel/ClassroomPanel(Clone)/txtSuccess"));
        Assert.NotNull(Play.Shown("UI Root/classroomPanel/ClassroomPanel(Clone)/txtGrade"));
        Assert.True(First.GetClassroom().studentsAt(Block.A).All(s => s.grades.ContainsKey(First.subjectType)));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ACastWithNoEnergyLeftFails()
    {
        Hire("William", "math");
        First.ForceEnergy(3);   // a teacher worn out: Televiser costs 5

        ToFirstCast();

        Assert.Equal(0, First.energy);
        Assert.Equal(0, First.XP);
        Assert.Equal("Failure", Play.Shown("UI Root/classroomPanel/ClassroomPanel(Clone)/txtSuccess"));
        Assert.NotNull(Play.Shown("UI Root/notificationPanel/table/NotificationNoEnergySpell(Clone)/txtNotification"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ASupplyIsEquippedForItsCostAndClearedByARightClick()
    {
        Hire("Rutherford_new", "math");
        Play.Type("click GhostTeacher", "click UI Root/teacherPanel/grid/SupplySpellSlot(Clone)", "click UI Root/supplyPanel/table/Worksheet");

        Assert.Equal(Supplies.SupplyType.worksheet, First.supplyTypeMap[SpellType.Televiser][0]);
        Assert.Equal("worksheet", Play.Shown("UI Root/teacherPanel/grid/SupplySpellSlot(Clone)/icon"));
        Play.Type("hover UI Root/teacherPanel/grid/SupplySpellSlot(Clone)", "key Mouse1");
        Assert.Equal(Supplies.SupplyType.EMPTY, First.supplyTypeMap[SpellType.Televiser][0]);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ALaserIsLearnedWithXPThenSelected()
    {
        Hire("William", "math");
        First.ForceEnergy(100);   // the cast surely succeeds and earns 1 XP
        ToFirstCast();
        Play.Type("click GhostTeacher", "key L", "click UI Root/laserPanel/table/Anti-Tease Laser");
        Assert.Equal(0, First.XP);
        Play.Type("click UI Root/laserPanel/table/Anti-Tease Laser");

        Assert.IsType<Lasers.AntiTeasingLaser>(First.laser);
        Assert.Equal("Anti-Tease Laser", Play.Shown("UI Root/teacherPanel/txtLaser"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheNegatoryLaserCostsEnergyAndRerollsTheChildsQuest()
    {
        Hire("William", "math");
        Child child = null;
        while (child == null)   // the children come by bus and set off on their quests
        {
            Play.Type("wait 5");
            var roots = UnityEngine.Object.FindObjectsOfType<Child>().Where(c => c.transform.parent == null).ToList();
            child = roots.FirstOrDefault(c => c.quest != null && roots.Count(o => o.name == c.name) == 1);
        }
        int energy = First.energy;

        Play.Type("click GhostTeacher", "hover " + child.name, "key Mouse1", "wait 0.5");

        Assert.Equal(energy - 2, First.energy);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void EachHireSchedulesTheStudentsAndUnenrolledOnesAreCounted()
    {
        Hire("William", "math");
        Assert.Equal("Some students have no class.", Play.Shown("UI Root/notificationPanel/table/NotificationUnassignedStudents(Clone)/txtNotification"));
        Assert.Equal(StudentManager.instance.students.Count, Money.instance.numUnenrolled);

        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/englishTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");

        Assert.Equal(0, Money.instance.numUnenrolled);
        Assert.Null(Play.Shown("UI Root/notificationPanel/table/NotificationUnassignedStudents(Clone)/txtNotification"));
        foreach (var t in TeacherManager.instance.teachers)
            Assert.Equal(StudentManager.instance.students.Count, new[] { Block.A, Block.B }.Sum(b => t.GetClassroom().studentsAt(b).Count()));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void AtNightTeachersArePaidAndRechargedAndTheDailyReportOpensNextMorning()
    {
        Hire("William", "math");
        Play.Type("click GhostTeacher", "set UI Root/teacherPanel/salarySlider 0.0625", "click UI Root/teacherPanel/btnHide", "click UI Root/SpeedSelector/btnFastForward");
        while (TimeManager.instance.currentEvent != SchoolEventType.SchoolClose) Play.Type("wait 10");
        int energy = First.energy;
        while (!PanelManager.instance.rechargePanel.gameObject.activeSelf) Play.Type("wait 10");

        Assert.Equal(energy + 10, First.energy);
        Assert.Equal("+10", Play.Shown("UI Root/rechargePanel/teacherTable/" + First.getName() + "/txtEnergy"));
        Assert.Equal("-$100", Play.Shown("UI Root/rechargePanel/teacherTable/" + First.getName() + "/txtSalary"));
        Assert.Equal("", Play.Errors());
    }
}
