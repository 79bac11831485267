using UnityEngine;
using System.Collections;

/// <summary>
/// A timer on an object. StartEffect runs MonitorEffect, which waits duration seconds (over and
/// over while loop is set) and then destroys the object when destroyAfterTime is set. A bare
/// SelfTimedEffect starts itself, so one added to an object (a helmet, a smoke puff) is that
/// object's self-destruct timer; the effects built on this class are started by their owners.
/// </summary>
public class SelfTimedEffect : MonoBehaviour
{
    public float duration = 1f;
    public bool loop;
    public bool destroyAfterTime;

    private IEnumerator monitor;

    private void Start()
    {
        if (monitor == null && GetType() == typeof(SelfTimedEffect))
            StartEffect();
    }

    /// <summary>
    /// Starting again stops the run in progress, so one effect never runs twice at once.
    /// </summary>
    public virtual void StartEffect()
    {
        if (monitor != null) StopCoroutine(monitor);
        monitor = MonitorEffect();
        StartCoroutine(monitor);
    }

    protected virtual IEnumerator MonitorEffect()
    {
        do
        {
            yield return new WaitForSeconds(duration);
        } while (loop);

        if (destroyAfterTime)
            Destroy(gameObject);
    }
}
