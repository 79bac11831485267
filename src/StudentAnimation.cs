/*
 * Base class for student animation drivers. Subclasses implement Sit and Unseat using the
 * student's animator, and SnapToChair moves a seated student onto its seat.
 */
using UnityEngine;

public abstract class StudentAnimation : MonoBehaviour
{
    public Student student;
    protected Animator animator
    {
        get
        {
            return student.animator;
        }
    }

    protected void SnapToChair()
    {
        if (student.IsSitting())
        {
            student.gameObject.transform.position = student.currentSeat.position;
        }
    }

    public abstract void Sit();

    public abstract void Unseat();

}
