/*
 * Runs a tournament scenario with no end day, decided by counting home-team match results.
 * LoadLater subscribes UpdateScore and NoCoach to FruitbolManager events. Each game end adds to
 * numPlayed, and to numWon when the home side wins, then refreshes the objectives text and calls
 * CheckConditions so the IsSuccess and IsFailure overrides can settle the result. Save writes the
 * two counters into the save file under scenario-tagged keys, and LoadDataEarly reads them back.
 * GetTutorialEvents chains steps about athlete stats, the student list filter and hiring a gym
 * coach.
 */
using System;
using System.Collections.Generic;
using Fruitbol;
using Beebyte.Obfuscator;

namespace Scenario
{
    public class FruitCup : Scenario
    {
        [Skip]
        public FruitCup()
        {
        }

        [Skip]
        public const int numTotalMatches = 5;

        // To win, you must have this many wins
        [Skip]
        private const int winThreshold = 3;

        // number won by home team
        [Skip]
        private int numWon;

        // total number of matches played
        [Skip]
        private int numPlayed;

        [Skip]
        private int numLost
        {
            get
            {
                return numPlayed - numWon;
            }
        }

        [Skip]
        public bool isHatTrick
        {
            get
            {
                return numWon == numPlayed;
            }
        }

        [Skip]
        public override bool AllowCop()
        {
            return false;
        }

        [Skip]
        public override bool AllowGymCoach()
        {
            return true;
        }

        [Skip]
        public override bool AllowLibrarian()
        {
            return true;
        }

        [Skip]
        public override bool AllowVicePrincipal()
        {
            return true;
        }

        [Skip]
        public override int GetBathroomQuestWeight()
        {
            return 1;
        }

        [Skip]
        public override DateTime GetStartingDay()
        {
            return new DateTime(2017, 3, 20);
        }

        [Skip]
        public override bool HasEndDay()
        {
            return false;
        }

        [Skip]
        public override DateTime GetEndingDay()
        {
            throw new NotSupportedException();
        }

        [Skip]
        public override int GetIndex()
        {
            return 6;
        }

        [Skip]
        public override string GetLevel()
        {
            return "Stephen";
        }

        [Skip]
        protected override string GetLocalizationTag()
        {
            return "stephen";
        }

        [Skip]
        public override bool AllowClassWarfare()
        {
            return false;
        }

        [Skip]
        public override int GetNumBlocks()
        {
            return FruitCup.numTotalMatches;
        }

        [Skip]
        public override int GetNumStudents()
        {
            return 90;
        }

        [Skip]
        public override float SchoolOpenTimeCompression()
        {
            return 6f;
        }

        [Skip]
        public override School GetSchool()
        {
            return School.stephen;
        }

        [Skip]
        protected override int GetFruitcoins()
        {
            return 50000;
        }

        [Skip]
        public override ScenarioType getScenarioType()
        {
            return ScenarioType.FruitCup;
        }

        [Skip]
        protected override string getLoseReason()
        {
            return LookUp("lost_fruit_cup", new List<string>() { numLost.ToString() });
        }

        [Skip]
        protected override string getWinReason()
        {
            return LookUp("won_fruit_cup", new List<string>() { numWon.ToString() });
        }

        [Skip]
        protected override bool IsFailure()
        {
            return numLost >= winThreshold;
        }

        [Skip]
        protected override bool IsSuccess()
        {
            return numWon >= winThreshold;
        }

        [Skip]
        public override void Load()
        {
        }

        [Skip]
        public override void LoadLater()
        {
            FruitbolManager.instance.OnGameEnd += UpdateScore;
            FruitbolManager.instance.OnNoCoach += NoCoach;
            UpdateSpecialText();
        }

        [Skip]
        void UpdateScore()
        {
            ++numPlayed;
            if (FruitbolManager.instance.winner == FruitbolManager.Winner.home)
            {
                ++numWon;
            }

            UpdateSpecialText();
            CheckConditions();
        }

        [Skip]
        void UpdateSpecialText()
        {
            PanelManager.instance.scenarioObjectivesPanel.txtSpecialText.text = LookUp("matches_won", new List<string>() { numWon.ToString(), numLost.ToString() });
        }

        [Skip]
        void NoCoach()
        {
            UpdateSpecialText();
        }

