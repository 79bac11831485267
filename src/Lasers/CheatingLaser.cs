/*
 * Laser that tries to raise a child's grade in the firing teacher's subject by 10. It succeeds
 * about two times in three, and a failure charges the cheating-bolt cost and posts a notification
 * instead.
 */
using UnityEngine;
using LaserUI;

namespace Lasers
{
    public class CheatingLaser : Laser
    {
        public const int penalty = 500;
        private bool success;
        public override int getEnergy()
        {
            return 1;
        }

        public override int getXP()
        {
            return 1;
        }

        protected override string getLookUp()
        {
            return "cheating";
        }

        public override bool IsValidTarget(SchoolAgent agent, Child child)
        {
            // Valid only when the child already holds a grade keyed by the teacher's subject type.
            return child.grades.ContainsKey(((Teacher)agent).subjectType);
        }

        protected override void LaserEffect(Child child)
        {
            // Random.Range(0, 1) below 0.33 is the failure branch, roughly a third of zaps.
            if (Random.Range(0.0f, 1.0f) < 0.33f)
            {
                Money.instance.ApplyCheatingBoltCost();
                PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationCheatingBolt>();
                success = false;
            }
            else
            {
                GradeData gradeType = child.grades[teacher.subject.subjectType];
                // The entry is replaced with a new GradeData that keeps subject, block and
                // teacher: a grade of 70 becomes 80.
                child.grades[teacher.subject.subjectType] = 
                    new GradeData(gradeType.subjectType, gradeType.grade + 10, gradeType._block, gradeType.teacher);
                success = true;
            }
		}

        public override string getSpriteName()
        {
            return "cheating";
        }

        /// <summary>
        /// success holds the outcome of LaserEffect, which Laser.ZapEffect runs just before asking,
        /// so only successful cheats report the achievement.
        /// </summary>
        protected override bool SendAchievementMessage()
        {
            return success;
        }
    }
}
