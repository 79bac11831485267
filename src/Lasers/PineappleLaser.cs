/*
 * Laser that can target any child and lowers its humanPoints by 10, at the highest energy cost of
 * these lasers: 12 energy for 3 XP.
 */
using UnityEngine;
using LaserUI;

namespace Lasers
{
    public class PineappleLaser : Laser
    {
        public override int getEnergy()
        {
            return 12;
        }

        public override int getXP()
        {
            return 3;
        }

        protected override string getLookUp()
        {
            return "pineapple";
        }

        public override bool IsValidTarget(SchoolAgent agent, Child child)
        {
            return true;
        }

        protected override void LaserEffect(Child child)
        {
            child.humanPoints -= 10;
        }

        public override string getSpriteName()
        {
            return "pineapple";
        }
    }
}
