/// <summary>
/// Adds no members: a SpecialFacultyPanel under its own type name.
/// </summary>
public class CoachPanel : SpecialFacultyPanel
{
}
