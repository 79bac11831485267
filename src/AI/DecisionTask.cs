using UnityEngine;

namespace AI
{
	/// <summary>
	/// This is a task that the SchoolAgent does not physically do. It just makes a decision.
	/// E.g. MetaRootTask. It determines what the agent will do next and is, therefore, like a checkpoint.
	/// </summary>
	public abstract class DecisionTask : SchoolAgentTask
	{
		#region Constructors

		public DecisionTask (SchoolAgent agent) : base (agent)
		{

		}

		#endregion

		#region Sealed Methods

		protected sealed override void Start ()
		{
			// A decision is made in End; there is nothing to start.
		}

		#endregion
	}
}
