/*
 * Tracks the school's rooms. Start fills rooms with every SchoolRoom found in the scene.
 * Classrooms are filtered from rooms, while the cafeteria and library are looked up in
 * specialRooms by RoomType and are null when absent. Lookups by ID or for a bathroom stall search
 * these collections.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SchoolRoomManager : MonoBehaviour
{
    [Header("Prefab stuff")]
    public GameObject schedulingPanelPrefab;

    public GameObject classroomPanelPrefab;

    public static SchoolRoomManager instance;

    public BoxCollider cage;
    public int roomNum;

    public Dictionary<RoomType, SchoolRoom> specialRooms = new Dictionary<RoomType, SchoolRoom>();

    /// <summary>
    /// Builds a new filtered list on each access; it is empty until Start has filled rooms.
    /// </summary>
    public List<Classroom> classrooms => rooms.Where(r => r is Classroom).Select(r => (Classroom)r).ToList();
    public Cafeteria cafeteria
    {
        get
        {
            if (specialRooms.ContainsKey(RoomType.Cafeteria))
            {
                return (Cafeteria)specialRooms[RoomType.Cafeteria];
            }
            else
            {
                return null;
            }
        }
    }

    public Library library
    {
        get
        {
            if (!specialRooms.ContainsKey(RoomType.Library))
            {
                return null;
            }

            return (Library)specialRooms[RoomType.Library];
        }
    }

    public bool hasLibrary => library != null;

    public List<Bathroom> bathrooms = new List<Bathroom>();
    public List<LockerRoom> lockerRooms = new List<LockerRoom>();

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rooms = new HashSet<SchoolRoom>(GameObject.FindObjectsOfType<SchoolRoom>());
    }

    public Classroom GetRoomByID(string id)
    {
        // First throws InvalidOperationException when no classroom has that ID.
        return classrooms.First(c => c.GetID() == id);
    }

    public BathroomStall GetStall(Child child)
    {
        // First throws when no bathroom matches the child's gender; the stall that is found is
        // returned unchanged.
        Bathroom match = bathrooms.First(b => b.gender.Equals(child.gender));
        BathroomStall stall = match.GetUnOccupiedStall(child);
        return stall;
    }

    public HashSet<SchoolRoom> rooms = new HashSet<SchoolRoom>();
}
