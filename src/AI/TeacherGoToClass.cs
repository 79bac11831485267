/*
 * Walks a teacher to the spellcaster spot of the classroom scheduled for the current block, then
 * starts the spell coroutine and returns to MetaRootTask.
 */
using UnityEngine;

namespace AI
{
	public class TeacherGoToClass : MoveTask
	{

		#region Constructors
		public TeacherGoToClass (SchoolAgent agent) : base (agent)
		{
			Start();
		}
		#endregion

		#region Overrides
		protected override Vector3 GetDestination ()
		{
			Block currentBlock = (Block)agent.EventICareAboutNow ();
			return agent.GetSchedule () [currentBlock].spellcasterSpot.position;
		}

		protected override void End ()
		{
			Teacher teacher = (Teacher)agent;
			teacher.StartCoroutine (teacher.TryToCastSpell ());
			teacher.currentTask = new MetaRootTask (teacher);
		}
		#endregion
	}
}
