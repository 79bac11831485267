/*
 * Defines a large-school scenario with most special staff allowed and no tutorial steps. It is won
 * when the school grade reaches 90 or more and no pineapples remain, and it is lost once the final
 * day arrives. Winning saves a flag under the GAMEOVER tag and marks the credits as reached
 * without giving up.
 */
namespace Scenario {
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class NPLBehind : EndOfDayScenario {
        public override bool AllowClassWarfare() {
            return false;
        }

        public override bool AllowCop() {
            return true;
        }

        public override bool AllowGymCoach() {
            return true;
        }

        public override bool AllowLibrarian() {
            return true;
        }

        public override bool AllowVicePrincipal() {
            return true;
        }

        public override int GetBathroomQuestWeight() {
            return 1;
        }

        public override double GetBusDelay() {
            return 1;
        }

        /// <summary>
        /// Speeds up time by a factor of 4 while school is open; the base class applies this.
        /// </summary>
        public override float SchoolOpenTimeCompression() {
            return 4f;
        }

        protected override int GetFruitcoins() {
            return 40000;
        }

        public override int GetIndex() {
            return 8;
        }

        public override string GetLevel() {
            return "Henry";
        }

        public override int GetNumBlocks() {
            return 5;
        }

        protected override string getLoseReason() {
            return LookUp("lose");
        }

        protected override string getWinReason() {
            return LookUp("win");
        }

        protected override string GetLocalizationTag() {
            return "markov";
        }

        public override int GetNumStudents() {
            return 105;
        }

        public override ScenarioType getScenarioType() {
            return ScenarioType.NPLBehind;
        }

        public override School GetSchool() {
            return School.markov;
        }

        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents() {
            // Returns an empty list, so no tutorial steps run in this scenario.
            return new List<TutorialStuff.TutorialThing>();
        }

        /// <summary>
        /// Left empty: there is nothing to restore after loading.
        /// </summary>
        public override void LoadDataLate() {
        }

        public override DateTime GetStartingDay() {
            return new DateTime(2017, 5, 1);
        }

        public override DateTime GetEndingDay() {
            return new DateTime(2017, 6, 23);
        }

        public override float GetMaxZoom() {
            return 15f;
        }

        protected override bool IsSuccess() {
            // Both conditions must hold: a grade of at least 90 and an empty pineapple list.
            return Money.instance.GetSchoolGrade() >= 90 && StudentManager.instance.pineapples.Count == 0;
        }

        protected override bool IsFailure() {
            // Fails whenever IsFinalDay reports true, whatever the grade is on that day.
            return IsFinalDay();
        }

        protected override void SpecialWinThing() {
            // Writes true under the GAMEOVER tag of the current save file.
            ES2.Save(true, Util.saveFile + "?tag=GAMEOVER");
            CreditsScreen.gaveUp = false;
        }
    }
}
