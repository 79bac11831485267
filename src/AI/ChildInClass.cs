using System;
using UnityEngine;
using Random = System.Random;

namespace AI
{
	/// <summary>
	/// This is the exact opposite of what a verb should be, oh well.
	/// This will act like a root-verb for a child if the Child is in class.
	/// I.e. it determines what to do if the child is in class.
	/// It's also not a "MetaVerb" since there is no chance that they will run
	/// into any of the classroom subclasses.
	/// </summary>
	public class ChildInClass : ChildGetDistracted
	{
		#region Constructors

		public ChildInClass (SchoolAgent agent) : base (agent)
		{
		}
		#endregion

		#region Overrides
		protected override void DoTheRightThing ()
		{
			agent.currentTask = new IdleTask (agent);
		}

		protected override void MajorQuest ()
		{
			if (child.hasAttributeType (ChildAttributes.ChildAttributeType.Studious)) {
				agent.currentTask = new IdleTask (agent);
			} else {
				agent.currentTask = new JustDoChildQuest (agent);
			}
		}

		protected override void MinorQuest ()
		{
			if (child.hasAttributeType (ChildAttributes.ChildAttributeType.Studious)) {
				agent.currentTask = new IdleTask (agent);
			} else if (child.minorQuest is ClassroomMinorQuest) {
				agent.currentTask = new GoToMinorChildQuest (agent, child.minorQuest.GetDestination ());
			} else {
				agent.currentTask = new JustDoMinorQuest (agent);
			}
		}
		#endregion
	}
}
