using UnityEngine;

/// <summary>
/// The Chandrasekhar Limit's star: shown when started, it swells to fullScale and collapses back
/// to a point over the run, then is hidden.
/// </summary>
public class LimitEffect : UpdatingSelfTimedEffect
{
    public Vector3 fullScale = Vector3.one;

    public override void StartEffect()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        ModifyEffectUpdate(Swell, true);
        base.StartEffect();
    }

    private void Swell()
    {
        transform.localScale = fullScale * Mathf.Sin(Mathf.PI * System.Math.Clamp(PercentComplete, 0f, 1f));
    }

    protected override void OnEffectEnd()
    {
        transform.localScale = Vector3.zero;
        gameObject.SetActive(false);
        base.OnEffectEnd();
    }
}
