/*
 * Drives a CurveReflector. On start it turns the reflector to a random pitch within 7 degrees and
 * a random yaw within 45, hooks its curve creation and customization callbacks, starts it, and
 * registers TrigCalcUpdate for each update. Each update places one text readout per bounce showing
 * the angle between consecutive bounce directions, resizes the readout list to match, and fades
 * the curve's alpha over the last part of the effect. Ending destroys the readouts, clears the
 * curve and deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TrigEffect : UpdatingSelfTimedEffect
{
    protected const float reflectorMinXAngle = -7;
    protected const float reflectorMaxXAngle = 7;
    protected const float reflectorMinYAngle = -45;
    protected const float reflectorMaxYAngle = 45;

    public const float angleReadoutDistance = 0.3f;
    public Trigonomancy spell;
    public CurveReflector reflector;
    public List<TextMesh> angleReadouts = new List<TextMesh>();

    public float percentToStartFading = 0.7f;

    public override void StartEffect()
    {
        gameObject.SetActive(true);

        reflector.transform.localEulerAngles = new Vector3(
            Random.Range(reflectorMinXAngle, reflectorMaxXAngle),
            Random.Range(reflectorMinYAngle, reflectorMaxYAngle),
            0f
        );

        ModifyEffectUpdate(TrigCalcUpdate, true);

        // Removing before adding keeps one subscription when StartEffect runs again on the same
        // reflector.
        if (reflector.createReflectCurve != null)
            reflector.createReflectCurve -= CurveOverrideCreate;
        reflector.createReflectCurve += CurveOverrideCreate;

        if (reflector.customizeCurve != null)
            reflector.customizeCurve -= CurveSetup;
        reflector.customizeCurve += CurveSetup;

        reflector.StartEffect();

        base.StartEffect();
    }

    void TrigCalcUpdate()
    {
        List<CurveReflector.CurveReflectionData> bounces = reflector.GetBounces();

        // With N bounces, readout i-1 covers the turn from bounce i-1 to bounce i, so N-1 readouts
        // are used; for example, 4 bounces fill indices 0 to 2.
        for(int i = 1; i < bounces.Count; i++) {
            if (i-1 >= angleReadouts.Count)
            {
                angleReadouts.Add(Instantiate(spell.trigReadoutPrefab));
                // The X scale is negated only when a readout is created, which mirrors the text
                // once.
                angleReadouts[i - 1].transform.localScale = new Vector3(-angleReadouts[i - 1].transform.localScale.x, angleReadouts[i - 1].transform.localScale.y, angleReadouts[i - 1].transform.localScale.z);
            }

            var text = (Vector3.Angle(bounces[i - 1].direction, bounces[i].direction)).ToString();
            // The text is cut to five characters; for example, "47.12345" becomes "47.12".
            angleReadouts[i - 1].text = text.Length > 5 ? text.Remove(5) : text;
            
            // The readout sits 0.3 units off the surface along the bounce normal.
            angleReadouts[i - 1].transform.position = bounces[i - 1].point + bounces[i - 1].normal*angleReadoutDistance;
        }

        // Readouts beyond the N-1 in use are destroyed from the end; for example, 4 bounces and 6
        // readouts remove indices 5, 4 and 3.
        for(int i = angleReadouts.Count - 1; i >= bounces.Count - 1; i--)
        {
            Destroy(angleReadouts[i].gameObject);
            angleReadouts.RemoveAt(i);
        }

        // Alpha falls linearly from 1 at percentToStartFading to 0 at completion; with 0.7, 85
        // percent complete gives 1 - 0.15/0.3 = 0.5.
        if (PercentComplete > percentToStartFading)
        {
            reflector.curve.curveMat.color = new Color(
                reflector.curve.curveMat.color.r,
                reflector.curve.curveMat.color.g,
                reflector.curve.curveMat.color.b,
                1 - ((PercentComplete - percentToStartFading) / (1 - percentToStartFading))
            );
        }
        else
        {
            // Before fading starts, alpha is forced back to 1, which also restores it after an
            // earlier run faded it.
            reflector.curve.curveMat.color = new Color(
                reflector.curve.curveMat.color.r,
                reflector.curve.curveMat.color.g,
                reflector.curve.curveMat.color.b,
                1
            );
        }
    }

    protected override void OnEffectEnd()
    {
        base.OnEffectEnd();

        if(angleReadouts.Count > 0)
            angleReadouts.ForEach(aro =>
                Destroy(aro.gameObject)
            );
        angleReadouts.Clear();

        reflector.ClearCurve();

        gameObject.SetActive(false);
    }

    public CurveObject CurveOverrideCreate(Object obj)
    {
        // Serves as the reflector's createReflectCurve callback. It ignores its argument and
        // always returns a billboard curve.
        var c = CurveBillboard.CreateCurve("Trig Curve");
        return c;
    }

    public void CurveSetup(CurveObject curveToCustomize)
    {
        // Only alpha is reset to fully opaque, and the existing RGB is kept.
        curveToCustomize.curveMat.color = new Color(
            curveToCustomize.curveMat.color.r,
            curveToCustomize.curveMat.color.g,
            curveToCustomize.curveMat.color.b,
            1
        );

        curveToCustomize.radius = 0.025f;
        curveToCustomize.subdivisions = 3;
        curveToCustomize.widthDivisions = 2;
        curveToCustomize.doubleSided = true;
    }
}
