/*
 * Keeps the agent idle for two seconds while turning it each frame to face the target child.
 */
using UnityEngine;

namespace AI
{
	public class ZapAI : IdleTask
	{
		#region Variables
		private Child target;
		#endregion

		#region Constructors
		public ZapAI (SchoolAgent agent, Child target) : base (agent, 2f)
		{
			this.target = target;
		}
		#endregion

		#region Overrides
		public override void CheckEnd ()
		{
			agent.transform.LookAt (target.transform.position);
		}
		#endregion
	}
}
