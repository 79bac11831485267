/*
 * Launches an object from in front of the teacher's right hand at a random horizontal heading and
 * moves it forward every frame. It drags a curve trail behind itself and drops smoke puffs along
 * the way. On each collision it reflects its heading within the horizontal plane and shows the
 * turn angle as floating text. StartEffect registers BouncingTrigUpdate as the per-frame step and
 * creates the trail; OnEffectEnd destroys the trail and readouts, so the trail exists only between
 * these two calls. stillBouncing switches collision handling on and off.
 */
using UnityEngine;
using System.Collections.Generic;

public class BouncingTrigEffect : UpdatingSelfTimedEffect
{
    public List<TextMesh> angleReadouts = new List<TextMesh>();

    protected const float reflectorMinXAngle = -7.0f;
    protected const float reflectorMaxXAngle = 7.0f;
    /// <summary>
    /// Bounds in degrees for the random launch yaw chosen in StartEffect.
    /// </summary>
    protected const float reflectorMinYAngle = -45.0f;
    protected const float reflectorMaxYAngle = 45.0f;
    /// <summary>
    /// Distance each readout is pushed out from the wall, along the contact normal.
    /// </summary>
    public const float angleReadoutDistance = 0.3f;

    public GameObject BouncingComet;
    public float speed;
    public float percentToStartFading = 0.7f;
    public Trigonomancy spell;

    public bool stillBouncing = false;
    public float smokeGenDist = 1f;
    /// <summary>
    /// Distance the object must travel before the next puff; it is re-rolled after every puff to
    /// smokeGenDist plus or minus 0.4.
    /// </summary>
    public float nextGenDist = 1f;
    public Vector3 lastSmokePoint = new Vector3();
    public SelfTimedEffect smokePrefab;

    public CurveObject trail;
    /// <summary>
    /// Texture repeats per unit of trail length.
    /// </summary>
    public float textureRatio = 1f;

    protected Vector2 energyBallOffset = Vector2.zero;
    /// <summary>
    /// Added once per frame rather than scaled by time, so the scroll speed depends on frame rate.
    /// </summary>
    protected Vector2 energyBallOffsetSpeed = new Vector2(0.001f, 0.02f);


    public override void StartEffect()
    {
        if (spell.MyTeacher != null)
        {
            // Without a teacher, the effect keeps its current position.
            transform.position = spell.MyTeacher.teacherRig.rightHand.position + (Vector3.up * 0.4f) + (spell.MyTeacher.teacherRig.transform.forward * 0.5f);
        }


        transform.localEulerAngles = new Vector3(0f, Random.Range(reflectorMinYAngle, reflectorMaxYAngle), 0f);
        ModifyEffectUpdate( BouncingTrigUpdate );
        stillBouncing = true;
        // Three coincident points, because BouncingTrigUpdate indexes the last three control
        // points.
        trail = CurveBillboard.CreateCurve("trailCurve", new Vector3[] { transform.position, transform.position, transform.position });
        CurveSetup(trail);
        base.StartEffect();
    }

    public void CurveSetup(CurveObject curveToCustomize)
    {
        Color curveColor = curveToCustomize.curveMat.color;
        // Restores full alpha, since BouncingTrigUpdate lowers it near the end of the run.
        curveColor.a = 1f;
        curveToCustomize.curveMat.color = curveColor;

        curveToCustomize.radius = 0.025f;
        curveToCustomize.subdivisions = 3;
        curveToCustomize.widthDivisions = 2;
        curveToCustomize.doubleSided = true;
    }

