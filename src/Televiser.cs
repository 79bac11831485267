/*
 * Opening the mouth poses the teacher rig, turns on the fx object and starts a coroutine. Every
 * 0.3 seconds that coroutine swaps in the next material frame and re-aims a line from the jaw to
 * the chalkboard text. While fx is active, Update keeps the teacher looking opposite the
 * chalkboard's forward. The effect switches off when the frames run out, the teacher loses its
 * classroom, or the current event stops being a block; ForceEnd switches it off at once.
 */
using UnityEngine;
using System.Collections;

public class Televiser : SpellAnimation {
    const float frameDuration = 0.3f;

    Material[] conways {
        get {
            return SpellPropsManager.instance.televiserConways;    
        }
    }
    
    public GameObject fx;
    public LineRenderer projector;
    public MeshRenderer conwayMap;
    public Transform conwayPosition;

    /// <summary>
    /// Read from a TeacherRig on this GameObject, while rig goes through the teacher.
    /// </summary>
    Transform head {
        get {
            return GetComponent<TeacherRig>().jaw;
        }
    }

    Animator myAnimator {
        get {
            return teacher.animator;
        }
    }

    TeacherRig rig {
        get {
            return teacher.teacherRig;
        }
    }

    int conwayFrame = 0;

    bool isActive {
        get {
            return fx.activeSelf;
        }
    }

    public void TeleviserOpenMouth() {
        rig.Televiser();

        conwayFrame = 0;
        fx.SetActive(true);
        StartCoroutine("nextFrame");

        // This is the reverse of the chalkboard's forward vector. Update applies it only while fx
        // is active.
        targetDirection = teacher.GetClassroom().chalkboard.transform.forward * -1f;
    }

    Vector3 targetDirection;

    void AimProjector() {
        var target = teacher.GetClassroom().chalkboard.txt.transform;
        var targetPosition = target.transform.position;

        projector.SetPosition(0, head.position);
        projector.SetPosition(1, targetPosition);

        conwayPosition.transform.forward = teacher.transform.forward * -1f;
        conwayPosition.transform.position = targetPosition;
    }

    IEnumerator nextFrame() {
        // Every condition is checked before each frame. With 10 materials and nothing
        // interrupting, the effect lasts about 3 seconds.
        while (teacherIsValid && conwayFrame < conways.Length && SchoolEvent.isBlock(TimeManager.instance.currentEvent)) {
            AimProjector();

            conwayMap.material = conways[conwayFrame];
            conwayFrame++;
            yield return new WaitForSeconds(frameDuration);
        }
        
        fx.SetActive(false);
        yield return null;
    }

    protected override void ForceEnd(SchoolEvent e) {
        StopAllCoroutines();
        fx.SetActive(false);
    }

    void Update() {
        // Writes only when the direction differs, so the teacher's value is not reassigned every
        // frame.
        if ( isActive && !teacher.lookAtDirection.Equals ( targetDirection ) ) {
            teacher.lookAtDirection = targetDirection;
        }
    }
}
