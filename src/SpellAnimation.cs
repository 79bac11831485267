/*
 * Base for spell animations. Start subscribes ForceEnd to force-end and snowball-hit events and
 * finds the Teacher among the parents; OnFire removes both subscriptions.
 */
using UnityEngine;

public abstract class SpellAnimation : MonoBehaviour {
    protected Teacher teacher;

    public Teacher MyTeacher {
        get {
            return teacher;
        }
    }

    protected bool teacherIsValid {
        get {
            // Requires both a teacher and a classroom, and Televiser's frame loop checks it on
            // every step.
            return teacher != null && teacher.GetClassroom() != null;
        }
    }

    protected virtual void Start() {
        SchoolEvent.EventActionMap[SchoolEventType.ForceEndSpells] += ForceEnd;
        SchoolEvent.EventActionMap[SchoolEventType.SnowballHit] += ForceEnd;

        teacher = GetComponentInParent<Teacher>();
    }

    public void OnFire() {
        SchoolEvent.EventActionMap[SchoolEventType.ForceEndSpells] -= ForceEnd;
        SchoolEvent.EventActionMap[SchoolEventType.SnowballHit] -= ForceEnd;
    }

    protected abstract void ForceEnd(SchoolEvent e);
}
