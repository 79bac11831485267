/*
 * Wipes a renderer's material away along world x by feeding a moving cut position into the
 * _AllowableWorldHeight shader value. Objects in objectsAtVanishingPoint ride along the cut, and
 * the first one grows and shrinks in x. Progress is split into phases by sequenceTriggers, which
 * are fractions of the duration. PercentSeq maps progress between two triggers, seqStep tracks the
 * current phase, and cycleN counts passes so a loop can run the wipe backwards. At the end, the
 * current bus is told to exit or to spawn depending on reverse.
 */
using UnityEngine;
using ExtensionMethods;

public class SideWipeEffect : DisintegrationEffect
{
    public Renderer[] additionalManipulatedRenderers;

    public bool reverse = true;
    public bool includeUndo = true;

    protected int cycleN;
    protected Vector3 startScale = new Vector3(0.4f, 0.4f, 0.4f);

    public GameObject[] objectsAtVanishingPoint;
    public float[] sequenceTriggers;
    public int seqStep;

    public int maxLoops = -1;

    /// <summary>
    /// The wipe runs from the right edge of the bounds (center.x + extents.x) to the left edge.
    /// Both values are world x positions.
    /// </summary>
    public override float startHeight
    {
        get
        {
            return manipulatedRenderer.bounds.center.x + manipulatedRenderer.bounds.extents.x;
        }
    }

    public override float endHeight
    {
        get
        {
            return manipulatedRenderer.bounds.center.x - manipulatedRenderer.bounds.extents.x;
        }
    }

    /// <summary>
    /// Mathf.Lerp clamps, so the cut stays at startHeight until progress passes sequenceTriggers[1]
    /// and sits at endHeight after sequenceTriggers[2]. With triggers {0, 0.25, 0.75, 1} and
    /// progress 0.5, PercentSeq(1, 2) is 0.5 and the cut sits midway. Reversing passes run the same
    /// span from the other end.
    /// </summary>
    public override float currentHeight
    {
        get
        {
            float lerp = PercentSeq(1, 2);
            return Mathf.Lerp(startHeight, endHeight, reversing ? 1 - lerp : lerp);
        }
    }

