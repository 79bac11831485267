/*
 * Multi-instance banner for a won fruitbol match whose text fills in Util.GetStringFromInt(2);
 * clicking it does nothing.
 */
namespace Notification {
    public class NotificationWinFruitbol : Notification {
        protected override void SetName()
        {
            words = Localizer.LookUp("notification_fruitbol_win", new System.Collections.Generic.List<string>(){Util.GetStringFromInt(2)});
        }

        public override bool ThereCanOnlyBeOne()
        {
            return false;
        }

        protected override void ClickBanner()
        {
            //Do nothing
        }
    }

}
