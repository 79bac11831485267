/*
 * Multi-instance banner whose text comes from the localizer key set in localizerTag; clicking it
 * shows the scenario objectives panel. All of its overrides are sealed, so subclasses keep this
 * behaviour.
 */
using UnityEngine;

namespace Notification {
    public class NotificationUnion : Notification {

        public string localizerTag;

        protected sealed override void ClickBanner()
        {
            //Maximize "Union is Calling!"
            PanelManager.instance.scenarioObjectivesPanel.ShowPanel(true);
        }

        public sealed override bool ThereCanOnlyBeOne()
        {
            return false;
        }

        protected sealed override void SetName()
        {
            words = Localizer.LookUp(localizerTag);
        }
    }

}
