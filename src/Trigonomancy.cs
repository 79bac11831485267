using UnityEngine;

/// <summary>
/// The Trigonomancy spell on a teacher. Its effects (TrigEffect, BouncingTrigEffect,
/// TrigFinalBounceEffect) read the teacher through it and copy trigReadoutPrefab for each angle
/// they show.
/// </summary>
public class Trigonomancy : SpellAnimation
{
    public TextMesh trigReadoutPrefab;

    /// <summary>
    /// The effects end on their own clocks, so a forced end leaves them be.
    /// </summary>
    protected override void ForceEnd(SchoolEvent e)
    {
    }
}
