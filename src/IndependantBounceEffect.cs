using UnityEngine;

/// <summary>
/// Bounces its object on its own clock (a graduation cap): from where it stands when started, it
/// hops bounces times, bounceHeight high, over the run.
/// </summary>
public class IndependantBounceEffect : UpdatingSelfTimedEffect
{
    public float bounceHeight = 0.5f;
    public int bounces = 3;

    private Vector3 ground;

    public override void StartEffect()
    {
        ground = transform.position;
        ModifyEffectUpdate(Bounce, true);
        base.StartEffect();
    }

    private void Bounce()
    {
        float p = System.Math.Clamp(PercentComplete, 0f, 1f);
        transform.position = ground + Vector3.up * (bounceHeight * Mathf.Abs(Mathf.Sin(p * bounces * Mathf.PI)));
    }
}
