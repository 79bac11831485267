using UnityEngine;

/// <summary>
/// The Aquilizer's shield timeline. The spell reads PercentComplete against
/// sequenceTriggerPercents (five or more entries) in its SubSequence, which this effect calls
/// every frame of the run and once more at its end. Then everything the spell parented under
/// partToDestroy (the helmet curves, helmets and trails) is destroyed; partToDestroy itself stays
/// for the next cast.
/// </summary>
public class AppearAndMoveEffect : SequenceEffect
{
    public Aquilizer spell;
    public AppearCenterOutEffect newShield;
    public GameObject partToDestroy;

    public override void StartEffect()
    {
        ModifyEffectUpdate(MoveOn, true);
        base.StartEffect();
    }

    protected override void OnEffectEnd()
    {
        MoveOn();
        if (partToDestroy != null)
        {
            foreach (Transform t in partToDestroy.transform.GetComponentsInChildren<Transform>())
            {
                if (t.parent == partToDestroy.transform)
                    Destroy(t.gameObject);
            }
        }
        base.OnEffectEnd();
    }

    private void MoveOn()
    {
        if (spell != null) spell.SubSequence();
    }
}
