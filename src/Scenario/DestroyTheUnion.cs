/*
 * Runs a scenario in which a union strength counter, starting at 5, moves one step at every
 * end-of-day check: up when unionized teachers have a higher average grade than non-unionized
 * ones, and down otherwise. The scenario succeeds when the counter reaches 0 and fails at
 * maxUnion. Start adds one union teacher per subject. The counter is saved under its own save tag
 * and restored in LoadDataEarly, and each change is pushed to the objectives panel slider. A
 * chained tutorial leads the player from the union explanation to hiring the police officer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Scenario;
using Notification;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Scenario
{
    public class DestroyTheUnion : EndOfDayScenario
    {
        /// <summary>
        /// Counter moved by exactly one per CheckConditions. Success is at 0 or below and failure
        /// at maxUnion or above, so from 5 it takes five net steps either way.
        /// </summary>
        private int unionStrength = 5;
        /// <summary>
        /// Failure threshold, also passed as the only argument to the union_overview_3 tutorial
        /// text.
        /// </summary>
        private const int maxUnion = 10;

        public override bool AllowCop()
        {
            return true;
        }

        public override bool AllowGymCoach()
        {
            return true;
        }

        public override bool AllowLibrarian()
        {
            return true;
        }

        public override bool AllowVicePrincipal()
        {
            return true;
        }

        public override bool AllowClassWarfare()
        {
            return false;
        }

        public override bool AllowParentPhoneCalls()
        {
            return true;
        }

        public override ScenarioType getScenarioType()
        {
            return ScenarioType.DestroyTheUnion;
        }

        public override int GetBathroomQuestWeight()
        {
            return 1;
        }

        public override double GetBusDelay()
        {
            return 1.0;
        }

        public override float SchoolOpenTimeCompression()
        {
            return 4f;
        }

        public override DateTime GetStartingDay()
        {
            return new DateTime(2017, 4, 3);
        }

        public override bool HasEndDay()
        {
            return false;
        }

        /// <summary>
        /// HasEndDay returns false, so this scenario has no ending day and throws here instead of
        /// returning one.
        /// </summary>
        public override DateTime GetEndingDay()
        {
            throw new NotSupportedException();
        }

        protected override int GetFruitcoins()
        {
            return 17000;
        }

        public override int GetIndex()
        {
            return 7;
        }

        public override string GetLevel()
        {
            return "Ayn";
        }

        protected override string GetLocalizationTag()
        {
            return "ayn";
        }

        protected override string getLoseReason()
        {
            return LookUp("lose");
        }

        protected override string getWinReason()
        {
            return LookUp("win");
        }

        public override float GetMaxZoom()
        {
            return 15f;
        }

        public override int GetNumBlocks()
        {
            return 5;
        }

        public override int GetNumStudents()
        {
            return 100;
        }

        public override School GetSchool()
        {
            return School.ayn;
        }

        /// <summary>
        /// Builds a chain in which each step's isDone is the next step's start trigger: three intro
        /// windows, then the objectives-panel box and arrow, the rules window, the hire-cop box and
        /// ledger button, and the RTS box.
        /// </summary>
        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents()
        {
            TutorialStuff.TutorialWindow introWindow = new TutorialStuff.TutorialWindow(LookUp("union_overview"));
            TutorialStuff.TutorialWindow scenarioPanel = new TutorialStuff.TutorialWindow(LookUp("union_overview_2"), introWindow.isDone);
            TutorialStuff.TutorialWindow unionOverview = new TutorialStuff.TutorialWindow(LookUp("union_overview_3", new List<string>() { maxUnion.ToString() }), scenarioPanel.isDone);

            // Used as the end trigger for both the box and the arrow, so both close once the
            // player opens the scenario objectives panel.
            Func<bool> unionStart = () => PanelManager.instance.scenarioObjectivesPanel.panel.activeSelf;
            TutorialStuff.TutorialBox unionArrow = new TutorialStuff.TutorialBox(LookUp("union_overview_4"), unionOverview.isDone, unionStart);
            TutorialStuff.TutorialArrow <ScenarioObjectivesPanel> arrowToUnion = new TutorialStuff.TutorialArrow<ScenarioObjectivesPanel>(Localizer.LookUp("click_here"), unionOverview.isDone, unionStart);

            TutorialStuff.TutorialWindow unionRules = new TutorialStuff.TutorialWindow(LookUp("union_rules", new List<string>() { "5" }), unionArrow.isDone, 5);

            // The cop steps wait until the rules window is done, hiring is finished, and the
            // hiring panel is closed, so they never overlap the hiring UI.
            Func<bool> hireCopStart = () => unionRules.isDone() && TeacherManager.instance.DoneHiring() && !PanelManager.instance.hiringPanel.gameObject.activeSelf;

            Func<bool> savedCop = () => SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.policeOfficer);
            HireCop copBox = new HireCop(hireCopStart, savedCop);
            // Together with outSpecialFaculty, these let the ledger-button hint react to the
            // special faculty panel being open or closed while the cop step is active.
            Func<bool> inSpecialFaculty = () => hireCopStart() && PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            Func<bool> outSpecialFaculty = () => hireCopStart() && !PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            TutorialStuff.TutorialLedgerButton hireCopButton = new TutorialStuff.TutorialLedgerButton(LedgerButtonType.specialFaculty, hireCopStart, savedCop, inSpecialFaculty, outSpecialFaculty);

            // Waits for the special faculty panel to be closed as well; HireCop.End hides it, so
            // this normally holds right after the cop is hired.
            Func < bool> rtsTutorial = () => copBox.isDone() && !PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            // Passes the OnRTSMove event by ref so the box can react to the player's first RTS
            // move.
            TutorialStuff.TutorialBox unionEvents = new TutorialStuff.TutorialBox(LookUp("rts"), rtsTutorial, ref TutorialManager.instance.OnRTSMove, true, true);

            var output = new List<TutorialStuff.TutorialThing>();

            output.Add(introWindow);
            output.Add(scenarioPanel);
            output.Add(unionOverview);
            output.Add(unionArrow);
            output.Add(arrowToUnion);
            output.Add(unionRules);
            output.Add(copBox);
            output.Add(hireCopButton);
            output.Add(unionEvents);

            return output;
        }

        public override void LoadLater()
        {
            PanelManager.instance.scenarioObjectivesPanel.unionPanel.SetSlider(unionStrength);
        }

        /// <summary>
        /// Ties count as non-union wins, because equal averages return false. Example: union grades
        /// averaging 3.9 and non-union grades averaging 3.2 both truncate to 3, so the strength
        /// goes down.
        /// </summary>
        public bool UnionIsBetter()
        {
            int unionAverage = GetUnionAverage();
            int nonUnionAverage = GetNonUnionAverage();
            return unionAverage > nonUnionAverage;
        }

        private int GetUnionAverage()
        {
            // An empty group returns 0 rather than calling Average, which throws on an empty
            // sequence; otherwise the mean is truncated toward zero by the int cast.
            if (TeacherManager.instance.unionizedTeachers.Count() == 0)
            {
                return 0;
            }
            return (int)TeacherManager.instance.unionizedTeachers.Average(t => t.grade);
        }

        private int GetNonUnionAverage()
        {
            if (TeacherManager.instance.nonUnionizedTeachers.Count() == 0)
            {
                return 0;
            }
            return (int)TeacherManager.instance.nonUnionizedTeachers.Average(t => t.grade);
        }

        /// <summary>
        /// Example from the starting 5: if the union is better on five checks in a row, the counter
        /// reaches 10 and IsFailure becomes true. The counter and slider are updated before
        /// base.CheckConditions runs.
        /// </summary>
        protected override void CheckConditions()
        {
            if (UnionIsBetter())
            {
                unionStrength++;
                PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnion>();
            }
            else
            {
                unionStrength--;
                PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationNonUnion>();
            }
            PanelManager.instance.scenarioObjectivesPanel.unionPanel.SetSlider(unionStrength);
            Debug.Log("CURRENT UNION STRENGTH: " + unionStrength);
            base.CheckConditions();
        }

        protected override bool IsSuccess()
        {
            return unionStrength <= 0;
        }

        protected override bool IsFailure()
        {
            return unionStrength >= maxUnion;
        }

        public override void Save()
        {
            base.Save();
            // The tag string must match the one in LoadDataEarly, or the counter will not be found
            // on load.
            var saveTag = Util.saveFile + "?tag=unionstrength";
            ES2.Save(unionStrength, saveTag);
        }

        public override void LoadDataEarly()
        {
            base.LoadDataEarly();
            var saveTag = Util.saveFile + "?tag=unionstrength";
            // The loaded counter overwrites the default of 5 and is shown on the slider straight
            // away.
            unionStrength = ES2.Load<int>(saveTag);
            PanelManager.instance.scenarioObjectivesPanel.unionPanel.SetSlider(unionStrength);
        }

        public override void LoadDataLate()
        {
        }

        /// <summary>
        /// Produces text such as "union: 3 non-union: 2", using the same truncated averages as
        /// UnionIsBetter.
        /// </summary>
        protected override string CustomSunsetAnalytic() {
            string union = "union: " + GetUnionAverage();
            string nonunion = "non-union: " + GetNonUnionAverage();
            return union + " " + nonunion;
        }

        /// <summary>
        /// Tutorial box that closes when a police officer exists. On ending it hides the special
        /// faculty panel and moves the camera to the officer.
        /// </summary>
        public class HireCop : TutorialStuff.TutorialBox {
            public HireCop(Func<bool> startTrigger, Func<bool> endTrigger)
                : base(Localizer.LookUp("scenario_ayn_hire_cop"), startTrigger, endTrigger) { }

            protected override void End() {
                base.End();
                PanelManager.instance.specialFacultyPanel.Hide();
                // The coroutine is run on TutorialManager.instance.
                TutorialManager.instance.StartCoroutine(Track());
            }

            private IEnumerator Track() {
                // Waits one frame before following the officer's transform with the camera.
                yield return new WaitForEndOfFrame();
                PlanarCameraController.instance.StartTracking(SpecialFacultyManager.instance.faculty[SpecialFaculty.SpecialFacultyType.policeOfficer].transform);
            }
        }

        /// <summary>
        /// Adds one union teacher for every value of SubjectType. It then asks an existing
        /// NotificationNoTeachers to re-check its condition, because teachers now exist.
        /// </summary>
        public override void Start()
        {
            base.Start();
            TeacherManager teacherManager = UnityEngine.Object.FindObjectOfType<TeacherManager>();
            foreach (SubjectType subjectType in Enum.GetValues(typeof(SubjectType)).Cast<SubjectType>())
            {
                teacherManager.AddUnionTeacher(subjectType);
            }

            NotificationNoTeachers noTeachers = UnityEngine.Object.FindObjectOfType<NotificationNoTeachers>();
            if (noTeachers != null)
            {
                noTeachers.CheckCondition();
            }
        }


    }
}
