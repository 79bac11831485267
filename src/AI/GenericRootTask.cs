using System;
using UnityEngine;

namespace AI
{
	/// <summary>
	/// This class provides a template for the decision making process of a school agent.
	/// What to do when?
	/// This class is what determines it.
	/// </summary>
	public abstract class GenericRootTask : DecisionTask
	{
		#region Constructors
		public GenericRootTask (SchoolAgent agent) : base (agent)
		{

		}
		#endregion

		#region Overrides		
		protected override void End ()
		{
			SchoolEventType eventType = agent.EventICareAboutNow ();

			if (SchoolEvent.isBlock (eventType) && agent.isInClass && !(agent is Teacher)) {
				InClass ();
			} else if (eventType.Equals (SchoolEventType.Lunch)) {
				Lunch ();
			} else if (eventType.Equals (SchoolEventType.SchoolClose)) {
				Dismissal ();
			} else if (WantsToGoToClass ()) {
				GoToClass ();
			} else {
				WanderHall ();
			}
		}
		#endregion

		#region Abstract Methods
		protected abstract void Dismissal ();

		protected abstract void Lunch ();

		protected abstract void WanderHall ();

		protected abstract void GoToClass ();

		protected abstract void InClass ();
		#endregion

		#region Virtual Methods

		/// <summary>
		/// This needs to be in this class because in StudentRootTask, these students need to know if they have an assigned desk AND
		/// the current period isn't lunch. Without a solid framework in place for handling that (i.e. if it was backwards, “if theres a desk and not this”,
		/// we’d need three more way to respond to Lunch, Dismissal and WantsToGoToClass(false case)
		/// </summary>
		/// <returns><c>true</c>, if to go to class was wantsed, <c>false</c> otherwise.</returns>
		protected virtual bool WantsToGoToClass ()
		{
			SchoolEventType eventType = agent.EventICareAboutNow ();

			if (SchoolEvent.isBlock (eventType)) {
				return agent.GetSchedule ().ContainsKey ((Block)eventType);
			}
			return false; 
		}	
		#endregion
	}
}
