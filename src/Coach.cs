/*
 * Defines the gym coach, a room-bound staff member whose fixed answers (localized title, type,
 * tag, sprite, gym room and spawn point) feed the shared staff logic that spawns, names, saves and
 * moves it.
 */
using UnityEngine;

[RequireComponent(typeof(CoachUI))]
public class Coach : SpecialFacultyStatic
{
    public override string GetJobTitle()
    {
        return Localizer.LookUp("coach_title");
    }

    public override SpecialFaculty.SpecialFacultyType GetSpecialFacultyType()
    {
        return SpecialFaculty.SpecialFacultyType.gymCoach;
    }

    protected override string GetUniqueTag()
    {
        return "coach";
    }

    public override string GetSpriteName()
    {
        return "Fruitbol_64";
    }

    protected override RoomType GetRoom()
    {
        return RoomType.Gym;
    }

    protected override string GetHonorific()
    {
        // Ignores gender and marital status; the trailing space separates the honorific from the
        // name that getName appends.
        return Localizer.LookUp("coach_honorific") + " ";
    }

    public override Vector3 GetSpawnPosition()
    {
        // Casts the gym entry to Gym to reach its own coach spawn transform.
        return ((Gym)SchoolRoomManager.instance.specialRooms[RoomType.Gym]).coachSpawnPosition.position;
    }
    
}
