/*
 * Walks a student to the current bus, then boards them and returns to MetaRootTask for the next
 * decision.
 */
using UnityEngine;

namespace AI
{
	public class GoToBus : MoveTask
	{
		#region Constructors

		public GoToBus (SchoolAgent agent) : base (agent)
		{
			Start ();
		}
		#endregion

		private Student student {
			get { return (Student)agent; }
		}

		#region Overrides
		protected override Vector3 GetDestination ()
		{
			Bus bus = BusManager.instance.GetCurrentBus ();
			if (bus != null) {
				return bus.spawnPosition;
			}
			// With no current bus, the bus spawn point is used.
			return BusManager.instance.busSpawn.position;
		}

		protected override void End ()
		{
			student.GetOnBus ();
			agent.currentTask = new MetaRootTask(agent);
		}
		#endregion
	}
}
