/*
 * Spawns bouncing caps at the teacher's right hand at evenly spaced points in the run and spins
 * each cap every frame. A shared material fades out after fadePercent. StartEffect destroys
 * leftover caps, works out the spacing and registers UpdateCaps as the per-frame step. OnEffectEnd
 * destroys all caps, and a loop reset ends the effect and then starts it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollegePrepEffect : UpdatingSelfTimedEffect
{
    public List<IndependantBounceEffect> caps = new List<IndependantBounceEffect>();
    public Redd_Pra_LaundeyatSpell spell;
    public float fadePercent = 0.9f;
    public Material matToFade;
    public Vector2 rotSpeed = new Vector2(3f, 5f);

    public int nCaps;
    protected float capInterval;

    public IndependantBounceEffect capPrefab
    {
        get
        {
            return SpellPropsManager.instance.gradCap;
        }
    }

    public override void StartEffect()
    {
        Debug.Log("Starting Colege");
        // Puts the global time scale back to normal speed.
        Time.timeScale = 1f;
        // Restores opaque alpha before the fade can lower it again.
        matToFade.color = new Color(matToFade.color.r, matToFade.color.g, matToFade.color.b, 1);
        if (caps != null && caps.Count > 0)
        {
            caps.ForEach((IndependantBounceEffect t) => { Destroy(t.gameObject); });
            caps.Clear();
        }

        // Spacing between caps as a share of the run; for example, a fadePercent of 0.9 with nCaps
        // at 2 gives 0.3.
        capInterval = fadePercent / (nCaps + 1);
        Debug.Log(capInterval);
        ModifyEffectUpdate(UpdateCaps);
        base.StartEffect();
    }

    public void CreateCap()
    {
        if(capPrefab != null && spell.MyTeacher.GetClassroom() != null)
        {
            caps.Add(Instantiate(capPrefab));
            if(spell != null)
            {
                caps[caps.Count - 1].transform.position = spell.MyTeacher.teacherRig.rightHand.position;
            }

            caps[caps.Count - 1].gameObject.SetActive(true);
            caps[caps.Count - 1].transform.rotation = Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.up);
            // Each cap lives only for the time this effect has left.
            caps[caps.Count - 1].duration = this.duration * (1f - PercentComplete);
            caps[caps.Count - 1].StartEffect();
        }
    }

    public void CapUpdate(IndependantBounceEffect t)
    {
        // Pitch swings within 25 degrees and roll within 15 degrees, following the cap's own
        // progress. Yaw grows by rotSpeed.y degrees every frame.
        t.transform.eulerAngles = new Vector3(Mathf.Sin(t.PercentComplete * rotSpeed.x) * 25f, t.transform.eulerAngles.y + rotSpeed.y, -Mathf.Sin(t.PercentComplete / rotSpeed.x) * 15f);
    }

    public void UpdateCaps()
    {
        caps.ForEach(t => CapUpdate(t));

        // At most one cap is made per frame, and only once progress passes interval times the cap
        // count; with an interval of 0.3, caps appear after 0, 0.3, 0.6 and 0.9.
        if(capInterval * caps.Count < PercentComplete)
        {
            CreateCap();
        }

        if(PercentComplete > fadePercent)
        {
            // Alpha runs from 1 down to 0; for example, at 0.95 progress with a fadePercent of 0.9
            // it is 0.05 / 0.1 = 0.5.
            matToFade.color = new Color(matToFade.color.r, matToFade.color.g, matToFade.color.b, (1f - PercentComplete) / (1f - fadePercent));
        }
    }

    protected override void OnLoopReset()
    {
        // Ends first so old caps are destroyed, restarts, and only then lets the base class finish
        // the reset.
        OnEffectEnd();
        StartEffect();
        base.OnLoopReset();
    }

    protected override void OnEffectEnd()
    {
        caps.ForEach((IndependantBounceEffect t) => { Destroy(t.gameObject); });
        caps.Clear();
        base.OnEffectEnd();
    }

    public void OnDestroy()
    {
        OnEffectEnd();
    }
}
