/*
 * Banner for a morph into a pineapple: the text names the original agent, then the stored agent
 * becomes the morph result, so clicking selects that pineapple.
 */
using System.Linq;
using System.Collections.Generic;

namespace Notification {

	public class NotificationPineapple : NotificationAgent {

        protected override void SetAgentText(SchoolAgent agent)
        {
            string nickname = agent.getName();
            SetWords(Localizer.LookUp("notification_pineapple", new List<string>() { nickname }));

            this.agent = StudentManager.instance.morphData.FirstOrDefault(m => m.original.Equals(agent)).morphedInto;
        }



    }

}
