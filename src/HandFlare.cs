/*
 * A sequence effect that moves one shared flare to a hand and restarts it. Steps 0 and 4 use the
 * right hand, and steps 2 and 6 use the left. Each of these steps sets the flare's duration from
 * PercentOfSeq for that step and the next.
 */
using UnityEngine;

public class HandFlare : SequenceEffect
{
    public SpellAnimation spell;
    public GeometryFlareEffect flare;

    public override void SequenceAction(int index)
    {
        switch (index)
        {
            case 0:
                flare.transform.position = spell.MyTeacher.teacherRig.rightHand.transform.position;
                flare.transform.rotation = spell.MyTeacher.teacherRig.rightHand.transform.rotation;
                flare.duration = duration * PercentOfSeq(0, 1);
                break;
            case 2:
                // With no left hand, the flare keeps its last position and rotation.
                if(spell.MyTeacher.teacherRig.leftHand != null)
                {
                    flare.transform.position = spell.MyTeacher.teacherRig.leftHand.transform.position;
                    flare.transform.rotation = spell.MyTeacher.teacherRig.leftHand.transform.rotation;
                }
                
                flare.duration = duration * PercentOfSeq(2, 3);
                break;
            case 4:
                flare.transform.position = spell.MyTeacher.teacherRig.rightHand.transform.position;
                flare.transform.rotation = spell.MyTeacher.teacherRig.rightHand.transform.rotation;
                flare.duration = duration * PercentOfSeq(4, 5);
                break;
            case 6:
                if (spell.MyTeacher.teacherRig.leftHand != null)
                {
                    flare.transform.position = spell.MyTeacher.teacherRig.leftHand.transform.position;
                    flare.transform.rotation = spell.MyTeacher.teacherRig.leftHand.transform.rotation;
                }

                flare.duration = duration * PercentOfSeq(6, 7);
                break;
        }
        // Runs for every index, so odd steps restart the flare with the previous placement and
        // duration.
        flare.StartEffect();
    }
}
