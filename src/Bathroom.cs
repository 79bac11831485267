/*
 * A gendered bathroom that registers itself with SchoolRoomManager, gathers its child stalls and
 * gives a free stall only to a child of matching gender.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Bathroom : SchoolRoom
{
    public Gender gender;

    List<BathroomStall> stalls = new List<BathroomStall>();

    protected override void Start()
    {
        roomType = RoomType.Bathroom;
        SchoolRoomManager.instance.bathrooms.Add(this);
        stalls = GetComponentsInChildren<BathroomStall>().ToList();
        _collider = GetComponent<BoxCollider>();
		// Names the room with the shared running room number, then advances the counter so the
		// next room gets the following number.
		base.name = SchoolRoomManager.instance.roomNum + " " + roomType.ToString();
		SchoolRoomManager.instance.roomNum++;
    }

    public BathroomStall GetUnOccupiedStall(Child child)
    {
        if (!child.gender.Equals(gender))
            return null;
        return stalls.FirstOrDefault(s => !s.occupied);
    }

    /// <summary>
    /// Two bathrooms are equal only when the base comparison holds and their genders match; for
    /// other rooms the base result stands.
    /// </summary>
    public override bool Equals(SchoolRoom room)
    {
        bool genders = base.Equals(room);
        if (room is Bathroom)
            return genders && ((Bathroom)room).gender.Equals(gender);
        return genders;
    }

    public override Gender GetGender()
    {
        return gender;
    }
}
