/*
 * Single-instance banner for teachers without a classroom; clicking it opens the teacher manager
 * panel.
 */
using UnityEngine;

namespace Notification {
	public class NotificationUnassignedTeachers : NotificationPanelShower {
        protected override void SetName()
        {
            words = Localizer.LookUp("notification_unassigned_teachers");
        }

        protected override GameObject GetPanel()
        {
            return PanelManager.instance.teacherManagerPanel.gameObject;
        }
    }

}
