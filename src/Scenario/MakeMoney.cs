/*
 * Defines a scenario in which the player must raise their money to a fixed threshold while
 * restricted to a small set of staff and features, and must sit through a long chained tutorial.
 * The tutorial steps are built as predicates that close over one another, so each step starts or
 * ends by checking whether an earlier step is done or active, or by watching live panel, staff and
 * time state. The hired-vice-principal flag is written in Save and read back in LoadDataEarly
 * under the same storage key. Auto-hack stays locked during the tutorial until the HackSomeone
 * window ends and switches it on.
 */
namespace Scenario {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class MakeMoney : MoneyThresholdScenario {
        public bool hiredVicePrincipal;
        /// <summary>
        /// Backing field for allowAutoHack; it only takes effect while tutorials are enabled.
        /// </summary>
        private bool _allowAutoHack;

        /// <summary>
        /// Reads as true whenever tutorials are off, so the stored value matters only in a tutorial
        /// run.
        /// </summary>
        public bool allowAutoHack {
            get { return !tutorialsEnabled || _allowAutoHack; }
            set { _allowAutoHack = value; }
        }

        /// <summary>
        /// Compared by the base class against money earned since the start, not against the raw
        /// balance.
        /// </summary>
        protected override int GetWinThreshold() {
            return 41000;
        }

        protected override string GetLocalizationTag() {
            return "william";
        }

        public override DateTime GetStartingDay() {
            return new DateTime(2016, 10, 17);
        }

        public override DateTime GetEndingDay() {
            return new DateTime(2016, 10, 31);
        }

        public override bool AllowClassWarfare() {
            return false;
        }

        public override bool AllowParentPhoneCalls() {
            return false;
        }

        public override bool AllowSupplies() {
            return false;
        }

        public override bool AllowVicePrincipal() {
            return true;
        }

        public override bool AllowLibrarian() {
            return false;
        }

        public override bool AllowGymCoach() {
            return false;
        }

        public override bool AllowCop() {
            return false;
        }

        protected override int GetFruitcoins() {
            return 40000;
        }

        public override int GetNumStudents() {
            return 24;
        }

        public override string GetLevel() {
            return "William";
        }

        public override int GetXP() {
            return 1;
        }

        public override int GetIndex() {
            return 2;
        }

        /// <summary>
        /// Builds a new list on each call, so callers may modify the result without affecting later
        /// calls.
        /// </summary>
        public override List<SubjectType> GetRestrictedSubjects() {
            var ret = new List<SubjectType>();
            ret.Add(SubjectType.Cantaloupian);
            ret.Add(SubjectType.History);
            ret.Add(SubjectType.Science);
            return ret;
        }

        public override int GetNumBlocks() {
            return 2;
        }

        public override ScenarioType getScenarioType() {
            return ScenarioType.MakeMoney;
        }

        public override School GetSchool() {
            return School.william;
        }

        /// <summary>
        /// Appends "_hiredVicePrincipal" to "?tag=scenario", producing the same key that
        /// LoadDataEarly reads.
        /// </summary>
        public override void Save() {
            base.Save();
            var file = Util.saveFile + "?tag=scenario";
            ES2.Save(hiredVicePrincipal, file + "_hiredVicePrincipal");
        }

        /// <summary>
        /// When no value has been saved under the key, hiredVicePrincipal falls back to true.
        /// </summary>
        public override void LoadDataEarly() {
            base.LoadDataEarly();
            var file = Util.saveFile + "?tag=scenario_hiredVicePrincipal";
            if (ES2.Exists(file))
                hiredVicePrincipal = ES2.Load<bool>(file);
            else
                hiredVicePrincipal = true;
        }

        /// <summary>
        /// Tutorial arrow with no fixed target; the target is chosen when the arrow activates. The
        /// two extra predicates passed to the base both test whether the spell panel is showing.
        /// </summary>
        public class TutorialLearnSpell : TutorialStuff.TutorialArrow<SpellEntry> {
            public TutorialLearnSpell(string text, Func<bool> startTrigger, Func<bool> endTrigger)
                : base(text, null, startTrigger, endTrigger, () => !PanelManager.instance.spellPanel.gameObject.activeSelf, () => PanelManager.instance.spellPanel.gameObject.activeSelf) { }

