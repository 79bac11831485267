/*
 * Banner for a morph into a child: the text names the original agent, then the stored agent
 * becomes the morph result, so clicking selects that new form.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Notification {
    public class NotificationChild : NotificationPineapple {
        protected override void SetAgentText(SchoolAgent agent)
        {
            string nickname = agent.getName();
            SetWords(Localizer.LookUp("notification_child", new List<string>() { nickname }));

            this.agent = StudentManager.instance.morphData.FirstOrDefault(m => m.original.Equals(agent)).morphedInto;
        }
    }

}
