using System;
using UnityEngine;
using Random = System.Random;

namespace AI
{
    /// <summary>
    /// This determines what a child does when school closes.
    /// Doing the right thing means trying to get to the bus.
    /// </summary>
    public class ChildDismissalTask : ChildGetDistracted
    {
        #region Constructors

        public ChildDismissalTask (SchoolAgent agent) : base (agent)
        {
        }
        #endregion

        #region Overrides
        protected override void DoTheRightThing ()
        {
            agent.currentTask = new TryToGoToBusTask(agent);
        }
        #endregion
    }
}
