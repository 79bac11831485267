/*
 * Generic curved beam that reports the defriender laser type.
 */
using UnityEngine;
using Lasers;
using LaserUI;

public class UnfrienderLaserBeam : LaserBeamGeneric
{
    public override LaserType GetLaserType()
    {
        return LaserType.defriender;
    }
}
