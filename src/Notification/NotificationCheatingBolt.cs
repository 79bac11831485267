/*
 * Single-instance banner whose localized text is filled in with a fixed score limit of 500.
 * Clicking it does nothing, so it can only be collapsed or hidden.
 */
using System.Collections.Generic;

namespace Notification {

    public class NotificationCheatingBolt : Notification {

        protected override void SetName()
        {
            var scoreLimit = 500;
            words = Localizer.LookUp("notification_cheating_bolt", new List<string>() { scoreLimit.ToString() });
        }

        protected override void ClickBanner()
        {
            //Do nothing
        }

        public override bool ThereCanOnlyBeOne()
        {
            return true;
        }   

    }

}
