/*
 * Static registry that fixes the order of all scenarios and keeps the current index and the
 * furthest unlocked index in static fields. On Awake, the scene component resolves the scenario
 * from the active scene, replaces its list entry with a new instance of the same type, calls Load
 * and carries the sandbox and million flags across. Start calls LoadLater, and LoadTutorial runs
 * after the first frame ends. Save/Load and SaveFresh/LoadFresh keep the indices under separate
 * key prefixes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Collections;

namespace Scenario{
	public class ScenarioManager : MonoBehaviour, ISaver {
		
		public static ScenarioManager instance;
		/// <summary>
		/// List position is the scenario index. Awake indexes this list with GetIndex(), so each
		/// scenario's GetIndex must equal its position.
		/// </summary>
		private static List<Scenario> _scenarios = new List<Scenario>(new Scenario[] {
			new TheBasics(),
			new DoNotLose(),
			new MakeMoney(),
			new HyperspaceInhibitorField(),
			new IxmelixScenario(),
			new PodOne(), 
			new FruitCup(),
			new DestroyTheUnion(),
			new NPLBehind()
		});
		private static int scenarioIndex = 0;
		/// <summary>
		/// Furthest unlocked index. SetIndex only allows indices up to this one.
		/// </summary>
		private static int maxIndex = 0;


		public static List<Scenario> scenarios {
			get { return _scenarios; }
		}

		public static int GetMaxIndex()
		{
			return maxIndex;
		}

		public static Scenario currentScenario {
			get { return _scenarios[scenarioIndex]; }
		}

		public static List<Scenario> previousScenarios {
			// Excludes maxIndex itself, so this is empty while maxIndex is 0.
			get { return _scenarios.GetRange(0, maxIndex); }
		}

		public static bool IncrementScenarioIndex()
		{
			// Returns false at the last scenario. maxIndex advances only when playing at the
			// unlock frontier; for example, replaying index 1 with max 3 moves to 2 and leaves max
			// at 3.
			if (scenarioIndex < _scenarios.Count-1)
			{
				scenarioIndex++;
				if(maxIndex == scenarioIndex-1)
				{
					maxIndex = scenarioIndex;
				}
				return true;
			}
			return false;
		}

		public static bool SetIndex(int index)
		{
			if(index <= maxIndex)
			{
				scenarioIndex = index;
				return true;
			}
			return false;
		}

		public static bool DebugIndex(int index)
		{
			// Unlike SetIndex, this ignores unlocks and also sets maxIndex to the chosen index.
			if(index < _scenarios.Count)
			{
				scenarioIndex = index;
				maxIndex = index;
				return true;
			}
			return false;
		}

		public static void Reset()
		{
			scenarioIndex = 0;
			maxIndex = 0;
		}
		
		void Awake ()
		{
			instance = this;
			string sceneName = SceneManager.GetActiveScene().name;
			// Captured before the entry is replaced and reapplied after Load.
			var isSandbox = currentScenario.isSandbox;
			var isMillion = currentScenario.isMillion;
			if(currentScenario.GetLevel() != sceneName)
			{
				// First throws if no scenario's level matches the scene. Setting maxIndex here
				// makes the scene's scenario the furthest unlocked.
				scenarioIndex = _scenarios.First(s=>s.GetLevel() == sceneName).GetIndex();
				maxIndex = scenarioIndex;
			}
			_scenarios[scenarioIndex] = Util.GetNewObject<Scenario>(currentScenario.GetType());
			currentScenario.Load();
			currentScenario.isSandbox = isSandbox;
			currentScenario.isMillion = isMillion;
		}

		void Start ()
		{
			SpecialFacultyManager.instance.Init ();
			currentScenario.LoadLater ();
			StartCoroutine (LateStart ());
		}

		IEnumerator LateStart() {
			yield return new WaitForEndOfFrame(); //wait for things to gain referneces to scenario.
			currentScenario.LoadTutorial ();
		}

		void Update ()
		{
			// Runs the bankruptcy test every frame.
			currentScenario.IsBankrupt();
		}

		public void Save()
		{
			ES2.Save(scenarioIndex, GetPath() + "_index");
			ES2.Save(maxIndex, GetPath() + "_max");
			ES2.Save(currentScenario.isSandbox, GetPath() + "_sandbox");
			ES2.Save(currentScenario.isMillion, GetPath() + "_million");
			currentScenario.Save();

		}

		public static void Load()
		{

			// The indices are restored first, so the flags below land on the scenario just loaded.
			scenarioIndex = ES2.Load<int>(GetPath() + "_index");
			maxIndex = ES2.Load<int>(GetPath() + "_max");
			currentScenario.isSandbox = ES2.Load<bool>(GetPath() + "_sandbox");
			currentScenario.isMillion = ES2.Load<bool>(GetPath() + "_million");
		}

		public static void SaveFresh()
		{
			// Fresh-level keys are kept apart from the "scenarioManager" keys that Save writes.
			ES2.Save(scenarioIndex, Util.saveFile + "?tag=freshLevel_index");
			ES2.Save(maxIndex, Util.saveFile + "?tag=freshLevel_max");
		}

		public static void LoadFresh()
		{
			var path = Util.saveFile + "?tag=freshLevel";
			scenarioIndex = ES2.Load<int>(path + "_index");
			maxIndex = ES2.Load<int>(path + "_max");
		}

		public int GetLoadedIndex()
		{
			return ES2.Load<int>(GetPath()+"_index");
		}

		public int GetFreshIndex()
		{
			var path = Util.saveFile + "?tag=freshLevel_index";
			return ES2.Load<int>(path);
		}

		private static string GetPath()
		{
			return Util.saveFile + "?tag=scenarioManager";
		}

		public string GetTag(object o) {
			return "scenarioManager";
		}
	}
}
