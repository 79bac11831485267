/*
 * A renderer-driven timed effect that colors its material from a gradient over the run. When scale
 * is set, it also sizes the object from animation curves over a sub-range of the run. The renderer
 * is switched on at start and off when rendering ends.
 */
using UnityEngine;

public class GeometryFlareEffect : RendererUpdateSelfTimedEffect
{
    public bool scale;
    public bool scaleAxisUniformlyUsingX;
    public AnimationCurve scaleX;
    public AnimationCurve scaleY;
    public AnimationCurve scaleZ;
    public float scaleStartPercent;
    public float scaleEndPercent = 1f;

    protected float ScalePercentComplete
    {
        get
        {
            // Maps progress so that scaleStartPercent gives 0 and scaleEndPercent gives 1; for
            // example, with 0.2 and 0.6, progress of 0.4 gives 0.5. Values past the end are not
            // clamped.
            return (PercentComplete - scaleStartPercent) / (scaleEndPercent - scaleStartPercent);
        }
    }

    protected Vector3 ScaleCurveAssemblyVector
    {
        get
        {
            // In uniform mode, the X curve sets all three axes.
            return scaleAxisUniformlyUsingX ? new Vector3(scaleX.Evaluate(ScalePercentComplete), scaleX.Evaluate(ScalePercentComplete),scaleX.Evaluate(ScalePercentComplete)): new Vector3(scaleX.Evaluate(ScalePercentComplete), scaleY.Evaluate(ScalePercentComplete), scaleZ.Evaluate(ScalePercentComplete));
        }
    }

	public Gradient flareColorOverTime;

    public override void StartEffect()
    {
        base.StartEffect();
		manipulatedRenderer.enabled = true;
    }

    public override void RendererUpdate()
    {
        base.RendererUpdate();
        // Scale is left alone until progress reaches scaleStartPercent.
        if (scale && scaleStartPercent <= PercentComplete)
        {
			transform.localScale = ScaleCurveAssemblyVector;
        }
    }

    public override Material MaterialUpdate(Material mat)
    {
		mat.color = flareColorOverTime.Evaluate(PercentComplete);
        return base.MaterialUpdate(mat);
    }

	protected override void RenderEndEffect(){
		base.RenderEndEffect();
		manipulatedRenderer.enabled = false;
	}
}
