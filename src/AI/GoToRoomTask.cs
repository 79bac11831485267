using UnityEngine;

namespace AI
{
	/// <summary>
	/// GoToRoomTask is a generic way to have an agent go to any room.
	/// It will choose a random position within the room.
	/// </summary>
	public class GoToRoomTask : MoveTask
	{
		#region Variables
		protected SchoolRoom room;
		#endregion

		#region Constructors
		public GoToRoomTask (SchoolAgent agent, SchoolRoom room) : base (agent)
		{
			this.room = room;
			Start ();
		}
		#endregion

		#region Overrides

		/// <summary>
		/// This chooses a random position within the type of room.
		/// It checks the NavMesh to make sure that it's on it too.
		/// </summary>
		/// <returns>The destination.</returns>
		protected override Vector3 GetDestination ()
		{
			Vector3 point = GetRandomPoint ();
			NavMeshHit hit;
			int i = 0;
			while (!NavMesh.SamplePosition (point, out hit, 0.1f, NavMesh.AllAreas) && i < 100) {
				point = GetRandomPoint ();
				i++;
			}
			if (i >= 100) {
				Debug.LogError (agent.getName () + " could not find a random point in " + room.roomType.ToString ());
			}

			return point;
		}

		private Vector3 GetRandomPoint ()
		{
			Vector3 point = room.GetComponent<Collider> ().bounds.randomPoint ();
			point.y = 0;
			return point;
		}

		protected override void End ()
		{
			agent.currentTask = new IdleTask (agent);
		}
		#endregion
	}
}