    public Vector3 theoreticalLocation
    {
        get
        {
            return new Vector3(currentHeight, transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// True when cycleN being odd matches reverse. With reverse true, cycleN 0 gives false and
    /// cycleN 1 gives true; with reverse false it is the opposite. The setter ignores the assigned
    /// value and only increments cycleN, so any assignment flips the parity.
    /// </summary>
    protected bool reversing
    {
        get
        {
            return (((cycleN % 2) != 0) == reverse);
        }

        set
        {
            cycleN++;
        }
    }

	protected override void OnEnable ()
	{
        base.OnEnable();
	}

    public override void StartEffect()
    {
        // cycleN is reset before the base start, so the first pass uses the direction set by
        // reverse.
        cycleN = 0;
        if (objectsAtVanishingPoint.Length > 0)
        {
            foreach (GameObject obj in objectsAtVanishingPoint)
            {
                obj.SetActive(true);
            }
        }
        ModifyEffectUpdate(SetPositions, true);
        base.StartEffect();
    }

    protected override void SetStartTime()
    {
        base.SetStartTime();
        startTime = Time.time;
        // seqStep returns to phase 0 together with the new start time, so each restart replays the
        // scale animation from the first trigger.
        seqStep = 0;
    }

    protected override void OnLoopReset()
    {
        // Without undo a loop counts two, which keeps the wipe's direction.
        if (includeUndo) reversing = !reversing;
        else cycleN += 2;
        // maxLoops -1 disables the limit. With undo each reset adds one to cycleN, and without it
        // two, so the division counts resets either way. With maxLoops 2, the third reset brings
        // the count to 3 and clears loop.
        if (maxLoops >= 0 && cycleN / (includeUndo ? 1 : 2) > maxLoops)
            loop = false;
    }

    protected override void SetMatStart()
    {
        // Caches the full edge-to-edge span in the base fields before the first material write.
        _startHeight = startHeight;
        _endHeight = endHeight;
        MaterialUpdate(manipulatedRenderer.material);
    }

    public void SetPositions()
    {
        if (objectsAtVanishingPoint.Length > 0)
        {
            foreach (GameObject obj in objectsAtVanishingPoint)
            {
                obj.transform.position = theoreticalLocation;
            }
        }
    }

    /// <summary>
    /// Advances seqStep by at most one phase per call, then drives the first vanishing-point
    /// object's x scale. It grows from 0 to startScale between triggers 0 and 1, holds during phase
    /// 1, shrinks back to 0 between triggers 2 and 3, and from phase 3 on is reset and hidden.
    /// Every material on additionalManipulatedRenderers gets the same cut position.
    /// </summary>
    public override void RendererUpdate()
    {
        base.RendererUpdate();

        // The size of the middle object is based on seq step
        if (Time.time - startTime > (sequenceTriggers[seqStep + 1] * duration) 
            && (seqStep + 2) < sequenceTriggers.Length) seqStep++;

        // Element 0 is indexed here and in RenderEndEffect without a length check, so at least one
        // vanishing-point object is required.
        if (seqStep < 1)
        {
            objectsAtVanishingPoint[0].transform.localScale = Vector3.Lerp(
                new Vector3(0, startScale.y, startScale.z),
                startScale,
                PercentSeq(0, 1));
        }
        else if(seqStep >= 2)
        {
            // The advance check needs seqStep + 2 below the array length, so phase 3 is reached
            // only with five or more triggers; with four, seqStep stops at 2.
            if (seqStep < 3)
            {
                objectsAtVanishingPoint[0].transform.localScale = Vector3.Lerp(
                    startScale,
                    new Vector3(0, startScale.y, startScale.z),
                    PercentSeq(2, 3));
            }
            else
            {
                //Just to make sure...
                objectsAtVanishingPoint[0].transform.localScale = startScale;
                objectsAtVanishingPoint[0].SetActive(false);
            }
        }

        if (additionalManipulatedRenderers.Length > 0)
        {
            foreach (Renderer ar in additionalManipulatedRenderers)
            {
                foreach (Material mat in ar.materials)
                {
                    MaterialUpdate(mat);
                }
            }
        }
    }

    /// <summary>
    /// Fraction of the way from trigger s to trigger e, not clamped: with triggers 0.25 and 0.75
    /// and progress 0.9 it returns 1.3, so the callers rely on Lerp clamping.
    /// </summary>
    public float PercentSeq(int s, int e)
    {
        return (PercentComplete - sequenceTriggers[s]) / (sequenceTriggers[e] - sequenceTriggers[s]);
    }

    public override Material MaterialUpdate(Material mat)
    {
        // The cut is written before the base update, so every call, including those for the
        // additional renderers, uses the same position.
        mat.SetFloat("_AllowableWorldHeight", currentHeight);
        return base.MaterialUpdate(mat);
    }

    protected override void RenderEndEffect()
    {
        base.RenderEndEffect();

        // The bus call runs only when a BusManager exists. A forward wipe (reverse false) calls
        // SpawnOrConsume, and a reversed one calls Exit.
        if (BusManager.instance != null)
        {
            if (!reverse)
            {
                BusManager.instance.GetCurrentBus().SpawnOrConsume();
            }
            else
            {
                BusManager.instance.GetCurrentBus().Exit();
            }
        }

        //Just to make sure...
        objectsAtVanishingPoint[0].transform.localScale = startScale;
        // Final state: the first object is reset and hidden, all materials get the last cut
        // position, and the vanishing-point objects are snapped to it.
        objectsAtVanishingPoint[0].SetActive(false);
        MaterialUpdate(manipulatedRenderer.material);

        if (additionalManipulatedRenderers.Length > 0)
        {
            foreach (Renderer ar in additionalManipulatedRenderers)
            {
                foreach (Material mat in ar.materials)
                {
                    MaterialUpdate(mat);
                }
            }
        }

        SetPositions();
    }
}
