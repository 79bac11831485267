using UnityEngine;

/// <summary>
/// A timed effect that works on one renderer: every frame of the run RendererUpdate hands the
/// renderer's material to MaterialUpdate, and RenderEndEffect runs once when the time is up.
/// Without a renderer set, the first one on the object or its children is used.
/// </summary>
public class RendererUpdateSelfTimedEffect : UpdatingSelfTimedEffect
{
    public Renderer manipulatedRenderer;

    public override void StartEffect()
    {
        if (manipulatedRenderer == null) manipulatedRenderer = GetComponentInChildren<Renderer>();
        ModifyEffectUpdate(RendererUpdate, true);
        ModifyEffectEnd(RenderEndEffect, true);
        base.StartEffect();
    }

    public virtual void RendererUpdate()
    {
        UpdateRendererMaterial();
    }

    public virtual Material MaterialUpdate(Material mat)
    {
        return mat;
    }

    /// <summary>
    /// The base puts the material in its final state.
    /// </summary>
    protected virtual void RenderEndEffect()
    {
        UpdateRendererMaterial();
    }

    private void UpdateRendererMaterial()
    {
        if (manipulatedRenderer == null) return;
        Material mat = manipulatedRenderer.material;
        if (mat != null) MaterialUpdate(mat);
    }
}
