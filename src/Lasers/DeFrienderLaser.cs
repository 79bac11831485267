/*
 * Laser that removes a child's friend attribute toward one human friend, for 2 energy and 1 XP.
 */
using UnityEngine;
using ChildAttributes;
using LaserUI;

namespace Lasers
{
    public class DeFrienderLaser : Laser
    {
        public override int getEnergy()
        {
            return 2;
        }

        public override int getXP()
        {
            return 1;
        }

        protected override string getLookUp()
        {
            return "unfriender";
        }

        public override bool IsValidTarget(SchoolAgent agent, Child child)
        {
            return child.hasAttributeType(ChildAttributeType.Friend) && child.getMyHumanFriends().Count > 0;
        }

        public override string getSpriteName()
        {
            return "defriender";
        }

        protected override void LaserEffect(Child child)
        {
            // IsValidTarget requires a non-empty friend list, so index 0 existed when the target
            // was checked. The first listed human friend is the one removed.
            var friend = child.getMyHumanFriends()[0];
            child.RemoveSocialAttribute<FriendAttribute>(friend);
        }
    }
}
