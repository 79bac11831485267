/*
 * Info window of the selected special faculty member: name, job and icon, with Track and Pin from
 * SchoolAgentPanel. CoachPanel, CopPanel, LibrarianPanel and VicePrincipalPanel are its kinds.
 */
using UnityEngine;

public abstract class SpecialFacultyPanel : SchoolAgentPanel
{
    public UILabel txtName;
    public UILabel txtTitle;
    public UISprite icon;

    protected SpecialFaculty faculty;

    public virtual void Set()
    {
        faculty = (SpecialFaculty) SchoolAgentUI.SELECTED_AGENT.agent;
        gameObject.SetActive(true);
        txtName.text = faculty.getName();
        txtTitle.text = faculty.GetJobTitle();
        icon.spriteName = faculty.GetSpriteName();
    }

    public override void Pin()
    {
        PanelManager.instance.pinPanel.AddEntry<SpecialFaculty>(faculty);
        base.Pin();
    }
}
