using UnityEngine;

/// <summary>
/// The fired-agent effect: the cut follows the renderer's live bounds (centre plus or minus its
/// extents) from the top down, and once it has crumbled away the agent's object is put away.
/// </summary>
public class ExtentsDisintegrationEffect : DisintegrationEffect
{
    public override float startHeight
    {
        get { return manipulatedRenderer.bounds.center.y + manipulatedRenderer.bounds.extents.y; }
    }

    public override float endHeight
    {
        get { return manipulatedRenderer.bounds.center.y - manipulatedRenderer.bounds.extents.y; }
    }

    protected override void RenderEndEffect()
    {
        base.RenderEndEffect();
        gameObject.SetActive(false);
    }
}
