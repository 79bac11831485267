/*
 * Exercises special faculty and student inspection by scripting clicks, keys and hovers through
 * Play, then reading shown UI text and the singleton managers directly. A test loads a level with
 * Level, usually hires teachers or faculty, and uses WaitFor to fast-forward until some game state
 * appears before acting on it. ActiveChild finds a child that a name-based click or hover can
 * reach, and Bubble waits for a speech bubble before opening the matching child's history. Every
 * test ends by requiring Play.Errors() to be empty, passing the log as the failure message.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Special faculty and students, played from a level scene with the tutorials off.
public class StudentTests
{
    /// <summary>
    /// Path prefix of the faculty table; appending a job addresses its row, and a further '/txt...'
    /// one of that row's labels.
    /// </summary>
    const string Faculty = "UI Root/specialFacultyPanel/table/";

    // A level with the shipped options but no tutorial, its ledger buttons ready.
    static void Level(string scene)
    {
        Play.NewUser(scene, tutorials: false);
    }

    /// <summary>
    /// The same row click that hires also fires a member already hired, so two calls for one job
    /// hire and then fire, as the librarian test does.
    /// </summary>
    static void Hire(string job)
    {
        Play.Type("click UI Root/AdminButtons/specialFaculty", "click " + Faculty + job, "click UI Root/specialFacultyPanel/btnHide");
    }

    /// <summary>
    /// Hires the first candidate of each subject table that shows one; a table with no candidate
    /// name is skipped, so levels teaching fewer subjects still work.
    /// </summary>
    static void HireTeachers()
    {
        Play.Type("click UI Root/AdminButtons/hireTeachers");
        foreach (var table in new[] { "englishTable", "historyTable", "mathTable", "scienceTable", "cantaloupianTable" })
            if (Play.Shown("UI Root/hiringPanel/" + table + "/HiringEntry(Clone)/txtName") != null)
                Play.Type("click UI Root/hiringPanel/" + table + "/HiringEntry(Clone)");
        Play.Type("click UI Root/hiringPanel/btnHide");
    }

    // Game time passes, fast, until the condition holds (or the limit).
    static bool WaitFor(Func<bool> condition, int seconds)
    {
        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        // The counter steps by 5 with each wait of 5, so 'seconds' bounds the total waited:
        // WaitFor(InBlock, 600) makes at most 120 waits. A condition already true makes no wait,
        // and the final call gives the result.
        for (int i = 0; i < seconds && !condition(); i += 5) Play.Type("wait 5");
        return condition();
    }

    static bool InBlock()
    {
        // True while the current school event is one SchoolEvent.isBlock counts as a block, i.e.
        // during class time.
        return SchoolEvent.isBlock(TimeManager.instance.currentEvent);
    }

    // A child in the school (one whose name no other student shares, so that a click by name reaches it).
    static Child ActiveChild(Func<Child, bool> also = null)
    {
        // Namesakes are counted over all students, pineapples included, since a morphed child
        // keeps its name. Returns null when no child qualifies, which the WaitFor conditions rely
        // on.
        return StudentManager.instance.children.FirstOrDefault(c => c.gameObject.activeInHierarchy && (also == null || also(c))
            && StudentManager.instance.students.Count(s => s.name == c.name) == 1);
    }

    [Fact]
    public void SpecialFacultyIsHiredForInfluenceAndFired()
    {
        Level("William");
        // F opens the faculty panel; this level lists only the vice principal, as the librarian
        // and officer rows show no title.
        Play.Type("key F");
        Assert.Equal("Vice Principal", Play.Shown(Faculty + "vicePrincipal/txtTitle"));
        Assert.Equal("Hire: 2 ▱ influence", Play.Shown(Faculty + "vicePrincipal/txtCost"));
        Assert.Equal("Salary: $200", Play.Shown(Faculty + "vicePrincipal/txtSalary"));
        Assert.Null(Play.Shown(Faculty + "librarian/txtTitle"));
        Assert.Null(Play.Shown(Faculty + "policeOfficer/txtTitle"));

        // Hiring spends 2 influence, leaving 1, so the level starts with 3; the $200 salary shows
        // as a total cost of -200.
        Play.Type("click " + Faculty + "vicePrincipal");
        Assert.Equal("1", Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.Equal("Fire", Play.Shown(Faculty + "vicePrincipal/txtButton"));
        Assert.StartsWith("M", Play.Shown(Faculty + "vicePrincipal/txtName"));
        Assert.Equal(-200, SpecialFacultyManager.instance.GetTotalCost());
        Assert.True(((Scenario.MakeMoney)Scenario.ScenarioManager.currentScenario).hiredVicePrincipal);

        // The second click fires: the button reads Hire again, the name clears and the cost
        // returns to 0, but the influence is not refunded.
        Play.Type("click " + Faculty + "vicePrincipal");
        Assert.Equal("Hire", Play.Shown(Faculty + "vicePrincipal/txtButton"));
        Assert.Null(Play.Shown(Faculty + "vicePrincipal/txtName"));
        Assert.Equal(0, SpecialFacultyManager.instance.GetTotalCost());

        // One influence left: hiring again is refused.
        Play.Type("click " + Faculty + "vicePrincipal");
        Assert.Equal("Hire", Play.Shown(Faculty + "vicePrincipal/txtButton"));
        Assert.Equal("1", Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void AScenarioWithoutFacultyOffersNone()
    {
        Level("Anana");
        // With no faculty in the scenario the admin button is hidden, and the F shortcut opens no
        // panel either.
        Assert.Null(Play.Shown("UI Root/AdminButtons/specialFaculty"));
        Play.Type("key F");
        Assert.False(PanelManager.instance.specialFacultyPanel.gameObject.activeSelf);
        Assert.Empty(SpecialFacultyManager.instance.faculty);
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void FacultyIsHiredOnlyOutsideClassTime()
    {
        Level("Frederick");
        HireTeachers();
        // Teachers are hired first; waits up to 600 for a class block to start.
        Assert.True(WaitFor(InBlock, 600));
        Hire("vicePrincipal");
        // The hire click during class is refused: influence still reads 3 and no vice principal
        // exists.
        Assert.Equal("3", Play.Shown("UI Root/budgetLabel/txtInfluence"));
        Assert.False(SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.vicePrincipal));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void VicePrincipalMovesAndHacksChildrenToTheirDesks()
    {
        Level("Frederick");
        HireTeachers();
        Hire("vicePrincipal");
        // Clicking the agent's object name selects it.
        Play.Type("click vicePrincipal");
        Assert.Equal("vicePrincipal", SchoolAgentUI.SELECTED_AGENT.agent.name);

        var vp = SpecialFacultyManager.instance.vicePrincipal;
        // A right click over a bathroom places no RTSMarker, while one over a classroom does, so
        // only a classroom is accepted as a destination.
        Play.Type("hover School/" + SchoolRoomManager.instance.bathrooms[0].name, "key Mouse1");
        Assert.Null(UnityEngine.Object.FindObjectOfType<RTSMarker>());
        Play.Type("hover School/" + SchoolRoomManager.instance.classrooms[0].name, "key Mouse1");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<RTSMarker>());

        // A child bound for a quest instead of class is what a hack is for; one idle or bound for its room may reach its desk on its own first.
        Func<Child, bool> hackable = c => c.childUI.CanBeHacked(false) && (c.currentTask is AI.GoToChildQuest || c.currentTask is AI.GoToMinorChildQuest);
        // Class time and such a child are awaited together, so the hack lands on a child that is
        // away from its desk.
        Assert.True(WaitFor(() => InBlock() && ActiveChild(hackable) != null, 600));
        var child = ActiveChild(hackable);
        Play.Type("hover " + child.name, "key Mouse1", "wait 1");
        Assert.True(child.hacked);
        // The hack spent RAM, so it sits below maxRam.
        Assert.True(vp.ram < VicePrincipal.maxRam);

        // Unselected, the vice principal hacks on its own once the RAM is full again.
        Play.Type("click UI Root/vicePrincipalPanel/btnHide");
        // Only 60 of waiting: a second hacked child appears with no further click.
        Assert.True(WaitFor(() => StudentManager.instance.children.Count(c => c.hacked) > 1, 60));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void StudentsNearThePoliceOfficerLoseHumanity()
    {
        Level("Ayn");
        Hire("policeOfficer");
        // A pineapple with the humanity to lose in each of the three cases below (a zap takes 1, and two may come in a wait).
        Func<Pineapple> target = () => StudentManager.instance.pineapples.FirstOrDefault(p => p.gameObject.activeInHierarchy && p.humanPoints > 5);
        // Waits up to 300 for an active pineapple with more than 5 humanity.
        Assert.True(WaitFor(() => target() != null, 300));
        var pineapple = target();
        int before = pineapple.humanPoints;
        // The officer is sent after the pineapple, again while it walks on, until it loses humanity.
        Func<bool> zapped = () => WaitFor(() =>
        {
            // Each pass reissues the order at the pineapple's current place and succeeds once
            // humanity falls below the baseline; the 90 bound allows at most 18 waits.
            Play.Type("hover " + pineapple.name, "key Mouse1");
            return pineapple.humanPoints < before;
        }, 90);
        Play.Type("click policeOfficer");
        Assert.True(zapped());

        // Gone home on the bus while the officer zaps it, and back, it is zapped again.
        pineapple.leaveSchool();
        Play.Type("wait 5");
        pineapple.gameObject.SetActive(true);
        before = pineapple.humanPoints;
        Assert.True(zapped());

        // So it is when the officer, zapping it, is sent back to its post as each morning.
        SpecialFacultyManager.instance.SpawnSpecialFaculty();
        // The baseline is retaken after the respawn, and the officer is selected again before the
        // next orders.
        before = pineapple.humanPoints;
        Play.Type("click policeOfficer");
        Assert.True(zapped());
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void TheLibrarianUnlocksTierTwoSpells()
    {
        Level("John");
        // One math teacher is hired; it is the one behind the GhostTeacher object clicked below.
        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");
        var teacher = TeacherManager.instance.teachers[0];
        // Enough XP to learn a spell; Quantification is learned, and the Trigonomancy row then
        // names it as its requirement.
        teacher.SetXP(9, false);
        Play.Type("click GhostTeacher", "key E", "click UI Root/spellPanel/table/2Quantification");
        Assert.Contains(SpellType.Quantification, teacher.spellBook);
        Assert.Contains("Quantification", Play.Shown("UI Root/spellPanel/table/3Trigonomancy/txtRequired"));

        Play.Type("click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide");
        Hire("librarian");
        Play.Type("click GhostTeacher", "key E");
        // With the librarian hired, the Trigonomancy row offers learning at a cost starting with
        // 6; two clicks on it leave it as the teacher's active spell.
        Assert.StartsWith("Click to learn (6", Play.Shown("UI Root/spellPanel/table/3Trigonomancy/txtClickToLearn"));
        Play.Type("click UI Root/spellPanel/table/3Trigonomancy", "click UI Root/spellPanel/table/3Trigonomancy");
        Assert.Equal(SpellType.Trigonomancy, teacher.spellType);

        // Fired, the librarian takes the tier-2 spells along.
        Play.Type("click UI Root/spellPanel/btnHide", "click UI Root/teacherPanel/btnHide");
        Hire("librarian");
        // This second Hire fires the librarian, and the teacher's active spell falls back to
        // Memorizer.
        Assert.Equal(SpellType.Memorizer, teacher.spellType);
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void TheGymSelectsAHiredCoachWhoLetsTheMatchGoAhead()
    {
        Level("Stephen");
        // The gym is found to build its click path; clicked with no coach, it selects no agent.
        string gym = "School/" + UnityEngine.Object.FindObjectOfType<Gym>().name;
        Play.Type("click " + gym);
        Assert.Null(SchoolAgentUI.SELECTED_AGENT);
        Hire("gymCoach");
        Play.Type("click " + gym);
        Assert.Equal("Gym Coach", Play.Shown("UI Root/coachPanel/txtTitle"));
        // With a coach, the evening's match is forfeited for another cause: no child has the grades to play.
        Assert.True(WaitFor(() => !TimeManager.instance.isDay, 3600));
        Assert.Contains("Fruitbol match forfeited. Not enough children to play.", Host.Screen());
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void AChildIsInspectedAndItsPinEntryTracksIt()
    {
        Level("Frederick");
        HireTeachers();
        // A child with at least one history entry, so the history tab has text to compare.
        Assert.True(WaitFor(() => ActiveChild(c => c.history.Any()) != null, 300));
        var child = ActiveChild(c => c.history.Any());
        Play.Type("click UI Root/SpeedSelector/btnPause", "click " + child.name);
        // The title is the name followed by the gender in capitals within parentheses.
        Assert.Equal(child.name + " (" + child.gender.ToString().ToUpper() + ")", Play.Shown("UI Root/childPanel/lblTitle"));
        Assert.Equal(child.humanPoints + " humanity", Play.Shown("UI Root/childPanel/txtHumanity"));
        Assert.False(PanelManager.instance.childPanel.txtFromTraits.text.EndsWith("\n"));   // Frederick teaches three of the five subjects
        Assert.Null(Play.Shown("UI Root/childPanel/historyPanel/txtChildHistory"));
        Play.Type("click UI Root/childPanel/btnHistory");
        // Only the last line of the latest entry is compared, after splitting on the newline
        // character.
        Assert.Contains(child.history.Last().Split((char)10).Last(), Play.Shown("UI Root/childPanel/historyPanel/txtChildHistory"));
        // Switching to the schedule tab hides the history text.
        Play.Type("click UI Root/childPanel/btnSchedule");
        Assert.Null(Play.Shown("UI Root/childPanel/historyPanel/txtChildHistory"));
        Assert.StartsWith("Block A: ", Play.Shown("UI Root/childPanel/schedulePanel/txtChildSchedule"));

        Play.Type("click UI Root/childPanel/btnPin", "click UI Root/childPanel/btnHide");
        // Pinning and closing the panel leaves one pin entry carrying the child's name.
        Assert.Equal(child.name, Play.Shown("UI Root/pinPanel/table/ChildPinPanelEntry(Clone)/txtName"));
        Assert.Null(Play.Shown("UI Root/childPanel/lblTitle"));
        // Clicking the pin entry reopens the child's panel and makes the camera track the child;
        // after 10 of waiting its x lies within 1 unit of the child's.
        Play.Type("click UI Root/pinPanel/table/ChildPinPanelEntry(Clone)", "wait 10");
        Assert.StartsWith(child.name, Play.Shown("UI Root/childPanel/lblTitle"));
        Assert.True(PlanarCameraController.instance.IsTrackingTarget(child.transform));
        Assert.True(Mathf.Abs(Camera.main.transform.position.x - child.transform.position.x) < 1f);   // the view, facing north, is over the child
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    // A school of 105 pupils, some 42 of them children, of whom about one in seven is a goth.
    [Fact]
    public void AGothChildsTraitReadsGoth()
    {
        Level("John");
        Func<Child, bool> goth = c => c.hasAttributeType(ChildAttributes.ChildAttributeType.Goth);
        // Up to 300 of waiting for an active child with the Goth attribute.
        Assert.True(WaitFor(() => ActiveChild(goth) != null, 300));
        // Pausing first keeps the child in place for the click by name.
        Play.Type("click UI Root/SpeedSelector/btnPause", "click " + ActiveChild(goth).name);
        Assert.Equal("Goth", Play.Shown("UI Root/childPanel/tblPerAttributes/Goth/txtName"));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void APineappleIsInspected()
    {
        Level("Frederick");
        Assert.True(WaitFor(() => StudentManager.instance.pineapples.Any(p => p.gameObject.activeInHierarchy), 300));
        var pineapple = StudentManager.instance.pineapples.First(p => p.gameObject.activeInHierarchy);
        Play.Type("click " + pineapple.name);
        Assert.Equal(pineapple.name, Play.Shown("UI Root/pineapplePanel/lblTitle"));
        // Pineapple names here are five characters long.
        Assert.Equal(5, pineapple.name.Length);
        Assert.Equal(pineapple.humanPoints + " humanity", Play.Shown("UI Root/pineapplePanel/txtHumanity"));
        Assert.False(Play.Shown("UI Root/pineapplePanel/txtGrades").EndsWith(@"\n"));   // Frederick teaches three of the five subjects
        Assert.False(Play.Shown("UI Root/pineapplePanel/txtSubjects").EndsWith(@"\n"));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void TheStudentListFiltersSearchesAndSorts()
    {
        Level("Frederick");
        // C opens the student list, one row per student, each row named after its student.
        Play.Type("key C");
        var names = StudentManager.instance.students.Select(s => s.name).ToList();
        Assert.All(names, n => Assert.NotNull(Play.Shown("UI Root/studentManagerPanel/table/" + n + "/txtName")));
        // With no teacher hired, the first student's math column reads No in red colour markup.
        Assert.Equal("[FF0000]No[-]", Play.Shown("UI Root/studentManagerPanel/table/" + names[0] + "/txtMath"));

        // Sorted by humanity while the clock stands.
        Play.Type("click UI Root/SpeedSelector/btnPause", "click UI Root/studentManagerPanel/btnHumanity");
        var shown = PanelManager.instance.studentManagerPanel.table.GetChildList().Select(t => int.Parse(t.GetComponent<StudentEntry>().txtHumanity.text)).ToList();   // two students may share a name
        Assert.Equal(names.Count, shown.Count);
        // Either sort direction passes; the failure message lists the shown values.
        Assert.True(shown.SequenceEqual(shown.OrderBy(h => h)) || shown.SequenceEqual(shown.OrderByDescending(h => h)), string.Join(",", shown));

        string first = StudentManager.instance.children[0].name;
        // A search for the first child's three-letter prefix keeps its row and hides every student
        // whose name, ignoring case, starts otherwise.
        Play.Type("set UI Root/studentManagerPanel/inSearch " + first.Substring(0, 3));
        Assert.NotNull(Play.Shown("UI Root/studentManagerPanel/table/" + first + "/txtName"));
        Assert.All(StudentManager.instance.students.Where(s => !s.name.ToLower().StartsWith(first.Substring(0, 3).ToLower())),
            s => Assert.Null(Play.Shown("UI Root/studentManagerPanel/table/" + s.name + "/txtName")));
        // No name matches 'zzz', so no row is shown; the empty search that follows restores every
        // row.
        Play.Type("set UI Root/studentManagerPanel/inSearch zzz");
        Assert.DoesNotContain("UI Root/studentManagerPanel/table/", Host.Screen());
        Play.Type("set UI Root/studentManagerPanel/inSearch ");
        Assert.Equal(names.Count, PanelManager.instance.studentManagerPanel.table.GetChildList().Count);

        // No teacher yet: every student is unassigned; with one per subject, none is.
        Play.Type("click UI Root/studentManagerPanel/chkShowUnassigned");
        Assert.NotNull(Play.Shown("UI Root/studentManagerPanel/table/" + first + "/txtName"));
        Play.Type("click UI Root/studentManagerPanel/btnHide");
        HireTeachers();
        // After a teacher per subject is hired, the unassigned filter shows no rows.
        Play.Type("key C", "click UI Root/studentManagerPanel/chkShowUnassigned");
        Assert.DoesNotContain("UI Root/studentManagerPanel/table/", Host.Screen());
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void AChildMorphsAtZeroAndAPineappleAtAHundred()
    {
        Level("Frederick");
        var child = StudentManager.instance.children[0];
        string name = child.name;
        // Other children sharing the name, this one excluded.
        int namesakes = StudentManager.instance.children.Count(c => c.name == name) - 1;   // names may repeat in a roster
        // At 1 humanity it is still a student; dropping to 0 makes it a pineapple of the same name
        // within 0.1 of waiting.
        child.humanPoints = 1;
        Play.Type("wait 0.1");
        Assert.Contains(child, StudentManager.instance.students);
        child.humanPoints -= 1;
        Play.Type("wait 0.1");
        Assert.DoesNotContain(child, StudentManager.instance.students);
        // Exactly one pineapple carries the name, and the notification banner opens its panel.
        var pineapple = StudentManager.instance.pineapples.Single(p => p.name == name);
        Assert.Contains(name + " became a pineapple!", Host.Screen());
        Play.Type("click UI Root/notificationPanel/table/NotificationPineapple(Clone)/banner");
        Assert.Equal(pineapple.getName(), Play.Shown("UI Root/pineapplePanel/lblTitle"));

        // At 99 it stays a student; reaching 100 turns it back into a child, so with no namesakes
        // the count is 1.
        pineapple.humanPoints = 99;
        Assert.Contains(pineapple, StudentManager.instance.students);
        pineapple.humanPoints += 1;
        Play.Type("wait 0.1");
        Assert.Equal(namesakes + 1, StudentManager.instance.children.Count(c => c.name == name));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    // A bubble on screen, then the child it tells of, as its panel shows it.
    static Child Bubble(string words, Func<Child, bool> told)
    {
        Play.Type("click UI Root/SpeedSelector/btnFastForward");   // a bubble shows for 1.5 s
        // Polls one wait at a time, up to 900, since the bubble is brief; stops once a shown line
        // ends in '/txt: ' plus the words and a matching child is active.
        for (int i = 0; i < 900 && !(Host.Screen().Contains("/txt: " + words + "\n") && ActiveChild(told) != null); i++) Play.Type("wait 1");
        var child = ActiveChild(told);
        // Pausing keeps the child still for the click by name; the history tab is opened for the
        // caller.
        Play.Type("click UI Root/SpeedSelector/btnPause", "click " + child.name, "click UI Root/childPanel/btnHistory");
        return child;
    }

    [Fact]
    public void AChildWhoFailsToMakeAFriendSaysSoAndItsHistoryTells()
    {
        Level("Frederick");
        HireTeachers();
        // The bubble ':( !' and a history entry about the failure pick the child.
        var child = Bubble(":( !", c => c.history.Any(h => h.Contains("Could not make a friend")));
        Assert.Contains("Could not make a friend: ", Play.Shown("UI Root/childPanel/historyPanel/txtChildHistory"));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void ATeasedChildIsMarkedByItsTeaser()
    {
        Level("Frederick");
        HireTeachers();
        var child = Bubble("u suk", c => c.attributes.Any(a => a is ChildAttributes.TeasedByAttribute));
        var line = Host.Screen().Split('\n').First(l => l.StartsWith("UI Root/childPanel/tblSocAttributes/Teased by "));
        // The teaser's name is taken from the row path between 'Teased by ' and the next slash: a
        // line '.../Teased by X/txt...' yields X.
        string teaser = line.Substring("UI Root/childPanel/tblSocAttributes/Teased by ".Length).Split('/')[0];
        Assert.Contains("Was teased by " + teaser + ".", Play.Shown("UI Root/childPanel/historyPanel/txtChildHistory"));
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    // The only child left, one who may date either gender (one child in twenty), has no one to ask out: the Negatory
    // Laser, which draws another quest than the child's, never gives it that quest.
    [Fact]
    public void AnOnlyChildIsNotSentToAskSomeoneOut()
    {
        Level("William");
        Play.Type("click UI Root/AdminButtons/hireTeachers", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide");
        var teacher = TeacherManager.instance.teachers[0];
        // Full energy, enough for the three casts below.
        teacher.ForceEnergy(100);
        // A straight child without the Fruity attribute.
        Func<Child, bool> straight = c => c.hasAttributeType(ChildAttributes.ChildAttributeType.Straight) && !c.hasAttributeType(ChildAttributes.ChildAttributeType.Fruity);
        Assert.True(WaitFor(() => ActiveChild(straight) != null, 300));
        var child = ActiveChild(straight);
        // Swapping Straight for Queer makes it one who may date either gender.
        child.RemoveAttribute<ChildAttributes.StraightAttribute>();
        child.AddAttribute(new ChildAttributes.QueerAttribute(child));
        // Zeroing every other child's humanity morphs them into pineapples, leaving this one as
        // the only child.
        foreach (var other in StudentManager.instance.children.Where(c => c != child).ToList())
            other.humanPoints = 0;

        // Play resumes for one wait, and then the teacher is selected.
        Play.Type("click UI Root/SpeedSelector/btnPlay", "wait 1", "click GhostTeacher");
        for (int i = 0; i < 3; i++)
        {
            int energy = teacher.energy;
            // Each cast costs 2 energy, and none may leave the child with an AskOut quest.
            Play.Type("hover " + child.name, "key Mouse1", "wait 2");
            Assert.Equal(energy - 2, teacher.energy);
            Assert.IsNotType<AskOut>(child.quest);
        }
        Assert.True(Play.Errors() == "", Play.Errors());
    }

    [Fact]
    public void AFriendEntrySelectsTheFriend()
    {
        Level("Frederick");
        // Up to 300 of waiting for an active child with a friend.
        Assert.True(WaitFor(() => ActiveChild(c => c.attributes.Any(a => a is ChildAttributes.FriendAttribute)) != null, 300));
        var child = ActiveChild(c => c.attributes.Any(a => a is ChildAttributes.FriendAttribute));
        Play.Type("click " + child.name);
        var entry = Host.Screen().Split('\n').First(l => l.StartsWith("UI Root/childPanel/tblSocAttributes/Friend of "));
        // The friend's name is read from the row path between 'Friend of ' and the next slash.
        string friend = entry.Substring("UI Root/childPanel/tblSocAttributes/Friend of ".Length).Split('/')[0];
        Play.Type("click UI Root/childPanel/tblSocAttributes/Friend of " + friend);
        // Clicking that row opens the friend's panel, whose title starts with the friend's name
        // and ' ('.
        Assert.Equal(friend + " (", Play.Shown("UI Root/childPanel/lblTitle").Substring(0, friend.Length + 2));
        Assert.True(Play.Errors() == "", Play.Errors());
    }
}
