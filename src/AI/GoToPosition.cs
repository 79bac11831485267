using System.Linq;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// This Verb is the most general way to go to a position. It doesn't connect to any MetaVerbs at all.
	/// It just moves from one place to another.
	/// </summary>
	public abstract class GoToPosition : MoveTask
	{
		#region Variables
		private Vector3 pos;
		#endregion

		#region Constructors
		public GoToPosition (SchoolAgent agent, Vector3 position) : base (agent)
		{
			pos = position;
			Start ();
		}
		#endregion

		#region Overrides
		protected override Vector3 GetDestination ()
		{
			return pos;
		}
		#endregion
	}
}
