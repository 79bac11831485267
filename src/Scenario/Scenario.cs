/*
 * Abstract base for one playable level. Subclasses supply the school, student count, dates,
 * starting money, allowed features, tutorials and win and lose tests. The base turns these into
 * localized descriptions, a daily bell schedule, saved per-scenario flags and analytics events.
 * CheckConditions runs the bankruptcy test first, then success, then failure. A win advances
 * ScenarioManager's shared index, and every end sets isDone before saving a fresh level. Start
 * records startTime, which EndAnalytic later uses to report how long the run took.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TutorialStuff;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

namespace Scenario {
	public abstract class Scenario  : ISaver{
		/// <summary>
		/// LoadDataEarly overwrites this only when its key exists, so saves without the key keep
		/// the default of true.
		/// </summary>
		public bool isSocialist = true;
		private bool _tutorialsEnabled = true;
		private List<TutorialThing> _tutorialThings = new List<TutorialThing>();
		private DateTime startTime;
		/// <summary>
		/// Set by CheckSuccess, CheckFail and IsBankrupt, and reported by EndAnalytic as "won".
		/// </summary>
		public bool isDone;
		private int _numTeachersFired;
		public bool isSandbox;
		/// <summary>
		/// When set, GetStartingMoney returns 1,000,000 instead of GetFruitcoins.
		/// </summary>
		public bool isMillion;

		public sealed override string ToString()
		{
			return getShortDescription();
		}

		//The below methods are used to configure the scenarios
		#region Scenario Setup
		public abstract ScenarioType getScenarioType();
		protected abstract bool IsSuccess();
		protected abstract bool IsFailure();

		
		public abstract School GetSchool();
		public abstract int GetNumStudents();
		public abstract string GetLevel();

		public virtual List<SubjectType> GetRestrictedSubjects()
		{
			return new List<SubjectType>();
		}

		/// <summary>
		/// Compares calendar dates only, so any time of day on the ending day counts.
		/// </summary>
		protected bool IsFinalDay()
		{
			return GetEndingDay().Date == TimeManager.instance.scaledRealTime.Date;
		}
		public virtual double GetBusDelay()
		{
			return 3;
		}

		public abstract void Load();

		public abstract DateTime GetStartingDay();
		public abstract DateTime GetEndingDay();
		protected abstract int GetFruitcoins();

		public abstract int GetNumBlocks();
		public abstract bool AllowVicePrincipal();
		public abstract bool AllowLibrarian();
		public abstract bool AllowGymCoach();
		public abstract bool AllowCop();
		public virtual float GetRichWeight()
		{
			return .1f;
		}
		#region wowee
		public virtual bool AllowClassWarfare()
		{
			return true;
		}

		public virtual bool AllowParentPhoneCalls()
		{
			return true;
		}

		public virtual bool AllowSupplies()
		{
			return true;
		}

		/// <summary>
		/// True if at least one of the four special faculty roles is allowed.
		/// </summary>
		public bool AllowSpecialFaculty()
		{
			return AllowGymCoach() || AllowLibrarian() || AllowVicePrincipal() || AllowCop();
		}

		public virtual bool AllowLunch()
		{
			return true;
		}

		public virtual bool AllowAdjustSalary()
		{
			return true;
		} 

		public virtual bool AllowFire()
		{
			return true;
		}

		public virtual bool AllowRecharge()
		{
			return true;
		}

		public virtual bool ShowRechargePanel()
		{
			return true;
		}

		public virtual bool AllowAutoHack()
		{
			return true;
		}
		public virtual bool ForceSpellFailure()
		{
			return false;
		}
		public virtual bool ForceSpellSuccess()
		{
			return false;
		}
		
		public virtual bool AllowTeacherSelection()
		{
			return true;
		}

		public virtual bool AllowHiring()
		{
			return true;
		}

		public virtual bool AllowBudget()
		{
			return true;
		}

		public virtual bool AllowLasers()
		{
			return true;
		}

		public virtual int GetXP()
		{
			return 1;
		}
		public virtual float GetSchoolQuest()
		{
			return .2f;
		}
		public virtual int GetMinStartingSalary()
		{
			return 30;
		}


	

		#endregion
		#endregion

		protected void CheckSuccess()
		{
			if (IsSuccess())
			{
				if (SteamAchievements.instance != null && SteamAchievements.instance.OnScenarioWin != null)
				{
					SteamAchievements.instance.OnScenarioWin();
				}

				// IncrementScenarioIndex returns false when this is already the last scenario, so
				// isFinal marks that no next scenario exists; the index is advanced before
				// Loader.SaveFreshLevel runs.
				bool isFinal = !ScenarioManager.IncrementScenarioIndex();
				PanelManager.instance.endScreen.Init(getWinReason(), true, isFinal);
				// isDone is set before EndAnalytic, so a win is reported with "won" true.
				isDone = true;
				Loader.SaveFreshLevel();
				SpecialWinThing();
				EndAnalytic();
			}
		}

		protected virtual void SpecialWinThing()
		{

		}

		protected void CheckFail()
		{
			if (IsFailure())
			{
				PanelManager.instance.endScreen.Init(getLoseReason(), false, false);
				// EndAnalytic runs before isDone is set, so a loss reaches analytics with "won"
				// false.
				EndAnalytic();
				isDone = true;
				Loader.SaveFreshLevel();
			}
		}

		protected virtual void CheckConditions()
		{
			// Skipped in sandbox and for a fresh-level load. IsBankrupt shows its own end screen,
			// so success and failure are only tested while money is above zero. Failure is tested
			// only if success did not finish the scenario.
			if (isSandbox || Loader.loadType == Loader.LoadType.freshLevel)
			{
				return;
			}
			if (!IsBankrupt())
			{
				CheckSuccess();
				if (!isDone)
				{
					CheckFail();
				}
			}
		}

		protected bool AgentSelected<T>() where T : SchoolAgent
		{
			return SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent is T;
		}
		/// <summary>
		/// True only on the frame the left mouse button goes down while the hovered object has a T
		/// component.
		/// </summary>
		protected bool Clicked<T>()
		{
			return Input.GetMouseButtonDown(0) && IsMouseover<T>();
		}

		protected T GetMouseover<T>() where T : class
		{
			// Returns null when nothing is hovered.
			if (UICamera.hoveredObject == null)
			{
				return null;
			}
			return UICamera.hoveredObject.GetComponent<T>();
		}
		protected bool IsMouseover<T>()
		{
			return UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<T>() != null;
		}

		protected bool NotInterrupting()
		{
			// True when no tutorial step is active, including when the list is empty.
			return tutorialThings.Count(t => t.isActive) == 0;
		}


		protected bool isMaxScenario
		{
			// True when this scenario is the furthest one unlocked.
			get { return GetIndex() == ScenarioManager.GetMaxIndex();}
		}

		public string lightmapDirectory {
			get { return GetSchool().lightmapDirectory; }
		}

		protected bool doSpecialRule {
			// True in sandbox, or when tutorials are off either globally or for this scenario.
			get { return isSandbox || !tutorialsEnabled; }
		}

		public int numTeachersFired {
			get { return _numTeachersFired; }
		}

		public bool tutorialsEnabled {
			// Tutorials count as enabled only if both TutorialManager.doTutorial and the local
			// flag are true.
			get { return TutorialManager.doTutorial && _tutorialsEnabled; }
			set {
				_tutorialsEnabled = value;
				// Only turning tutorials off has side effects: the tutorial manager is told to
				// ignore it and the achievement hook fires. Setting true only stores the flag.
				if (!_tutorialsEnabled) {
					TutorialManager.instance.IgnoreTutorial();
					if (SteamAchievements.instance != null && SteamAchievements.instance.OnDisableTutorial != null) {
						SteamAchievements.instance.OnDisableTutorial();
					}
				}
			}
		}

		public bool isCorrectScenario {
			get {
				// True when the active Unity scene is this scenario's level.
				return SceneManager.GetActiveScene().name == GetLevel();
			}
		}


		protected abstract string GetLocalizationTag();
		public abstract int GetIndex();

		public List<TutorialThing> tutorialThings {
			get { return _tutorialThings; }
		}

		public virtual string getLongDescription()
		{
			return getHints();
		}
		protected abstract List<TutorialThing> GetTutorialEvents();

		public string getStudents()
		{
			string key = "scenario_num_students";
			List<string> args = new List<string>();
			args.Add(GetNumStudents().ToString());
			return Localizer.LookUp(key, args);

		}

		public string getDuration()
		{
			string str;
			// Counts school days from start to end inclusive, then subtracts each Saturday or
			// Sunday after the start day; the start day itself is never tested. The loop needs the
			// ending day reachable from the starting day by adding whole days. Example: Monday the
			// 1st to Friday the 12th gives 11 + 1 = 12 days, minus the 6th and 7th, so 10 days,
			// shown as "2 weeks".
			if (HasEndDay())
			{
				int weeks;
				int days = (GetEndingDay() - GetStartingDay()).Days + 1;
				DateTime n = GetStartingDay();
				while (!n.Equals(GetEndingDay())) {
					n = n.AddDays(1);
					if (n.DayOfWeek.Equals(DayOfWeek.Saturday) || n.DayOfWeek.Equals(DayOfWeek.Sunday)) {
						days--;
					}
				}
				// Whole multiples of five school days are shown as weeks; any other count, such as
				// 3, is shown as days.
				if (days % 5 == 0)
				{
					weeks = days / 5;
					if (weeks == 1)
					{
						str = weeks + " " + Localizer.LookUp("week");
					}
					else
					{
						str = weeks + " " + Localizer.LookUp("weeks");

					}
					
				}
				else
				{
					if (days == 1)
					{
						str = days + " " + Localizer.LookUp("day");

					}
					else
					{
						str = days + " " + Localizer.LookUp("days");

					}
					
				}
			}
			else
			{
				str = Localizer.LookUp("no_time_limit");
			}
			return str;
		}

		public abstract void LoadDataLate();

		/// <summary>
		/// Called by ScenarioManager after the end of a frame. A loaded game turns tutorials off
		/// and keeps the current list; any other load builds the list from GetTutorialEvents.
		/// </summary>
		public void LoadTutorial()
		{
			if (Loader.loadType == Loader.LoadType.loadedGame)
			{
				_tutorialsEnabled = false;
			}
			else
			{
				_tutorialThings = GetTutorialEvents();
			}
		}

		public virtual void LoadLater()
		{

		}

		public void FiredAnotherTeacher()
		{
			_numTeachersFired++;
		}

		public virtual void Save()
		{
			// Every key shares this prefix. The suffixes must match those read in LoadDataEarly;
			// note that "numFired" has no leading underscore.
			string path = Util.saveFile + "?tag=scenario";
			ES2.Save(isSandbox, path + "_sandbox");
			ES2.Save(isMillion, path + "_million");
			ES2.Save(_numTeachersFired, path + "numFired");
			ES2.Save<bool>(isSocialist, path + "_socialist");
		}
		public virtual void LoadDataEarly()
		{
			string path = Util.saveFile + "?tag=scenario";
			isSandbox = ES2.Load<bool>(path + "_sandbox");
			isMillion = ES2.Load<bool>(path + "_million");
			_numTeachersFired = ES2.Load<int>(path + "numFired");
			string socPath = path + "_socialist";
			// Only the socialist flag is guarded by an existence check; the other three keys are
			// loaded without one.
			if (ES2.Exists(socPath)) {
				isSocialist = ES2.Load<bool>(path + "_socialist");
			}

		}
		public virtual void Start()
		{
			// EndAnalytic measures the run's duration from this timestamp.
			startTime = DateTime.Now;
			StartAnalytic();
			SetPathfinding();
		}

		private void SetPathfinding()
		{
			// Under 60 students allows 100 pathfinding iterations per frame; 60 or more allows
			// 500.
			if (GetNumStudents() < 60)
			{
				UnityEngine.NavMesh.pathfindingIterationsPerFrame = 100;
			}
			else
			{
				UnityEngine.NavMesh.pathfindingIterationsPerFrame = 500;
			}
		}

		public string GetMap() {
			return GetSchool().map;
		}

		public string getSchoolName() {
			return GetSchool().schoolName;
		}

		public string getDistrictName() {
			return GetSchool().districtName;
		}

		public string getTeam() {
			return GetSchool().team;
		}

		public string GetTag(object o){
			return "scenario";
		}

		public string GetMapDone() {
			return GetMap() + "Done";
		}

		public virtual bool HasEndDay() {
			return true;
		}

		public int GetStartingMoney() {
			if (isMillion) {
				return 1000000;
			} else {
				return GetFruitcoins();
			}
		}

		public bool IsBankrupt() {
			// Zero or negative funds end the scenario. This method shows the end screen and fires
			// the achievement hook on every call while bankrupt, and ScenarioManager.Update calls
			// it every frame.
			if (Money.instance.fruitcoins <= 0) {
				PanelManager.instance.endScreen.Init(Localizer.LookUp("scenario_bankrupt"), false, false);
				this.isDone = true;
				if (SteamAchievements.instance != null && SteamAchievements.instance.OnBankruptcy != null) {
					SteamAchievements.instance.OnBankruptcy();
				}
				return true;
			}
			return false;

		}

		public void ScheduleEvents(DateTime date) {

			var time = TimeManager.instance;

			//Open the school
			DateTime enumDT = date;
			// Strips the time of day, then sets 6:45 AM as the opening time.
			enumDT = new DateTime(enumDT.Year, enumDT.Month, enumDT.Day);
			enumDT = enumDT.AddHours(6);
			enumDT = enumDT.AddMinutes(45);

			const int busDelay = 5; //minutes
			int numBlocks = GetNumBlocks();
			time.scheduleEventOnDay(SchoolEventType.SchoolOpen, date, enumDT.ToShortTimeString());
			// The first bell is at 6:55 AM. From there, busTime's 525 minutes run to the fixed
			// 3:40 PM close.
			enumDT = enumDT.AddMinutes(10); //10 minutes later, the bell
			// Takes the Block values below numBlocks. Each Block is cast to the SchoolEventType
			// with the same numeric value.
			var blocks = ((Block[])Enum.GetValues(typeof(Block))).Where(b => (int)b < numBlocks);
			// The first half rounds up. For example, 5 blocks give Round(2.5) = 3, so the day runs
			// 3 blocks, lunch, then 2 blocks.
			int halfway = (int)Math.Round(blocks.Count() / 2f, MidpointRounding.AwayFromZero);
			var firstHalf = blocks.Take(halfway).Select(b => (SchoolEventType)b);
			// Built by excluding the first half's values rather than by skipping, so the split
			// holds whatever order the enum has.
			var secondHalf = blocks.Where(b => !firstHalf.Contains((SchoolEventType)b)).Select(b => (SchoolEventType)b);
			var blockEvents = new List<SchoolEventType>();
			blockEvents.AddRange(firstHalf);
			if (AllowLunch()) {
				blockEvents.Add(SchoolEventType.Lunch);
			}
			blockEvents.AddRange(secondHalf);
			//Now, the bell times. We subtract all school bell, and bus delays to
			//figure out how much change there is between the bell times. We divide
			//this change by the number of blocks to determine the delay. Thus, the
			//school bell always closes at the same time.
			const int busTime = 525;
			int calcNumBlocks = numBlocks + 1; //account for started school bell
			int busUsed = calcNumBlocks * busDelay; //number of minutes the bus eats up
			int remainingMinutes = busTime - busUsed; //number of minutes remaining
			int numBells = (numBlocks + 1);
			// Example with 5 blocks: 6 bells use 30 bus minutes, leaving 495; 495 / 6 is 82 after
			// integer division.
			int bellDelay = remainingMinutes / numBells;
			for (int i = 0; i < blockEvents.Count; i++) {
				// Each event at index up to calcNumBlocks gets a ClassEnd, then a 5-minute gap
				// before it starts.
				if (i <= calcNumBlocks) {
					time.scheduleEventOnDay(SchoolEventType.ClassEnd, date, enumDT.ToShortTimeString());
					enumDT = enumDT.AddMinutes(busDelay);
				}
				time.scheduleEventOnDay(blockEvents[i], date, enumDT.ToShortTimeString());
				enumDT = enumDT.AddMinutes(bellDelay);
			}

			//Close the school
			time.scheduleEventOnDay(SchoolEventType.SchoolClose, date, "3:40 PM");

			//End of the week
			if (date.DayOfWeek.Equals(DayOfWeek.Friday)) {
				time.scheduleEventOnDay(SchoolEventType.WeekEnd, date, "4:00 PM");
			}

		}
			
		public virtual void MorphHappened(Student oldStudent, Student newStudent) {
			
		}

		public virtual void OnEntryClick() {

		}

		protected abstract string getWinReason();
		protected abstract string getLoseReason();
		#region Description
		public virtual string getShortDescription()
		{
			return LookUp("short_desc");
		}

		protected string LookUp(string tag) {
			// Keys have the form "scenario_" + localization tag + "_" + suffix, so every subclass
			// must supply matching localization entries.
			return Localizer.LookUp("scenario_" + GetLocalizationTag() + "_" + tag);
		}

		protected string LookUp(string tag, List<string> args) {
			return Localizer.LookUp("scenario_" + GetLocalizationTag() + "_" + tag, args);
		}

		public string getName()
		{
			return LookUp("name");
		}

		protected virtual string getHints()
		{
			return LookUp("hints");
		}

		#endregion

		public virtual float GetMaxZoom() {
			return 10;
		}

		public virtual float SchoolOpenTimeCompression() {
			return 10;
		}

		public virtual int GetBathroomQuestWeight() {
			return 3;
		}

		public virtual float PercentPineapples()
		{
			return .6f;
		}


		private void Analyze(string key, Dictionary<string, object> args) {
			// Adds to the caller's dictionary, so callers must not use the keys "scenario" or
			// "version", because Dictionary.Add throws on a duplicate key.
			args.Add("scenario", GetIndex());
			args.Add("version", VersionManager.version);
			bool inEditor = Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;
			// Events are sent only outside the macOS and Windows editors.
			if (!inEditor) {
				AnalyticsResult result = Analytics.CustomEvent("scenario_"+key, args);
				Debug.Log("Analytic result: " + result.ToString());
			}
		}

		private void EndAnalytic() {
			DateTime now = DateTime.Now;
			TimeSpan duration = now.Subtract(startTime);
			var args = new Dictionary<string, object>{
				{"won", isDone},
				{"start", startTime.ToString("MM/dd/yyyy, hh:mm:ss")},
				{"duration", duration.ToString()},
				{"misc", CustomEndAnalytic()}
			};
			Analyze("game_over", args);
		}

		protected virtual string CustomEndAnalytic() {
			return "";
		}

		public void SunsetAnalytic() {
			// Takes a snapshot of the day's grade, budget, change in money and influence; the
			// scaled in-game date labels it.
			var args = new Dictionary<string, object>{
				{"day", TimeManager.instance.scaledRealTime.ToShortDateString()},
				{"tutorial_enabled", this.tutorialsEnabled},
				{"average", Money.instance.GetSchoolGrade()},
				{"budget", Money.instance.fruitcoins},
				{"delta", Money.instance.GetTotal()},
				{"influence", Influence.instance.influence},
				{"misc", CustomSunsetAnalytic()}
			};
			Analyze("sunset", args);
		}

		protected virtual string CustomSunsetAnalytic() {
			return "";
		}

		private void StartAnalytic() {
			var args = new Dictionary<string, object>{
				{"startTime", DateTime.Now.ToString("dd/MM/yyyy, hh:mm:ss")},
				{"tutorial_enabled", this.tutorialsEnabled},
				{"load_type", Loader.loadType.ToString()},
				{"sandbox", isSandbox},
				{"1M", isMillion}
			};
			Analyze("start", args);

		}

	}
}
