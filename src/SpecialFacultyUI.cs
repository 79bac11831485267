/*
 * Mouseover and selection sound shared by staff UIs; the mouseover panel is filled only if not
 * already showing, and the sound depends on gender.
 */
using UnityEngine;

public abstract class SpecialFacultyUI : SchoolAgentUI
{
    protected SpecialFaculty faculty { get { return (SpecialFaculty) agent; }}

    protected sealed override void MouseEnter()
    {
        if (!PanelManager.instance.specialFacultyMouseover.gameObject.activeSelf)
            PanelManager.instance.specialFacultyMouseover.Set(faculty);
    }

    protected sealed override void MouseExit()
    {
        PanelManager.instance.specialFacultyMouseover.gameObject.SetActive(false);
    }

    protected sealed override AudioClip GetSelectionClip()
    {
        // Female staff get one selection sound, everyone else the other.
        if (faculty.gender.Equals(Gender.f))
            return UISoundManager.instance.WatkinsSelectSound();
        return UISoundManager.instance.AlterSelectSound();
    }
}
