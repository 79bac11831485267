/*
 * Runs the Aquilizer spell's visuals in two parts that share one effect timeline. A shield leaves
 * the teacher's right hand, travels backwards across the room and fades. Each phase is chosen by
 * comparing effect.PercentComplete with effect.sequenceTriggerPercents. In the headpiece part,
 * each student in the current block gets a curve from the back of the room to their head, and a
 * helmet and a trail ride along it, tracked through studentToRecruitDocket indices. SubSequence
 * moves both parts forward each time it is called. It needs Aquilizer_StartEffect to have run
 * first, and for helmets also Aquilizer_HelmetStartEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Spell Animation for the Aquilizer
/// </summary>

public class Aquilizer : SpellAnimation {

    CurveObject templateCurve
    {
        get
        {
            return SpellPropsManager.instance.sonnetCurve;
        }
    }

    public AppearAndMoveEffect effect;
    public GameObject shieldSmokeParticle;

    /// <summary>
    /// These are captured once per cast during the first phase and cleared by EndTheEffect. That
    /// keeps the shield's path fixed even if the arm moves.
    /// </summary>
    Vector3? armPosition;
    Vector3? armForward;

    /// <summary>
    /// Headpiece Stuff
    /// </summary>
    public bool helmetStarted = false;

    CurveFollower helmetPrefab
    {
        get
        {
            return SpellPropsManager.instance.legionHelmet;
        }
    }

    /// <summary>
    /// These are parallel lists. A RomanRecruitDocket's curve index points into helmetStreams, and
    /// its helmet index points into both helmets and helmetParticles.
    /// </summary>
    public List<CurveObject> helmetStreams = new List<CurveObject>();
    public List<Transform> helmets = new List<Transform>();
    public List<Transform> helmetParticles = new List<Transform>();
    /// <summary>
    /// This scales the whole midpoint vector of each curve, not just its height.
    /// </summary>
    public float arcHeightMult = 2f;
    GameObject helmPart
    {
        get
        {
            return SpellPropsManager.instance.magicEffectTrail.gameObject;
        }
    }
    /// <summary>
    /// This offset raises the helmet end point for Pineapple students.
    /// </summary>
    Vector3 PineappleHelmetOffset = new Vector3(0f, 0.4f, 0f);

    public Dictionary<Student, RomanRecruitDocket> studentToRecruitDocket = new Dictionary<Student, RomanRecruitDocket>();


    /// <summary>
    /// The body is empty, so a forced end of the event does nothing to this effect.
    /// </summary>
    protected override void ForceEnd(SchoolEvent e)
    {
    }
    public void Aquilizer_StartEffect()
    {
        effect.newShield.manipulatedRenderer.enabled = true;
        // The shield lasts only for the first phase. With duration 4 and trigger percents 0.1 and
        // 0.35, it runs for 1 second.
        effect.newShield.duration = effect.duration * (effect.sequenceTriggerPercents[1] - effect.sequenceTriggerPercents[0]);
        effect.newShield.StartEffect();

        effect.StartEffect();
        teacher.audioSource.PlayOneShot(TeacherSoundManager.instance.aquilizer);
    }

    public void Aquilizer_SQPR()
    {
        if(teacher == null || teacher.GetClassroom() == null || teacher.GetClassroom().chalkboard == null)
        {
            Debug.Log("No SPQR BCuz: no teacher or classroom or chalkboard or something in Aquilizer");
            return;
        }

        // The SPQR is placed at the chalkboard and turned using the chalkboard's backward
        // direction, then given the teacher and this spell.
        SPQR s = Instantiate(SpellPropsManager.instance.spqr, teacher.GetClassroom().chalkboard.transform.position, Quaternion.FromToRotation(Quaternion.Euler(Vector3.right).eulerAngles, -teacher.GetClassroom().chalkboard.transform.forward)) as SPQR;
        s.Set(teacher, this);
    }

    public void Aquilizer_HelmetStartEffect()
    {
        studentToRecruitDocket.Clear(); // makes sure we don't have double records in the case we were escaping and recording on the same teacher wiht the same id. this will be back to clean.
        helmetStreams.Clear();
        helmets.Clear();
        helmetParticles.Clear();
        // This throws InvalidCastException if the current event is not a Block.
        Block currentBlock = ((Block)TimeManager.instance.currentEvent);
        IEnumerable<Student> helmetTargets = teacher.GetClassroom().studentsAt(currentBlock);
        foreach (Student s in helmetTargets)
        {
            //instantiate the curve. 

            CurveObject newCurve = Instantiate(templateCurve);
            newCurve.transform.parent = effect.partToDestroy.transform;
            helmetStreams.Add(newCurve);

            //point curve at back of room. 
            helmetStreams[helmetStreams.Count - 1].curveControlPoints[0].transform.position = teacher.GetClassroom().backOfRoom;

            //modify arc of curve
            helmetStreams[helmetStreams.Count - 1].curveControlPoints[1].transform.position = Vector3.Lerp(helmetStreams[helmetStreams.Count - 1].curveControlPoints[0].transform.position, helmetStreams[helmetStreams.Count - 1].curveControlPoints[2].transform.position, 0.5f) * arcHeightMult;



            // At this point the middle control point is the midpoint of the back of the room and
            // the template's end point, scaled by arcHeightMult. With ends at (0,0,0) and (2,2,4)
            // and the default of 2, it lands at (2,2,4).
            helmetStreams[helmetStreams.Count - 1].UpdateCurve();

            //instirantiate the follower
            CurveFollower newHelmet = GameObject.Instantiate(helmetPrefab) as CurveFollower;
            newHelmet.path = newCurve;

            //add the transform to the helmets list
            helmets.Add(newHelmet.transform);

            //set the all encompassing helmet and particle trail to follow which student
            SelfTimedEffect selfDeathHelmet = newHelmet.gameObject.AddComponent<SelfTimedEffect>();
            // Each helmet destroys itself after 5 seconds, whatever the shield timeline is doing.
            selfDeathHelmet.destroyAfterTime = true;
            selfDeathHelmet.duration = 5f;
            // A curve and a helmet are appended once per student, so the docket recorded next
            // holds the same index for both.
            newHelmet.transform.parent = effect.partToDestroy.transform;

            // log the data in the dictionary
            studentToRecruitDocket.Add(s, new RomanRecruitDocket() { curve = helmetStreams.Count - 1, helmet = helmets.Count - 1 });
            if (helmPart != null)
            {
                GameObject theFaintSmell = GameObject.Instantiate(helmPart) as GameObject;
                theFaintSmell.transform.parent = effect.partToDestroy.transform;
                helmetParticles.Add(theFaintSmell.transform);
            }

        }
        // This turns on the headpiece tracking in SubSequence.
        helmetStarted = true;
    }
    public void SubSequence()
    {
        // Without an effect or a shield, nothing runs, not even the helmet tracking.
        if (effect == null || effect.newShield == null) return;
        // shield moves forwards
        if (effect.PercentComplete < effect.sequenceTriggerPercents[1])
        {
            // Helmet tracking is switched off while the shield is still at the hand. It only runs
            // if Aquilizer_HelmetStartEffect is called after this phase.
            helmetStarted = false;
            effect.newShield.manipulatedRenderer.enabled = true;
            effect.newShield.transform.position = teacher.teacherRig.rightHand.position;
            shieldSmokeParticle.SetActive(true);
            if (!armForward.HasValue)
            {
                armPosition = teacher.teacherRig.rightHand.position;
                armForward = teacher.teacherRig.rightHand.forward;
            }
        }
        // shield stops at back of room (legion stops the record!)
        else if (effect.PercentComplete > effect.sequenceTriggerPercents[1] && effect.PercentComplete < effect.sequenceTriggerPercents[2])
        {
            // The shield moves backwards along the captured arm direction, by the room's
            // half-depth minus 1, at the phase fraction. With percents 0.3 and 0.6 at 0.45 it is
            // halfway, and a half-depth of 5 gives 4 units of travel.
            effect.newShield.transform.position = Vector3.Lerp(armPosition.GetValueOrDefault(),
                                                                armPosition.GetValueOrDefault() - armForward.GetValueOrDefault() * (teacher.GetClassroom().col.bounds.extents.z - 1f), 
                                                                (effect.PercentComplete - effect.sequenceTriggerPercents[1]) / (effect.sequenceTriggerPercents[2]-effect.sequenceTriggerPercents[1]));
            shieldSmokeParticle.transform.position = effect.newShield.transform.position;
        }

        // shield back thing is fading
        else if (effect.PercentComplete < effect.sequenceTriggerPercents[3])
        {
            // Alpha falls from 1 to 0 across this phase. With percents 0.6 and 0.8 at 0.7, the
            // shield is half transparent.
            Color c3 = new Color(effect.newShield.manipulatedRenderer.material.color.r, effect.newShield.manipulatedRenderer.material.color.g, effect.newShield.manipulatedRenderer.material.color.b, 1f - ((effect.PercentComplete - effect.sequenceTriggerPercents[2]) / (effect.sequenceTriggerPercents[3] - effect.sequenceTriggerPercents[2])));

            effect.newShield.manipulatedRenderer.material.SetColor("_Color", c3);
        }
        else if (effect.PercentComplete > effect.sequenceTriggerPercents[4]) {
            EndTheEffect();
        }


        // Headpiece sub event
        if (helmetStarted && teacher != null && teacher.GetClassroom() != null)
        {
            //Get block
            Block currentBlock = ((Block)TimeManager.instance.currentEvent);
            // nedd to check to make sure students are still at which blocks.
            IEnumerable<Student> stillOurs = teacher.GetClassroom().studentsAt(currentBlock).Where(s => s.IsSitting() && studentToRecruitDocket.ContainsKey(s));
            // Only students who are still in this room for the current block, seated, and given a
            // helmet are tracked. Other helmets keep their last curve.
            if (stillOurs.Count() > 0)
            {
                // Each call moves the curve's end to the head (0.4 higher for Pineapple) and
                // recomputes the midpoint. The helmet then takes the head's rotation, and the
                // trail takes the helmet's position.
                foreach (Student s in stillOurs)
                {
                    // modify curve end point pos, I think it'd be better to grab the log instead of the list every time. stil dunno if ref or copy.

                    if (s is Pineapple)
                    {
                        helmetStreams[studentToRecruitDocket[s].curve].curveControlPoints[2].transform.position = s.head.position + PineappleHelmetOffset;
                    }
                    else
                    {
                        helmetStreams[studentToRecruitDocket[s].curve].curveControlPoints[2].transform.position = s.head.position;
                    }
                    // modify arc of curve
                    helmetStreams[studentToRecruitDocket[s].curve].curveControlPoints[1].transform.position = Vector3.Lerp(helmetStreams[studentToRecruitDocket[s].curve].curveControlPoints[0].transform.position, helmetStreams[studentToRecruitDocket[s].curve].curveControlPoints[2].transform.position, 0.5f) * arcHeightMult;

                    // update the follower rotation
                    helmets[studentToRecruitDocket[s].helmet].rotation = s.head.rotation;

                    // update hte particle effect position. particles must be active of course.
                    helmetParticles[studentToRecruitDocket[s].helmet].position = helmets[studentToRecruitDocket[s].helmet].position;
                }
            }
            else // shouldn't happen.
            {
                Debug.Log("Caught possible no students error");
            }
        }
    }
    public void EndTheEffect()
    {
        // Hides the shield and restores full alpha, so the next cast starts opaque. Clearing the
        // arm values lets the next cast capture a fresh starting point.
        effect.newShield.manipulatedRenderer.enabled = false;
        Color resetColor = new Color(effect.newShield.manipulatedRenderer.material.color.r, effect.newShield.manipulatedRenderer.material.color.g, effect.newShield.manipulatedRenderer.material.color.b, 1f);
        effect.newShield.manipulatedRenderer.material.SetColor("_Color", resetColor);
        shieldSmokeParticle.SetActive(false);
        armPosition = null;
        armForward = null;
    }
}

/// <summary>
/// Holds indices into Aquilizer's helmet lists for one student.
/// </summary>
public class RomanRecruitDocket
{
    public int curve;
    public int helmet;
}
