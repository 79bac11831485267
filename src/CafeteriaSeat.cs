/*
 * Represents one cafeteria seat, which shows a tray and a drink for whoever sits in it and
 * remembers that student. The seat counts as occupied exactly when a student is stored. Seat
 * places the student at the pineapple or child anchor and stores it, and Unseat clears the
 * reference and hides the props.
 */
using UnityEngine;

public class CafeteriaSeat : MonoBehaviour
{

    public GameObject items;
    public GameObject tray;
    public GameObject milk;
    public GameObject soda;
    public GameObject pineappleSeat;
    public GameObject childSeat;

    private Student _student;

    public Student student { get { return _student; } }
    public bool isOccupied { get { return _student != null; } }

    void Start()
    {
        Hide();
    }

    void Hide()
    {
        // Items stay visible if the seat starts while the Lunch event is current; at any other
        // time they are hidden.
        if (!TimeManager.instance.currentEvent.Equals(SchoolEventType.Lunch))
        {
            items.gameObject.SetActive(false);
        }
    }

    public void Seat(Student student)
    {
        items.SetActive(true);

        // is this child or pineapple?
        if (student is Child)
        {
            tray.SetActive(true);

            // milk or soda?
            float whichItem = Random.Range(0, 2);
            if (whichItem == 0)
            {
                milk.SetActive(true);
            }
            else if (whichItem == 1)
            {
                soda.SetActive(true);
            }
        }
        else
        {
            // Students that are not a Child get soda only, with no tray.
            soda.SetActive(true);
        }

        if (student is Pineapple)
        {
            student.Sit(pineappleSeat.transform, false);
        }
        else
        {
            student.Sit(childSeat.transform, false);

            // The look target takes the tray's x and z with y set to 0.
            Vector3 lookPos = new Vector3(tray.transform.position.x, 0, tray.transform.position.z);
            student.transform.LookAt(lookPos);
        }

        // The student is stored last, so isOccupied only becomes true after the student has been
        // placed.
        _student = student;
    }

    public void Unseat()
    {
        if (_student != null)
        {
            _student = null;
        }

        // These run whether or not a student was stored, so Unseat on an empty seat just hides the
        // props.
        items.SetActive(false);
        tray.SetActive(false);
        milk.SetActive(false);
        soda.SetActive(false);
    }

}
