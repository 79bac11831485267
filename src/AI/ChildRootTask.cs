/*
 * Routes a child's root decision to child tasks: lunch fallback, hall wandering and class use
 * ChildGoToRoomTask, while seated lunch, class time and dismissal hand off to ChildInCafeteria,
 * ChildInClass and ChildDismissalTask.
 */
using UnityEngine;

namespace AI
{
	// ChildRootTask is the same as StudentRootTask.
	public class ChildRootTask : StudentRootTask
	{
		#region Constructors
		public ChildRootTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Overrides		
		private Child child {
			get { return (Child)agent; }
		}

		protected override SchoolAgentTask SittingInCafeteria()
		{
			return new ChildInCafeteria (agent);
		}

		protected override SchoolAgentTask NoCafeteriaSeats()
		{
			return new ChildGoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Cafeteria]);
		}

		protected override void WanderHall ()
		{
			agent.currentTask = new ChildGoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Hall]);
		}

		protected override void GoToClass ()
		{
			/*
			 * Child needs to go to anywhere in the classroom, not to their desk.
			 */
			Block currentBlock = (Block)agent.EventICareAboutNow ();
			// The current block is a key into the schedule, which is safe because GoToClass runs
			// only after WantsToGoToClass found that block in it.
			agent.currentTask = new ChildGoToRoomTask(agent, agent.GetSchedule () [currentBlock]);
		}

		protected override void Dismissal ()
		{
			agent.currentTask = new ChildDismissalTask (agent);
		}

		protected override void InClass ()
		{
			agent.currentTask = new ChildInClass (agent);
		}
		#endregion
	}
}
