/*
 * Base class for scenarios that are won by earning a fixed amount over the starting money before
 * the ending day. Progress is measured as current fruitcoins minus starting money, and the target
 * is the win threshold minus starting money. The same progress figure feeds the objectives label,
 * the win and lose texts, and the success and failure checks. The members are sealed, so
 * subclasses can change only the threshold and the values it depends on.
 */
namespace Scenario {
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class MoneyThresholdScenario : EndOfDayScenario {
        int earnedFruitcoins { get { return Money.instance.fruitcoins - GetStartingMoney(); } }
        /// <summary>
        /// If GetStartingMoney returned 40000 and the threshold were 41000, winDelta would be 1000.
        /// </summary>
        int winDelta { get { return GetWinThreshold() - GetStartingMoney(); } }

        protected abstract int GetWinThreshold();

        public sealed override string getShortDescription() {
            var loc = "short_desc";
            var strings = new List<string>();
            strings.Add(winDelta.ToString());
            return LookUp(loc, strings);
        }

        protected sealed override string getLoseReason() {
            var loc = "money_threshold_lose";
            var strings = new List<string>();
            strings.Add(getDuration());
            strings.Add(Util.GetMoneyString(earnedFruitcoins, false));
            return Localizer.LookUp(loc, strings);
        }

        protected sealed override string getWinReason() {
            var loc = "money_threshold_win";
            var strings = new List<string>();
            strings.Add(Util.GetMoneyString(earnedFruitcoins, false));
            return Localizer.LookUp(loc, strings);
        }

        /// <summary>
        /// Updates the objectives label before the base class checks for a win or a loss.
        /// </summary>
        protected sealed override void CheckConditions() {
            SetEarnedFruitcoins();
            base.CheckConditions();
        }

        /// <summary>
        /// With earnings of -250 and a winDelta of 1000, the label shows "-$250" in red, then " /
        /// $1000".
        /// </summary>
        void SetEarnedFruitcoins() {
            string earned;
            if (earnedFruitcoins < 0)
                earned = ColorManager.ColorSomeWords("-$" + (earnedFruitcoins * -1), ColorManager.Red);
            else
                earned = "$" + earnedFruitcoins;
            PanelManager.instance.scenarioObjectivesPanel.txtSpecialText.text = earned + " / $" + winDelta;
        }

        public sealed override void LoadDataLate() {
            SetEarnedFruitcoins();
        }

        protected sealed override bool IsSuccess() {
            return earnedFruitcoins >= winDelta;
        }

        protected sealed override bool IsFailure() {
            // Loses on or after the ending date, judged by calendar date alone, while earnings are
            // still below the target.
            return TimeManager.instance.scaledRealTime.Date >= GetEndingDay().Date && earnedFruitcoins < winDelta;
        }

        public sealed override void LoadLater() {
            SetEarnedFruitcoins();
        }
    }
}
