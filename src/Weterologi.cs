using UnityEngine;

/// <summary>
/// The Weterologi spell on a teacher. Its word rain (a ToFromFauxParticleSpawner) calls End when
/// the rain is over; End, or a forced end, puts the rain away.
/// </summary>
public class Weterologi : SpellAnimation
{
    public ToFromFauxParticleSpawner effect;

    public void End()
    {
        if (effect != null) effect.gameObject.SetActive(false);
    }

    protected override void ForceEnd(SchoolEvent e)
    {
        End();
    }
}
