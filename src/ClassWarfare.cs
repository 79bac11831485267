/*
 * Decides which students sit in which classroom in each time block and keeps the scheduling UI in
 * step with that. Hiring, firing or moving a teacher changes a room's teacher and then reruns
 * assignStudents. That method clears every desk and walks the unrestricted subjects, seating each
 * student not yet enrolled in a teaching room with a free desk in a block the student still has
 * open. It then restarts student AI and refreshes notifications, chalkboards and panels. The
 * optional selected block, set through setBlock and nullBlock, decides whether each classroom's
 * scheduling panel is shown or hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class ClassWarfare : MonoBehaviour 
{
    public static ClassWarfare instance;

    public const float specialEd = 0.69f;
    public const float honors = 0.9f;
    
    /// <summary>
    /// _block is null when no block is being edited; block unwraps it with a cast, so reading block
    /// while isBlock is false throws an InvalidOperationException.
    /// </summary>
    Block? _block = null;
    public Block block { get { return (Block)_block; } }
    public bool isBlock { get { return _block != null; } }

    void OnEnable()
    {
        instance = this;
    }

    /// <summary>
    /// The block must be stored before UpdateSchedulingPanels runs, because that method reads
    /// isBlock and block to fill each classroom's panel.
    /// </summary>
    public void setBlock(Block b)
    {
        _block = b;
        PanelManager.instance.specialRoomsPanel.gameObject.SetActive(true);
        UpdateSchedulingPanels();
        PanelManager.instance.timelinePanel.SetEditing();
    }

    /// <summary>
    /// Clearing _block first makes UpdateSchedulingPanels hide every classroom's panel instead of
    /// setting it.
    /// </summary>
    public void nullBlock()
    {
        _block = null;
        PanelManager.instance.timelinePanel.HideEditing();
        PanelManager.instance.timelinePanel.editingHolder.SetActive(false);
        PanelManager.instance.specialRoomsPanel.gameObject.SetActive(false);
        UpdateSchedulingPanels();
    }

    /// <summary>
    /// Puts the teacher into the first classroom with no teacher; if every classroom already has
    /// one, nothing changes.
    /// </summary>
    public void HireTeacher(Teacher teacher)
    {
        var classroom = FindObjectsOfType<Classroom>().FirstOrDefault(c => c.teacher == null);
        if(classroom != null)
        {
            MoveTeacher(teacher, classroom);
        }
    }

    /// <summary>
    /// Only a teacher who has a classroom triggers a reshuffle; once the room's teacher is null,
    /// assignStudents skips that room, so its students are seated elsewhere or left unassigned.
    /// </summary>
    public void FireTeacher(Teacher teacher)
    {
        if(teacher.HasClassroom())
        {
            teacher.GetClassroom().teacher = null;
            assignStudents();
        }
    }
    /// <summary>
    /// In every teaching classroom of the given subject, each block whose type equals classroomType
    /// is reset to Mainstream; other blocks and rooms keep their types.
    /// </summary>
    void Despecialize(Subject subject, ClassroomType classroomType)
    {
        foreach (var klass in SchoolRoomManager.instance.classrooms.Where(klass => klass.teacher != null))
            if (klass.subject.subjectType.Equals(subject.subjectType))
                foreach (var block in Enum.GetValues(typeof(Block)).Cast<Block>())
                    if (klass.classroomTypes[block].Equals(classroomType))
                        klass.classroomTypes[block] = ClassroomType.Mainstream;
    }

    public void Honorize(Classroom room)
    {
    }

    public void Mainstream(Classroom room)
    {
    }

    public void Specialize(Classroom room)
    {
    }

    /// <summary>
    /// Sets the room's teacher without touching any room the teacher had before, then reruns the
    /// full assignment.
    /// </summary>
    void MoveTeacher(Teacher teacher, Classroom newRoom)
    {
        newRoom.teacher = teacher;

        assignStudents();
    }

    /// <summary>
    /// Returns the index of the block, among the first max blocks, with the fewest students in c;
    /// ties keep the earlier block, and block A stays the answer when max is 1 or less.
    /// </summary>
    int getLeastAt(Classroom c, int max)
    {
        int min = c.studentsAt(Block.A).Count();
        int leastBlock = 0;
        for(int i = 1; i < max; i++)
        {
            int size = c.studentsAt((Block)i).Count();
            if(size < min)
            {
                min = size;
                leastBlock = i;
            }
        }
        return leastBlock;
    }

    /// <summary>
    /// Collects the blocks below max where the student has no desk yet and the room has an empty
    /// desk, then enrolls the student in the least-filled of them. OrderBy is stable, so ties go to
    /// the earlier block. Example: if A and C qualify with 5 and 3 students, the student goes to C.
    /// Returns false when no block qualifies.
    /// </summary>
    bool AddToRoom(Classroom c, Student s, int max)
    {
        List<Block> emptyBlockList = new List<Block>();
        for(int i = 0; i < max; i++)
        {
            Block tempBlock = (Block)i;
            if(s.GetDesk(tempBlock) == null && c.GetEmptyDesk(tempBlock) != null)
            {
                emptyBlockList.Add(tempBlock);
            }
        }
        if(emptyBlockList.Count > 0)
        {
            emptyBlockList = emptyBlockList.OrderBy(b => c.studentsAt(b).Count()).ToList();
            enroll(s, c, emptyBlockList[0]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds every enrollment from scratch, so it runs after each teacher change; the shuffle
    /// gives a different seating on each call.
    /// </summary>
    public void assignStudents()
    {
        // Every desk is emptied first, so IsEnrolledIn below only sees seats given during this
        // run.
        for(int i = 0; i < DeskManager.instance.desks.Count; i++)
        {
            DeskManager.instance.desks[i].unenroll();
        }

        List<Student> students = StudentManager.instance.students.Shuffle();
        Classroom[] rooms = FindObjectsOfType<Classroom>();
        // Only blocks numbered below this count are filled, so a scenario with fewer blocks leaves
        // the later blocks empty.
        int blocks = Scenario.ScenarioManager.currentScenario.GetNumBlocks();

        foreach (var su in SubjectManager.instance.unrestrictedSubjects)
        {
            // Rooms without a teacher never receive students.
            var validRooms = rooms.Where(k => k.teacher != null && k.subject.subjectType == su);
            if (validRooms.Count() > 0)
            {
                foreach (var s in students.Where(q => !q.IsEnrolledIn(su)))
                {
                    // Rooms are re-sorted by GetATemporalCapacity for each student, so placements
                    // already made can change the order.
                    var shuffledRooms = validRooms.OrderBy(k => k.GetATemporalCapacity()).ToArray();
                    if (shuffledRooms.Length > 0)
                    {
                        // stop turns true at the first room that accepts the student, so each
                        // student gets at most one room per subject.
                        bool stop = false;
                        for (int i = 0; i < shuffledRooms.Length; i++)
                        {
                            if (!stop)
                                stop = AddToRoom(shuffledRooms[i], s, blocks);
                        }
                    }
                }
            }
        }



        // hacked is reset on every Child, and AI is restarted so students act on their new
        // schedules.
        foreach (Student s in students)
        {
            if (s is Child)
                (s as Child).hacked = false;
            s.startAI();
        }
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedStudents>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedTeachers>();
        foreach (var c in SchoolRoomManager.instance.classrooms)
            c.SetChalkboard();
        UpdateSchedulingPanels();
    }


    void DebugMessage()
    {
        
        foreach (Teacher t in TeacherManager.instance.teachers)
        {
            Debug.Log(t.getName() + " " + t.subject.getName() + " A: " + t.GetClassroom().studentsAt(Block.A).Count()
                + " B: " + t.GetClassroom().studentsAt(Block.B).Count()
                + " C: " + t.GetClassroom().studentsAt(Block.C).Count()
                + " D: " + t.GetClassroom().studentsAt(Block.D).Count()
                + " E: " + t.GetClassroom().studentsAt(Block.E).Count());
            
        }
    }

    /// <summary>
    /// GetEmptyDesk must return a desk for this block; AddToRoom checks that before calling.
    /// </summary>
    void enroll(Student student, Classroom klass, Block block)
    {
        klass.GetEmptyDesk(block).students[block] = student;
    }

    /// <summary>
    /// With no block selected every panel is hidden; otherwise each panel is filled for the
    /// selected block.
    /// </summary>
    void UpdateSchedulingPanels()
    {
        foreach (var klass in SchoolRoomManager.instance.classrooms)
            if (!isBlock)
                klass.schedulingPanel.gameObject.SetActive(false);
            else
                klass.schedulingPanel.Set(klass, block);
    }

}
