/*
 * Base for teacher-fired lasers, filling in Zapper's hooks with sealed versions. A zap needs at
 * least getEnergy() energy; otherwise a notification is posted and the target cleared. The beam is
 * built through LaserManager and ended in EndZap. ZapEffect deducts the energy before running the
 * subclass's LaserEffect and then reports an achievement. Subclasses give cost, XP, lookup key,
 * target rule, sprite and effect.
 */
using UnityEngine;
using LaserUI;

namespace Lasers
{
    public abstract class Laser : Zapper
    {
        /// <summary>
        /// The agent is cast to Teacher, so a laser has to be held by a Teacher.
        /// </summary>
        protected Teacher teacher { get { return (Teacher)agent; } }

		private LaserBeam laserBeam;

        protected sealed override string GetLookupPrefix()
        {
            return "laser";
        }

        protected sealed override bool SpecialZapStartCondition()
        {
            // Equal energy is enough: 12 energy fires a 12-cost laser and leaves 0.
            return teacher.energy >= getEnergy();
        }

        protected sealed override void SpecialZapFail()
        {
            PanelManager.instance.notificationPanel.AddEnergyNotification(teacher, false);
		    _child = null;
        }

        protected sealed override void StartAnimation()
        {
            teacher.teacherUI.teacherAnimator.SetTrigger("laser");
        }

        protected sealed override void BuildZapBeam()
        {
            laserBeam = LaserManager.instance.BuildLaserBeam(_child, teacher);
            if (TutorialManager.instance.OnLaserBuildBeam != null)
                TutorialManager.instance.OnLaserBuildBeam();
        }

        protected sealed override void EndZap()
        {
            if (laserBeam != null)
                laserBeam.End();
            laserBeam = null;
		    // Clearing _child here and in SpecialZapFail leaves no old target behind for the next
		    // zap.
		    _child = null;
        }

        protected override void SpecialStart()
        {
            if (TutorialManager.instance.OnLaser != null)
                TutorialManager.instance.OnLaser();
        }

        protected sealed override void ZapEffect()
        {
            // Energy is taken before the effect runs: a teacher with 20 energy firing a 12-cost
            // laser ends at 8.
            teacher.SetEnergy(teacher.energy - getEnergy());
            LaserEffect(_child);

            // The achievement fires only when the subclass agrees and both the achievement service
            // and its handler exist.
            if (SendAchievementMessage() && SteamAchievements.instance != null && SteamAchievements.instance.OnLaser != null)
                SteamAchievements.instance.OnLaser(teacher, _child);
        }

        protected sealed override string GetCannotMessage()
        {
            return Localizer.LookUp("laser_cannot_zap");
        }

        public sealed override string GetSuccessMessage()
        {
            return Localizer.LookUp("laser_success_message");
        }

        protected sealed override Vector3 GetSpecialTargeterPosition()
        {
            return teacher.teacherUI.laserTargeter.position;
        }

        protected sealed override string GetSpecialFailureMessage(Child target)
        {
            // The key combines the subclass lookup, e.g. laser_tease_failure for the anti-teasing
            // laser.
            return Localizer.LookUp("laser_" + getLookUp() + "_failure");
        }

        public abstract int getXP();

        public abstract int getEnergy();

        protected abstract void LaserEffect(Child child);

        protected virtual bool SendAchievementMessage() { return true; }
    }
}
