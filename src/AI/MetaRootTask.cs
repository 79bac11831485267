using UnityEngine;

namespace AI
{
	/// <summary>
	/// This class exists so that index 0 of SchoolAgent.tasks is never empty.
	/// After this is called, the agent will be doing another task.
	/// This is a checkpoint for the agent to decide what to do next.
	/// </summary>
	public class MetaRootTask : DecisionTask
	{
		#region Constructors

		public MetaRootTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Overrides

		protected override void End ()
		{
			if (agent is Pineapple) {
				agent.currentTask = new PineappleRootTask (agent);
			} else if (agent is Teacher) {
				agent.currentTask = new TeacherRootTask (agent);
			} else {
				agent.currentTask = new ChildRootTask (agent);
			}
		}
		#endregion
	}
}
