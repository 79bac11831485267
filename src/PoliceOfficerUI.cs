/// <summary>
/// Selecting the officer opens the cop panel, and right-clicks are forwarded to the officer's
/// right-click agent.
/// </summary>
public class PoliceOfficerUI : SpecialFacultyUI
{
    protected override void Select()
    {
        base.Select();
        PanelManager.instance.copPanel.Set();
    }

    public override void OnRightClick()
    {
        ((PoliceOfficer) agent).rightClicker.DoRightClick();
    }

}
