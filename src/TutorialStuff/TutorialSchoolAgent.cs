/*
 * This arrow sleeps while a SchoolAgent of type T is selected and resumes once no such agent is
 * selected.
 */
namespace TutorialStuff
{
	public class TutorialSchoolAgent<T>: TutorialArrow<T> where T: SchoolAgent
	{
		public TutorialSchoolAgent(string text, System.Func<bool> startTrigger) :
			base(text, null, startTrigger, () => true)
		{
			// These lambdas call the virtual methods at check time, so subclass overrides take
			// effect.
			sleepTrigger = () => SpecialSleep();
			resumeTrigger = () => SpecialResume();
		}

		protected override bool SpecialSleep()
		{
			return SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent is T;
		}

		protected override bool SpecialResume()
		{
			return !SpecialSleep();
		}
	}
}