    public void BouncingTrigUpdate()
    {
        // Moves speed units per second along the current heading.
        transform.position += transform.forward * speed * Time.deltaTime;

        // The last control point follows the head, and the second-to-last is kept halfway between
        // the head and the third-to-last, which rounds the newest segment.
        trail.curveControlPoints[trail.curveControlPoints.Count - 1].transform.position = transform.position;
        trail.curveControlPoints[trail.curveControlPoints.Count - 2].transform.position = Vector3.Lerp(trail.curveControlPoints[trail.curveControlPoints.Count - 1].transform.position, trail.curveControlPoints[trail.curveControlPoints.Count - 3].transform.position, 0.5f);
        trail.UpdateCurve();
        // The repeat count follows the trail length; for example, 4 units at a ratio of 1 gives 4
        // repeats. The curve is then updated again so the new value is used.
        trail.vRepeat = trail.TotalDistance * textureRatio;
        trail.UpdateCurve();

        if (PercentComplete > percentToStartFading)
        {
            Color curveColor = trail.curveMat.color;
            // Alpha falls linearly from 1 to 0 over the rest of the run; for example, with fading
            // starting at 0.7 and progress at 0.85, alpha is 1 - 0.15/0.3 = 0.5.
            curveColor.a = (1f - ((PercentComplete - percentToStartFading) / (1f - percentToStartFading)));
            trail.curveMat.color = curveColor;
        }
        else
        {
            Color curveColor = trail.curveMat.color;
            curveColor.a = (1f);
            trail.curveMat.color = curveColor;
        }

        // A puff is spawned once the object is farther than nextGenDist from the previous puff.
        if (Vector3.Distance(lastSmokePoint, transform.position) > nextGenDist)
        {
            nextGenDist = smokeGenDist + Random.Range(-0.4f, 0.4f);
            lastSmokePoint = transform.position;
            SelfTimedEffect newDust = Instantiate(smokePrefab, lastSmokePoint, Quaternion.identity) as SelfTimedEffect;
            // The puff lasts only for the time this effect has left; for example, a duration of 10
            // at 60% progress gives 4.
            newDust.duration = this.duration * (1f - PercentComplete);
            newDust.StartEffect();
        }

        energyBallOffset += energyBallOffsetSpeed;
        BouncingComet.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", energyBallOffset);
        BouncingComet.transform.rotation = BouncingComet.transform.rotation * Quaternion.Euler(new Vector3(5f, 1f, 0));
    }


    public void OnCollisionEnter(Collision data)
    {
        if (stillBouncing)
        {
            // Each bounce adds one readout, and its x scale is negated, which mirrors it.
            angleReadouts.Add(Instantiate(spell.trigReadoutPrefab));

            int index = angleReadouts.Count;
            angleReadouts[index - 1].transform.localScale = new Vector3(-angleReadouts[index - 1].transform.localScale.x, angleReadouts[index - 1].transform.localScale.y, angleReadouts[index - 1].transform.localScale.z);

            Vector3 newNormal = data.contacts[0].normal;
            // Reflects the heading about the contact normal, then drops the vertical part and
            // renormalizes so movement stays level.
            Vector3 newForward = Vector3.Reflect(transform.forward, newNormal).normalized;
            newForward = new Vector3(newForward.x, 0f, newForward.z).normalized;

            // This uses the old heading, so it must come before transform.forward is replaced. The
            // angle text is cut to five characters; for example, "37.12345" becomes "37.12".
            string dataString = ((double)Vector3.Angle(transform.forward, newForward)).ToString();
            angleReadouts[index - 1].text = ((dataString.Length > 5) ? dataString.Remove(5) : dataString);
            angleReadouts[index - 1].transform.position = transform.position + (newNormal * angleReadoutDistance);

            // Four points are added at the bounce spot. The update moves only the last two, so the
            // earlier ones pin the corner in place.
            trail.AddControlPoint(transform.position, false);
            trail.AddControlPoint(transform.position, false);
            trail.AddControlPoint(transform.position, false);
            trail.AddControlPoint(transform.position, false);

            transform.forward = newForward;

            spell.MyTeacher.audioSource.PlayOneShot(TeacherSoundManager.instance.trigPing);
        }
    }

    protected override void OnEffectEnd()
    {
        // Cleared first so that collisions during teardown add no readouts or trail points.
        stillBouncing = false;

        base.OnEffectEnd();

        if (angleReadouts.Count > 0)
        {
            angleReadouts.ForEach((TextMesh aro) => { Destroy(aro.gameObject); });
        }
        angleReadouts.Clear();

        trail.Clear(true);
        Destroy(trail.gameObject);
        trail = null;

        // The object is deactivated rather than destroyed.
        gameObject.SetActive(false);
    }
}
