/*
 * The level scenes: one builder serves the nine levels, taking from the scenario what differs (classrooms for the
 * subjects taught, desks for its students and blocks, the cafeteria, office, library, gym). It creates what the
 * Unity scene would hold, in the order the code needs: the managers, the UI with the PanelManager's panels, the
 * camera, the school's rooms, and the Loader last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Scenario;
using UnityEngine;
using static SceneKit;

public static class LevelScene
{
    static readonly string[] activePanels = { "notificationPanel", "timelinePanel", "budgetLabel", "scenarioObjectivesPanel", "tutorialPanel", "classroomPanel", "classWarfarePanel", "pauseBorder", "dragDropRoot" };
    const float cell = 12f;
    static int rooms;
    static Transform school;

    public static void Register()
    {
        foreach (var s in ScenarioManager.scenarios)
        {
            string level = s.GetLevel();
            Host.RegisterScene(level, () => Build(ScenarioManager.scenarios.First(x => x.GetLevel() == level)));
        }
    }

    static void Build(Scenario.Scenario scenario)
    {
        bool gym = scenario.AllowGymCoach();
        var managers = new[] { typeof(Util), typeof(TimeManager), typeof(UISoundManager), typeof(TeacherSoundManager),
            typeof(SpellPropsManager), typeof(StatsManager), typeof(SpecialFacultyManager), typeof(SubjectManager), typeof(LessonPlanSpellManager),
            typeof(StudentManager), typeof(BusManager), typeof(TeacherManager), typeof(SchoolRoomManager), typeof(DeskManager), typeof(DoorManager),
            typeof(ClassWarfare), typeof(Scheduler), typeof(Money), typeof(Influence), typeof(SuppliesManager), typeof(LaserManager),
            typeof(MiscPropsManager), typeof(ChildSoundManager), typeof(BellManager), typeof(MusicManager), typeof(PauseMusicManager),
            typeof(ClickManager), typeof(KeyManager), typeof(MetaSoundManager), typeof(LightmapManager), typeof(SchoolQuestManager),
            typeof(PeriodicPropOmitter) }.Concat(gym ? new[] { typeof(Fruitbol.FruitbolManager), typeof(Fruitbol.FruitbolMusicManager) } : new Type[0])
            .ToDictionary(t => t, t => LevelPrefabs.Part(Make(t.Name, null, t), t));

        // The UI: the root with its camera and the PanelManager, every panel named after its field.
        var uiRoot = Make("UI Root", null, typeof(UIRoot));
        uiRoot.layer = LayerMask.NameToLayer("UI");
        var uiCamera = Make("Camera", uiRoot.transform, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
        ((Util)managers[typeof(Util)]).uicamera = uiCamera;
        var panels = uiRoot.AddComponent<PanelManager>();
        foreach (var f in typeof(PanelManager).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.Name != "uiRoot"))
        {
            var panel = Make(f.Name, uiRoot.transform, f.FieldType);
            if (f.FieldType != typeof(UIPanel) && panel.GetComponent<UIWidget>() == null) panel.AddComponent<UIWidget>();
            panel.SetActive(activePanels.Contains(f.Name));
            f.SetValue(panels, LevelPrefabs.Part(panel, f.FieldType));
        }
        // The objectives' foldout holds their texts (the budget in a row of its own); the past reports sit in the budget panel;
        // the fruitbol selection has an entry per job and three for pineapples; the timeline has a button per block.
        var objectives = panels.scenarioObjectivesPanel;
        objectives.panel = Make("panel", objectives.transform);
        foreach (var n in new[] { "txtShortDescription", "txtLongDescription", "txtDuration", "txtStudents" }) Set(objectives, n, Add<UILabel>(n, objectives.panel.transform));
        objectives.txtBudget = Add<UILabel>("txtBudget", Make("budget", objectives.panel.transform).transform);
        objectives.unionPanel = Add<UnionPanel>("unionPanel", objectives.transform);
        objectives.unionPanel.gameObject.SetActive(false);
        panels.budgetPanel.pastReports = Add<PastReportsPanel>("pastReports", panels.budgetPanel.transform).gameObject;
        panels.budgetPanel.pastReports.SetActive(false);
        foreach (var job in Enum.GetNames(typeof(Fruitbol.BollerStats.BollerJobType))) Make(job, panels.fruitbolSelectionScreen.transform, typeof(UIWidget)).AddComponent<Fruitbol.FruitbolSelectionEntry>();
        for (int i = 1; i <= Fruitbol.Team.numFruits; i++) Add<Fruitbol.FruitbolPineappleSelectionEntry>("pineapple " + i, panels.fruitbolSelectionScreen.transform);
        panels.timelinePanel.blockButtons = Enum.GetNames(typeof(Block)).Select(b => Button(b, panels.timelinePanel.transform, "", null)).ToList();
        // The options window the pause panel opens: beside it, closed, with its language list first and its sub-windows closed.
        var options = Add<OptionsPanel>("optionsPanel", uiRoot.transform);
        Add<UIPopupList>("drpLanguages", options.transform);
        options.keyBindings = Make("keyBindings", options.transform, typeof(UITable), typeof(UIScrollView)).AddComponent<KeyBindingsPanel>();
        options.videoSettings = Add<VideoSettingsPanel>("videoSettings", options.transform);
        options.audioSettings = Add<AudioSettingsPanel>("audioSettings", options.transform);
        options.clearSave = Make("clearSave", options.transform);
        foreach (var window in new[] { options.keyBindings.gameObject, options.videoSettings.gameObject, options.audioSettings.gameObject, options.clearSave, options.gameObject })
            window.SetActive(false);
        panels.pausePanel.optionsPanel = options;
        var admin = Make("AdminButtons", uiRoot.transform, typeof(UIGrid)).AddComponent<AdminButtons>();
        var ledger = Enum.GetValues(typeof(LedgerButtonType)).Cast<LedgerButtonType>().ToDictionary(t => t, t =>
        {
            var b = Make(t.ToString(), admin.transform, typeof(BoxCollider)).AddComponent<LedgerButton>();
            b.buttonType = t;
            b.tooltip = "key_open_" + new Dictionary<LedgerButtonType, string> { { LedgerButtonType.hireTeachers, "hiring" }, { LedgerButtonType.schoolQuests, "parents" },
                { LedgerButtonType.specialFaculty, "special_faculty" }, { LedgerButtonType.dailyReport, "daily_report" } }.GetValueOrDefault(t, t.ToString());
            return b.gameObject;
        });
        var tutorial = Add<TutorialManager>("TutorialManager", uiRoot.transform);
        tutorial.btnHire = ledger[LedgerButtonType.hireTeachers];
        tutorial.btnStudentManagerPanel = ledger[LedgerButtonType.students];
        tutorial.btnPin = ledger[LedgerButtonType.pin];
        tutorial.btnSchoolQuest = ledger[LedgerButtonType.schoolQuests];
        tutorial.btnBudget = ledger[LedgerButtonType.budget];
        foreach (var t in new[] { typeof(Clock), typeof(SpeedSelector), typeof(WarningMessage), typeof(SaveMessage), typeof(SpeechBubbleManager), typeof(StudentDeskIconManager), typeof(FlyingTextManager) })
            Make(t.Name, uiRoot.transform, t);

        var camera = Make("Main Camera", null, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.ScreenOverlay), typeof(UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration), typeof(PlanarCameraController));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(2 * cell, 30f, -cell);
        camera.transform.eulerAngles = new Vector3(60f, 0f, 0f);

        // The school: floor, the outside plane where buses stop, and the rooms in a grid of cells.
        school = Make("School", null).transform;
        rooms = 0;
        var floor = Make("Floor", school, typeof(BoxCollider));
        floor.layer = LayerMask.NameToLayer("Level");
        floor.GetComponent<BoxCollider>().size = new Vector3(10 * cell, 0.1f, 10 * cell);
        floor.transform.position = new Vector3(2 * cell, 0f, 2 * cell);
        var outside = Make("Outside", school, typeof(BoxCollider));
        outside.tag = "outside plane";
        outside.transform.position = new Vector3(2 * cell, 0f, -cell);

        Room<SchoolRoom>("Hall", RoomType.Hall);
        foreach (var gender in new[] { Gender.m, Gender.f })
        {
            var bathroom = Room<Bathroom>("Bathroom " + gender, RoomType.Bathroom);
            bathroom.gender = gender;
            Make("Stall", bathroom.transform, typeof(BathroomStall)).GetComponent<Rigidbody>().isKinematic = true;
        }
        var cage = Room<SchoolRoom>("Cage", RoomType.Cage);
        cage.tag = "cage";
        var roomManager = (SchoolRoomManager)managers[typeof(SchoolRoomManager)];
        roomManager.cage = cage.GetComponent<BoxCollider>();

        int subjects = 5 - scenario.GetRestrictedSubjects().Count;
        // Ayn's hires and John's second teacher of a subject (its classes are overcrowded where a subject has one) need
        // a second classroom for each subject.
        int classrooms = scenario is DestroyTheUnion || scenario is PodOne ? 2 * subjects : subjects;
        int desks = (scenario.GetNumStudents() + scenario.GetNumBlocks() - 1) / scenario.GetNumBlocks() + 3;
        for (int i = 1; i <= classrooms; i++)
        {
            // Classrooms stand close together in rows of three, as a pupil crosses about 14 units in the five minutes
            // between bells; the cafeteria stands beside them, and the other rooms keep to the grid past them.
            var classroom = Room<Classroom>("Classroom " + i, RoomType.Classroom);
            classroom.transform.position = new Vector3((i - 1) % 3 * 7f, 0f, cell + (i - 1) / 3 * 7f);
            classroom.GetComponent<BoxCollider>().size = new Vector3(6f, 4f, 6f);
            for (int d = 0; d < desks; d++)
            {
                var desk = Add<Desk>("Desk " + (d + 1), classroom.transform);
                desk.transform.localPosition = new Vector3(d % 6 - 2.5f, 0f, d / 6 - 2f);
                desk.books.Add(Make("book", desk.transform));
            }
        }
        if (scenario.AllowLunch())
        {
            var cafeteria = Room<Cafeteria>("Cafeteria", RoomType.Cafeteria);
            cafeteria.transform.position = new Vector3(23f, 0f, cell + 5f);
            foreach (var list in new[] { cafeteria.pots, cafeteria.food, cafeteria.pans }) list.Add(Make("pot", cafeteria.transform));
            for (int i = 0; i < scenario.GetNumStudents(); i++)
                Add<CafeteriaSeat>("Seat " + (i + 1), cafeteria.transform).transform.localPosition = new Vector3(i % 10 - 4.5f, 0f, i / 10 - 4.5f);
        }
        rooms = 5 * ((int)((cell + (classrooms - 1) / 3 * 7f + 8f) / cell) + 2);
        if (scenario.AllowVicePrincipal() || scenario.AllowCop()) Room<Office>("Office", RoomType.Office);
        if (scenario.AllowLibrarian()) Room<Library>("Library", RoomType.Library);
        if (gym)
        {
            // The gym: high enough that a lobbed fruit flies inside it; the home court and the away court on either side of
            // the net, boxes of their own (the gym's Start turns some off), each with a strip by the net where its fruit starts
            // and one at the back where its bollers line up.
            var gymRoom = Room<Gym>("Gym", RoomType.Gym);
            gymRoom.GetComponent<BoxCollider>().size = new Vector3(cell - 2, 16f, cell - 2);
            gymRoom.GetComponent<BoxCollider>().center = new Vector3(0f, 8f, 0f);
            foreach (var (field, z, depth) in new[] { ("homeCourt", -2.5f, 5f), ("awayCourt", 2.5f, 5f), ("homeCourtFruit", -1f, 1f), ("awayCourtFruit", 1f, 1f), ("homeCourtBoller", -4f, 1f), ("awayCourtBoller", 4f, 1f) })
            {
                var court = Make(field, gymRoom.transform).AddComponent<BoxCollider>();
                court.transform.localPosition = new Vector3(0f, 0f, z);
                court.size = new Vector3(cell - 4, 0.2f, depth);
                Set(gymRoom, field, court);
            }
            var net = Make("net", gymRoom.transform).AddComponent<BoxCollider>();
            net.gameObject.layer = LayerMask.NameToLayer("Walls");
            net.size = new Vector3(cell - 2, 1.1f, 0.1f);
            net.center = new Vector3(0f, 0.55f, 0f);
            foreach (var gender in new[] { Gender.m, Gender.f }) Room<LockerRoom>("Locker Room " + gender, RoomType.LockerRoom).gender = gender;
            Make("Fruitbol Outside", school, typeof(BoxCollider)).tag = "fruitbol outside plane";
            var fruitbol = (Fruitbol.FruitbolManager)managers[typeof(Fruitbol.FruitbolManager)];
            fruitbol.pineapplePrefab = LevelPrefabs.Plain("fruitbolPineapple", typeof(Fruitbol.FruitbolPineapple)).GetComponent<Fruitbol.FruitbolPineapple>();
            // A boller's box stands a person's height, so that it reaches a fruit lying on the net.
            Func<string, Fruitbol.Boller> boller = n =>
            {
                var box = LevelPrefabs.Faculty(n, null, typeof(Fruitbol.Boller)).GetComponent<BoxCollider>();
                box.size = new Vector3(1f, 2f, 1f);
                box.center = new Vector3(0f, 1f, 0f);
                return box.GetComponent<Fruitbol.Boller>();
            };
            fruitbol.bollerJalberoPrefab = boller("bollerJalbero");
            fruitbol.bollerDorvodorPrefab = boller("bollerDorvodor");
            fruitbol.bollerJalberoFatPrefab = boller("bollerJalberoFat");
            fruitbol.bollerDorvodorFatPrefab = boller("bollerDorvodorFat");
            fruitbol.pineappleMouseover = Add<Fruitbol.FruitbolPineappleMouseover>("pineappleMouseover", uiRoot.transform);
            fruitbol.bollerMouseover = Add<Fruitbol.BollerMouseover>("bollerMouseover", uiRoot.transform);
            fruitbol.btnLaunch = Add<Fruitbol.FruitbolLaunchButton>("btnLaunch", uiRoot.transform);
            foreach (var shown in new Component[] { fruitbol.pineappleMouseover, fruitbol.bollerMouseover, fruitbol.btnLaunch }) shown.gameObject.SetActive(false);
        }

        // The templates the managers instantiate.
        var students = (StudentManager)managers[typeof(StudentManager)];
        students.pineapplePrefab = LevelPrefabs.Student("pineapple", typeof(Pineapple), typeof(PineappleUI), typeof(PineappleAnimation), typeof(PineappleSounds));
        students.sethPrefab = LevelPrefabs.Student("seth", typeof(Child), typeof(ChildUI), typeof(ChildAnimation));
        students.sethFatPrefab = LevelPrefabs.Student("sethFat", typeof(Child), typeof(ChildUI), typeof(ChildAnimation));
        students.amandaPrefab = LevelPrefabs.Student("amanda", typeof(Child), typeof(ChildUI), typeof(ChildAnimation));
        students.amandaFatPrefab = LevelPrefabs.Student("amandaFat", typeof(Child), typeof(ChildUI), typeof(ChildAnimation));
        students.morphEffect = LevelPrefabs.Plain("morphEffect", typeof(MorphEffect));
        students.sethSkinnyHair = students.sethFatHair = students.amandaSkinnyHair = students.amandaFatHair =
            new[] { LevelPrefabs.Plain("hair", typeof(MeshRenderer)).GetComponent<MeshRenderer>() };
        var teachers = (TeacherManager)managers[typeof(TeacherManager)];
        teachers.alterPrefab = LevelPrefabs.Teacher("alter", typeof(Teacher), "alter");
        teachers.watkinsPrefab = LevelPrefabs.Teacher("watkins", typeof(Teacher), "watkins");
        teachers.alterUnionPrefab = LevelPrefabs.Teacher("alterUnion", typeof(UnionTeacher), "alter");
        teachers.watkinsUnionPrefab = LevelPrefabs.Teacher("watkinsUnion", typeof(UnionTeacher), "watkins");
        var faculty = (SpecialFacultyManager)managers[typeof(SpecialFacultyManager)];
        faculty.vicePrincipalPrefab = LevelPrefabs.Faculty("vicePrincipal", typeof(VicePrincipalRig), typeof(VicePrincipal));
        faculty.policeOfficerPrefab = LevelPrefabs.Faculty("policeOfficer", typeof(SpecialFacultyRig), typeof(PoliceOfficer), typeof(LineRenderer), typeof(PoliceLOSUI));
        faculty.librarianPrefab = LevelPrefabs.Faculty("librarian", typeof(SpecialFacultyRig), typeof(Librarian), typeof(LibrarianUI));
        faculty.coachPrefab = LevelPrefabs.Faculty("coach", typeof(SpecialFacultyRig), typeof(Coach));
        ((BusManager)managers[typeof(BusManager)]).busPrefab = LevelPrefabs.Bus();
        ((LaserManager)managers[typeof(LaserManager)]).laserPrefabs = LevelPrefabs.Lasers();
        var lightmaps = (LightmapManager)managers[typeof(LightmapManager)];
        lightmaps.materials = new[] { new Material(Shader.Find("Standard")) { name = "school_color" } };
        lightmaps.dayColors = new[] { Color.white };

        LevelPrefabs.Wire(uiRoot);
        foreach (var m in managers.Values) LevelPrefabs.Wire(m.gameObject);
        LevelPrefabs.Wire(school.gameObject);
        LevelPrefabs.Wire(camera);
        var props = (SpellPropsManager)managers[typeof(SpellPropsManager)];
        props.sonnetCurve.CreatePoints(Vector3.zero, Vector3.up, Vector3.forward);   // the sonnet streams' template: start, arc, end
        props.sonnetLetter.gameObject.AddComponent<CurveFollower>();   // a letter rides its stream
        Make("hand", props.invisibleHand.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));   // the invisible hand's skin, which fades
        // What the scene file wires to the buttons: each panel's hide button, and the teacher panel's fire, spell and laser buttons
        // (the tutorial's arrows point at these two, the child panel's schedule tab and its track button).
        foreach (var panel in uiRoot.GetComponentsInChildren<Panel>(true)) EventDelegate.Add((panel.btnHide = panel.btnHide ?? Button("btnHide", panel.transform, null, null)).onClick, panel.Hide);
        EventDelegate.Add(panels.teacherPanel.btnFire.onClick, panels.teacherPanel.Fire);
        panels.teacherPanel.btnFire.gameObject.AddComponent<ButtonHireFire>();   // greyed outside the hiring window, as the hiring entries
        // The teacher lists' sort buttons, each named after its method.
        foreach (Component list in new Component[] { panels.teacherManagerPanel, panels.rechargePanel })
            foreach (var sort in list.GetType().GetMethods().Where(m => m.Name.StartsWith("SortBy")))
                Button(sort.Name, list.transform, null, (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), list, sort));
        var teacherEntry = panels.teacherManagerPanel.teacherEntryPrefab.GetComponent<TeacherEntry>();   // a row of the overview selects its teacher and has its own fire button
        EventDelegate.Add(teacherEntry.GetComponent<UIButton>().onClick, teacherEntry.Select);
        (teacherEntry.btnFire = Button("btnFire", teacherEntry.transform, null, null)).gameObject.AddComponent<TMPEntryFire>();
        tutorial.btnTeacherPanelSpell = Button("btnSpell", panels.teacherPanel.transform, null, panels.teacherPanel.OpenSpellPanel).gameObject;
        tutorial.btnTeacherPanelLaser = Button("btnLaser", panels.teacherPanel.transform, null, panels.teacherPanel.OpenLaserPanel).gameObject;
        // The agents' track and pin buttons (a pineapple has no pin), the child panel's history and schedule tabs on their
        // backgrounds and its quest button with the tooltip closed, and the student list's humanity column.
        foreach (var agentPanel in uiRoot.GetComponentsInChildren<SchoolAgentPanel>(true))
        {
            if (agentPanel.transform.Find("btnTrack") == null) Button("btnTrack", agentPanel.transform, null, agentPanel.Track);
            if (agentPanel.transform.Find("btnPin") == null && (agentPanel is ChildPanel || !(agentPanel is PineapplePanel))) Button("btnPin", agentPanel.transform, null, agentPanel.Pin);
        }
        var childPanel = panels.childPanel;
        Button("btnHistory", childPanel.transform, null, childPanel.ShowHistoryPanel);
        tutorial.btnSchedulePanel = Button("btnSchedule", childPanel.transform, null, childPanel.ShowSchedulePanel).gameObject;
        tutorial.btnChildTarget = childPanel.transform.Find("btnTrack").gameObject;
        Make("btnQuest", childPanel.transform, typeof(BoxCollider), typeof(ChildQuestButton));
        foreach (var tab in new[] { childPanel.historyPanel, childPanel.schedulePanel }) tab.AddComponent<UISprite>();
        foreach (var text in new Component[] { childPanel.txtChildHistory, childPanel.scrollHistory }) text.transform.parent = childPanel.historyPanel.transform;   // each tab holds its text
        childPanel.txtChildSchedule.transform.parent = childPanel.schedulePanel.transform;
        var spellEntry = panels.spellPanel.spellEntryPrefab.GetComponent<SpellEntry>();
        spellEntry.bg = spellEntry.bg.gameObject.AddComponent<UISprite>();   // the background a spell entry colours is a sprite
        childPanel.questTooltip.gameObject.SetActive(false);
        Make("btnHumanity", panels.studentManagerPanel.transform, typeof(BoxCollider), typeof(SMPHumanityButton));
        foreach (var union in new[] { panels.notificationPanel.unionPrefab, panels.notificationPanel.nonUnionPrefab })
            union.GetComponent<Notification.NotificationUnion>().localizerTag = union == panels.notificationPanel.unionPrefab ? "notification_union" : "notification_non_union";
        // Each banner is the button that acts, with a button of its own that folds it.
        foreach (var note in typeof(NotificationPanel).GetFields().Select(f => f.GetValue(panels.notificationPanel)).OfType<GameObject>().Select(g => g.GetComponent<Notification.Notification>()).Where(n => n != null))
        {
            note.banner.AddComponent<BoxCollider>();
            note.bannerBtn = note.banner.AddComponent<UIButton>();
            note.btnHide = Button("btnHide", note.banner.transform, null, null);
        }
        Make("ScenarioManager", null, typeof(ScenarioManager));
        Make("Loader", null, typeof(Loader));
    }

    // A room of the school in the next cell of the grid, with the collider that bounds it.
    static T Room<T>(string name, RoomType type) where T : SchoolRoom
    {
        var room = Make(name, school, typeof(T)).GetComponent<T>();
        room.roomType = type;
        room.transform.position = new Vector3(rooms % 5 * cell, 0f, rooms / 5 * cell);
        var box = room.GetComponent<BoxCollider>();
        box.size = new Vector3(cell - 2, 4f, cell - 2);
        box.center = new Vector3(0f, 2f, 0f);
        rooms++;
        return room;
    }
}
