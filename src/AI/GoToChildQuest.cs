/*
 * Moves a child to a quest position; on arrival the quest is told and the next task depends on
 * whether the agent is still active.
 */
using UnityEngine;

namespace AI
{
	public class GoToChildQuest : GoToPosition
	{
		#region Constructors

		public GoToChildQuest (SchoolAgent agent, Vector3 position) : base (agent, position)
		{

		}

		#endregion

		#region Protected Methods		
		public Child me {
			get { return (Child)agent; }
		}

		protected override void End ()
		{
			if (me.quest != null) // a quest is dropped when the student it names leaves the school
				me.quest.OnArrival ();
            // IdleTask starts a coroutine on the agent, so an inactive agent goes back to
            // MetaRootTask instead.
            if (agent != null && agent.gameObject != null && agent.gameObject.activeSelf)
            {
                agent.currentTask = new IdleTask(agent);
            }
            else
            {
                agent.currentTask = new MetaRootTask(agent);
            }
		}
		#endregion
	}
}
