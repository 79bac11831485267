/*
 * Builds the text for a forfeited fruitbol match. The causes are checked in order (no gym coach,
 * then no students able to play, then no pineapples), and only the first one that applies is
 * named. Clicking it does nothing, and several can exist at once.
 */
using UnityEngine;
using System.Linq;

namespace Notification {
    public class NotificationForfeitFruitbol : Notification {
        protected override void ClickBanner()
        {
            //Do nothing
        }

        protected override void SetName()
        {
            string note = string.Empty;
            if (!SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.gymCoach))
            {
                note = Localizer.LookUp("notification_forfeit_no_coach");
            }
            else if (StudentManager.instance.canPlayFruitbol.Count() == 0)
            {
                note = Localizer.LookUp("notification_forfeit_no_children");
            }
            else if (StudentManager.instance.pineapples.Count == 0)
            {
                note = Localizer.LookUp("notification_forfeit_no_pineapples");
            }

            // When no cause applies, a loss message is shown with -1 as its parameter; otherwise
            // the generic forfeit text is prefixed, giving default text, a space, then for example
            // the no-coach text.
            if (note == string.Empty)
            {
                note = Localizer.LookUp("notification_lose_fruitbol", new System.Collections.Generic.List<string>(){(-1).ToString()});
            }
            else
            {
                note = Localizer.LookUp("notification_forfeit_default") + " " + note;
            }

            words = note;
        }

        public override bool ThereCanOnlyBeOne()
        {
            return false;
        }
    }

}
