using UnityEngine;
using UnityEngine.Analytics;

namespace AI
{
	public class GoToCafeteriaSeat : MoveTask
	{
		#region Variables
		private CafeteriaSeat seat;
		#endregion

		#region Constructors

		public GoToCafeteriaSeat (SchoolAgent agent, CafeteriaSeat seat) : base (agent)
		{
			this.seat = seat;
			Start ();
		}
		#endregion

		#region Overrides
		protected override Vector3 GetDestination ()
		{
			// You MUST use the pineapple one, since we're portraying a pineapple, regardless of whether or not they "are" one.
			return seat.pineappleSeat.transform.position;
		}

		protected override void End ()
		{
			if (!seat.isOccupied) {
				seat.Seat ((Student)agent);
			}
			agent.currentTask = new IdleTask (agent);
		}
		#endregion
	}

}
