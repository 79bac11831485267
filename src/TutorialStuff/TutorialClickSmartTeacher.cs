/*
 * This arrow points at the first teacher whose XP is at or above the threshold. It starts only if
 * such a teacher exists, and it sleeps while the selected agent is a Teacher meeting that
 * threshold.
 */
using System.Linq;
using UnityEngine;

namespace TutorialStuff
{
	public class TutorialClickSmartTeacher: TutorialSchoolAgent<Teacher>
	{
		private int xp;

		public TutorialClickSmartTeacher(string text, System.Func<bool> startTrigger, int xp) 
			: base(text, startTrigger)
		{
			this.xp = xp; 
		}

		protected override bool SpecialStart()
		{
			return TeacherManager.instance.teachers.Count(t => t.XP >= xp) > 0;
		}

		protected override bool SpecialSleep()
		{
			return base.SpecialSleep() && !(SchoolAgentUI.SELECTED_TEACHER.XP < xp);
		}

		protected override void Activate()
		{
			// Setting realTarget before base.Activate stops the base from calling GetTarget.
			realTarget = TeacherManager.instance.teachers.First(t => t.XP >= xp).transform;
			base.Activate();
		}

		public bool SelectedCorrectTeacher()
		{
			return SpecialSleep();
		}
	}
}
