using UnityEngine;

/// <summary>
/// The Covalency burst: from where it is placed, it flies distance along direction while growing
/// to growth times its size, then is hidden (and back to its size) for the next cast.
/// </summary>
public class AtomExplosion : UpdatingSelfTimedEffect
{
    public Vector3 direction;
    public float distance = 2f;
    public float growth = 3f;

    private Vector3 origin;
    private Vector3? baseScale;

    public override void StartEffect()
    {
        origin = transform.position;
        if (!baseScale.HasValue) baseScale = transform.localScale;
        ModifyEffectUpdate(Burst, true);
        base.StartEffect();
    }

    private void Burst()
    {
        float p = System.Math.Clamp(PercentComplete, 0f, 1f);
        transform.position = origin + direction.normalized * (distance * p);
        transform.localScale = baseScale.Value * (1f + (growth - 1f) * p);
    }

    protected override void OnEffectEnd()
    {
        transform.localScale = baseScale.Value;
        gameObject.SetActive(false);
        base.OnEffectEnd();
    }
}
