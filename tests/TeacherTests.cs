using System;
using System.Collections.Generic;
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

        // A teacher shown next, whose slider the union teacher's panel hid, has the slider at its own salary.
        Play.Type("click UI Root/teacherPanel/btnHide", "click UI Root/teacherManagerPanel/btnHide", "click UI Root/AdminButtons/hireTeachers",
            "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");
        var hire = TeacherManager.instance.nonUnionizedTeachers.Single();
        Play.Type("click School/" + hire.GetClassroom().name);
        Assert.Equal(hire, PanelManager.instance.teacherPanel.teacher);
        float mark = (hire.salary - 70) / 330f;
        Assert.InRange(PanelManager.instance.teacherPanel.salarySlider.value, mark - 1 / 64f, mark + 1 / 64f);   // on the nearest of its 32 steps
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheSalarySliderSetsPayAndTheNightlyRecharge()
    {
        Hire("William", "math");
        Play.Type("click GhostTeacher", "set UI Root/teacherPanel/salarySlider 0.0625");

        Assert.Equal(90, First.salary);   // 70 + 2/32 of 330, down to whole dollars: already a multiple of ten
        Assert.Equal("Salary: $90", Play.Shown("UI Root/teacherPanel/txtSalary"));
        Assert.Contains("Recharges 9 ", Play.Shown("UI Root/teacherPanel/txtRecharge"));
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
        Assert.Equal(10, LessonPlanSpellManager.instance.spells[SpellType.Memorizer].cost);   // fewer than five blocks a day: Memorizer costs 10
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
    public void ASuccessfulTeleviserGivesEnergyEarnsXPAndReportsOverTheRoom()
    {
        // With the tutorials off no day forces success; Televiser gives 5 energy, so the more rested math candidate all but
        // always casts with the 70 or more that no draw can fail.
        Play.NewUser("Anana", tutorials: false);
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        Play.Type("click " + Play.MoreRested("mathTable"), "click UI Root/hiringPanel/btnHide");
        int energy = First.energy;

        ToFirstCast();

        Assert.Equal(energy + 5, First.energy);
        Assert.Equal(1, First.XP);
        Assert.Equal("Success", Play.Shown("UI Root/classroomPanel/ClassroomPanel(Clone)/txtSuccess"));
        Assert.NotNull(Play.Shown("UI Root/classroomPanel/ClassroomPanel(Clone)/txtGrade"));
        Assert.True(First.GetClassroom().studentsAt(Block.A).All(s => s.grades.ContainsKey(First.subjectType)));
        Assert.Equal("", Play.Errors());
    }

    // Learning sets the spell's entry again, and selecting it sets the panel anew; the entries it replaces no longer
    // follow the teacher's energy.
    [Fact]
    public void ALearnedSpellIsSelectedAndTheReplacedEntriesLetGoOfTheTeacher()
    {
        Hire("William", "math");
        First.SetXP(3);
        First.ForceEnergy(40);   // the odds move with the energy a cast spends
        Play.Type("click GhostTeacher", "key E");
        UILabel odds = PanelManager.instance.spellPanel.entries[SpellType.Quantification].txtSuccess;
        string shown = odds.text;
        Play.Type("click UI Root/spellPanel/table/2Quantification", "click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide");
        Assert.Equal(SpellType.Quantification, First.spellType);

        ToFirstCast();

        Assert.True(First.energy < 40);
        Assert.Equal(shown, odds.text);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ACastWithNoEnergyLeftFails()
    {
        Hire("William", "math");
        First.ForceEnergy(3);   // a teacher worn out: Memorizer costs 10 here
        Play.Type("click GhostTeacher", "key E", "click UI Root/spellPanel/table/1Memorizer", "click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide");

        ToFirstCast();

        Assert.Equal(0, First.energy);
        Assert.Equal(0, First.XP);
        Assert.Equal("Failure", Play.Shown("UI Root/classroomPanel/ClassroomPanel(Clone)/txtSuccess"));
        Assert.NotNull(Play.Shown("UI Root/notificationPanel/table/NotificationNoEnergySpell(Clone)/txtNotification"));
        Assert.Equal("", Play.Errors());
    }

    // The cast's animation raises the events that start the sonnet streams to the desks; they fade away, and the teacher's
    // animation ends, so a laser may be fired again.
    [Fact]
    public void AnIambicSynecdocheCastStreamsSonnetsToTheDesksThatFadeAway()
    {
        Hire("William", "english");
        First.ForceEnergy(100);
        First.SetXP(3);
        Play.Type("click GhostTeacher", "key E", "click UI Root/spellPanel/table/2Iambic Synecdoche", "click UI Root/spellPanel/btnHide");
        Assert.Equal(SpellType.IambicSynecdoche, First.spellType);
        var streams = First.GetComponentInChildren<IambicSynecdoche>().sonnetStreams;

        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        for (int i = 0; i < 400 && streams.Count == 0; i++) Play.Type("wait 1");
        Assert.Equal(First.GetClassroom().desks.Length, streams.Count(c => c != null));
        for (int i = 0; i < 20 && streams.Any(c => c != null); i++) Play.Type("wait 1");

        Assert.All(streams, c => Assert.True(c == null));
        Assert.True(First.isAvailable);
        Assert.Equal("", Play.Errors());
    }

    // A Laundeyat cast throws its graduation caps over the part of the effect before it fades: about nCaps of them.
    [Fact]
    public void ALaundeyatCastThrowsItsCapsBeforeItFades()
    {
        Hire("Rutherford_new", "cantaloupian");
        First.ForceEnergy(100);
        First.setSpell(SpellType.Laundeyat);   // as if learned after Wetereologi, with a librarian
        var spell = First.GetComponentInChildren<Redd_Pra_LaundeyatSpell>();
        int most = 0;

        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        while (TimeManager.instance.currentEvent != SchoolEventType.BlockA) Play.Type("wait 1");
        for (int i = 0; i < 1000 && (most == 0 || spell.effect.caps.Count > 0); i++)
        {
            Play.Type("wait 0.02");
            most = Math.Max(most, spell.effect.caps.Count);
        }

        Assert.InRange(most, 1, spell.effect.nCaps + 2);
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

    // A supply adds its bonus once to each child cast upon: the abacus 2 grade in math, the books 5 in English but none to a
    // dyslexic child, and no bonus where no supply is equipped. Ayn's union teachers are rested, so Televiser surely succeeds
    // and gives no grade: a grade is the child's baseline, the bonus and its traits; a child whose cheat or grade quest may
    // change it is left out.
    [Fact]
    public void ASupplyAddsItsBonusOnceToEachChildCastUpon()
    {
        Play.NewUser("Ayn", tutorials: false);
        foreach (var t in TeacherManager.instance.teachers.Where(t => t.subjectType == SubjectType.Math || t.subjectType == SubjectType.English))
            Play.Type("click School/" + t.GetClassroom().name, "click UI Root/teacherPanel/grid/SupplySpellSlot(Clone)",
                "click UI Root/supplyPanel/table/" + (t.subjectType == SubjectType.Math ? "Abacus" : "Books"), "click UI Root/teacherPanel/btnHide");
        var expected = new Dictionary<Child, int>();
        foreach (var child in StudentManager.instance.children)
            child.OnCastUpon += () =>
            {
                var subject = child.grades.Keys.Single();
                int bonus = subject == SubjectType.Math ? 2 : subject != SubjectType.English || child.hasAttributeType(ChildAttributes.ChildAttributeType.Dyslexic) ? 0 : 5;
                if (!(child.quest is GetAnA) && !(child.minorQuest is CheatOnTest))
                    expected[child] = Math.Clamp(child.baselineAptitudes[subject] + bonus + child.attributes.Sum(a => a.getGradesModifier(subject)), 0, 100);
            };

        ToFirstCast();

        Assert.Contains(expected.Keys, c => c.grades.ContainsKey(SubjectType.Math));
        Assert.Contains(expected.Keys, c => c.grades.ContainsKey(SubjectType.English));
        Assert.All(expected, e => Assert.Equal(e.Value, e.Key.grades.Values.Single().grade));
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

    // A child the selected teacher's laser may hit, whose name is a path, as the time passes (bounded).
    static Child Target()
    {
        for (int i = 0; i < 60; i++)
        {
            var roots = UnityEngine.Object.FindObjectsOfType<Child>().Where(c => c.transform.parent == null).ToList();
            var child = roots.FirstOrDefault(c => First.laser.IsValidTarget(First, c) && roots.Count(o => o.name == c.name) == 1);
            if (child != null) return child;
            Play.Type("wait 5");
        }
        return null;
    }

    [Fact]
    public void TheNegatoryLaserCostsEnergyAndRerollsTheChildsQuest()
    {
        Hire("William", "math");
        Play.Type("click GhostTeacher");
        Child child = Target();   // the children come by bus and set off on their quests
        var quest = child.quest;
        int energy = First.energy;

        Play.Type("hover " + child.name);
        Assert.Equal("lasers", Play.Shown("UI Root/childMouseover/zapIcon"));
        Play.Type("key Mouse1", "wait 0.5");

        Assert.Equal(energy - 2, First.energy);
        Assert.NotSame(quest, child.quest);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ALaserWithoutEnoughEnergyIsRefusedWithABanner()
    {
        Hire("William", "math");
        Play.Type("click GhostTeacher");
        Child child = Target();
        First.ForceEnergy(1);   // the Negatory laser costs 2

        Play.Type("hover " + child.name, "key Mouse1", "wait 0.5");

        // The energy is untouched; the child's quest is not compared, since a quest may end on its own within the wait.
        Assert.Equal(1, First.energy);
        Assert.NotNull(Play.Shown("UI Root/notificationPanel/table/NotificationNoEnergyLaser(Clone)/txtNotification"));
        Assert.Equal("", Play.Errors());
    }

    // After a block is taught (children hold grades in math), the teacher learns the laser with XP, fires it at a child
    // it may hit, and its beam ends before the teacher is free to fire again.
    [Theory]
    [InlineData("Anti-Tease Laser")]
    [InlineData("Cheating Laser")]
    [InlineData("Unfriender Laser")]
    [InlineData("Pineapple Laser")]
    public void EachLaserCostsItsEnergyAndWorksOnTheChild(string laser)
    {
        Hire("William", "math");
        First.ForceEnergy(100);
        ToFirstCast();
        First.SetXP(3);
        Play.Type("click GhostTeacher", "key L", "click UI Root/laserPanel/table/" + laser, "click UI Root/laserPanel/table/" + laser, "click UI Root/laserPanel/btnHide");
        Child child = Target();
        int energy = First.energy, money = Money.instance.fruitcoins, before = -1, after = -1;
        var teasedBy = child.attributes.FirstOrDefault(a => a is ChildAttributes.TeasedByAttribute);
        var friend = child.getMyHumanFriends().FirstOrDefault();
        int grade = child.grades.ContainsKey(First.subjectType) ? child.grades[First.subjectType].grade : 0;
        First.EnergyAction += e => before = child.humanPoints;   // the laser's cost is paid just before its effect
        child.OnHumanity += () => { if (before >= 0 && after < 0) after = child.humanPoints; };

        Play.Type("hover " + child.name, "key Mouse1", "wait 0.5");

        Assert.Equal(energy - First.laser.getEnergy(), First.energy);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<LaserUI.LaserBeam>());
        if (laser == "Anti-Tease Laser")
        {
            Assert.DoesNotContain(teasedBy, child.attributes);
            Assert.Equal(Math.Min(100, before + 2), after);
        }
        else if (laser == "Cheating Laser")
        {
            bool bolt = Play.Shown("UI Root/notificationPanel/table/NotificationCheatingBolt(Clone)/txtNotification") != null;   // one shot in three
            Assert.Equal(bolt ? money - 500 : money, Money.instance.fruitcoins);
            Assert.Equal(bolt ? grade : grade + 10, child.grades[First.subjectType].grade);
        }
        else if (laser == "Unfriender Laser")
        {
            Assert.False(child.IsSocialWith<ChildAttributes.FriendAttribute>(friend));
            Assert.False(friend.IsSocialWith<ChildAttributes.FriendAttribute>(child));
        }
        else Assert.Equal(before - 10, after);

        Play.Type("wait 2");
        Assert.Null(UnityEngine.Object.FindObjectOfType<LaserUI.LaserBeam>());
        Assert.True(First.isAvailable);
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

        Assert.Equal(Math.Min(100, energy + 9), First.energy);   // energy tops out at 100
        Assert.Equal("+9", Play.Shown("UI Root/rechargePanel/teacherTable/" + First.getName() + "/txtEnergy"));
        Assert.Equal("-$90", Play.Shown("UI Root/rechargePanel/teacherTable/" + First.getName() + "/txtSalary"));
        Assert.Equal("", Play.Errors());
    }
}
