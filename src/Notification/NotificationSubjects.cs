/*
 * Single-instance banner shown while some unrestricted subject has no teacher; clicking it opens
 * the hiring panel.
 */
using UnityEngine;

namespace Notification {
	public class NotificationSubjects : NotificationPanelShower {
        protected override void SetName()
        {
            words = Localizer.LookUp("notification_subjects");
        }

        protected override GameObject GetPanel()
        {
            return PanelManager.instance.hiringPanel.gameObject;
        }
    }

}
