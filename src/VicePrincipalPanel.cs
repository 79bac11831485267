/*
 * Info window of the vice principal, with the RAM bar that VicePrincipal.ram keeps up to date
 * while the window is open.
 */
public class VicePrincipalPanel : SpecialFacultyPanel
{
    public UIProgressBar ramBar;

    public override void Set()
    {
        base.Set();
        ramBar.value = ((VicePrincipal) faculty).ram;
    }
}
