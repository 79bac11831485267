using UnityEngine;

/// <summary>
/// Makes an object appear from its centre outward: its scale grows from nothing to its own size
/// over the run. With reverse set it shrinks back to nothing. The size is taken from the object the
/// first time the effect starts.
/// </summary>
public class AppearCenterOutEffect : RendererUpdateSelfTimedEffect
{
    public bool reverse;

    private Vector3 fullScale;
    private bool measured;

    public override void StartEffect()
    {
        if (!measured)
        {
            fullScale = transform.localScale;
            measured = true;
        }
        base.StartEffect();
        RendererUpdate();
    }

    public override void RendererUpdate()
    {
        float p = System.Math.Clamp(PercentComplete, 0f, 1f);
        transform.localScale = fullScale * (reverse ? 1f - p : p);
        base.RendererUpdate();
    }

    protected override void RenderEndEffect()
    {
        transform.localScale = reverse ? Vector3.zero : fullScale;
        base.RenderEndEffect();
    }
}
