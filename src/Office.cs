/*
 * Defines the office room, whose hover highlight and click selection depend on a vice principal
 * being hired.
 */
using UnityEngine;

public class Office : SpecialRoom
{
    public Transform vicePrincipalSpot;

    protected override void Start()
    {
        base.Start();
        roomType = RoomType.Office;
    }

    protected override SpecialFaculty.SpecialFacultyType GetSpecialFaculty()
    {
        return SpecialFaculty.SpecialFacultyType.vicePrincipal;
    }
}
