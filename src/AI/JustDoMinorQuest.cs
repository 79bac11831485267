using UnityEngine;

namespace AI
{
	/// <summary>
	/// This class is used in the case where the student doesn't need to move to
	/// complete their task.
	/// </summary>
	public class JustDoMinorQuest : GoToMinorChildQuest
	{
		#region Constructors

		public JustDoMinorQuest (SchoolAgent agent) : base (agent, agent.transform.position)
		{
			this.agent = agent;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// This avoids the check to see if the destination is reached and just triggers the End.
		/// Since agents never move with a JustDoQuest, it's always ready to end.
		/// </summary>
		public override void CheckEnd ()
		{
			End ();
		}
		#endregion

		#region Protected Methods
		protected override void Start ()
		{
			// This is just to override the start so that it doesn't make the agent move to a position.
			// Because we don't have a position to move to.
		}
		#endregion
	}
}
