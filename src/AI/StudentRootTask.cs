/*
 * Adds lunch seating and a grade check to the generic root decision, leaving subclasses to pick
 * the concrete tasks.
 */
using UnityEngine;

namespace AI
{
	/// <summary>
	/// A student root task will have cafeteria behavior.
	/// Teachers do not include it.
	/// </summary>
	public abstract class StudentRootTask : GenericRootTask
	{
		protected abstract SchoolAgentTask NoCafeteriaSeats();

		protected abstract SchoolAgentTask SittingInCafeteria();

		#region Constructors
		public StudentRootTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Overrides

		private Student student {
			get { return (Student)agent; }
		}

		protected sealed override void Lunch ()
		{
			if (student.currentCafeteriaSeat != null) {
				agent.currentTask = SittingInCafeteria();
			} else {
				CafeteriaSeat seat = SchoolRoomManager.instance.cafeteria.GetRandomUnusedSeat ();
				// A null seat means no unused seat is left, so the subclass fallback runs.
				if (seat == null) {
                    agent.currentTask = NoCafeteriaSeats();
				} else {
					agent.currentTask = new GoToCafeteriaSeat (agent, seat);
				}
			}
		}

        protected override bool WantsToGoToClass()
        {
            if (base.WantsToGoToClass() == true)
            {
                // A student already graded in the current subject no longer wants class, so
                // GenericRootTask falls through to WanderHall.
                return !student.HasGradeInCurrentSubject();
            }
            return false;
        }
		#endregion
	}
}
