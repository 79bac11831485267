/*
 * Runs a scenario built around one tracked student. At Start that student is picked from the
 * children (the first female, or else the first male), set to male, renamed, and given the
 * CrossDresser attribute. Handlers on that student's attribute add and remove events show or
 * re-check a teasing notification. Failure is the student being teased while still a Child.
 * Success needs the ending day and either a Pineapple morph or no teasing. MorphHappened swaps the
 * tracked reference, and the uniqueID is saved so LoadDataEarly can find the student again and
 * re-subscribe. Two tutorial chains follow, plus two arrow classes that find their UI targets at
 * runtime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Notification;
using UnityEngine;

namespace Scenario
{
    public class IxmelixScenario : EndOfDayScenario
    {
        /// <summary>
        /// Can hold a Child or, after a morph, a Pineapple; the typed properties below cast it
        /// directly.
        /// </summary>
        private Student _ixmelix;

        public Student ixmelix
        {
            get { return _ixmelix; }
        }

        /// <summary>
        /// A direct cast that throws InvalidCastException when the student is not a Child; callers
        /// check the type first or use it right after picking a child.
        /// </summary>
        private Child childIxmelix
        {
            get { return (Child) _ixmelix; }
        }

        private Pineapple pineappleIxmelix
        {
            get { return (Pineapple) _ixmelix; }
        }

        public bool isChild
        {
            get { return _ixmelix is Child; }
        }

        public override void Start()
        {
            base.Start();
            IxmelixSetup();
        }

        private void IxmelixSetup()
        {
            // Prefers the first female child and falls back to the first male child.
            _ixmelix = StudentManager.instance.children.FirstOrDefault(c => c.gender.Equals(Gender.f));
            if (_ixmelix == null)
            {
                _ixmelix = StudentManager.instance.children.FirstOrDefault(c => c.gender.Equals(Gender.m));
            }
            // Gender is set to male after selection, whichever branch chose the child.
            _ixmelix.gender = Gender.m;
            _ixmelix.SetName(Localizer.LookUp("scenario_rutherford_ixmelix_first"),Localizer.LookUp("scenario_rutherford_ixmelix_last"));
            // Checks first so the CrossDresser attribute is not added twice to a child who already
            // has it.
            if (!childIxmelix.hasAttributeType(ChildAttributes.ChildAttributeType.CrossDresser))
            {
                _ixmelix.AddAttribute(new ChildAttributes.CrossDresserAttribute(childIxmelix));
            }
            // These handlers are attached here for a new game and again in LoadDataEarly for a
            // loaded one.
            _ixmelix.AddAttributeEvent += IxmelixWasTeased;
            _ixmelix.RemoveAttributeEvent += IxmelixNotTeased;
        }

        protected override bool IsSuccess()
        {
            // Only the day of the year is compared, so the year is ignored. A Pineapple counts as
            // success on the ending day whether or not it is teased.
            return TimeManager.instance.scaledRealTime.DayOfYear == GetEndingDay().DayOfYear && (_ixmelix is Pineapple || !IsIxmelixTeased());
        }

        protected override bool IsFailure()
        {
            // A Pineapple can never fail, because the teasing check applies only to a Child.
            if (_ixmelix is Pineapple)
            {
                return false;
            }
            return IsIxmelixTeased();
        }

        public bool IsIxmelixTeased()
        {
            // True when at least one attribute has the Teased type.
            return _ixmelix.attributes.Count(a => a.attributeType.Equals(ChildAttributes.ChildAttributeType.Teased)) > 0;
        }

        public override string getShortDescription()
        {
            string nameofdavid = Localizer.LookUp("scenario_rutherford_ixmelix_first");
            return LookUp("short_desc", new List<string>(){ nameofdavid });
        }

        public override int GetNumStudents()
        {
            return 60;
        }

        public override string GetLevel()
        {
            return "Rutherford_new";
        }

        protected override int GetFruitcoins()
        {
            return 25000;
        }

        protected override string getLoseReason()
        {
            return LookUp("lose", new List<string>(){_ixmelix.myName.first});
        }

        protected override string getWinReason()
        {
            return LookUp("win", new List<string>() {_ixmelix.myName.first });
        }

        public override DateTime GetStartingDay()
        {
            return new DateTime(2017, 1, 23);
        }

        public override DateTime GetEndingDay()
        {
            return new DateTime(2017, 1, 27);
        }

        /// <summary>
        /// Opens the UI that matches the current type; a Child and a Pineapple use different
        /// selection calls.
        /// </summary>
        public override void OnEntryClick()
        {
            if (_ixmelix is Child)
            {
                SchoolAgentUI.SelectChild(childIxmelix);
            }
            else if (_ixmelix is Pineapple)
            {
                SchoolAgentUI.SelectPineapple(pineappleIxmelix);
            }
        }

        /// <summary>
        /// Keeps the rest of the scenario pointed at the replacement object when the tracked
        /// student morphs.
        /// </summary>
        public override void MorphHappened(Student oldStudent, Student newStudent)
        {
            if (oldStudent.Equals(_ixmelix))
            {
                _ixmelix = newStudent;
            }
        }

        /// <summary>
        /// Runs on every attribute addition, so IsIxmelixTeased filters for teasing; no
        /// notification is added in sandbox mode.
        /// </summary>
        private void IxmelixWasTeased(Student student)
        {
            if (IsIxmelixTeased() && !isSandbox)
            {
                NotificationIxmelix notification = PanelManager.instance.notificationPanel.AddNotification<NotificationIxmelix>();
                notification.SetAgent(_ixmelix);
            }
        }

        /// <summary>
        /// When the last Teased attribute has been removed, it finds an existing notification and
        /// lets it re-check, and possibly clear, its condition.
        /// </summary>
        private void IxmelixNotTeased()
        {
            if (!IsIxmelixTeased())
            {
                NotificationIxmelix notification = UnityEngine.Object.FindObjectOfType<NotificationIxmelix>();
                if (notification != null)
                {
                    notification.CheckCondition();
                }
            }
        }

        public override int GetIndex()
        {
            return 4;
        }

        public override ScenarioType getScenarioType()
        {
            return ScenarioType.Ixmelix;
        }

        public override int GetNumBlocks()
        {
            return 5;
        }

        public override bool AllowClassWarfare()
        {
            return false;
        }

        public override bool AllowVicePrincipal()
        {
            return true;
        }

        public override bool AllowLibrarian()
        {
            return false;
        }

        public override bool AllowGymCoach()
        {
            return false;
        }

        public override bool AllowCop()
        {
            return false;
        }

        public override School GetSchool()
        {
             return School.rutherford;
        }

        public override void Save()
        {
            base.Save();
            var saveTag = Util.saveFile + "?tag=scenario";
            // Stores only the uniqueID, under the scenario tag with "ixmelix" appended, which
            // LoadDataEarly reads back.
            ES2.Save(_ixmelix.uniqueID, saveTag + "ixmelix");
        }

        public override void LoadDataEarly()
        {
            base.LoadDataEarly();
            var saveTag = Util.saveFile + "?tag=scenario";
            var savedID = ES2.Load<int>(saveTag + "ixmelix");
            // Finds the student among all students, not just children, since the saved one may be
            // a Pineapple. First throws if no student has the saved ID.
            _ixmelix = StudentManager.instance.students.First(s => s.uniqueID == savedID);
            _ixmelix.AddAttributeEvent += IxmelixWasTeased;
            _ixmelix.RemoveAttributeEvent += IxmelixNotTeased;
        }

        public override void LoadDataLate()
        {
        }

        protected override string GetLocalizationTag()
        {
            return "rutherford";
        }

        /// <summary>
        /// Builds two independent chains. One starts when the tracked child is teased and leads to
        /// their schedule panel. The other starts after hiring and walks through the spell panel, a
        /// supply slot, choosing a supply, and cancelling it.
        /// </summary>
        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents()
        {
            //BASIC
            Func<bool> ixmelixTeased = () => NotInterrupting() && _ixmelix is Child && ((Child) _ixmelix).hasAttributeType(ChildAttributes.ChildAttributeType.Teased);
            TutorialStuff.TutorialWindow teasedWindow = new TutorialStuff.TutorialWindow(LookUp("teased"), ixmelixTeased);

            // Checks for null on both sides, so it is safe to poll before anything is selected or
            // after the student is replaced.
            Func<bool> selectedIxmelix = () => _ixmelix != null && SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent.Equals(_ixmelix);
            TutorialStuff.TutorialBox selectIxmelix = new TutorialStuff.TutorialBox(LookUp("click_ixmelix"), teasedWindow.isDone,selectedIxmelix);

            Func<bool> clickedIxmelix = () => selectIxmelix.isDone();
            Func<bool> inPanel = () => PanelManager.instance.childPanel.gameObject.activeSelf && PanelManager.instance.childPanel.schedulePanel.activeSelf;
            // The schedule arrow goes to sleep when the player deselects the student and resumes
            // when the student is selected again.
            Func<bool> sleepTrigger = () => !selectedIxmelix();
            Func<bool> resumeTrigger = () => selectedIxmelix();
            TutorialStuff.TutorialBox schedule = new TutorialStuff.TutorialBox(LookUp("schedule"), clickedIxmelix, inPanel);
            TutorialStuff.TutorialArrow<UIButton> arrowToSchedule = new TutorialStuff.TutorialArrow<UIButton>(Localizer.LookUp("click_here"), TutorialManager.instance.btnSchedulePanel.transform, clickedIxmelix, inPanel, sleepTrigger, resumeTrigger);

            //Supplies
            Func<bool> hiredTeachers = () => NotInterrupting() && TeacherManager.instance.DoneHiring();
            TutorialStuff.TutorialWindow suppliesIntro = new TutorialStuff.TutorialWindow(LookUp("supplies_basic"), hiredTeachers);

            Func<bool> openSpellPanel = () => PanelManager.instance.spellPanel.gameObject.activeSelf;
            TutorialStuff.TutorialBox SpellButton = new TutorialStuff.TutorialBox(LookUp("spell_panel"), suppliesIntro.isDone, openSpellPanel);

            // Created before its end trigger exists; SetEndTrigger below attaches
            // arrowToEntry.isDone once that arrow has been built.
            TutorialStuff.TutorialSchoolAgent<Teacher> teacherTutorial = new TutorialStuff.TutorialSchoolAgent<Teacher>(Localizer.LookUp("teacher_arrow"), suppliesIntro.isDone);
            Func<bool> selectedTeacher = () => SpellButton.isDone();
            Func<bool> openSupplyPanel = () => PanelManager.instance.supplyPanel.gameObject.activeSelf;
            Func<bool> noSpells = () => !PanelManager.instance.spellPanel.gameObject.activeSelf;
            Func<bool> inSpells = () => PanelManager.instance.spellPanel.gameObject.activeSelf;
            TutorialStuff.TutorialBox suppliesPanel = new TutorialStuff.TutorialBox(LookUp("supply_slot"), selectedTeacher, openSupplyPanel);
            SupplySlotArrow arrowToSlot = new SupplySlotArrow(selectedTeacher, openSupplyPanel, noSpells, inSpells);
            // Ends on the OnSelectSuppy event, passed by ref, instead of on a polled condition.
            TutorialStuff.TutorialBox clickEntryBox = new TutorialStuff.TutorialBox(Localizer.LookUp("scenario_rutherford_select_supply"), suppliesPanel.isDone, ref TutorialManager.instance.OnSelectSuppy, true, true);

            Func<bool> clickedInSupplyPanel = () => suppliesPanel.isDone();
            Func<bool> clickedEntry = () => clickEntryBox.isDone();
            SupplyEntryArrow arrowToEntry = new SupplyEntryArrow(clickedInSupplyPanel, clickedEntry);
            teacherTutorial.SetEndTrigger(arrowToEntry.isDone);
            // The final step starts after the entry arrow is done and ends on the OnCancelSupply
            // event.
            TutorialStuff.TutorialBox cancelBox = new TutorialStuff.TutorialBox(Localizer.LookUp("scenario_rutherford_cancel_supply"), arrowToEntry.isDone, ref TutorialManager.instance.OnCancelSupply, true, true);
            var output = new List<TutorialStuff.TutorialThing>();

            output.Add(teasedWindow);
            output.Add(selectIxmelix);
            output.Add(schedule);
            output.Add(arrowToSchedule);
            output.Add(suppliesIntro);
            output.Add(SpellButton);
            output.Add(teacherTutorial);
            output.Add(suppliesPanel);
            output.Add(arrowToSlot);
            output.Add(clickEntryBox);
            output.Add(arrowToEntry);
            output.Add(cancelBox);

            return output;
        }

        /// <summary>
        /// Reports only which form the tracked student currently has.
        /// </summary>
        protected override string CustomSunsetAnalytic()
        {
            if (_ixmelix is Child)
            {
                return "ixmelix is child";
            }
            return "ixmelix is pineapple";
        }
    }

    /// <summary>
    /// Passes null as the target and overrides GetTarget, which finds the supply slot inside the
    /// Memorizer entry of the spell panel. The arrow sleeps while the spell panel is closed and
    /// resumes when it opens.
    /// </summary>
    public class SupplySlotArrow : TutorialStuff.TutorialArrow<SupplySpellSlot> {
        public SupplySlotArrow(Func<bool> startTrigger, Func<bool> endTrigger, Func<bool> sleepTrigger, Func<bool> resumeTrigger) : base(Localizer.LookUp("click_here"), null, startTrigger, endTrigger, sleepTrigger, resumeTrigger) {
        }

        protected override Transform GetTarget() {
            return PanelManager.instance.spellPanel.entries[SpellType.Memorizer].GetComponentInChildren<SupplySpellSlot>().transform;
        }
    }

    public class SupplyEntryArrow : TutorialStuff.TutorialArrow<SupplyPanelEntry> {

        /// <summary>
        /// Sleeps while the supply panel is hidden and resumes when it is shown again.
        /// </summary>
        public SupplyEntryArrow(Func<bool> startTrigger, Func<bool> endTrigger) : base(Localizer.LookUp("click_select"), null, startTrigger, endTrigger, () => !PanelManager.instance.supplyPanel.gameObject.activeSelf, () => PanelManager.instance.supplyPanel.gameObject.activeSelf) { }

        protected override Transform GetTarget() {
            // Points at the first row of the supply table, which is looked up at runtime each time
            // the target is requested.
            return PanelManager.instance.supplyPanel.table.GetChildList()[0];
        }
    }
}
