/*
 * Moves this object along a chain of raycast reflections, one segment at a time, drawing a
 * billboard curve behind it. StartEffect builds or clears the curve, places the object near the
 * teacher's right hand with a random yaw, and registers NewTrigUpdate. Each update, once the
 * current segment's time has passed, raycasts the next reflection, adds curve points, an angle
 * readout and a sound at the bounce, then lerps the position between the two bounce points by
 * elapsed time. The curve's tail follows the object, alpha fades near the end, and smoke drops at
 * intervals. GetReflectionPath, GetBounces and GetBounceLength compute a whole path at once, apart
 * from this step-by-step movement.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This is a port of TrigEffect.cs that implements the new bouncing logic by using UpdatingSelfTimeEffects as opposed to the CurveReflector class.
/// This new TrigEffect class will be used to help resolve bugs in the spell and implement new visual updates
/// </summary>
public class TrigFinalBounceEffect : UpdatingSelfTimedEffect
{
    /// <summary>
    /// One raycast result. When reflects is false nothing was hit and the other fields keep their
    /// defaults.
    /// </summary>
    public class CurveReflectionData
    {
        public bool reflects;
        public Vector3 direction;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public GameObject hitThing;

        public override string ToString()
        {
            return string.Format("reflects: {0}, normal: {1}, point: {2}, distance: {3}, gameObjectHit: {4}", reflects, direction, point, distance, hitThing != null ? hitThing.name : string.Empty);
        }
    }

    protected const float reflectorMinYAngle = -45;
    protected const float reflectorMaxYAngle = 45;
    public const float angleReadoutDistance = 0.3f;
    public float percentToStartFading = 0.7f;
    /// <summary>
    /// This is the time in seconds for a segment as long as bounceLength. A segment takes speed *
    /// distance / bounceLength, so with 40 and 1000 a 25-unit segment takes 1 second.
    /// </summary>
    private float speed = 40f;
    public Trigonomancy spell;
    public Material TrigBeamMat;

    /// <summary>
    /// Advanced by a fixed step every update, so the comet texture scrolls at a rate tied to the
    /// frame rate.
    /// </summary>
    protected Vector2 energyBallOffset = Vector2.zero;
    protected Vector2 energyBallOffsetSpeed = new Vector2(0.001f, 0.02f);
    public GameObject BouncingComet;

    /// <summary>
    /// Returns null when no props manager exists, and the update then skips smoke.
    /// </summary>
    public SelfTimedEffect smokePrefab
    {
        get
        {
            if (SpellPropsManager.instance == null)
            {
                return null;
            }
            else
            {
                return SpellPropsManager.instance.trigSmoke;
            }
        }
    }

    public float smokeGenDist = 1;
    /// <summary>
    /// Starts at the world origin, so the first smoke appears once the object is more than
    /// nextGenDist from there.
    /// </summary>
    protected Vector3 lastSmokePoint;
    protected float nextGenDist = 1;

    /// <summary>
    /// Kept across StartEffect calls and cleared on reuse. Only OnEffectEnd destroys it and sets it
    /// to null.
    /// </summary>
    protected CurveObject curve;
    public System.Func<UnityEngine.Object, CurveObject> createReflectCurve;
    public System.Action<CurveObject> customizeCurve;

    /// <summary>
    /// NewTrigUpdate moves the object only while this is true. Curve, fade, smoke and comet updates
    /// keep running after bouncing stops.
    /// </summary>
    private bool stillBouncing = false;
    /// <summary>
    /// A null value makes the next update seed a new path from startBounce. OnEffectEnd resets it
    /// to null.
    /// </summary>
    private CurveReflectionData lastPoint;
    private CurveReflectionData nextPoint;
    private float lastDistance;
    private float nextDistance;
    private float subPercent;

    //in order to have smoke working normally
    private float lastBounceTime;
    private float nextBounceTime;

    //I implemented this to stop timing issues between the center of a long 
    //bounce segment and the beginning
    //but I opted for a speed dependent method instead which 
    //is more accurate because a wider timespan allows for 
    //more line reflections that take more time
    protected float bounceTotalLength;

    /// <summary>
    /// Caps every raycast length and is also the distance unit in the segment timing.
    /// </summary>
    public float bounceLength = 1000;
    /// <summary>
    /// When true, GetBounces shortens each later ray by the distance already travelled, so the
    /// whole path stays within bounceLength.
    /// </summary>
    public bool useBounceLengthForTotalLength = true;

    /// <summary>
    /// A single reused instance. The parameterless GetBounce and GetBounces start from it, and
    /// StartEffect and GetReflectionPath overwrite it.
    /// </summary>
    private CurveReflectionData startBounce = new CurveReflectionData();
    private List<CurveReflectionData> bounces;
    protected List<CurveReflectionData> reflections = new List<CurveReflectionData>();
    protected List<TextMesh> angleReadouts = new List<TextMesh>();

    public override void StartEffect()
    {
        gameObject.SetActive(true);
        createReflectCurve = CurveOverrideCreate;
        customizeCurve = CurveSetup;

        // The curve is created only once and is cleared when StartEffect runs again.
        if (curve == null)
        {
            if (createReflectCurve != null)
            {
                curve = createReflectCurve(null);
            }
            else
            {
                curve = CurveObject.CreateCurve("CurveObject");
            }

            if (customizeCurve != null)
            {
                customizeCurve(curve);
            }
        }
        else
        {
            curve.Clear(true);
        }

        if (spell != null && spell.MyTeacher != null)
        {
            // The start point is 0.4 above and 0.5 in front of the teacher's right hand.
            transform.position = spell.MyTeacher.teacherRig.rightHand.position + Vector3.up * 0.4f + spell.MyTeacher.teacherRig.transform.forward * 0.5f;
        }

        transform.localEulerAngles = new Vector3(
            0f,
            Random.Range(reflectorMinYAngle, reflectorMaxYAngle),
            0f
        );

        // The five starting points give NewTrigUpdate at least the three it indexes from the end
        // of the list.
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);

        // Pitch and roll are zero, so the first ray is horizontal.
        startBounce.direction = transform.forward.normalized;
        startBounce.point = transform.position;
        startBounce.reflects = true;

        ModifyEffectUpdate(NewTrigUpdate, true);
        stillBouncing = true;
        base.StartEffect();
    }

    public void NewTrigUpdate()
    {
        if (stillBouncing)
        {
            // First update after a start: the first segment's end is raycast from the spawn point
            // with the full bounceLength.
            if (lastPoint == null)
            {
                lastPoint = startBounce;
                nextPoint = GetBounce(startBounce, bounceLength);

                nextDistance += nextPoint.distance;
                lastDistance = 0;
                subPercent = 0.0f;

                nextDistance = nextPoint.distance;

                curve.AddControlPoint(transform.position);
                curve.AddControlPoint(transform.position);
                curve.AddControlPoint(transform.position);

                //smoke stuff to get it workin
                lastBounceTime = Time.time;
                // Segment duration follows the segment length; for example, a 50-unit first
                // segment with speed 40 and bounceLength 1000 lasts 2 seconds.
                nextBounceTime = Time.time + speed * ((nextDistance - lastDistance) * (1f / bounceLength));
            }
            else if (Time.time > nextBounceTime)
            {
                OnBounce(nextPoint.normal);
                CurveReflectionData AL = nextPoint;

                // This ray is limited to what is left of bounceLength after the distance already
                // covered.
                nextPoint = GetBounce(nextPoint, bounceLength - lastDistance);
                if (!nextPoint.reflects)
                {
                    nextPoint = AL;
                    nextPoint.normal = -nextPoint.normal;
                    nextPoint = GetBounce(nextPoint, bounceLength - lastDistance);
                    // When no surface is hit, movement stops and the object stays at the last
                    // bounce. Returning here skips the curve and smoke updates for this frame
                    // only.
                    if (!nextPoint.reflects)
                    {
                        stillBouncing = false;
                        return;
                    }
                }

                lastPoint = AL;
                // Both distances are cumulative along the path, so the difference is the new
                // segment's length.
                lastDistance = nextDistance;

                nextDistance += nextPoint.distance;

                //smoke stuff to get it workin
                lastBounceTime = Time.time;
                nextBounceTime = Time.time + speed * ((nextDistance - lastDistance) * (1f / bounceLength));
            }

            // This is the 0 to 1 progress through the segment by time; for example, a segment from
            // 2.0 s to 3.0 s gives 0.25 at 2.25 s.
            subPercent = (Time.time - lastBounceTime) / (nextBounceTime - lastBounceTime);

            transform.position = Vector3.Lerp(lastPoint.point, nextPoint.point, subPercent);
        }

        // The last control point follows the object, and the second to last sits midway between it
        // and the third to last, so the tail stays straight.
        curve.curveControlPoints[curve.curveControlPoints.Count - 1].transform.position = transform.position;
        curve.curveControlPoints[curve.curveControlPoints.Count - 2].transform.position = Vector3.Lerp(curve.curveControlPoints[curve.curveControlPoints.Count - 1].transform.position, curve.curveControlPoints[curve.curveControlPoints.Count - 3].transform.position, 0.5f);

        if (curve.curveMat != null)
        {
            // This uses the same linear fade as TrigEffect: alpha reaches 0 exactly at completion.
            if (PercentComplete > percentToStartFading)
            {
                curve.curveMat.color = new Color(
                    curve.curveMat.color.r,
                    curve.curveMat.color.g,
                    curve.curveMat.color.b,
                    1 - ((PercentComplete - percentToStartFading) / (1 - percentToStartFading))
                );
            }
            else
            {
                curve.curveMat.color = new Color(
                    curve.curveMat.color.r,
                    curve.curveMat.color.g,
                    curve.curveMat.color.b,
                    1
                );
            }
        }
        curve.UpdateCurve();

        if (smokePrefab != null && Vector3.Distance(lastSmokePoint, transform.position) > nextGenDist)
        {
            // Spacing varies randomly by up to 0.4 around smokeGenDist.
            nextGenDist = smokeGenDist + Random.Range(-0.4f, 0.4f);
            lastSmokePoint = transform.position;
            var tmpCPEff = Instantiate(smokePrefab, lastSmokePoint, Quaternion.identity) as SelfTimedEffect;
            // Smoke lives only for the effect's remaining time; for example, 75 percent through a
            // 4-second effect gives 1 second.
            tmpCPEff.duration = duration * (1 - PercentComplete);
            tmpCPEff.StartEffect();
        }

        if (BouncingComet != null)
        {
            energyBallOffset += energyBallOffsetSpeed;
            BouncingComet.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", energyBallOffset);
            // Adds a fixed 5 degrees and 1 degree of rotation each update, also tied to the frame
            // rate.
            BouncingComet.transform.rotation = BouncingComet.transform.rotation * Quaternion.Euler(new Vector3(5, 1, 0));
        }
    }

    public void OnBounce(Vector3 normal)
    {
        // Four control points stacked at the bounce point.
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);
        curve.AddControlPoint(transform.position);

        if (spell != null)
        {
            angleReadouts.Add(Instantiate(spell.trigReadoutPrefab));
            var i = angleReadouts.Count;
            // The X scale is negated to mirror the readout text.
            angleReadouts[i - 1].transform.localScale =
                new Vector3(-angleReadouts[i - 1].transform.localScale.x, angleReadouts[i - 1].transform.localScale.y,
                    angleReadouts[i - 1].transform.localScale.z);

            // transform.forward is the heading set in StartEffect, because nothing here rotates
            // the object afterwards. The reflection is flattened onto the horizontal plane before
            // the angle is measured.
            var direction = Vector3.Reflect(transform.forward, normal).normalized;
            direction = new Vector3(direction.x, 0, direction.z).normalized;

            var text = (Vector3.Angle(transform.forward, direction)).ToString();
            // The angle text is cut to five characters.
            angleReadouts[i - 1].text = text.Length > 5 ? text.Remove(5) : text;

            angleReadouts[i - 1].transform.position = transform.position + normal * angleReadoutDistance;

            // Assumes spell.MyTeacher is set whenever spell is set.
            spell.MyTeacher.audioSource.PlayOneShot(TeacherSoundManager.instance.trigPing);

        }
    }

    protected override void OnEffectEnd()
    {
        base.OnEffectEnd();

        if (angleReadouts.Count > 0)
        {
            angleReadouts.ForEach(aro =>
            {
                // Readouts may already be destroyed, which Unity reports as null, for example when
                // this runs from OnDestroy during teardown.
                if (aro != null && aro.gameObject != null)
                {
                    Destroy(aro.gameObject);
                }
            });
        }
        angleReadouts.Clear();

        if (curve != null)
        {
            curve.Clear(true);

            if (curve.gameObject != null)
            {
                Destroy(curve.gameObject);
            }
        }

        // Resetting both makes the next StartEffect build a fresh curve and the first update
        // re-seed from startBounce.
        curve = null;
        lastPoint = null;

        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    #region Testing new reflection implementation to allow for normals when doing trigonomancy single bounce effect

    public void GetReflectionPath()
    {
        startBounce.direction = transform.forward.normalized;
        startBounce.point = transform.position;
        startBounce.reflects = true;

        // GetBounces returns the shared reflections list itself, so bounces is that same list.
        // Inserting startBounce changes it, and the next GetBounces call clears it.
        bounces = GetBounces(startBounce);

        bounces.Insert(0, startBounce);
    }

    public CurveReflectionData GetBounce(float segmentLength)
    {
        return GetBounce(startBounce, segmentLength);
    }

    public CurveReflectionData GetBounce(CurveReflectionData incomingBounceData, float segmentLength)
    {
        // Reset on every call, so it holds only the latest hit distance, or 0 after a miss.
        // GetBounceLength returns that value for an index past the end.
        bounceTotalLength = 0;
        CurveReflectionData returnData = new CurveReflectionData();
        RaycastHit hit;
        // The ray stops at segmentLength, and any collider hit within that reach counts as a
        // reflection.
        if (Physics.Raycast(new Ray(incomingBounceData.point, incomingBounceData.direction), out hit, segmentLength))
        {
            returnData.reflects = true;
            returnData.direction = Vector3.Reflect(incomingBounceData.direction, hit.normal).normalized;
            returnData.point = hit.point;
            returnData.distance = Vector3.Distance(incomingBounceData.point, hit.point);
            bounceTotalLength += returnData.distance;
            returnData.hitThing = hit.collider.gameObject;
            returnData.normal = hit.normal;
        }
        else
        {
            returnData.reflects = false;
        }

        return returnData;
    }

    public List<CurveReflectionData> GetBounces()
    {
        return GetBounces(startBounce, 20);
    }

    /// <summary>
    /// The loop stops at the first miss or after maxNBounces further rays. The list ends with the
    /// miss entry, or holds up to maxNBounces + 1 hits when the cap is reached.
    /// </summary>
    public List<CurveReflectionData> GetBounces(CurveReflectionData incomingBounceData, int maxNBounces = 20)
    {
        reflections.Clear();

        CurveReflectionData currentBounce = GetBounce(incomingBounceData, bounceLength);
        reflections.Add(currentBounce);

        float bounceSegmentLength = bounceLength;
        int currentBounceCount = 0;
        while (currentBounce.reflects)
        {
            if (useBounceLengthForTotalLength)
            {
                // The remaining length shrinks by each hit's distance; for example, 1000 minus
                // hits of 300 and 200 leaves 500 for the third ray.
                bounceSegmentLength -= currentBounce.distance;
            }

            currentBounce = GetBounce(currentBounce, bounceSegmentLength);
            reflections.Add(currentBounce);
            ++currentBounceCount;

            if (currentBounceCount >= maxNBounces)
            {
                break;
            }
        }

        return reflections;
    }

    /// <summary>
    /// Sums distances for indices 0 through index and needs GetReflectionPath to have filled
    /// bounces. Index 0 is startBounce, whose distance is 0; for example, distances 0, 3 and 5 give
    /// 8 for index 2.
    /// </summary>
    public float GetBounceLength(int index)
    {
        if (index >= bounces.Count)
        {
            return bounceTotalLength;
        }

        float returnLength = 0;

        for (int i = 0; i <= index; ++i)
        {
            returnLength += bounces[i].distance;
        }

        return returnLength;
    }

    public CurveObject CurveOverrideCreate(Object obj)
    {
        var c = CurveBillboard.CreateCurve("Trig Curve");
        return c;
    }

    public void CurveSetup(CurveObject curveToCustomize)
    {
        // Instantiating gives this curve its own material copy, so the alpha fade leaves the
        // TrigBeamMat asset untouched.
        curveToCustomize.curveMat = Instantiate(TrigBeamMat) as Material;
        curveToCustomize.curveMat.color = new Color(
            curveToCustomize.curveMat.color.r,
            curveToCustomize.curveMat.color.g,
            curveToCustomize.curveMat.color.b,
            1
        );
        curveToCustomize.radius = 0.04f;
        curveToCustomize.subdivisions = 3;
        curveToCustomize.widthDivisions = 2;
        curveToCustomize.doubleSided = true;
        curveToCustomize.vRepeat = 2f;
    }

    /// <summary>
    /// Runs the same cleanup as a normal end, so the readouts and curve do not outlive this object.
    /// </summary>
    public void OnDestroy()
    {
        OnEffectEnd();
    }

    #endregion
}
