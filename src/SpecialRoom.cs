/*
 * Base class for a room tied to one special faculty type. Its hover highlight and click selection
 * work only while that faculty member is hired, meaning present and non-null in
 * SpecialFacultyManager's map.
 */
using UnityEngine;

public abstract class SpecialRoom : SchoolRoom
{
    public Renderer selectagon;

    protected abstract SpecialFaculty.SpecialFacultyType GetSpecialFaculty();

    protected virtual void OnMouseEnter()
    {
        if (UICamera.isOverUI)
            return;

        if (Hired())
        {
            selectagon.enabled = true;
        }
    }

    void OnMouseExit()
    {
        // Leaving the room always clears the highlight, whether or not anyone is hired.
        selectagon.enabled = false;
    }

    public virtual void Click ()
    {
        if (Hired())
        {
            SpecialFaculty.SpecialFacultyType type = GetSpecialFaculty();
            // Selects the faculty member of this room's type, which Hired has just confirmed
            // exists.
            SchoolAgentUI.SelectSpecialFaculty(SpecialFacultyManager.instance.faculty[type]);
        }
    }

    bool Hired()
    {
        SpecialFaculty.SpecialFacultyType type = GetSpecialFaculty();
        // The key check and the null check both have to pass, so a type mapped to null counts as
        // not hired.
        return SpecialFacultyManager.instance.faculty.ContainsKey(type) && SpecialFacultyManager.instance.faculty[type] != null;
    }
}