            protected override void Activate() {
                // Picks the first learnable spell entry in the scene; First throws if none can be
                // learned at that moment.
                realTarget = UnityEngine.Object.FindObjectsOfType<SpellEntry>().First(s => s.canLearn).transform;
                base.Activate();
            }
        }

        /// <summary>
        /// Box shown while the player hires the vice principal; when it ends, the camera moves to
        /// the new hire.
        /// </summary>
        public class HireVP : TutorialStuff.TutorialBox{
            public HireVP(Func<bool> startTrigger, Func<bool> endTrigger) : base(Localizer.LookUp("scenario_frederick_vice_principal"), startTrigger, endTrigger) { }

            /// <summary>
            /// Hides the faculty panel, then runs the tracking coroutine on the tutorial manager,
            /// since this box does not run coroutines itself.
            /// </summary>
            protected override void End() {
                base.End();
                PanelManager.instance.specialFacultyPanel.Hide();
                TutorialManager.instance.StartCoroutine(Track());
            }

            /// <summary>
            /// Waits until the current frame has finished, then makes the camera follow the vice
            /// principal only if one is present by then.
            /// </summary>
            System.Collections.IEnumerator Track() {
                yield return new WaitForEndOfFrame();
                if (SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.vicePrincipal))
                    PlanarCameraController.instance.StartTracking(SpecialFacultyManager.instance.faculty[SpecialFaculty.SpecialFacultyType.vicePrincipal].transform);
            }
        }

        /// <summary>
        /// Window whose closing unlocks auto-hack for the rest of the run.
        /// </summary>
        public class HackSomeone : TutorialStuff.TutorialWindow {
            public HackSomeone(Func<bool> startTrigger) : base(Localizer.LookUp("scenario_william_vice_principal_hack_2"), startTrigger) { }

            /// <summary>
            /// The cast assumes the current scenario is a MakeMoney; any other scenario type would
            /// throw an InvalidCastException.
            /// </summary>
            protected override void End()
            {
                base.End();
                ((MakeMoney) ScenarioManager.currentScenario).allowAutoHack = true;
            }
        }

        /// <summary>
        /// Loaded games and runs without tutorials always allow auto-hack; otherwise the
        /// HackSomeone window controls it.
        /// </summary>
        public override bool AllowAutoHack() {
            if (Loader.loadType == Loader.LoadType.loadedGame || !tutorialsEnabled)
                return true;

            return allowAutoHack;
        }

        /// <summary>
        /// Each trigger is a lambda that re-reads live game state every time it is evaluated. Later
        /// steps test isDone or isActive on earlier steps, so the list forms a chain: influence,
        /// special faculty, hire the vice principal, move, cage, hack, auto-hack, zap and lasers.
        /// </summary>
        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents() {
            Func<bool> notificationBoxVisible = () => NotInterrupting() && UnityEngine.Object.FindObjectOfType<Notification.Notification>() != null;
            // Events are passed by ref so the tutorial object can attach to the manager's event
            // field.
            var notificationArrow = new TutorialStuff.TutorialArrow<Notification.Notification>(LookUp("notification"), notificationBoxVisible, ref TutorialManager.instance.OnNotificationRemove);

            // Waits until hiring is finished, the hiring panel is closed and at least one student
            // object is active.
            Func<bool> influenceWindowTrigger = () => TeacherManager.instance.DoneHiring() && !PanelManager.instance.hiringPanel.gameObject.activeSelf && StudentManager.instance.students.FirstOrDefault(s => s.gameObject.activeSelf) != null;
            var influenceWindow = new TutorialStuff.TutorialWindow(LookUp("influence"), influenceWindowTrigger);
            // Points at the influence label. It starts with the influence window and ends when
            // that window is done.
            var influenceArrow = new TutorialStuff.TutorialArrow<UILabel>(Localizer.unicode["|I|"], PanelManager.instance.budgetLabel.txtInfluence.transform, influenceWindowTrigger, influenceWindow.isDone);

            Func<bool> specialFacultyWindowTrigger = influenceWindow.isDone;
            Func<bool> specialFacultyWindowStartTrigger = () => PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            // Following the start/end argument order seen in HireVP, this box starts once the
            // influence window is done and ends when the special faculty panel opens.
            var specialFacultyBox = new TutorialStuff.TutorialBox(LookUp("special_faculty"), specialFacultyWindowTrigger, specialFacultyWindowStartTrigger);

            Func<bool> hireVicePrincipalTrigger = () => specialFacultyBox.isActive;
            Func<bool> hireVicePrincipalUnTrigger = () => SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.vicePrincipal);
            Func<bool> hireVicePrincipalOpen = () => PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            Func<bool> hireVicePrincipalClose = () => !PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            // The ledger button is looked up once, when this list is built; First throws if the
            // scene has no special-faculty button. The arrow shows while specialFacultyBox is
            // active and goes away once a vice principal is hired.
            var hireVicePrincipalArrow = new TutorialStuff.TutorialArrow<LedgerButton>(Localizer.LookUp("click_here"), UnityEngine.Object.FindObjectsOfType<LedgerButton>().First(b => b.buttonType.Equals(LedgerButtonType.specialFaculty)).transform, hireVicePrincipalTrigger, hireVicePrincipalUnTrigger, hireVicePrincipalOpen, hireVicePrincipalClose);

