using UnityEngine;

/// <summary>
/// A timed effect with a timeline: sequenceTriggerPercents holds fractions of the run in rising
/// order, and SequenceAction(i) is called once as the run passes trigger i (any left at the end of
/// the run are called then). A loop starts the timeline over.
/// </summary>
public class SequenceEffect : UpdatingSelfTimedEffect
{
    public float[] sequenceTriggerPercents = new float[0];

    private int nextTrigger;

    public override void StartEffect()
    {
        nextTrigger = 0;
        ModifyEffectUpdate(RunSequence, true);
        ModifyEffectEnd(RunSequence, true);
        base.StartEffect();
    }

    protected override void OnLoopReset()
    {
        RunSequence();
        nextTrigger = 0;
        base.OnLoopReset();
    }

    /// <summary>
    /// Called as the run passes a trigger; the base does nothing more.
    /// </summary>
    public virtual void SequenceAction(int index)
    {
    }

    /// <summary>
    /// The share of the whole run between trigger s and trigger e.
    /// </summary>
    protected float PercentOfSeq(int s, int e)
    {
        return sequenceTriggerPercents[e] - sequenceTriggerPercents[s];
    }

    private void RunSequence()
    {
        while (nextTrigger < sequenceTriggerPercents.Length && PercentComplete >= sequenceTriggerPercents[nextTrigger])
        {
            SequenceAction(nextTrigger++);
        }
    }
}
