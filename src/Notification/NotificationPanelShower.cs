/*
 * Base for single-instance banners that open a panel when clicked. When AddNotification finds an
 * existing one, it reruns CheckCondition to remove or reactivate it.
 */
using UnityEngine;
using Notification;

namespace Notification {

    public abstract class NotificationPanelShower : Notification {

        protected sealed override void ClickBanner()
        {
            GetPanel().SetActive(true);
        }

        protected abstract GameObject GetPanel();

        public override void ResetNotificationOnAdd()
        {
            CheckCondition();
        }

        public sealed override bool ThereCanOnlyBeOne()
        {
            return true;
        }

    }

}
