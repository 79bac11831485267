/*
 * Defines the library room, whose hover highlight and click selection depend on a librarian being
 * hired.
 */
using UnityEngine;

public class Library : SpecialRoom
{
    public Transform libarianSpot;

    protected override void Start()
    {
        base.Start();
        roomType = RoomType.Library;
    }

    protected override SpecialFaculty.SpecialFacultyType GetSpecialFaculty()
    {
        return SpecialFaculty.SpecialFacultyType.librarian;
    }
}
