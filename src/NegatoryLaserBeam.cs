/*
 * Generic curved beam that reports the negatory laser type.
 */
using UnityEngine;
using LaserUI;
using Lasers;


public class NegatoryLaserBeam : LaserBeamGeneric
{
    public override LaserType GetLaserType()
    {
        return LaserType.negatory;
    }
}