            Func<bool> vpBoxStart = () => specialFacultyBox.isDone();
            Func<bool> vpBoxEnd = () => SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.vicePrincipal);
            var vpBox = new HireVP(vpBoxStart, vpBoxEnd);

            // Reuses vpBox's start condition and also requires the faculty panel to be open, so
            // the entry arrow appears only while the vice principal can be clicked.
            Func<bool> vpArrowUp = () => vpBoxStart() && PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            var vpArrow = new TutorialStuff.SpecialFacultyEntryArrow(SpecialFaculty.SpecialFacultyType.vicePrincipal, vpArrowUp);

            // Starts only after the hire is done and the faculty panel is closed again, so the
            // move prompt does not appear on top of the panel.
            Func<bool> moveVpTrigger = () => vpBox.isDone() && !PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            var rightClickBox = new TutorialStuff.TutorialBox(LookUp("vice_principal_move"), moveVpTrigger, ref TutorialManager.instance.OnRTSMove, true, true);

            Func<bool> cageBoxStart = () => rightClickBox.isDone() && TeacherManager.instance.DoneHiring();
            // Ends when the vice principal's position falls inside the cage room's bounds.
            Func<bool> cageBoxClose = () => SchoolRoomManager.instance.cage.bounds.Contains(SpecialFacultyManager.instance.vicePrincipal.transform.position);
            var cageBox = new TutorialStuff.TutorialBox(LookUp("go_to_cage"), cageBoxStart, cageBoxClose, false, false);

            Func<bool> hackTrigger = () => cageBox.isDone();
            var hackBox = new TutorialStuff.TutorialBox(LookUp("vice_principal_hack"), hackTrigger, ref TutorialManager.instance.OnHack, false, false);

            // Starts only after the first hack has been performed in the cage.
            var onHackWindow = new HackSomeone(hackBox.isDone);

            var autoHackWindow = new TutorialStuff.TutorialWindow(LookUp("vice_principal_auto_hack"), ref TutorialManager.instance.OnAutoHack);

            var bathroomWindow = new TutorialStuff.TutorialWindow(LookUp("bathroom"), ref TutorialManager.instance.OnBathroom);

            // Waits for the auto-hack window to finish and for at least one active child to be in
            // class, so there is someone to zap.
            Func<bool> zapStart = () => NotInterrupting() && TeacherManager.instance.DoneHiring() && !PanelManager.instance.hiringPanel.gameObject.activeSelf && StudentManager.instance.children.Count(c => c.gameObject.activeSelf && c.isInClass) > 0 && autoHackWindow.isDone();
            var zapBox = new TutorialStuff.TutorialBox(LookUp("zap"), zapStart, ref TutorialManager.instance.OnLaser, true, true);

            var openLaserPanel = new TutorialStuff.TutorialBox(LookUp("zapped"), ref TutorialManager.instance.OnLaserBuildBeam, () => PanelManager.instance.laserPanel.gameObject.activeSelf);
            // The arrow appears only while the laser box is active and a teacher is selected.
            Func<bool> startLaserArrow = () => openLaserPanel.isActive && AgentSelected<Teacher>();
            Func<bool> openLaserTrigger = openLaserPanel.isDone;
            // Closes when the teacher panel is gone or the laser panel is already open, and
            // reopens when the teacher panel is showing without the laser panel.
            Func<bool> closeLaserTrigger = () => !PanelManager.instance.teacherPanel.gameObject.activeSelf || PanelManager.instance.laserPanel.gameObject.activeSelf;
            Func<bool> reopenLaserTrigger = () => PanelManager.instance.teacherPanel.gameObject.activeSelf && !PanelManager.instance.laserPanel.gameObject.activeSelf;
            var laserArrow = new TutorialStuff.TutorialArrow<UIButton>(Localizer.LookUp("click_here"), TutorialManager.instance.btnTeacherPanelLaser.transform, startLaserArrow, openLaserTrigger, closeLaserTrigger, reopenLaserTrigger);

            // Requires the hack window to be finished and at least one teacher with 1 or more XP,
            // because learning a laser needs that XP.
            Func<bool> learnLaserTrigger = () => onHackWindow.isDone() && TeacherManager.instance.teachers.Count(t => t.XP >= 1) > 0;
            // Ends once the laser panel is open for a selected teacher who has at least 1 XP.
            Func<bool> learnLaserCanUntrigger = () => PanelManager.instance.laserPanel.gameObject.activeSelf && SchoolAgentUI.SELECTED_TEACHER != null && SchoolAgentUI.SELECTED_TEACHER.XP >= 1;
            var learnLaserBox = new TutorialStuff.TutorialBox(LookUp("learn_laser"), learnLaserTrigger, learnLaserCanUntrigger);

            const int spellIndex = 1;
            // Shares the learn-laser start condition and is passed spellIndex 1. Its end condition
            // is attached below, after laser2CanUntrigger exists.
            var showTeacherArrow = new TutorialStuff.TutorialClickSmartTeacher(Localizer.LookUp("this_teacher_arrow"), learnLaserTrigger, spellIndex);

            Func<bool> laser2Trigger = () => learnLaserBox.isDone();
            // Ends as soon as any teacher's laser book holds more than one entry, that is, after a
            // second laser has been learned.
            Func<bool> laser2CanUntrigger = () => TeacherManager.instance.teachers.Count(t => t.laserBook.Count > 1) > 0;
            var laser2Box = new TutorialStuff.TutorialBox(LookUp("learn_laser_2"), laser2Trigger, laser2CanUntrigger);
            // Must come after laser2CanUntrigger is declared; the arrow then ends together with
            // laser2Box.
            showTeacherArrow.SetEndTrigger(laser2CanUntrigger);

            var spellWindow = new TutorialStuff.TutorialWindow(LookUp("lasers_spells"), laser2Box.isDone);

            // Fires from 15:40 scaled time onward, but only while a vice principal is employed.
            Func<bool> fireVpTrigger = () => TimeManager.instance.scaledRealTime.TimeOfDay >= new TimeSpan(15, 40, 0) && SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.vicePrincipal);
            var fireVpWindow = new TutorialStuff.TutorialWindow(LookUp("fire_vp"), fireVpTrigger);

            // Fires on a Friday once the school-close event is current and nothing else is
            // interrupting.
            Func<bool> weekendTrigger = () => TimeManager.instance.scaledRealTime.DayOfWeek == DayOfWeek.Friday && TimeManager.instance.currentEvent == SchoolEventType.SchoolClose && NotInterrupting();
            var weekendWindow = new TutorialStuff.TutorialWindow(LookUp("weekend"), weekendTrigger);

            // Only objects added here reach the caller; a step created above but not added would
            // never run.
            var ret = new List<TutorialStuff.TutorialThing>();
            ret.Add(influenceWindow);
            ret.Add(influenceArrow);
            ret.Add(specialFacultyBox);
            ret.Add(hireVicePrincipalArrow);
            ret.Add(vpBox);
            ret.Add(vpArrow);
            ret.Add(rightClickBox);
            ret.Add(cageBox);
            ret.Add(hackBox);
            ret.Add(onHackWindow);
            ret.Add(bathroomWindow);
            ret.Add(notificationArrow);
            ret.Add(zapBox);
            ret.Add(openLaserPanel);
            ret.Add(laserArrow);
            ret.Add(learnLaserBox);
            ret.Add(laser2Box);
            ret.Add(showTeacherArrow);
            ret.Add(openLaserPanel);
            ret.Add(fireVpWindow);
            ret.Add(spellWindow);
            ret.Add(weekendWindow);
            ret.Add(autoHackWindow);

            return ret;
        }
    }
}
