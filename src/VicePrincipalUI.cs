/// <summary>
/// Selecting the vice principal opens its panel, and right-clicks go to its right-click agent.
/// </summary>
public class VicePrincipalUI : SpecialFacultyUI
{
    protected override void Select()
    {
        base.Select();
        PanelManager.instance.vicePrincipalPanel.Set();
    }

    public override void OnRightClick()
    {
        ((VicePrincipal) agent).rightClicker.DoRightClick();
    }
}
