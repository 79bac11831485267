/*
 * Each unpaused frame scans every student, and for each one within radius of the officer with no
 * wall between them it starts a coroutine. That coroutine subtracts humanity at once, after one
 * second and then every four seconds until the student is out of reach. alreadyTargeted keeps one
 * coroutine per student.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceLOS : MonoBehaviour
{

    /// <summary>
    /// Added to humanPoints on each zap, so each zap takes away one point.
    /// </summary>
    public const int humanity = -1;

    public const float radius = 1.5f;

    public const float wait = 4f;

    private PoliceOfficer cop;

    private int layerMask;

    /// <summary>
    /// Students with a running drain coroutine; membership stops the scan from starting a second
    /// one.
    /// </summary>
    private HashSet<Student> alreadyTargeted = new HashSet<Student>();

    private Vector3 linecastOrigin
    {
        // Measures from the officer's text anchor when a PoliceOfficer is present, otherwise from
        // this transform.
        get { return cop != null ? cop.flyingTextStartPos.position : transform.position; }
    }

    private void LinecastAll()
    {
        for (int i = 0; i < StudentManager.instance.students.Count; i++)
        {
            if (StudentManager.instance.students[i].gameObject != null && StudentManager.instance.students[i].gameObject.activeSelf && 
                !alreadyTargeted.Contains(StudentManager.instance.students[i]) &&
                IsInRadius(StudentManager.instance.students[i]) && CanZap(StudentManager.instance.students[i]))
            {
                StartCoroutine(DeHumanityLoop(StudentManager.instance.students[i]));
            }
        }
    }

    private bool CanZap(Student s)
    {
        // True when no collider on the Walls layer lies between the origin and the student's laser
        // point.
        return !Physics.Linecast(linecastOrigin, s.ui.laserPosition.position, layerMask);
    }

    private bool IsInRadius(Student s)
    {
        return Vector3.Distance(linecastOrigin, s.ui.laserPosition.position) <= radius;
    }

    private bool EveryoneExists(Student s)
    {
        return null != gameObject && gameObject.activeSelf && null != s.gameObject && s.gameObject.activeSelf;
    }

    private void DeHumanity(Student s)
    {
        alreadyTargeted.Add(s);
        FlyingTextManager.instance.GenericText(s, humanity + " ˧", Color.green);
        s.humanPoints += humanity;
        if (cop != null)
        {
        	cop.audioSource.PlayOneShot(MiscPropsManager.instance.copHumanitySound);
        }
    }

    private IEnumerator DeHumanityLoop(Student s)
    {
        DeHumanity(s);
        yield return new WaitForSeconds(1f);
        // Example: a student who stays put loses a point at 0 s, 1 s, 5 s, 9 s and so on; leaving
        // the radius, losing sight or either object deactivating ends the loop.
        while (EveryoneExists(s) && IsInRadius(s) && CanZap(s))
        {
            DeHumanity(s);
            yield return new WaitForSeconds(wait);
        }
        // Removal lets the next scan pick the student up again if they come back.
        alreadyTargeted.Remove(s);
    }

    private void Start()
    {
        cop = GetComponent<PoliceOfficer>();
        // NameToLayer gives a layer index; shifting turns it into a one-bit mask.
        layerMask = 1 << LayerMask.NameToLayer("Walls");
    }

    private void OnDisable()
    {
        alreadyTargeted.Clear();
    }

    private void Update()
    {
        if (!TimeManager.instance.isPaused)
        {
            LinecastAll();
        }
    }

}
