/*
 * Runs a multi-day end-of-day scenario with no failure condition of its own: IsFailure always
 * returns false. IsSuccess needs the current day of the month to match the ending day while
 * Money.instance.fruitcoins is above zero. The vice principal is the only optional staff allowed;
 * supplies and class warfare are switched off, and two subjects are restricted. GetTutorialEvents
 * chains four school-quest steps, two of which are driven by TutorialManager events instead of
 * polled conditions.
 */
using System;
using System.Collections.Generic;
using Beebyte.Obfuscator;

namespace Scenario
{
    public class HyperspaceInhibitorField : EndOfDayScenario
    {
        [Skip]
        protected override int GetFruitcoins()
        {
            return 17000;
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
        public override string GetLevel()
        {
            return "Frederick";
        }

        [Skip]
        public override int GetNumStudents()
        {
            return 36;
        }

        [Skip]
        public override DateTime GetStartingDay()
        {
            return new DateTime(2016, 11, 28);
        }

        [Skip]
        public override DateTime GetEndingDay()
        {
            return new DateTime(2016, 12, 2);
        }

        [Skip]
        protected override bool IsFailure()
        {
            return false;
        }

        [Skip]
        protected override bool IsSuccess()
        {
            return TimeManager.instance.scaledRealTime.Day == GetEndingDay().Day && Money.instance.fruitcoins > 0;
        }

        [Skip]
        public override double GetBusDelay()
        {
            return 14;
        }

        [Skip]
        public override int GetIndex()
        {
            return 3;
        }

        [Skip]
        protected override string getHints()
        {
            return LookUp("hints", new List<string>() { 1.ToString() });
        }

        [Skip]
        public override ScenarioType getScenarioType()
        {
            return ScenarioType.HyperspaceInhibitors;
        }

        [Skip]
        public override int GetNumBlocks()
        {
            return 3;
        }

        [Skip]
        public override bool AllowSupplies()
        {
            return false;
        }

        [Skip]
        public override bool AllowClassWarfare()
        {
            return false;
        }

        [Skip]
        public override bool AllowVicePrincipal()
        {
            return true;
        }

        [Skip]
        public override bool AllowLibrarian()
        {
            return false;
        }

        [Skip]
        public override bool AllowGymCoach()
        {
            return false;
        }

        [Skip]
        public override bool AllowCop()
        {
            return false;
        }

        [Skip]
        public override List<SubjectType> GetRestrictedSubjects()
        {
            return new List<SubjectType>
            {
                SubjectType.Cantaloupian,
                SubjectType.Science
            };
        }

        [Skip]
        public override School GetSchool()
        {
            return School.frederick;
        }
        [Skip]
        public override void LoadDataLate()
        {
        }

        [Skip]
        protected override string GetLocalizationTag()
        {
            return "frederick";
        }

        [Skip]
        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents()
        {
            // The quest box starts once at least one school quest is active and ends when the home
            // event panel opens.
            Func<bool> hasTask = () => SchoolQuestManager.instance.activeEvents.Count > 0;
            Func<bool> questWindowOpen = () => PanelManager.instance.homeEventPanel.gameObject.activeSelf;
            var newSchoolQuest = new TutorialStuff.TutorialBox(Localizer.LookUp("scenario_frederick_new_school_quest"), hasTask, questWindowOpen);

            // The arrow shows only while newSchoolQuest is active and ends on the same panel-open
            // condition.
            Func<bool> questButtonStart = () => newSchoolQuest.isActive;
            var clickQuestButton = new TutorialStuff.TutorialArrow<UIButton>("Click here", TutorialManager.instance.btnSchoolQuest.transform, questButtonStart, questWindowOpen);

            // Starts after the arrow is done and is driven by the OnIgnoreQuest event.
            var ignoreQuest = new TutorialStuff.TutorialBox(Localizer.LookUp("scenario_frederick_ignore"),
                clickQuestButton.isDone,
                ref TutorialManager.instance.OnIgnoreQuest,
                true,
                true);

            // Raised through OnSpellCast, independently of the other three steps.
            var didntFinishQuest = new TutorialStuff.TutorialWindow(Localizer.LookUp("scenario_frederick_fail"), ref TutorialManager.instance.OnSpellCast);

            var returnValue = new List<TutorialStuff.TutorialThing>();
            returnValue.Add(newSchoolQuest);
            returnValue.Add(clickQuestButton);
            returnValue.Add(ignoreQuest);
            returnValue.Add(didntFinishQuest);

            return returnValue;
        }
    }
}
