/*
 * Multi-instance banner announcing a won school quest with fixed localized text. Clicking it does
 * nothing, so it can only be collapsed or hidden.
 */
using UnityEngine;
using Notification;

namespace Notification {
    public class NotificationWonSchoolQuest : Notification {
        protected override void SetName()
        {
            words = Localizer.LookUp("school_quest_success");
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
