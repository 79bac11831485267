/*
 * Single-instance banner shown while there are no teachers; clicking it opens the hiring panel.
 */
using UnityEngine;

namespace Notification {
	public class NotificationNoTeachers : NotificationPanelShower {
        protected override void SetName()
        {
			words = Localizer.LookUp("notification_no_teachers");
		}

        protected override GameObject GetPanel()
        {
            return PanelManager.instance.hiringPanel.gameObject;
        }
    }

}
