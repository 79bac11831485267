/*
 * Generic curved beam that reports the pineapple laser type.
 */
using UnityEngine;
using LaserUI;
using Lasers;

public class PineappleLaserBeam : LaserBeamGeneric
{
    public override LaserType GetLaserType()
    {
        return LaserType.pineapple;
    }
}
