/*
 * Represents a classroom that owns its desks, teacher, chalkboard and two UI panels, and answers
 * queries about which students sit where in each schedule Block. Start marks every Block as
 * Mainstream, collects the child desks and creates the scheduling and classroom panels under
 * PanelManager parents. The student queries read each desk's students dictionary keyed by Block.
 * Mouse enter and exit drive the rollover panel and the selection renderer, plus desk icons during
 * a class block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Classroom : SchoolRoom
{

    [Header("Positions")]
    public Transform panelPosition;

    public Chalkboard chalkboard;

    [HideInInspector]
    public Teacher teacher;

    [HideInInspector]
    public Desk[] desks;

    public Transform spellcasterSpot;

    private ClassroomSchedulingPanel _schedulingPanel;
    // reference to self panel
    [HideInInspector]
    public ClassroomPanel classroomPanel;

    /// <summary>
    /// Start fills this with one entry per Block, and humanityBuff indexes it by the current block,
    /// so humanityBuff can only be read after Start.
    /// </summary>
    public Dictionary<Block, ClassroomType> classroomTypes = new Dictionary<Block, ClassroomType>();

    public Renderer selectagon;

    GameObject schedulingPanelPrefab { get { return SchoolRoomManager.instance.schedulingPanelPrefab; } }
    GameObject classroomPanelPrefab { get { return SchoolRoomManager.instance.classroomPanelPrefab; } }

    public GameObject letterStartSpot
    {
        get
        {
            return chalkboard.memorizerSpot;
        }
    }

    /// <summary>
    /// This is the point 3.5 units along the chalkboard's forward direction from its position.
    /// </summary>
    public Vector3 backOfRoom { get { return chalkboard.transform.position + chalkboard.transform.forward * 3.5f; } }

    public Subject subject { get { return teacher.subject; } }

    public ClassroomSchedulingPanel schedulingPanel { get { return _schedulingPanel; } }

    List<Classroom> classrooms { get { return SchoolRoomManager.instance.classrooms; } }

    public int humanityBuff
    {
        get
        {
            Block currentBlock;
            bool isClass = TimeManager.instance.getCurrentBlock(out currentBlock);
            if (isClass)
            {
                // During a class block, Mainstream gives 0 and any other classroom type gives -5.
                // Outside class blocks the buff is 0.
                return classroomTypes[currentBlock].Equals(ClassroomType.Mainstream) ? 0 : -5;
            }
            else
            {
                return 0;
            }
        }
    }

    public HashSet<Student> students
    {
        get
        {
            // A set is used so that a student placed at desks in several blocks is counted only
            // once.
            HashSet<Student> students = new HashSet<Student>();
            foreach (Desk d in desks)
            {
                foreach (Student s in d.students.Values)
                {
                    if (s != null)
                    {
                        students.Add(s);
                    }
                }
            }
            return students;
        }
    }

    public static bool subjectHasSpecialRoom (Subject subject, ClassroomType classroomType)
    {
        // True when any classroom has a teacher of this subject and is assigned the given type in
        // at least one block.
        Classroom classroom = SchoolRoomManager.instance.classrooms
        .Where(c => c.teacher != null && c.teacher.subject.Equals(subject) && c.classroomTypes.Values.Contains(classroomType))
        .FirstOrDefault();
        return classroom != null;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Enum.GetValues returns a plain Array, so it is cast to Block[] for iteration.
        Block[] allBlocks = (Block[])Enum.GetValues(typeof(Block));
        foreach (Block block in allBlocks)
        {
            // Dictionary.Add throws on a duplicate key, so Start must run only once per instance.
            classroomTypes.Add(block, ClassroomType.Mainstream);
        }
        desks = GetComponentsInChildren<Desk>();
        SetChalkboard();
        // The scheduling panel is created under the class-warfare panel and starts hidden.
        _schedulingPanel = NGUITools.AddChild(PanelManager.instance.classWarfarePanel.gameObject, schedulingPanelPrefab).GetComponent<ClassroomSchedulingPanel>();
        _schedulingPanel.gameObject.SetActive(false);
        

        classroomPanel = NGUITools.AddChild(PanelManager.instance.classroomPanel.gameObject, classroomPanelPrefab).GetComponent<ClassroomPanel>();
        // The grade report and background are switched off before the panel is bound to this
        // classroom.
        classroomPanel.gradeReport.SetActive(false);
        classroomPanel.bg.SetActive(false);
        classroomPanel.SetClassroom(this);
    }

    public void SetChalkboard()
    {
        chalkboard.Set();
    }

    public int GetATemporalCapacity()
    {
        // Counts desks holding a student in at least one block, not per block. For example, a desk
        // used only in one block still counts as 1.
        return desks.Count(d => d.students.Values.FirstOrDefault(s => s != null) != null);
    }

    public IEnumerable<Student> studentsAt(Block block)
    {
        // Indexing d.students[block] requires every desk's dictionary to contain this block as a
        // key.
        return desks.Select(d => d.students[block])
        .Where(s => s != null);
    }

    public Desk GetDeskFromStudent(Student student, Block block)
    {
        foreach (Desk desk in desks)
        {
            Student s = desk.students[block];
            if (s != null && s.Equals(student))
                return desk;
        }

        return null;
    }

    public Desk GetEmptyDesk(Block block)
    {
        return desks.FirstOrDefault(d => d.students[block] == null);
    }

    public void OnMouseEnter()
    {
        // The rollover is skipped while the pointer is over NGUI UI.
        if (UICamera.isOverUI)
            return;

        // turns rollover on if room
        if (teacher != null)
        {
            classroomPanel.Rollover(this);
            selectagon.enabled = true;

            // show icons over all students if it's a class
            if (ClassWarfare.instance.isBlock)
                StudentDeskIconManager.instance.ShowDeskIcons(this);
        }
    }

    public void OnMouseExit()
    {
        // Desk icons are hidden only during a class block, but the panel and the selection
        // highlight are reset every time.
        if (ClassWarfare.instance.isBlock)
            StudentDeskIconManager.instance.HideDeskIcons();
        classroomPanel.Hide();
        selectagon.enabled = false;
    }

    public string GetID()
    {
        // Returns the GameObject name, which SchoolRoom.Start rewrites as room number plus type.
        return name;
    }

}
