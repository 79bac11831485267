using UnityEngine;

/// <summary>
/// Drives a dissolve shader: the material float _AllowableWorldHeight moves from startHeight to
/// endHeight over the run, and what lies beyond it is cut away. The base measures the renderer
/// when the object is enabled and again when the effect starts: the cut runs from its top to its
/// bottom. At enable the material is whole.
/// </summary>
public class DisintegrationEffect : RendererUpdateSelfTimedEffect
{
    protected float _startHeight;
    protected float _endHeight;

    public virtual float startHeight { get { return _startHeight; } }
    public virtual float endHeight { get { return _endHeight; } }
    public virtual float currentHeight { get { return Mathf.Lerp(startHeight, endHeight, PercentComplete); } }

    protected virtual void OnEnable()
    {
        if (manipulatedRenderer == null) manipulatedRenderer = GetComponentInChildren<Renderer>();
        if (manipulatedRenderer != null) SetMatStart();
    }

    public override void StartEffect()
    {
        if (manipulatedRenderer == null) manipulatedRenderer = GetComponentInChildren<Renderer>();
        if (manipulatedRenderer != null) SetMatStart();
        base.StartEffect();
    }

    protected virtual void SetMatStart()
    {
        Bounds b = manipulatedRenderer.bounds;
        _startHeight = b.center.y + b.extents.y;
        _endHeight = b.center.y - b.extents.y;
        Material mat = manipulatedRenderer.material;
        if (mat != null) mat.SetFloat("_AllowableWorldHeight", _startHeight);
    }

    public override Material MaterialUpdate(Material mat)
    {
        mat.SetFloat("_AllowableWorldHeight", currentHeight);
        return base.MaterialUpdate(mat);
    }
}
