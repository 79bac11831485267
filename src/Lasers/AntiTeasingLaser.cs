/*
 * Laser that works only on teased children: it removes the TeasedByAttribute and raises
 * humanPoints, for 2 energy and 1 XP.
 */
using UnityEngine;
using ChildAttributes;
using LaserUI;

namespace Lasers
{
    public class AntiTeasingLaser : Laser
    {
        public override string getSpriteName()
        {
            return "antiteasing";
        }

        protected override string getLookUp()
        {
            return "tease";
        }

        public override int getEnergy()
        {
            return 2;
        }

        public override int getXP()
        {
            return 1;
        }

        public override bool IsValidTarget(SchoolAgent agent, Child child)
        {
            return child.hasAttributeType(ChildAttributeType.Teased);
        }

        protected override void LaserEffect(Child child)
        {
            child.RemoveAttribute<TeasedByAttribute>();
            // Subtracting -2 adds 2 to humanPoints.
            child.humanPoints -= -2;
		}
    }
}
