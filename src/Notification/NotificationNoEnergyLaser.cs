/*
 * Banner for a teacher's exhausted laser that fills in the teacher's and the laser's names;
 * clicking it selects that teacher.
 */
using System.Collections.Generic;

namespace Notification {

    public class NotificationNoEnergyLaser : NotificationAgent {

        protected override void SetAgentText(SchoolAgent agent)
        {
            Teacher t = (Teacher)agent;
            List<string> vars = new List<string>()
        {
            t.getName(),
            t.laser.getName()
        };

            SetWords(Localizer.LookUp("notification_teacher_laser", vars));
        }
    }

}
