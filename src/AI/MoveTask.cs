using UnityEngine;

namespace AI
{
	/// <summary>
	/// MoveTask is a task that involves a destination and physical movement.
	/// If you're not doing a DecisionTask then you're doing a MoveTask.
	/// </summary>
	public abstract class MoveTask : SchoolAgentTask
	{
		#region Constructors
		public MoveTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Start

		/// <summary>
		/// Makes the agent go to a destination.
		/// Subclasses define the destination through GetDestination, and the agent still goes to the destination correctly.
		/// Tasks that don't move the agent may override this.
		/// </summary>
		protected override void Start ()
		{
            if (agent != null && agent.gameObject != null && agent.gameObject.activeSelf)
            {
                Vector3 destination = GetDestination();
                destination = new Vector3(destination.x, 0f, destination.z);
                agent.Go(destination);
            }
		}
		#endregion

		#region Public Methods

		public override void CheckEnd ()
		{
			if (isCurrentVerb && agent.arrived) {
				End ();
			}
		}

		public virtual void ResetPosition (Vector3 pos)
		{
			agent.Go (pos);
		}
		#endregion

		#region Abstract Methods

		/// <summary>
		/// GetDestination is a function that subclasses will define to tell the task where they need to go.
		/// </summary>
		protected abstract Vector3 GetDestination ();

		#endregion
	}

}
