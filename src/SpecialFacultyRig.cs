/// <summary>
/// Rig for staff that reads its gender from the SpecialFaculty found on a parent during Start.
/// </summary>
public class SpecialFacultyRig : AdultRig
{
    private SpecialFaculty faculty;

    protected override void Start()
    {
        base.Start();
        faculty = GetComponentInParent<SpecialFaculty>();
    }

    protected override Gender GetGender()
    {
        return faculty.gender;
    }
}
