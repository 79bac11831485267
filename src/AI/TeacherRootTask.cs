/*
 * Maps each branch of the generic root decision to a teacher task: cafeteria or hall wandering for
 * lunch and free time, TeacherDismissalTask at close, and a class visit when one is wanted.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace AI
{
	/// <summary>
	/// Teachers don't have the cafeteria behavior that students do.
	/// They always just go to one of the "special rooms"
	/// </summary>
	public class TeacherRootTask : GenericRootTask
	{
		#region Constructors
		public TeacherRootTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Overrides

		private Teacher teacher {
			get { return (Teacher)agent; }
		}

		protected override void Lunch ()
		{
			agent.currentTask = new GoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Cafeteria]);
		}

		protected override void WanderHall ()
		{
			agent.currentTask = new GoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Hall]);
		}

		protected override void GoToClass ()
		{
			// A teacher who cannot cast a spell idles, and the MetaRootTask that follows the idle
			// asks again.
			if (!teacher.CanCastSpell ()) {
				agent.currentTask = new IdleTask (agent);
			} else {
				agent.currentTask = new TeacherGoToClass (agent);
			}
		}

		protected override void Dismissal ()
		{
			agent.currentTask = new TeacherDismissalTask (agent);
		}

		protected override void InClass ()
		{
			agent.currentTask = new IdleTask (agent);
		}
		#endregion
	}
}
