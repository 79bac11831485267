/*
 * Runs the first scenario as a guided lesson: it denies every Allow feature except teacher
 * selection, gives the player one Math teacher a frame after starting, and, unless doSpecialRule
 * is set, fixes spell outcomes by day. GetTutorialEvents builds the lesson as a web of steps whose
 * start, end, sleep and resume triggers are closures over panel state, manager state and earlier
 * steps' isDone. Teacher selection stays off until the teacher-arrow step activates. CastTeleviser
 * calls ForceEnd five seconds after it activates; with tutorials enabled, IsSuccess and IsFailure
 * both stay false until then, and afterwards the found teacher's spell decides which one holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Notification;
using System;
using UnityEngine.UI;
using System.Linq;
using TutorialStuff;
using AI;

namespace Scenario
{
    public class TheBasics : EndOfDayScenario
    {
        /// <summary>
        /// Flipped to true only by SelectTeacherArrow.Activate and never reset here; read through
        /// canSelectTeacher, which ignores it while doSpecialRule is set.
        /// </summary>
        bool _canSelectTeacher = false;

        /// <summary>
        /// True only on the day right after the starting day. Only the day of year is compared, so
        /// the year plays no part: if the start is day 248 of its year, failure is forced on day
        /// 249.
        /// </summary>
        bool forceFail
        {
            get
            {
                if (doSpecialRule)
                    return false;
                bool secondTeaching = TimeManager.instance.scaledRealTime.DayOfYear == GetStartingDay().DayOfYear + 1;
                return secondTeaching;
            }
        }

        /// <summary>
        /// On the starting day any spell is forced to succeed and no teacher is looked up; two days
        /// later success is forced only if the teacher FindObjectOfType returns casts Televiser.
        /// The day between is left to forceFail, and every other day is forced neither way.
        /// </summary>
        bool forceSuccess
        {
            get
            {
                if (doSpecialRule)
                    return false;
                bool first = TimeManager.instance.scaledRealTime.DayOfYear == GetStartingDay().DayOfYear;
                bool last = TimeManager.instance.scaledRealTime.DayOfYear == GetStartingDay().DayOfYear + 2;
                bool days = first || last;
                // The conditional skips the teacher lookup on the first day, where the type test
                // does not matter.
                bool type = first ? true : Teacher.FindObjectOfType<Teacher>().spellType == SpellType.Televiser;
                return days && type;
            }
        }

        /// <summary>
        /// doSpecialRule opens teacher selection from the start; otherwise it waits for the
        /// tutorial step.
        /// </summary>
        bool canSelectTeacher
        {
            get
            {
                if (doSpecialRule)
                    return true;
                return _canSelectTeacher;
            }
        }

        protected override string GetLocalizationTag()
        {
            return "midvale";
        }

        /// <summary>
        /// forceFail, forceSuccess and the tutorial's day checks all count from this day.
        /// </summary>
        public override DateTime GetStartingDay()
        {
            return new DateTime(2016, 9, 5);
        }

        public override DateTime GetEndingDay()
        {
            return new DateTime(2016, 9, 16);
        }

        protected override int GetFruitcoins()
        {
            return 20000;
        }

        public override int GetNumStudents()
        {
            return 12;
        }

        public override int GetIndex()
        {
            return 0;
        }

        public override string GetLevel()
        {
            return "Midvale";
        }

        public override int GetNumBlocks()
        {
            return 1;
        }

        /// <summary>
        /// A new list on every call, so a caller that changes it cannot alter the rule. Math is not
        /// in it, and Math is the subject of the teacher WaitAMoment adds.
        /// </summary>
        public override List<SubjectType> GetRestrictedSubjects()
        {
            List<SubjectType> subjectTypes = new List<SubjectType>();
            subjectTypes.Add(SubjectType.Cantaloupian);
            subjectTypes.Add(SubjectType.History);
            subjectTypes.Add(SubjectType.Science);
            subjectTypes.Add(SubjectType.English);
            return subjectTypes;
        }

        public override ScenarioType getScenarioType()
        {
            return ScenarioType.TheBasics;
        }

        public override School GetSchool()
        {
            return School.midvale;
        }

		protected override string getWinReason()
		{
			return Localizer.LookUp("scenario_midvale_win");
		}
		
		protected override string getLoseReason()
		{
			return Localizer.LookUp("scenario_midvale_lose");
		}

        /// <summary>
        /// Waits for the end of the current frame before adding the teacher, so the add happens
        /// after base.Start and the rest of that frame's work. The teacher gets energy 40 and
        /// salary 100. The no-teachers notification, if one is found, re-checks its condition at
        /// once, so it can react to the new teacher straight away.
        /// </summary>
        private IEnumerator WaitAMoment()
        {
            yield return new WaitForEndOfFrame();
            Teacher t = TeacherManager.instance.AddTeacher<Teacher>(SubjectType.Math);
            t.ForceEnergy(40);
            t.salary = 100;
            var note = Teacher.FindObjectOfType<Notification.NotificationNoTeachers>();
            if (note != null)
				note.CheckCondition();
        }

        /// <summary>
        /// With tutorials on, failure needs ForceEnd to have run and the found teacher not to cast
        /// Televiser; with tutorials off this scenario never fails.
        /// </summary>
        protected override bool IsFailure()
        {
            if (tutorialsEnabled)
            	return overrideSuccess && Teacher.FindObjectOfType<Teacher>().spellType != SpellType.Televiser;
            return false;
        }

        /// <summary>
        /// The exact mirror of IsFailure: once overrideSuccess is set, exactly one of the two
        /// holds. With tutorials off, success is always true.
        /// </summary>
        protected override bool IsSuccess()
        {
            if (tutorialsEnabled)
            	return overrideSuccess && Teacher.FindObjectOfType<Teacher>().spellType == SpellType.Televiser;
            return true;
        }

        public override bool HasEndDay()
        {
            return false;
        }

        /// <summary>
        /// This and every other Allow override down to AllowBudget, plus AllowRecharge, return
        /// false, denying the feature to this scenario; only AllowTeacherSelection varies.
        /// </summary>
        public override bool AllowCop()
        {
            return false;
        }

        public override bool AllowGymCoach()
        {
            return false;
        }

        public override bool AllowLibrarian()
        {
            return false;
        }

        public override bool AllowVicePrincipal()
        {
            return false;
        }

        public override bool AllowClassWarfare()
        {
            return false;
        }

        public override bool AllowLunch()
        {
            return false;
        }

        public override bool AllowParentPhoneCalls()
        {
            return false;
        }

        public override bool AllowFire()
        {
            return false;
        }

        public override bool AllowAdjustSalary()
        {
            return false;
        }

        public override bool AllowLasers()
        {
            return false;
        }

        public override bool AllowSupplies()
        {
            return false;
        }

        public override bool AllowHiring()
        {
            return false;
        }

        public override bool AllowBudget()
        {
            return false;
        }

        /// <summary>
        /// Passes on the day rules above: on the starting day this is false and ForceSpellSuccess
        /// true, and on the next day the reverse.
        /// </summary>
        public override bool ForceSpellFailure()
        {
            return forceFail;
        }

        public override bool ForceSpellSuccess()
        {
            return forceSuccess;
        }

        public override bool AllowRecharge()
        {
            return false;
        }

        /// <summary>
        /// False until the teacher-arrow step activates, unless doSpecialRule is set.
        /// </summary>
        public override bool AllowTeacherSelection()
        {
            return canSelectTeacher;
        }

        /// <summary>
        /// Overridden empty, so nothing is loaded late for this scenario.
        /// </summary>
        public override void LoadDataLate()
        {
        }

        /// <summary>
        /// base.Start runs first; the teacher coroutine is then hosted on the TutorialManager's
        /// object, so it runs only while that object stays active.
        /// </summary>
        public override void Start()
        {
            base.Start();
            TutorialManager.instance.StartCoroutine(WaitAMoment());
        }

        /// <summary>
        /// Set only by ForceEnd; until then, with tutorials on, neither IsSuccess nor IsFailure can
        /// be true.
        /// </summary>
        bool overrideSuccess = false;

        /// <summary>
        /// Sets the flag before CheckConditions, so the check sees the ending at once instead of on
        /// a later pass.
        /// </summary>
        public void ForceEnd()
        {
            overrideSuccess = true;
            CheckConditions();
        }

        /// <summary>
        /// Steps are chained through their triggers: a later step usually takes an earlier step's
        /// isDone as its start, and several steps share one closure so they appear and vanish
        /// together.
        /// </summary>
        protected override List<TutorialThing> GetTutorialEvents()
        {
            // The opening window has no start trigger; boxPan waits for it to be done.
            TutorialWindow welcome = new TutorialWindow(LookUp("child_pineapple"));
            TutorialBox boxPan = new TutorialBox(LookUp("pan"), welcome.isDone, PlanarCameraController.instance.IsPan);
            // OnZoom is passed by ref, so the box works on the TutorialManager's own delegate
            // field, not a copy.
            TutorialBox boxZoom = new TutorialBox(LookUp("zoom"), boxPan.isDone, ref TutorialManager.instance.OnZoom, true, true);
            TutorialBox boxRotate = new TutorialBox(LookUp("rotate"), boxZoom.isDone, PlanarCameraController.instance.IsRotation);
            TutorialBox boxTime = new TutorialBox(LookUp("time"), boxRotate.isDone, () => !TimeManager.instance.isPaused, true, false);
            // Starts on boxRotate like boxTime and ends on the same unpause test, so both
            // disappear together.
            TutorialArrow<SpeedSelector> arrowTime = new TutorialArrow<SpeedSelector>(LookUp("time_arrow"), endTrigger: () => !TimeManager.instance.isPaused, startTrigger: boxRotate.isDone);

            // START TUTORIAL : pineapples
            Func<bool> pineapplesExist = () => boxRotate.isDone() && StudentManager.instance.pineapples.Count(p => p.gameObject.activeSelf) > 0;
            // Starts once rotation is done and at least one pineapple object is active.
            TutorialSchoolAgent<Pineapple> pineappleSelect = new TutorialSchoolAgent<Pineapple>(LookUp("pineapple_arrow"), startTrigger: pineapplesExist);
            pineappleSelect.SetEndTrigger();
            Func<bool> pineappleOpen = () => PanelManager.instance.pineapplePanel.gameObject.activeSelf;
            Func<bool> pineappleClosed = () => !PanelManager.instance.pineapplePanel.gameObject.activeSelf;
            // Needs the select step done as well as the panel open, so a panel opened earlier does
            // not start the next steps.
            Func<bool> hasClickedPineapple = () => pineappleSelect.isDone() && pineappleOpen();
            // The box and both pineapple arrows share this start and all end when the panel
            // closes.
            TutorialBox pineappleBox = new TutorialBox(LookUp("pineapple"), hasClickedPineapple, pineappleClosed);
            TutorialArrow<UISprite> pineappleHumanityArrow = new TutorialArrow<UISprite>(LookUp("humanity"), PanelManager.instance.pineapplePanel.barHumanPoints.transform, hasClickedPineapple, pineappleClosed);
            TutorialArrow<UIButton> pineappleCloseArrow = new TutorialArrow<UIButton>(Localizer.LookUp("close_panel"), PanelManager.instance.pineapplePanel.btnHide.transform, hasClickedPineapple, pineappleClosed);
            //END TUTORIAL : pineapples

            // START TUTORIAL : children

            Func<bool> pineappleCloseClicked = () => pineappleBox.isDone() && StudentManager.instance.children.Count(c => c.gameObject.activeSelf) > 0;
            // Waits for the pineapple box and for at least one active child.
            TutorialSchoolAgent<Child> childSelect = new TutorialSchoolAgent<Child>(LookUp("child_arrow"), startTrigger: pineappleCloseClicked);

            Func<bool> childSelected = () => pineappleBox.isDone() && AgentSelected<Child>();
            TutorialWindow childWindow = new TutorialWindow(LookUp("child"), startTrigger: childSelected);

            Func<bool> childPanelStart = () => childWindow.isDone() && PanelManager.instance.childPanel.gameObject.activeSelf;
            Func<bool> mouseoverAttribute = () => IsMouseover<ChildAttributeEntry>();
            Func<bool> childSleep = () => !PanelManager.instance.childPanel.gameObject.activeSelf;
            Func<bool> childResume = () => PanelManager.instance.childPanel.gameObject.activeSelf;
            // Sleeps while the child panel is closed and resumes when it reopens; it ends on
            // hovering any ChildAttributeEntry.
            TutorialArrow<ChildAttributeEntry> traitArrow = new TutorialArrow<ChildAttributeEntry>(LookUp("trait"), startTrigger: childPanelStart, endTrigger: mouseoverAttribute, sleepTrigger: childSleep, resumeTrigger: childResume);

            // Starts whenever the child panel is open after the child window, and ends through the
            // OnPin field, taken by ref as with OnZoom.
            TutorialBox pinBox = new TutorialBox(LookUp("pin"), childPanelStart, ref TutorialManager.instance.OnPin, true, true);
            Func<bool> pinEnd = pinBox.isDone;
            // Same start as pinBox and ends with it; it hides and reappears with the child panel.
            TutorialArrow<UIButton> pinArrow = new TutorialArrow<UIButton>(Localizer.LookUp("click_here"), TutorialManager.instance.btnPin.transform, childPanelStart, pinEnd, childSleep, childResume);
            Func<bool> childPanelEnded = () => !PanelManager.instance.childPanel.gameObject.activeSelf;
            // After pinning, this box ends when the child panel closes.
            TutorialBox smpBox = new TutorialBox(LookUp("close_child_panel"), pinBox.isDone, childPanelEnded);
            TutorialArrow<UIButton> childCloseArrow = new TutorialArrow<UIButton>(Localizer.LookUp("close_panel"), PanelManager.instance.childPanel.btnHide.transform, startTrigger: pinEnd, endTrigger: childPanelEnded);

            // START TUTORIAL : student manager panel

            Func<bool> childPanelEnd = smpBox.isDone;
            Func<bool> smpOpen = () => PanelManager.instance.studentManagerPanel.gameObject.activeSelf;
            // Follows smpBox and ends once the student manager panel is open.
            TutorialBox openSMPTutorial = new TutorialBox(LookUp("smp"), childPanelEnd, smpOpen);
            TutorialArrow<UIButton> openSMPArrow = new TutorialArrow<UIButton>(Localizer.LookUp("click_here"), TutorialManager.instance.btnStudentManagerPanel.transform, childPanelEnd, smpOpen);
            Func<bool> openSMPCheck = openSMPTutorial.isDone;
            Func<bool> smpEntryClicked = Clicked<StudentEntry>;
            Func<bool> smpClose = () => !PanelManager.instance.studentManagerPanel.gameObject.activeSelf;
            Func<bool> smpOpen2 = () => PanelManager.instance.studentManagerPanel.gameObject.activeSelf;
            // Ends on the first StudentEntry click and sleeps and resumes with the panel.
            SMPEntryArrow<Pineapple> smpEntry = new SMPEntryArrow<Pineapple>(openSMPCheck, smpEntryClicked, smpClose, smpOpen2);
            TutorialArrow<UIButton> smpCloseArrow = new TutorialArrow<UIButton>(Localizer.LookUp("close_panel"), PanelManager.instance.studentManagerPanel.btnHide.transform, openSMPCheck, smpClose);
            // Starts at the same moment as the SMP arrows (openSMPTutorial done) and ends when the
            // panel closes; teacherSelect starts after it.
            TutorialBox closeSMP = new TutorialBox(LookUp("close_smp"), openSMPTutorial.isDone, smpClose);

            // END TUTORIAL : student manager panel

            childSelect.SetEndTrigger(() => pinEnd() && childCloseArrow.isDone());

            //Find first teacher, select them, select spell

            SelectTeacherArrow teacherSelect = new SelectTeacherArrow(startTrigger: closeSMP.isDone);
            // Starts once the SMP close arrow is done and a teacher is selected.
            TutorialWindow teacherIntro = new TutorialWindow(LookUp("teachers_1"), () => smpCloseArrow.isDone() && AgentSelected<Teacher>());
            // True once any teacher casts Memorizer; it ends the teacher arrow, the energy box and
            // both spell arrows.
            Func<bool> switchedSpell = () => TeacherManager.instance.teachers.Count(t => t.spellType.Equals(SpellType.Memorizer)) > 0;
            // Starts only while no teacher has Memorizer, so if the player switches before
            // teacherIntro ends, this window and teacherEnergyBar, which waits on it, never start.
            TutorialWindow teacherIntro2 = new TutorialWindow(LookUp("teachers_2"), startTrigger: () => !switchedSpell() && teacherIntro.isDone());

            TutorialBox teacherEnergyBar = new TutorialBox(LookUp("teachers_3"), teacherIntro2.isDone, switchedSpell);
            Func<bool> spellArrowStart = () => teacherIntro2.isDone() && PanelManager.instance.teacherPanel.gameObject.activeSelf;
            Func<bool> spellArrowEnd = switchedSpell;
            // Sleeps when the teacher panel closes or the spell panel opens over it;
            // spellArrowResume is its exact negation.
            Func<bool> spellArrowSleep = () => !PanelManager.instance.teacherPanel.gameObject.activeSelf || PanelManager.instance.spellPanel.gameObject.activeSelf;
            Func<bool> spellArrowResume = () => PanelManager.instance.teacherPanel.gameObject.activeSelf && !PanelManager.instance.spellPanel.gameObject.activeSelf;
            TutorialArrow<UIButton> spellArrow = new TutorialArrow<UIButton>(LookUp("change_spell_arrow"), TutorialManager.instance.btnTeacherPanelSpell.transform, spellArrowStart, spellArrowEnd, spellArrowSleep, spellArrowResume);
            // Start needs the teacher panel open and the sleep test true, which then can only mean
            // the spell panel is open too.
            Func<bool> spellPanelStart = () => spellArrowStart() && spellArrowSleep();
            Func<bool> spellPanelEnd = switchedSpell;
            Func<bool> spellPanelSleep = () => !PanelManager.instance.spellPanel.gameObject.activeSelf;
            // Resumes when the spell panel is open and the teacher panel is still behind it.
            Func<bool> spellPanelResume = () => !spellPanelSleep() && PanelManager.instance.teacherPanel.gameObject.activeSelf;
            TutorialSelectSpell selectSpell = new TutorialSelectSpell(LookUp("select_spell"), spellPanelStart, spellPanelEnd, spellPanelSleep, spellPanelResume);

            teacherSelect.SetEndTrigger(switchedSpell);
            // Starts on the switch to Memorizer and ends when OnSpellCast fires.
            TutorialBox waitForSpell = new TutorialBox(LookUp("wait_spell"), switchedSpell, ref TutorialManager.instance.OnSpellCast, false, false);
            // After that cast, true on a Tuesday once some active teacher's spawn effect has
            // ended; FirstOrDefault with a null test acts as Any.
            Func<bool> memorizerChanged = () => waitForSpell.isDone() && TimeManager.instance.scaledRealTime.DayOfWeek == DayOfWeek.Tuesday && TeacherManager.instance.teachers.FirstOrDefault(t => t.gameObject.activeSelf && t.spawnEffect.effectEnded) != null;
            Func<bool> quantificationExists = () => TeacherManager.instance.teachers.FirstOrDefault(t => t.spellType == SpellType.Quantification) != null;

            //start XP tutorial

            Func<bool> xpStart = () => memorizerChanged();
            Func<bool> xpEnd = () => quantificationExists();
            // Stays up from that Tuesday until some teacher casts Quantification; activating it
            // sets the XP.
            XPBox xpBox = new XPBox(xpStart, xpEnd);
            TutorialSchoolAgent<Teacher> agentQ = new TutorialSchoolAgent<Teacher>(Localizer.LookUp("teacher_arrow"), xpStart);
            agentQ.SetEndTrigger(quantificationExists);
            // Uses xpBox.isActive rather than isDone, so these arrows exist only while the XP box
            // is showing.
            Func<bool> teacherPanelOpen = () => xpBox.isActive && PanelManager.instance.teacherPanel.gameObject.activeSelf;
            // Repeats the spell-button arrow for the second switch, with the same sleep and resume
            // rules as the first.
            TutorialArrow<UIButton> spellArrowEnd2 = new TutorialArrow<UIButton>(LookUp("change_spell_arrow"), TutorialManager.instance.btnTeacherPanelSpell.transform, teacherPanelOpen,
                                                                                 xpEnd, spellArrowSleep, spellArrowResume);
            TutorialArrow<UILabel> XPArrow = new TutorialArrow<UILabel>(Localizer.unicode["|XP|"], PanelManager.instance.teacherPanel.txtXP.transform, teacherPanelOpen, xpEnd, spellArrowSleep, spellArrowResume);
            // Starts only while the XP arrow is active and the spell panel is open.
            Func<bool> spellPanelStart2 = () => XPArrow.isActive && PanelManager.instance.spellPanel.gameObject.activeSelf;
            Func<bool> spellPanelEnd2 = () => quantificationExists();
            QuantificationArrow selectQuantification = new QuantificationArrow(spellPanelStart2, spellPanelEnd2);
            // Like waitForSpell, it ends on the next OnSpellCast after the switch to
            // Quantification.
            TutorialBox quantificationAttempt = new TutorialBox(LookUp("quantification"), spellPanelEnd2, ref TutorialManager.instance.OnSpellCast, false, false);
            // The window shown after that cast.
            QuantFailed quantFailed = new QuantFailed(quantificationAttempt.isDone);
            // The second check of the chain: Wednesday, after quantFailed, with an active teacher
            // whose spawn effect has ended.
            Func<bool> memorizerChanged2 = () => quantFailed.isDone() && TimeManager.instance.scaledRealTime.DayOfWeek == DayOfWeek.Wednesday && TeacherManager.instance.teachers.FirstOrDefault(t => t.gameObject.activeSelf && t.spawnEffect.effectEnded) != null;
            // Ends when the teacher panel is opened.
            TutorialBox checkEnergy = new TutorialBox(LookUp("spell_success"), memorizerChanged2, () => PanelManager.instance.teacherPanel.gameObject.activeSelf);
            Func<bool> televiserExists = () => checkEnergy.isDone() && TeacherManager.instance.teachers.FirstOrDefault(t => t.spellType == SpellType.Televiser) != null;
            // Passes no target transform; it ends with the Televiser switch and uses the spell
            // arrows' sleep and resume rules.
            TutorialArrow<TeacherBar> energyMoveArrow = new TutorialArrow<TeacherBar>(LookUp("energy_arrow"), null, checkEnergy.isDone, televiserExists, spellArrowSleep, spellArrowResume);
            TutorialBox televiserTut = new TutorialBox(LookUp("switch_televiser"), checkEnergy.isDone, televiserExists);
            // True once any teacher has taught after the Televiser step.
            Func<bool> spellSuccess = () => televiserTut.isDone() && TeacherManager.instance.teachers.FirstOrDefault(t => t.hasTaught) != null;
            CastTeleviser castTeleviser = new CastTeleviser(spellSuccess);
            // Not chained to the steps above: it starts whenever the school opens on a Tuesday.
            TutorialWindow endMessage = new TutorialWindow(LookUp("autosave"), startTrigger: () => TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen && TimeManager.instance.scaledRealTime.DayOfWeek == DayOfWeek.Tuesday);
            // Collects every step built above.
            List<TutorialThing> things = new List<TutorialThing>();
            things.Add(welcome);
            things.Add(boxPan);
            things.Add(boxZoom);
            things.Add(boxRotate);
            things.Add(boxTime);
            things.Add(arrowTime);
            things.Add(pineappleBox);
            things.Add(pineappleHumanityArrow);
            things.Add(pineappleSelect);
            things.Add(pineappleCloseArrow);
            things.Add(childWindow);
            things.Add(childSelect);
            things.Add(childCloseArrow);
            things.Add(traitArrow);
            things.Add(teacherSelect);
            things.Add(teacherIntro);
            things.Add(teacherIntro2);
            things.Add(teacherEnergyBar);
            things.Add(teacherSelect);
            things.Add(spellArrow);
            things.Add(selectSpell);
            things.Add(waitForSpell);
            things.Add(pinBox);
            things.Add(smpBox);
            things.Add(pinArrow);
            things.Add(openSMPTutorial);
            things.Add(openSMPArrow);
            things.Add(smpEntry);
            things.Add(smpCloseArrow);
            things.Add(closeSMP);
            things.Add(xpBox);
            things.Add(agentQ);
            things.Add(spellArrowEnd2);
            things.Add(XPArrow);
            things.Add(selectQuantification);
            things.Add(quantificationAttempt);
            things.Add(quantFailed);
            things.Add(checkEnergy);
            things.Add(energyMoveArrow);
            things.Add(televiserTut);
            things.Add(castTeleviser);
            things.Add(endMessage);
            return things;
        }

        /// <summary>
        /// Activating this arrow opens teacher selection for the rest of the run. The cast assumes
        /// the current scenario is TheBasics.
        /// </summary>
        public class SelectTeacherArrow : TutorialSchoolAgent<Teacher>
        {
            public SelectTeacherArrow(Func<bool> startTrigger) : base(Localizer.LookUp("teacher_arrow"), startTrigger)
            {
            }
            protected override void Activate()
            {
                base.Activate();
                ((TheBasics)ScenarioManager.currentScenario)._canSelectTeacher = true;
            }
        }

        /// <summary>
        /// The target is found at activation because the spell entries exist only while the spell
        /// panel is open, which the start trigger requires. First throws if no Memorizer entry is
        /// found at that moment.
        /// </summary>
        public class TutorialSelectSpell : TutorialArrow<SpellEntry>
        {
            public TutorialSelectSpell(string text, Func<bool> startTrigger, Func<bool> endTrigger, Func<bool> sleepTrigger, Func<bool> resumeTrigger) : base(text, null, startTrigger, endTrigger, sleepTrigger, resumeTrigger)
            {
            }
            protected override void Activate()
            {
                realTarget = UnityEngine.Object.FindObjectsOfType<SpellEntry>().First(s => s.spell == SpellType.Memorizer).transform;
                base.Activate();
            }
        }

        /// <summary>
        /// Activation sets the first teacher in the manager's list to 3 XP, so the Quantification
        /// spell can be chosen during the XP lesson.
        /// </summary>
        public class XPBox : TutorialBox
        {
            public XPBox(Func<bool> startTrigger, Func<bool> endTrigger) : base(Localizer.LookUp("scenario_midvale_xp"), startTrigger, endTrigger, true, true)
            {
            }
            protected override void Activate()
            {
                base.Activate();
                TeacherManager.instance.teachers.First().SetXP(3, false);
            }
        }

        public class QuantificationArrow : TutorialArrow<SpellEntry>
        {
            public QuantificationArrow(Func<bool> startTrigger, Func<bool> endTrigger) : base(Localizer.LookUp("click_here"), null, startTrigger, endTrigger, () => !PanelManager.instance.spellPanel.gameObject.activeSelf,
                               () => PanelManager.instance.spellPanel.gameObject.activeSelf)
            {
            }

            /// <summary>
            /// Looks the Quantification entry up again on each call instead of keeping a reference.
            /// </summary>
            protected override Transform GetTarget()
            {
                return UnityEngine.Object.FindObjectsOfType<SpellEntry>().First(e => e.spell == SpellType.Quantification).transform;
            }
        }

        public class QuantFailed : TutorialWindow
        {
            public QuantFailed(Func<bool> startTrigger) : base(Localizer.LookUp("scenario_midvale_quant_failed"), startTrigger)
            {
            }
        }

        /// <summary>
        /// Built with empty text; Activate fills it in, so the message reflects the teacher's spell
        /// at that moment. It also ends on OnSpellCast.
        /// </summary>
        public class CastTeleviser : TutorialBox
        {
            public CastTeleviser(Func<bool> startTrigger) : base(string.Empty, startTrigger, ref TutorialManager.instance.OnSpellCast, false, false)
            {
            }

            protected override void Activate()
            {
                text = GetJob();
                base.Activate();
                TutorialManager.instance.StartCoroutine(BeginToEnd());
            }

            IEnumerator BeginToEnd()
            {
                // WaitForSeconds counts five seconds of scaled game time before the scenario is
                // ended.
                yield return new WaitForSeconds(5);
                ((TheBasics)ScenarioManager.currentScenario).ForceEnd();
            }

            /// <summary>
            /// The same Televiser test that IsSuccess applies, so the message matches the outcome
            /// unless the teacher's spell changes during those five seconds.
            /// </summary>
            static string GetJob()
            {
                if (UnityEngine.Object.FindObjectOfType<Teacher>().spellType == SpellType.Televiser)
                    return Localizer.LookUp("scenario_midvale_good_job");
                return Localizer.LookUp("scenario_midvale_bad_job");
            }
        }
    }
}
