/*
 * Subclasses check win and loss once per sunset and, unlike the base check, still run on a
 * fresh-level load.
 */
namespace Scenario{
public abstract class EndOfDayScenario : Scenario {
		public sealed override void Load()
		{
			Scheduler.instance.ScenarioSunset += CheckConditions;
		}

		protected override void CheckConditions()
		{
			if (isSandbox)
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
	}
}
