/*
 * Runs a short end-of-day scenario in which the player must keep the value from
 * Money.instance.GetTotal from falling below zero until the ending day, with most optional staff
 * and systems switched off. Firing and salary adjustment start locked. They are unlocked by the
 * nested tutorial steps LowEnergy and FirstCast, which set private flags on the scenario found
 * through ScenarioManager.currentScenario when they activate. GetTutorialEvents wires most steps
 * so that each one starts from the isDone of an earlier step, and those triggers set what the
 * player sees next. When the inherited doSpecialRule flag is set, the locks and the forced spell
 * success are bypassed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beebyte.Obfuscator;

namespace Scenario
{
    public class DoNotLose : EndOfDayScenario
    {
        [Skip]
        public DoNotLose()
        {
        }

        [Skip]
        private bool _allowFire;

        [Skip]
        private bool _allowSalary;

        [Skip]
        private bool forceSuccess
        {
            get
            {
                if (doSpecialRule)
                {
                    return false;
                }
                return TimeManager.instance.scaledRealTime.DayOfYear == GetStartingDay().DayOfYear;
            }
        }

        [Skip]
        private bool allowFire
        {
            get
            {
                if (doSpecialRule)
                {
                    return true;
                }
                return _allowFire;
            }
        }

        [Skip]
        private bool allowSalary
        {
            get
            {
                if (doSpecialRule)
                {
                    return true;
                }
                return _allowSalary;
            }
        }

        [Skip]
        private int delta
        {
            get
            {
                return Money.instance.GetTotal();
            }
        }

        [Skip]
        public override bool AllowClassWarfare()
        {
            return false;
        }

        [Skip]
        public override bool AllowCop()
        {
            return false;
        }

        [Skip]
        public override bool AllowLasers()
        {
            return false;
        }

        [Skip]
        public override bool AllowGymCoach()
        {
            return false;
        }

        [Skip]
        public override bool AllowLibrarian()
        {
            return false;
        }

        [Skip]
        public override bool AllowParentPhoneCalls()
        {
            return false;
        }

        [Skip]
        public override bool AllowSupplies()
        {
            return false;
        }

        [Skip]
        public override bool AllowVicePrincipal()
        {
            return false;
        }

        [Skip]
        public override bool AllowFire()
        {
            return allowFire;
        }

        [Skip]
        public override bool AllowAdjustSalary()
        {
            return allowSalary;
        }

        [Skip]
        public override bool ShowRechargePanel()
        {
            return false;
        }

        [Skip]
        public override bool ForceSpellSuccess()
        {
            return forceSuccess;
        }

        [Skip]
        public override DateTime GetStartingDay()
        {
            return new DateTime(2016, 9, 26);
        }

        [Skip]
        public override DateTime GetEndingDay()
        {
            return new DateTime(2016, 9, 27);
        }

        [Skip]
        protected override int GetFruitcoins()
        {
            return 20000;
        }

        [Skip]
        public override int GetIndex()
        {
            return 1;
        }

        [Skip]
        public override string GetLevel()
        {
            return "Anana";
        }

        [Skip]
        protected override string GetLocalizationTag()
        {
            return "ananas";
        }

        [Skip]
        protected override string getLoseReason()
        {
            return LookUp("lose");
        }

        [Skip]
        protected override string getWinReason()
        {
            return LookUp("win");
        }

        [Skip]
        public override int GetMinStartingSalary()
        {
            return 400;
        }

        [Skip]
        public override int GetNumBlocks()
        {
            return 2;
        }

        [Skip]
        public override int GetNumStudents()
        {
            return 24;
        }

        [Skip]
        public override ScenarioType getScenarioType()
        {
            return ScenarioType.DoNotLose;
        }

        [Skip]
        public override List<SubjectType> GetRestrictedSubjects()
        {
            return new List<SubjectType>
            {
                SubjectType.English,
                SubjectType.History,
                SubjectType.Science
            };
        }

        [Skip]
        public override School GetSchool()
        {
            return School.ananas;
        }

        [Skip]
        protected override bool IsFailure()
        {
            return delta < 0;
        }

        [Skip]
        protected override bool IsSuccess()
        {
            return !IsFailure() && TimeManager.instance.scaledRealTime.DayOfYear == GetEndingDay().DayOfYear;
        }

        [Skip]
        public override void LoadDataLate()
        {
        }

        [Skip]
        public override float GetRichWeight()
        {
            return 0.5f;
        }

        [Skip]
        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents()
        {
            // Its start trigger is always true. It completes once the hiring panel becomes active.
            var clickHere = new TutorialStuff.TutorialBox(LookUp("hire_teachers"),
                () => true,
                () => PanelManager.instance.hiringPanel.gameObject.activeSelf);

            // Uses the same always-true start as clickHere. The last two lambdas report whether
            // the hiring panel is open or closed.
            var hireTeachersButton = new TutorialStuff.TutorialLedgerButton(LedgerButtonType.hireTeachers,
                () => true,
                TeacherManager.instance.DoneHiring,
                () => PanelManager.instance.hiringPanel.gameObject.activeSelf,
                () => !PanelManager.instance.hiringPanel.gameObject.activeSelf);

            var hireBox = new TutorialStuff.TutorialBox(LookUp("hire_teachers_2"),
                clickHere.isDone,
                () => TeacherManager.instance.DoneHiring());

            // The arrow only shows while hireBox is active and the hiring panel is open. Its end
            // condition becomes true once at least one teacher exists.
            Func<bool> teacherBtnstart = () => hireBox.isActive && PanelManager.instance.hiringPanel.gameObject.activeSelf;
            Func<bool> hasTeachers = () => TeacherManager.instance.teachers.Count > 0;
            Func<bool> hiringPanelClosed = () => !PanelManager.instance.hiringPanel.gameObject.activeSelf;
            Func<bool> hiringPanelOpen = () => PanelManager.instance.hiringPanel.gameObject.activeSelf;
            var tutorialArrow = new TutorialStuff.TutorialArrow<HiringEntry>(Localizer.LookUp("click_here"), null, teacherBtnstart, hasTeachers, hiringPanelClosed, hiringPanelOpen);

            var closeHire = new TutorialStuff.TutorialBox(LookUp("close_hiring_panel"),
                hireBox.isDone,
                () => !PanelManager.instance.hiringPanel.gameObject.activeSelf);

            // Both openBudget and budgetButton start as soon as closeHire is done.
            Func<bool> clicked_ok = closeHire.isDone;

            var openBudget = new TutorialStuff.TutorialBox(LookUp("open_budget"),
                clicked_ok,
                () => PanelManager.instance.budgetPanel.gameObject.activeSelf);

            var budgetButton = new TutorialStuff.TutorialLedgerButton(LedgerButtonType.budget,
                clicked_ok,
                () => PanelManager.instance.budgetPanel.gameObject.activeSelf,
                () => PanelManager.instance.budgetPanel.gameObject.activeSelf,
                () => !PanelManager.instance.budgetPanel.gameObject.activeSelf);

            Func<bool> budgetStart = openBudget.isDone;
            // Also requires openBudget to be done, because the budget panel is already closed
            // before the player opens it. Without that check, this condition would already be true
            // at the start.
            Func<bool> budgetClosed = () => !PanelManager.instance.budgetPanel.gameObject.activeSelf && openBudget.isDone();

            var closeBudget = new TutorialStuff.TutorialBox(LookUp("bottom_line"),
                budgetStart,
                budgetClosed);

            var clickToClose =
                new TutorialStuff.TutorialArrow<UIButton>(Localizer.LookUp("click_here"), PanelManager.instance.budgetPanel.btnHide.transform, budgetStart, budgetClosed);

            // Needs closeBudget done and exactly two teachers whose spawn effect has ended, so it
            // stays false with one or three finished. memorizerSpell likewise needs exactly two
            // Memorizer teachers.
            Func<bool> memorizerStart = () => closeBudget.isDone() && TeacherManager.instance.teachers.Count(t => t.spawnEffect.effectEnded) == 2;
            Func<bool> memorizerSpell = () => TeacherManager.instance.teachers.Count(t => t.spellType == SpellType.Memorizer) == 2;

            var castMemorizer = new TutorialStuff.TutorialBox(LookUp("memorizer"),
                memorizerStart,
                memorizerSpell);

            // Fires at a ClassEnd event only when Hour > 7, so a class ending at 7:59 does not
            // trigger it and one at 8:00 does. Its Activate unlocks salary adjustment.
            var castMemorizer_v2 = new FirstCast(() => TimeManager.instance.currentEvent == SchoolEventType.ClassEnd && TimeManager.instance.scaledRealTime.Hour > 7);

            var budget_delta = new TutorialStuff.TutorialBox(LookUp("losing_money"),
                castMemorizer_v2.isDone,
                () => PanelManager.instance.budgetPanel.gameObject.activeSelf);

            // Ends when the inherited AgentSelected<Teacher> returns true.
            var salaries = new TutorialStuff.TutorialBox(LookUp("salaries"),
                budget_delta.isDone,
                AgentSelected<Teacher>);

            Func<bool> salaryStart = () => salaries.isDone() && PanelManager.instance.teacherPanel.gameObject.activeSelf;
            // True when no teacher earns more than 80. Salaries of 80 and 60 pass, 81 fails, and
            // an empty teacher list also passes.
            Func<bool> salaryEnd = () => TeacherManager.instance.teachers.FirstOrDefault(t => t.salary > 80) == null;
            Func<bool> panelClosed = () => !PanelManager.instance.teacherPanel.gameObject.activeSelf;
            Func<bool> panelOpen = () => PanelManager.instance.teacherPanel.gameObject.activeSelf;

            var lowerSalaries = new TutorialStuff.TutorialBox(LookUp("adjust_salaries"),
                salaryStart,
                salaryEnd);
            var lowerSalariesArrow = new TutorialStuff.TutorialArrow<UISlider>(Localizer.LookUp("click_here"), PanelManager.instance.teacherPanel.salarySlider.transform, salaryStart, salaryEnd, panelClosed, panelOpen);

            // Starts on a Tuesday at SchoolOpen once salaries is done and two teachers have
            // finished spawning. Its Activate unlocks firing.
            var lowEnergy = new LowEnergy(() => salaries.isDone() &&
                                         TimeManager.instance.scaledRealTime.DayOfWeek == DayOfWeek.Tuesday &&
                                         TimeManager.instance.currentEvent == SchoolEventType.SchoolOpen &&
                                         TeacherManager.instance.teachers.Count(t => t.spawnEffect.effectEnded) == 2);

            // Needs lowEnergy active and at least one teacher whose game object is active, so the
            // select arrow has someone to point at.
            Func<bool> firePanelStart = () => lowEnergy.isActive && TeacherManager.instance.teachers.Count(t => t.gameObject.activeSelf) > 0;
            var selectTeacherArrow = new TutorialStuff.TutorialSchoolAgent<Teacher>(Localizer.LookUp("click_here"), firePanelStart);
            // The end trigger is set after construction. The arrow ends once the teacher panel
            // opens.
            selectTeacherArrow.SetEndTrigger(() => PanelManager.instance.teacherPanel.gameObject.activeSelf);
            var fireTeacher = new TutorialStuff.TutorialArrow<UIButton>(LookUp("fire_teacher"),
                PanelManager.instance.teacherPanel.btnFire.transform,
                () => lowEnergy.isActive && PanelManager.instance.teacherPanel.gameObject.activeSelf,
                lowEnergy.isDone,
                () => !PanelManager.instance.teacherPanel.gameObject.activeSelf,
                () => PanelManager.instance.teacherPanel.gameObject.activeSelf);

            // Raised through the OnUnenrolled event, not a polled condition. The text embeds
            // Student.unenrolledHumanity as formatted by Util.GetStringFromInt.
            var unenrolled = new TutorialStuff.TutorialWindow(LookUp("unenrolled", new List<string>() { Util.GetStringFromInt(Student.unenrolledHumanity) }),
                ref TutorialManager.instance.OnUnenrolled);

            // The list order does not replace the triggers. Each step still waits on its own start
            // condition.
            var returnValue = new List<TutorialStuff.TutorialThing>();
            returnValue.Add(clickHere);
            returnValue.Add(hireTeachersButton);
            returnValue.Add(hireBox);
            returnValue.Add(tutorialArrow);
            returnValue.Add(closeHire);
            returnValue.Add(openBudget);
            returnValue.Add(budgetButton);
            returnValue.Add(closeBudget);
            returnValue.Add(clickToClose);
            returnValue.Add(castMemorizer);
            returnValue.Add(castMemorizer_v2);
            returnValue.Add(budget_delta);
            returnValue.Add(salaries);
            returnValue.Add(lowerSalaries);
            returnValue.Add(lowerSalariesArrow);
            returnValue.Add(lowEnergy);
            returnValue.Add(selectTeacherArrow);
            returnValue.Add(fireTeacher);
            returnValue.Add(unenrolled);
            return returnValue;
        }

        [Skip]
        public class FirstCast : TutorialStuff.TutorialWindow
        {
            [Skip]
            public FirstCast(Func<bool> startTrigger) : base(Localizer.LookUp("scenario_ananas_first_cast"), startTrigger)
            {
            }

            [Skip]
            protected override void Activate()
            {
                base.Activate();
                // Runs after base.Activate. The cast to DoNotLose relies on this window being
                // created only by DoNotLose's tutorial.
                SchoolAgentUI.DeSelectAll();
                (ScenarioManager.currentScenario as DoNotLose)._allowSalary = true;
            }
        }

        [Skip]
        public class LowEnergy : TutorialStuff.TutorialBox
        {
            [Skip]
            public LowEnergy(Func<bool> startTrigger) : base(Localizer.LookUp("scenario_ananas_low_energy"),
                    startTrigger,
                    () => ScenarioManager.currentScenario.numTeachersFired == 2 &&
                    TeacherManager.instance.teachers.Count == 2)
            {
            }

            [Skip]
            protected override void Activate()
            {
                // Runs after base.Activate. The cast to DoNotLose relies on this box being created
                // only by DoNotLose's tutorial.
                base.Activate();
                (ScenarioManager.currentScenario as DoNotLose)._allowFire = true;
            }
        }
    }
}
