/*
 * Multi-instance banner for a failed school quest with fixed localized text. Clicking does
 * nothing, so it can only be collapsed or hidden.
 */
using UnityEngine;

namespace Notification {
    public class NotificationFailedSchoolQuest : Notification {
        protected override void SetName() {
            words = Localizer.LookUp("notification_failed_school_quest");
        }

        protected override void ClickBanner()
        {
            //Do nothing
        }

        public override bool ThereCanOnlyBeOne()
        {
            return false;
        }
    }

}
