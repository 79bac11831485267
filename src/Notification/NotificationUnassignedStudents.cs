/*
 * Single-instance banner for students not enrolled in every subject; clicking it opens the student
 * manager panel.
 */
using UnityEngine;

namespace Notification {
	public class NotificationUnassignedStudents : NotificationPanelShower {
        protected override void SetName()
        {
            words = Localizer.LookUp("notification_unassigned_students");
        }

        protected override GameObject GetPanel()
        {
            return PanelManager.instance.studentManagerPanel.gameObject;
        }

        private void OnDisable()
        {
            // Runs whenever the banner is disabled or destroyed, including after a right-click
            // hide, and notifies the tutorial if a callback is set.
            if (TutorialManager.instance.OnNotificationRemove != null)
            {
                TutorialManager.instance.OnNotificationRemove();
            }
        }
    }

}
