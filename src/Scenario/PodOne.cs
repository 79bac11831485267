/*
 * Defines a grade-based scenario in which the player must bring the school grade to 90 or more
 * before the ending day. It allows only the vice principal and the librarian among special staff.
 * Its short tutorial explains overcrowding, then guides the player to the special faculty panel to
 * hire a librarian. The two overcrowding figures from Teacher are filled into both the hints text
 * and the tutorial text.
 */
namespace Scenario {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class PodOne : EndOfDayScenario {
        public override bool AllowVicePrincipal() {
            return true;
        }

        public override bool AllowGymCoach() {
            return false;
        }

        public override bool AllowLibrarian() {
            return true;
        }

        public override bool AllowClassWarfare() {
            return false;
        }

        public override bool AllowCop() {
            return false;
        }

        public override DateTime GetEndingDay() {
            return new DateTime(2017, 3, 4);
        }

        protected override int GetFruitcoins() {
            return 40000;
        }

        public override int GetIndex() {
            return 5;
        }

        public override string GetLevel() {
            return "John";
        }

        public override int GetNumBlocks() {
            return 5;
        }

        public override int GetNumStudents() {
            return 105;
        }

        public override ScenarioType getScenarioType() {
            return ScenarioType.PodOne;
        }

        public override School GetSchool() {
            return School.john;
        }

        public override DateTime GetStartingDay() {
            return new DateTime(2017, 2, 13);
        }

        public override void LoadDataLate() {
        }

        protected override bool IsSuccess() {
            // Only the grade counts here; pineapples and money play no part.
            return Money.instance.GetSchoolGrade() >= 90;
        }

        protected override bool IsFailure() {
            // Compares day-of-year numbers only, ignoring the year, so failure begins once the
            // scaled calendar reaches the ending day's position in the year.
            return TimeManager.instance.scaledRealTime.DayOfYear >= GetEndingDay().DayOfYear;
        }

        protected sealed override string getLoseReason() {
            var loc = "scenario_john_lose";
            var strings = new List<string>();
            strings.Add(getDuration());
            return Localizer.LookUp(loc, strings);
        }

        protected sealed override string getWinReason() {
            var loc = "scenario_john_win";
            var strings = new List<string>();
            // The grade is converted to a letter before it is placed in the win text.
            strings.Add(Util.GetLetterGrade(Money.instance.GetSchoolGrade()));
            return Localizer.LookUp(loc, strings);
        }

        protected override string GetLocalizationTag() {
            return "john";
        }

        public override float GetMaxZoom() {
            return 15f;
        }

        public override double GetBusDelay() {
            return 1;
        }

        public override float SchoolOpenTimeCompression() {
            return 4f;
        }

        /// <summary>
        /// Adds the grades figure first and the humanity figure second.
        /// </summary>
        protected override string getHints() {
            var loc = "hints";
            var strings = new List<string>();
            strings.Add(Util.GetStringFromInt(Teacher.overcrowdedGrades));
            strings.Add(Util.GetStringFromInt(Teacher.overcrowdedHumanity));
            return LookUp(loc, strings);
        }

        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents() {
            // The order is humanity first, grades second, the reverse of getHints; each string
            // list must match the placeholder order of its own template.
            var strings = new List<string>();
            strings.Add(Util.GetStringFromInt(Teacher.overcrowdedHumanity));
            strings.Add(Util.GetStringFromInt(Teacher.overcrowdedGrades));

            // This window has no trigger argument, unlike the windows that follow.
            var overcrowdedWindow = new TutorialStuff.TutorialWindow(LookUp("overcrowding", strings));
            var overcrowdedWindow2 = new TutorialStuff.TutorialWindow(LookUp("overcrowding_2"), overcrowdedWindow.isDone);

            // Starts after the second overcrowding window, once hiring is finished and its panel
            // is closed, and only if no classes have taken place yet.
            Func<bool> openLibrarianWindow = () => overcrowdedWindow2.isDone() && TeacherManager.instance.DoneHiring() && !PanelManager.instance.hiringPanel.gameObject.activeSelf && !Scheduler.ClassesHappened();
            Func<bool> closeLibrarianWindow = () => PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            // The ledger button is looked up once, when this list is built; First throws if no
            // special-faculty button exists. The arrow ends when the faculty panel opens.
            var librarianArrow = new TutorialStuff.TutorialArrow<LedgerButton>(Localizer.LookUp("click_here"), UnityEngine.Object.FindObjectsOfType<LedgerButton>().First(b => b.buttonType.Equals(LedgerButtonType.specialFaculty)).transform, openLibrarianWindow, closeLibrarianWindow);

            // Shares the arrow's start condition, so the librarian window and the arrow appear
            // together.
            Func<bool> librarianWindowTrigger = openLibrarianWindow;
            var librarianWindow = new TutorialStuff.TutorialWindow(LookUp("librarian"), librarianWindowTrigger);

            var ret = new List<TutorialStuff.TutorialThing>();
            ret.Add(overcrowdedWindow);
            ret.Add(overcrowdedWindow2);
            ret.Add(librarianArrow);
            ret.Add(librarianWindow);

            return ret;
        }
    }
}
