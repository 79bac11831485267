using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// This is a SchoolAgentTask that just idles.
	/// </summary>
	public class IdleTask : SchoolAgentTask
	{
		#region Variables
		protected float idleTime;
		#endregion

		#region Constructors

		public IdleTask (SchoolAgent agent) : base (agent)
		{
			idleTime = 2f;
			Start ();
		}

		public IdleTask (SchoolAgent agent, float idleTime) : base (agent)
		{
			this.idleTime = idleTime;
			Start ();
		}

		#endregion

		#region Overrides

		protected override void Start ()
		{
			agent.Stop ();
            if (!agent.gameObject.activeSelf)
            {
                string s = agent.getName() + " is inactive ";
                if (agent is Child && ((Child)(agent)).quest != null)
                {
                    s += ((Child)(agent)).quest.getName();
                }
                Debug.LogWarning(s);
            }
			agent.StartCoroutine (idle ());
		}

		/// <summary>
		/// IdleTask doesn't need to check for when it should end.
		/// It just is waiting for the coroutine to end.
		/// </summary>
		public override void CheckEnd ()
		{
			// Nothing should be done here.
		}

		protected override void End ()
		{
			agent.currentTask = new MetaRootTask (agent);
		} 
		#endregion

		#region Idle Coroutine

		// This is virtual so that if we need to idle for longer for some reason, we can override it.
		protected virtual IEnumerator idle ()
		{
			yield return new WaitForSeconds (idleTime);
			if (isCurrentVerb) {
				End ();
			}
		}
		#endregion

	}
}
