using System;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// A SchoolAgentTask is something that a SchoolAgent may do, depending on time.
	/// The SchoolAgent will only be doing one verb at a time.
	/// </summary>
	public abstract class SchoolAgentTask
	{
		#region Variables

		protected SchoolAgent agent;

		#endregion

		#region Abstract Methods
		protected abstract void Start ();

		protected abstract void End ();
		#endregion

		#region Constructors
		public SchoolAgentTask (SchoolAgent agent)
		{
			this.agent = agent;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// SchoolAgent will call this function in an Update method of theor own.
		/// </summary>
		public virtual void CheckEnd ()
		{
			if (isCurrentVerb) {
				End ();
			}
		}
		#endregion

		#region Utility
		/// <summary>
		/// Is the agent currently doing this verb?
		/// </summary>
		protected bool isCurrentVerb {
			get {
				return agent.currentTask.Equals (this);
			}
		}
		#endregion
	}
}
