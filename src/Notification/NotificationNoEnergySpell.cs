/*
 * Banner for a teacher's exhausted spell that fills in the teacher's and the spell's names;
 * clicking it selects that teacher.
 */
using System.Collections.Generic;

namespace Notification {

    public class NotificationNoEnergySpell : NotificationAgent {

        protected override void SetAgentText(SchoolAgent agent)
        {
            Teacher t = (Teacher)agent;
            List<string> vars = new List<string>()
        {
            t.getName(),
            t.spell.getName()
        };

            SetWords(Localizer.LookUp("notification_teacher_spell", vars));
        }
    }

}
