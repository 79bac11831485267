/*
 * Gives the pineapple plain student behavior: it walks to its own desk for class, idles when
 * seated at lunch or in class, wanders rooms generically, and tries the bus at dismissal.
 */
namespace AI
{
	public class PineappleRootTask : StudentRootTask
	{
		public PineappleRootTask (SchoolAgent agent) : base (agent)
		{

		}

		private Pineapple pineapple {
			get { return (Pineapple)agent; }
		}
		protected override SchoolAgentTask NoCafeteriaSeats()
		{
			return new GoToRoomTask(agent, SchoolRoomManager.instance.specialRooms[RoomType.Cafeteria]);
		}

		protected override SchoolAgentTask SittingInCafeteria()
		{
			return new IdleTask (agent);
		}

		protected override void WanderHall ()
		{
			agent.currentTask = new GoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Hall]);
		}

		/// <summary>
		/// Sealed so subclasses cannot replace the desk-bound class behavior.
		/// </summary>
		protected sealed override void GoToClass ()
		{
			agent.currentTask = new GoToDesk (agent);
		}

		protected override void Dismissal ()
		{
			agent.currentTask = new TryToGoToBusTask (agent);
		}

		protected override void InClass ()
		{
			agent.currentTask = new IdleTask (agent);
		}
	}
}
