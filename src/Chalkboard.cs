/*
 * Writes the room's subject symbol in the subject colour, adds the teacher's letter grade once the
 * teacher has taught, and blanks the board when the room has no teacher.
 */
using UnityEngine;

public class Chalkboard : MonoBehaviour
{
    public GameObject memorizerSpot;
    public TextMesh txt;
    Classroom classroom;

    void Start()
    {
        classroom = GetComponentInParent<Classroom>();
    }

    public void Set()
    {
        // Set does nothing until Start has found a parent Classroom.
        if (classroom == null) return;
        if (classroom.teacher == null)
        {
            txt.text = string.Empty;
        }
        else if (!classroom.teacher.hasTaught)
        {
            txt.text = classroom.subject.symbol;
            txt.color = classroom.subject.getColor();
        }
        else
        {
            txt.text = classroom.subject.symbol + " " + Util.GetLetterGrade(classroom.teacher.grade);
            txt.color = classroom.subject.getColor();
        }
    }
}
