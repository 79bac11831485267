/*
 * Adds per-frame callbacks and progress tracking to SelfTimedEffect. PercentComplete measures time
 * since startTime against duration. MonitorEffect runs effectUpdate every frame until the effect
 * ends; in loop mode it instead calls OnLoopReset and restarts the timer each time progress
 * reaches 1. Subclasses hook in by overriding the virtual steps or by registering actions through
 * the Modify methods.
 */
using UnityEngine;

public class UpdatingSelfTimedEffect : SelfTimedEffect
{
    protected float startTime;
    protected System.Action effectUpdate;
    protected System.Action effectEnd;

    protected Transform _transform;
    public System.Action loopResetAction;

    /// <summary>
    /// With duration 2, this is 0.5 one second after start; it is not capped at 1.
    /// </summary>
    public float PercentComplete { get { return (Time.time - startTime) / duration; } }
    public bool effectEnded { get { return PercentComplete >= 1; } }

    /// <summary>
    /// Hides the inherited transform with a cached GetComponent lookup.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = GetComponent<Transform>();
            }

            return _transform;
        }
    }

    protected virtual void SetStartTime()
    {
        startTime = Time.time;
    }

    protected virtual void OnLoopReset()
    {

    }

    protected virtual void OnEffectEnd()
    {

    }

    public override void StartEffect()
    {
        SetStartTime();
        ModifyEffectLoopReset(OnLoopReset, loop);
        ModifyEffectEnd(OnEffectEnd, true);
        base.StartEffect();
    }

    protected override System.Collections.IEnumerator MonitorEffect()
    {
        // Clearing loop during a reset does not stop the effect at once: the timer has just
        // restarted, so the loop runs until that pass also ends.
        while (loop || !effectEnded)
        {
            if (effectEnded)
            {
                OnLoopReset();
                startTime = Time.time;

            }

            if (effectUpdate != null) effectUpdate();
            yield return null;
        }

        // effectEnd runs before the optional self-destruction.
        if (effectEnd != null) effectEnd();

        if (destroyAfterTime)
            Destroy(gameObject);
    }

    protected void ModifyEffectUpdate(System.Action effectAction, bool addAction = true)
    {
        // Removing before adding keeps a single registration however often a method is passed with
        // addAction true; passing false just unregisters it.
        if (effectUpdate != null) effectUpdate -= effectAction;
        if (addAction) effectUpdate += effectAction;
    }

    protected void ModifyEffectEnd(System.Action effectAction, bool addAction)
    {
        if (effectEnd != null) effectEnd -= effectAction;
        if (addAction) effectEnd += effectAction;
    }

    protected void ModifyEffectLoopReset(System.Action effectAction, bool addAction)
    {
        if (loopResetAction != null) loopResetAction -= effectAction;
        if (addAction) loopResetAction += effectAction;
    }
}
