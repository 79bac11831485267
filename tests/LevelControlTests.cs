/*
 * Drives whole levels through the scripted input of Play.Type and checks the results on live game
 * objects: camera moves, time scale and the game clock, which panels are open, notification
 * banners, tooltips and scene changes. Level sets a new user into a level with tutorials off, and
 * each test starts from it or from its own Play.NewUser. Play.Shown reads the text a UI path
 * displays, or null when nothing shows there. Each test ends by asserting that Play.Errors() is
 * empty, so any error logged during the run fails the test.
 */
using System.Linq;
using Scenario;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelControlTests
{
    // A new user switches the tutorials off in the main menu's options, then the level loads as from the map.
    static void Level(string level = "Midvale")
    {
        // Midvale is reached from the menu scene "slash" through the New Game button, so NewUser
        // gets "slash" and the click follows. Any other level name goes straight to NewUser. The
        // wait of 4 then lets the level settle before the test reads anything.
        Play.NewUser(level == "Midvale" ? "slash" : level, tutorials: false);
        if (level == "Midvale") Play.Type("click UI Root/Menu/btnNewGame");
        Play.Type("wait 4");
    }


    [Fact]
    public void ArrowsPanTheZoomKeyZoomsAndTheMiddleButtonOrbits()
    {
        Level();
        var cam = Camera.main.transform;
        Vector3 start = cam.position;
        // Holding the up arrow must move the camera forward along z. The height is recorded next
        // because the zoom key lowers the camera rather than panning it.
        Play.Type("hold UpArrow 1");
        Assert.True(cam.position.z > start.z);
        float height = cam.position.y;
        Play.Type("hold Equals 1");
        Assert.True(cam.position.y < height);
        Assert.Equal(0f, PlanarCameraController.instance.zoomCoefficient);   // zoomed in on each frame the key is held, to the least distance
        // The middle button held with the pointer on a room: as the view turns, the room moves under the pointer, which drags on.
        float yaw = cam.eulerAngles.y;
        // Hovering first puts the pointer on the classroom, so the middle button is held over a
        // room. Only a change of yaw is checked, not its size or direction.
        Play.Type("hover School/4 Classroom", "hold Mouse2 1");
        Assert.NotEqual(yaw, cam.eulerAngles.y);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void PauseStopsTheClockAndShowsTheBorderFastRunsThreeTimes()
    {
        Level();
        // The wait after pausing shows that the pause lasts while time passes, not just on the
        // frame of the click.
        Play.Type("click UI Root/SpeedSelector/btnPause", "wait 60");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(PanelManager.instance.pauseBorder.gameObject.activeSelf);
        // With timeScale at 0 the scaled game clock must not advance, so a second wait of 60 has
        // to leave this value equal.
        var clock = TimeManager.instance.scaledRealTime;
        Play.Type("wait 60");
        Assert.Equal(clock, TimeManager.instance.scaledRealTime);
        // Fast forward gives a scale of 3 and must hide the pause border shown above.
        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        Assert.Equal(3f, Time.timeScale);
        Assert.False(PanelManager.instance.pauseBorder.gameObject.activeSelf);
        // F2 only has to bring the scale below 1. The exact slow value is not checked here.
        Play.Type("key F2");
        Assert.True(Time.timeScale < 1f);
        Play.Type("key Space");
        Assert.Equal(0f, Time.timeScale);
        // Period steps the speed up. From paused, one press gives 0.5 and two more reach 3. Comma
        // then steps back from 3 to 1.
        Play.Type("key Period");
        Assert.Equal(0.5f, Time.timeScale);
        Play.Type("key Period", "key Period");
        Assert.Equal(3f, Time.timeScale);
        Play.Type("key Comma");
        Assert.Equal(1f, Time.timeScale);
        // After slow motion, F3 brings the scale back to exactly 1.
        Play.Type("click UI Root/SpeedSelector/btnSlowMo", "key F3");
        Assert.Equal(1f, Time.timeScale);
        Play.Type("key Space");
        // The clock label is compared as exact text, so both its format and the day the clock has
        // reached matter.
        Assert.Equal("Monday, 9/5/2016", Play.Shown("UI Root/Clock/txt"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void PauseMenuGoesToTheMapAfterConfirming()
    {
        Level();
        // The main menu button in a level opens the pause panel, whose fact line shows, and stops
        // time. Resume must hide the panel and restore a scale of 1.
        Play.Type("click UI Root/AdminButtons/btnMainMenu");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Play.Shown("UI Root/pausePanel/txtFact"));
        Play.Type("click UI Root/pausePanel/btnResume");
        Assert.Null(Play.Shown("UI Root/pausePanel/txtFact"));
        Assert.Equal(1f, Time.timeScale);
        // Escape opens the same pause panel. Time stays stopped while the options are open, and
        // Back from the options resumes at 1.
        Play.Type("key Escape", "click UI Root/pausePanel/btnOptions");
        Assert.Equal("English", Play.Shown("UI Root/optionsPanel/drpLanguages").Split(' ')[0]);
        Assert.Equal(0f, Time.timeScale);
        Play.Type("click UI Root/optionsPanel/btnBack");
        Assert.Equal(1f, Time.timeScale);
        // The map button asks for confirmation first. No leaves the pause panel open and the scene
        // unchanged, which is why the button is clicked again without another Escape. Yes loads
        // the map after one wait.
        Play.Type("key Escape", "click UI Root/pausePanel/btnNewBellona");
        Assert.Equal("Leave this school and go back to the map?", Play.Shown("UI Root/confirmationPanel/txt"));
        Play.Type("click UI Root/confirmationPanel/btnNo");
        Assert.Equal("Midvale", SceneManager.GetActiveScene().name);
        Play.Type("click UI Root/pausePanel/btnNewBellona", "click UI Root/confirmationPanel/btnYes", "wait 1");
        Assert.Equal("New Bellona", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void PanelKeysObeyTheScenario()
    {
        Level();
        // In Midvale, C must open the student panel, while H, T and B must leave the hiring,
        // teacher manager and budget panels shut.
        Play.Type("key C");
        Assert.True(PanelManager.instance.studentManagerPanel.gameObject.activeSelf);
        Play.Type("key H", "key T", "key B");
        Assert.False(PanelManager.instance.hiringPanel.gameObject.activeSelf);
        Assert.False(PanelManager.instance.teacherManagerPanel.gameObject.activeSelf);
        Assert.False(PanelManager.instance.budgetPanel.gameObject.activeSelf);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void MidvaleLedgerShowsStudentsAndPinWithTheirKeys()
    {
        Level();
        // Only active LedgerButton objects are found. Sorting by name makes the check independent
        // of scene order, and it requires exactly these two buttons.
        var shown = Object.FindObjectsOfType<LedgerButton>().Select(b => b.name).OrderBy(n => n);
        Assert.Equal(new[] { "pin", "students" }, shown);
        Play.Type("hover UI Root/AdminButtons/students", "wait 1");
        // The tooltip needs a wait of 1 to appear. Its text wraps the bound key in [u] markup.
        Assert.Equal("Students ([u]C[/u])", Play.Shown("Tooltip"));
        Play.Type("click UI Root/AdminButtons/students");
        Assert.True(PanelManager.instance.studentManagerPanel.gameObject.activeSelf);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void AClassroomOpensItsTeachersPanel()
    {
        Level();
        // The wait of 120 comes before picking the first active child and pineapple, which the
        // later clicks address by object name.
        Play.Type("wait 120", "click School/4 Classroom", "wait 1");
        Assert.True(PanelManager.instance.teacherPanel.gameObject.activeSelf);
        var child = StudentManager.instance.children.First(c => c.gameObject.activeSelf);
        var pineapple = StudentManager.instance.pineapples.First(p => p.gameObject.activeSelf);
        Play.Type("click " + child.name);
        // Selecting a child closes the teacher panel, and selecting a pineapple closes the child
        // panel, so only the latest of these panels stays open.
        Assert.True(PanelManager.instance.childPanel.gameObject.activeSelf);
        Assert.False(PanelManager.instance.teacherPanel.gameObject.activeSelf);
        Play.Type("click " + pineapple.name);
        Assert.True(PanelManager.instance.pineapplePanel.gameObject.activeSelf);
        Assert.False(PanelManager.instance.childPanel.gameObject.activeSelf);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ObjectivesTabShowsTheDaysLeft()
    {
        Level("William");
        // The objectives panel starts collapsed, so its duration text reads null until the tab
        // button is clicked.
        Assert.Null(Play.Shown("UI Root/scenarioObjectivesPanel/panel/txtDuration"));
        Play.Type("click UI Root/scenarioObjectivesPanel/btn");
        Assert.Equal("14 days left", Play.Shown("UI Root/scenarioObjectivesPanel/panel/txtDuration"));
        Assert.Equal("$0 / $1000", Play.Shown("UI Root/scenarioObjectivesPanel/txtSpecialText"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheNoTeachersBannerOpensTheHiringPanel()
    {
        Level("William");
        Assert.Equal("You have no teachers.", Play.Shown("UI Root/notificationPanel/table/NotificationNoTeachers(Clone)/txtNotification"));
        Play.Type("click UI Root/notificationPanel/table/NotificationNoTeachers(Clone)/banner");
        Assert.True(PanelManager.instance.hiringPanel.gameObject.activeSelf);
        // Hiring the first math entry must remove the no-teachers banner after one wait.
        Play.Type("click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "wait 1");
        Assert.Null(Play.Shown("UI Root/notificationPanel/table/NotificationNoTeachers(Clone)/txtNotification"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void ARightClickHidesABannerAndSchoolOpenClearsTheRest()
    {
        Level("William");
        const string table = "UI Root/notificationPanel/table/";
        // A teacher is hired and the hiring panel hidden, which leaves the banner saying a subject
        // has no teacher.
        Play.Type("key H", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide", "wait 1");
        Assert.Equal("A subject has no teacher.", Play.Shown(table + "NotificationSubjects(Clone)/txtNotification"));
        // Hovering the banner and pressing the right mouse button must remove only that banner.
        // The unassigned-students banner stays.
        Play.Type("hover " + table + "NotificationSubjects(Clone)", "key Mouse1");
        Assert.Null(Play.Shown(table + "NotificationSubjects(Clone)/txtNotification"));
        Assert.Equal("Some students have no class.", Play.Shown(table + "NotificationUnassignedStudents(Clone)/txtNotification"));
        // The loop waits one step at a time until the school-open event, for at most 60 steps. One
        // more wait follows, and then no screen line may contain the notification table path, so
        // every banner must be gone.
        for (int i = 0; i < 60 && TimeManager.instance.currentEvent != SchoolEventType.SchoolOpen; i++) Play.Type("wait 1");
        Play.Type("wait 1");
        Assert.DoesNotContain(table, Host.Screen());
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void MouseoversShowWhoIsThereAndTheOfficeSelectsTheVicePrincipal()
    {
        Level("Frederick");
        // A math teacher is hired and a vice principal appointed through the special faculty
        // panel, so the office has someone to select.
        Play.Type("key H", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)", "click UI Root/hiringPanel/btnHide",
            "key F", "click UI Root/specialFacultyPanel/table/vicePrincipal", "click UI Root/specialFacultyPanel/btnHide");
        // The office is clicked under School/ by the name of whatever Office object the scene
        // holds.
        Play.Type("click School/" + Object.FindObjectOfType<Office>().name);
        Assert.Equal("Vice Principal", Play.Shown("UI Root/vicePrincipalPanel/txtTitle"));
        Play.Type("hover GhostTeacher");
        Assert.Equal(TeacherManager.instance.teachers[0].getName(), Play.Shown("UI Root/teacherMouseover/txtName"));
        Play.Type("click UI Root/SpeedSelector/btnFastForward");
        // A child qualifies when it is active in the hierarchy, has a quest, and its name matches
        // exactly one student. The name must be unique because the hover command addresses the
        // child by name.
        System.Func<Child, bool> shown = c => c.gameObject.activeInHierarchy && c.quest != null && StudentManager.instance.students.Count(s => s.name == c.name) == 1;
        // Fast forward runs for at most 60 waits of 5. First throws if no child qualifies by then,
        // which fails the test.
        for (int i = 0; i < 60 && !StudentManager.instance.children.Any(shown); i++) Play.Type("wait 5");
        var child = StudentManager.instance.children.First(shown);
        // Pausing before the hover keeps the child from moving off the pointer.
        Play.Type("click UI Root/SpeedSelector/btnPause", "hover " + child.name);
        Assert.Equal(child.getName(), Play.Shown("UI Root/childMouseover/txtName"));
        Assert.Equal(child.quest.getName(), Play.Shown("UI Root/childMouseover/txtQuest"));
        // The humanity line is a fixed prefix character, a space and the child's humanPoints.
        Assert.Equal("˧ " + child.humanPoints, Play.Shown("UI Root/childMouseover/txtHumanity"));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void APinnedTeachersEntrySelectsAndTracksThem()
    {
        Level("William");
        // The banner leads to hiring and a hire. The wait of 30 comes before the teacher is
        // clicked as GhostTeacher, pinned, and the teacher panel hidden.
        Play.Type("click UI Root/notificationPanel/table/NotificationNoTeachers(Clone)/banner", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)",
            "click UI Root/hiringPanel/btnHide", "wait 30", "click GhostTeacher", "click UI Root/teacherPanel/btnPin", "click UI Root/teacherPanel/btnHide");
        string name = Play.Shown("UI Root/pinPanel/table/TeacherPinPanelEntry(Clone)/txtName");
        // The name is read from the pin entry while the teacher panel is closed. Clicking the
        // entry must reopen the panel on that name and make the camera track the first teacher.
        Assert.Null(Play.Shown("UI Root/teacherPanel/txtTeacherName"));
        Play.Type("click UI Root/pinPanel/table/TeacherPinPanelEntry(Clone)");
        Assert.Equal(name, Play.Shown("UI Root/teacherPanel/txtTeacherName"));
        Assert.True(PlanarCameraController.instance.IsTrackingTarget(TeacherManager.instance.teachers[0].transform));
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void TheTutorialFollowsTheCameraAndCanBeSkipped()
    {
        // NewUser is called without the tutorials argument, and the first tutorial popup holds
        // time at 0 until its OK is clicked.
        Play.NewUser();
        Play.Type("click UI Root/Menu/btnNewGame", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        // Panning with the up arrow after OK moves the tutorial on to the zoom step.
        Play.Type("click UI Root/TutorialManager/popupOK/btn", "hold UpArrow 1");
        Assert.Equal("Zoom with the mouse wheel.", Play.Shown("UI Root/TutorialManager/popup/txt"));
        Play.Type("click UI Root/TutorialManager/btnSkipTutorial");
        Assert.Equal("Turn off the tutorial?", Play.Shown("UI Root/confirmationPanel/txt"));
        // Confirming the skip must turn tutorials off in the current scenario, remove the popup
        // and let time run at 1.
        Play.Type("click UI Root/confirmationPanel/btnYes", "wait 1");
        Assert.False(ScenarioManager.currentScenario.tutorialsEnabled);
        Assert.Null(Play.Shown("UI Root/TutorialManager/popup/txt"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void SpellAndLaserKeysNeedATeacherPanelAndXClosesThePanelUnderThePointer()
    {
        Level("William");
        // With no teacher panel open, E must not open the spell panel.
        Play.Type("key E");
        Assert.False(PanelManager.instance.spellPanel.gameObject.activeSelf);
        // X closes the panel under the pointer. Hovering a label inside the hiring panel is enough
        // for X to close the hiring panel.
        Play.Type("click UI Root/notificationPanel/table/NotificationNoTeachers(Clone)/banner", "click UI Root/hiringPanel/mathTable/HiringEntry(Clone)",
            "hover UI Root/hiringPanel/txtMath", "key X");
        Assert.False(PanelManager.instance.hiringPanel.gameObject.activeSelf);
        // Once a teacher panel is open, L opens the laser panel, and the spell button on the
        // teacher panel opens the spell panel.
        Play.Type("wait 30", "click GhostTeacher", "key L");
        Assert.True(PanelManager.instance.laserPanel.gameObject.activeSelf);
        Play.Type("click UI Root/teacherPanel/btnSpell");
        Assert.True(PanelManager.instance.spellPanel.gameObject.activeSelf);
        Assert.Equal("", Play.Errors());
    }

    [Fact]
    public void RestartAsksThenLoadsTheSchoolAfresh()
    {
        Level();
        // The wait of 30 lets game time pass before the restart, which the clock check below needs
        // to detect.
        Play.Type("wait 30", "key Escape", "click UI Root/pausePanel/btnRestart");
        Assert.Equal("Restart this school?", Play.Shown("UI Root/confirmationPanel/txt"));
        Play.Type("click UI Root/confirmationPanel/btnYes", "wait 1");
        Assert.Equal("Midvale", SceneManager.GetActiveScene().name);
        Assert.Null(Play.Shown("UI Root/pausePanel/txtFact"));
        // Only the calendar day is compared. Date drops the time of day, and adding 6.5 hours
        // makes it match the fixed 6:30 on the right. So a restarted clock at any hour of the
        // expected day passes, and any other day fails.
        Assert.Equal(new System.DateTime(2016, 9, 5, 6, 30, 0), TimeManager.instance.scaledRealTime.Date.AddHours(6.5));
        // Unlike the map button, the pause menu's main menu button goes to "slash" after one wait
        // with no confirmation.
        Play.Type("key Escape", "click UI Root/pausePanel/btnMainMenu", "wait 1");
        Assert.Equal("slash", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Errors());
    }
}
