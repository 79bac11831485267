/// <summary>
/// Declares no members, so it behaves exactly as SpecialFacultyPanel.
/// </summary>
public class LibrarianPanel : SpecialFacultyPanel
{
}
