using System;
using System.Linq;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// Going to the desk is sort of a place holder MetaVerb.
	/// This will only ever execute if the student has an assigned desk.
	/// Really, a pineapple should only have one too when you think about it.
	/// </summary>
	public class GoToDesk : MoveTask
	{
		#region Constructors

		public GoToDesk (SchoolAgent agent) : base (agent)
		{						
			Start ();			
		}
		#endregion

		#region Overrides
		/// <summary>
		/// This one could theoretically fail because the student may not always have a desk for all blocks.
		/// </summary>
		/// <returns>The destination.</returns>
		protected override Vector3 GetDestination ()
		{			
			Student s = (Student)agent;			
			Block block = (TimeManager.instance.currentEvent.Equals (SchoolEventType.SchoolOpen)) ? (Block.A) : (Block)agent.EventICareAboutNow ();
			return s.GetDesk (block).chairSeat.position;
		}

		protected override void End ()
		{
			if (agent.room is Classroom) {
				((Student)agent).Sit ();
			}
			agent.currentTask = new IdleTask (agent);
		}
		#endregion
	}
}
