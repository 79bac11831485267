/*
 * Laser that swaps a child's current quest for a new one of the same type, for 2 energy and no XP.
 */
using UnityEngine;
using LaserUI;

namespace Lasers
{
    public class NegatoryLaser : Laser
    {
        public override int getEnergy()
        {
            return 2;
        }

        public override int getXP()
        {
            return 0;
        }

        protected override string getLookUp()
        {
            return "negatory";
        }

        public override bool IsValidTarget(SchoolAgent agent, Child child)
        {
            return child.quest != null;
        }

        protected override void LaserEffect(Child child)
        {
            child.SetNewQuest(child.quest.GetType());
            // After the quest changes, the child mouseover panel is set again for this child.
            PanelManager.instance.childMouseover.Set(child, true, false);
        }

        public override string getSpriteName()
        {
            return "negatory";
        }
    }
}
