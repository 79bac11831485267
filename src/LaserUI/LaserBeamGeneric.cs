/*
 * Beam that also keeps an optional LaserCurves component's endpoints matched to the teacher and
 * child anchors. It reports the DEBUG type unless a subclass overrides it.
 */
using UnityEngine;
using Lasers;

namespace LaserUI
{
    public class LaserBeamGeneric : LaserBeam
    {
        protected LaserCurves MyLaserCurve;

        protected override void StartStuff()
        {
            // The component is looked up once at start, and without one both hooks do nothing.
            if (MyLaserCurve == null)
            {
                MyLaserCurve = GetComponent<LaserCurves>();
            }
            if (MyLaserCurve != null)
            {
                MyLaserCurve.SetPositions(startPosition, endPosition);
            }
        }

        protected override void UpdateStuff()
        {
            if (MyLaserCurve != null)
            {
                MyLaserCurve.SetPositions(startPosition, endPosition);
            }
        }

        public override LaserType GetLaserType()
        {
            return LaserType.DEBUG;
        }
    }
}
