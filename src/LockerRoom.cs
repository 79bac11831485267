/*
 * Defines a locker room that adds itself to the manager's locker room list on Start and reports
 * its configured gender, so IsGendered is true unless that gender is q.
 */
using UnityEngine;

public class LockerRoom : SchoolRoom
{
    public Gender gender;

    public Transform bollerSpawn;

    protected override void Start()
    {
        base.Start();
        SchoolRoomManager.instance.lockerRooms.Add(this);
    }

    public override Gender GetGender()
    {
        return gender;
    }
}
