/// <summary>
/// Selecting the coach runs the shared selection, then opens the coach panel.
/// </summary>
public class CoachUI : SpecialFacultyUI
{
    protected override void Select()
    {
        base.Select();
        PanelManager.instance.coachPanel.Set();
    }
}
