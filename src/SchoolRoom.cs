/*
 * Base class for every room. Start caches the box collider, registers each room that is not a
 * classroom or locker room under its type in the manager's specialRooms, and renames the object
 * with a running room number. Equals compares rooms by that name.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SchoolRoom : MonoBehaviour, System.IEquatable<SchoolRoom>
{
    public RoomType roomType;

    protected BoxCollider _collider;

    public string roomName { get { return roomType.ToString(); } }
    public BoxCollider col { get { return _collider; } }

    protected virtual void Start()
    {
        _collider = GetComponent<BoxCollider>();

        // Without a manager the room is neither registered nor renamed, so its name stays as
        // authored.
        if (SchoolRoomManager.instance == null) return;

        if (roomType != RoomType.Classroom && roomType != RoomType.LockerRoom)
        {
            SchoolRoomManager.instance.specialRooms.Add(roomType, this);
            // A registered room tagged "cage" also becomes the manager's cage collider.
            if (tag == "cage")
            {
                SchoolRoomManager.instance.cage = col;
            }
        }
        // For example, roomNum 3 with type Gym gives "3 Gym". The counter then increments, so
        // later rooms get distinct names.
        name = SchoolRoomManager.instance.roomNum + " " + roomType.ToString();
        SchoolRoomManager.instance.roomNum++;
    }

    public virtual bool Equals(SchoolRoom room)
    {
        if (room == null) return false;
        return name == room.name;
    }

    public virtual Gender GetGender()
    {
        return Gender.q;
    }

    public bool IsGendered()
    {
        // Gender.q is the non-gendered value returned by the base GetGender.
        return !GetGender().Equals(Gender.q);
    }
}