        [Skip]
        protected override List<TutorialStuff.TutorialThing> GetTutorialEvents()
        {
            var showFruitbol = new TutorialStuff.TutorialWindow(LookUp("fruitbol_basics"));
            // Embeds FruitbolManager.winInfluence and loseInfluence through Util.GetStringFromInt.
            var showWinLoss = new TutorialStuff.TutorialWindow(LookUp("fruitbol_win_lose", new List<string>() { Util.GetStringFromInt(FruitbolManager.winInfluence), Util.GetStringFromInt(FruitbolManager.loseInfluence) }),
                showFruitbol.isDone);

            Func<bool> statsStart = showWinLoss.isDone;
            // The selected agent must be a Child, checked by the is test before the as cast. A
            // BollerStats built for that child with the keyGrip job must also report isAthlete.
            Func<bool> hasAthlete = () => SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent is Child && new BollerStats((SchoolAgentUI.SELECTED_AGENT.agent as Child), BollerStats.BollerJobType.keyGrip).isAthlete;
            var selectAthlete = new TutorialStuff.TutorialBox(LookUp("stats_matter"),
                statsStart,
                hasAthlete);

            Func<bool> clickedOK = selectAthlete.isDone;
            Func<bool> didntClick = () => PanelManager.instance.studentManagerPanel.gameObject.activeSelf;
            Func<bool> didClick = () => PanelManager.instance.studentManagerPanel.gameObject.activeSelf == false;
            // The last two triggers report the student manager panel being open and closed.
            var listButton = new TutorialStuff.TutorialLedgerButton(LedgerButtonType.students, statsStart, clickedOK, didntClick, didClick);

            // Needs statsStart as well, so opening the panel before the win/lose window finishes
            // does not start this arrow.
            Func<bool> smpStart = () => statsStart() && PanelManager.instance.studentManagerPanel.gameObject.activeSelf;
            Func<bool> isShowingAthletes = () => PanelManager.instance.studentManagerPanel.filterState == StudentManagerPanel.FilterState.athletes;
            Func<bool> smpEnd = () => PanelManager.instance.studentManagerPanel.gameObject.activeSelf == false;
            Func<bool> smpOpen = () => PanelManager.instance.studentManagerPanel.gameObject.activeSelf;
            var checkAthletes = new TutorialStuff.TutorialArrow<UIButton>(Localizer.LookUp("click_here"), PanelManager.instance.studentManagerPanel.chkShowAthletes.transform,
                smpStart,
                isShowingAthletes,
                smpEnd,
                smpOpen);

            // The entry arrow starts once the athlete filter is active and ends when selectAthlete
            // is done.
            var entryStart = isShowingAthletes;
            var clickEntryArrow = new TutorialStuff.SMPEntryArrow<Child>(entryStart, selectAthlete.isDone, smpEnd, smpOpen);

            var mouseover = new TutorialStuff.TutorialBox(LookUp("stats_mouseover"),
                selectAthlete.isDone,
                MousedOverAthleteTrait);

            Func<bool> hireCoachStart = mouseover.isDone;
            Func<bool> hasCoach = () => SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.gymCoach);
            var hireCoach = new TutorialStuff.TutorialBox(LookUp("coach"),
                hireCoachStart,
                hasCoach);

            // Both conditions include hireCoachStart, so neither holds before the mouseover step
            // is done.
            Func<bool> faculty_open = () => hireCoachStart() && PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            Func<bool> faculty_closed = () => hireCoachStart() && !PanelManager.instance.specialFacultyPanel.gameObject.activeSelf;
            var gymCoachButton = new TutorialStuff.TutorialLedgerButton(LedgerButtonType.specialFaculty, hireCoachStart, hasCoach, faculty_open, faculty_closed);
            var gotClass = new TutorialStuff.TutorialWindow(LookUp("failing"), hireCoach.isDone);
            // Raised through the OnFruitbolMaxTime event rather than a polled condition.
            var windowOpened = new TutorialStuff.TutorialWindow(LookUp("fruitbol_max_time"), ref TutorialManager.instance.OnFruitbolMaxTime);

            var returnValue = new List<TutorialStuff.TutorialThing>();
            returnValue.Add(showFruitbol);
            returnValue.Add(showWinLoss);
            returnValue.Add(selectAthlete);
            returnValue.Add(listButton);
            returnValue.Add(checkAthletes);
            returnValue.Add(clickEntryArrow);
            returnValue.Add(mouseover);
            returnValue.Add(hireCoach);
            returnValue.Add(gymCoachButton);
            returnValue.Add(gotClass);
            returnValue.Add(windowOpened);
            return returnValue;
        }

        [Skip]
        public override void Save()
        {
            base.Save();
            var tag = Util.saveFile + "?tag=scenario";
            ES2.Save(numPlayed, tag + "numPlayed");
            ES2.Save(numWon, tag + "numWon");
        }

        [Skip]
        public override void LoadDataEarly()
        {
            base.LoadDataEarly();
            var tag = Util.saveFile + "?tag=scenario";
            numPlayed = ES2.Load<int>(tag + "numPlayed");
            numWon = ES2.Load<int>(tag + "numWon");
            UpdateSpecialText();
        }

        [Skip]
        public override void LoadDataLate()
        {
        }

        [Skip]
        public override string getShortDescription()
        {
            return LookUp("short_desc", new List<string>() { winThreshold.ToString(), numTotalMatches.ToString() });
        }

        [Skip]
        protected override string CustomSunsetAnalytic()
        {
            return "wins: " + numWon;
        }

        [Skip]
        private bool MousedOverAthleteTrait()
        {
            var mo = GetMouseover<ChildAttributeEntry>();
            if (mo == null)
            {
                return false;
            }

            return mo.isFruitbol;
        }
    }
}
