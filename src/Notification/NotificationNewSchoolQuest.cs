/*
 * Single-instance banner for a new school quest that opens the home event panel; re-adding it
 * reactivates it, since its helper never reports done.
 */
using UnityEngine;

namespace Notification {
    public class NotificationNewSchoolQuest : NotificationPanelShower {

        protected override void SetName()
        {
            words = Localizer.LookUp("notification_new_school_quest");
        }

        protected override GameObject GetPanel()
        {
            return PanelManager.instance.homeEventPanel.gameObject;
        }
    }

}
