/*
 * Single-instance banner that fills a Child's first name into its text; the cast throws if the
 * agent is not a Child.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Notification {
    public class NotificationIxmelix : NotificationAgent {
        protected override void SetAgentText(SchoolAgent agent)
        {
            Child child = (Child)agent;
            SetWords(Localizer.LookUp("notification_ixmelix", new List<string>() { child.myName.first }));
        }

        public override bool ThereCanOnlyBeOne()
        {
            return true;
        }
    }

}
