/*
 * Sends a student toward the bus only if a current bus exists, lists them in its manifest and is
 * consuming; otherwise they wander the hall and later come back here.
 */
using System;
using System.Linq;
using UnityEngine;

namespace AI
{	
	public class TryToGoToBusTask : DecisionTask
	{
		#region Constructors

		public TryToGoToBusTask (SchoolAgent agent) : base (agent)
		{
		}
		#endregion

		#region Overrides
		private Student student {
			get { return (Student)agent; }
		}

		protected override void End ()
		{
			Bus bus = BusManager.instance.GetCurrentBus ();
			bool onBus = bus != null && bus.manifest.Contains (this.student) && bus.IsConsuming();

			if (onBus) {
				agent.currentTask = new GoToBus (agent);
			} else {
				agent.currentTask = new GoToRoomTask (agent, SchoolRoomManager.instance.specialRooms [RoomType.Hall]);
			}
		}
		#endregion
	}
}
