/*
 * One row of the special faculty window: the job, its influence cost and daily salary, the hired
 * member's name, and a button that hires or fires that member.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each entry handles one faculty type, and the window calls Set on it once when it first opens.
/// </summary>
public class SpecialFacultyEntry : ButtonHireFire
{
    public SpecialFaculty.SpecialFacultyType facultyType;

    public UISprite icon;
    public UILabel txtTitle;
    public UILabel txtName;
    public UILabel txtCost;
    public UILabel txtSalary;
    public UILabel txtButton;

    /// <summary>
    /// Asks the manager on every read, so the entry always shows the current hiring state.
    /// </summary>
    bool hired
    {
        get { return SpecialFacultyManager.instance.Has(facultyType); }
    }

    public void Set(SpecialFaculty.SpecialFacultyType type)
    {
        facultyType = type;
        SpecialFaculty template = SpecialFacultyManager.instance.GetPrefab(type).GetComponent<SpecialFaculty>();
        // Naming the object after the type tells the table's children apart.
        name = type.ToString();
        icon.spriteName = template.GetSpriteName();
        txtTitle.text = template.GetJobTitle();
        // Cost and salary are manager constants, so they are set once here and not in Refresh.
        txtCost.text = Localizer.LookUp("special_faculty_entry_cost", new List<string>() { SpecialFacultyManager.hiringInfluence.ToString() });
        txtSalary.text = Localizer.LookUp("hiring_entry_salary", new List<string>() { SpecialFacultyManager.salary.ToString() });
        Refresh();
    }

    public void Refresh()
    {
        // Only a hired member has a name to show; an empty slot shows blank text.
        txtName.text = hired ? SpecialFacultyManager.instance.faculty[facultyType].getName() : string.Empty;
        txtButton.text = Localizer.LookUp(hired ? "special_faculty_entry_fire" : "special_faculty_entry_hire");
        Toggle();
    }

    protected override bool CanHireOrFire()
    {
        // A hired member passes this check as long as the base check passes; an unhired type also
        // needs an open slot and at least 2 influence.
        return base.CanHireOrFire() && (hired || SpecialFacultyManager.instance.CanHire(facultyType));
    }

    protected override void SpecialClick()
    {
        if (hired)
        {
            SpecialFacultyManager.instance.Fire(facultyType);
            UISoundManager.instance.Play(UISoundManager.instance.fireTeacher);
        }
        else if (SpecialFacultyManager.instance.Hire(facultyType))
        {
            UISoundManager.instance.Play(UISoundManager.instance.hire);
        }
        else
        {
            UISoundManager.instance.Play(UISoundManager.instance.cannotHire);
        }
        // The whole panel is refreshed, not just this entry, because spending influence can change
        // whether other entries can hire.
        PanelManager.instance.specialFacultyPanel.Refresh();
    }
}
