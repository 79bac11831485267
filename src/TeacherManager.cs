/*
 * Hires, spawns, saves and loads the school's teachers, and tracks a per-subject hiring cost
 * modifier that grows by hiringCostDelta with each hire. Hiring takes a template teacher and
 * checks the scheduler and the subject's capacity. It then instantiates a real teacher from the
 * gendered charter or union prefab at the hall, copies the template's data onto it, charges the
 * cost and refreshes the panels. AddTeacher builds its own throwaway template through
 * GetShellTeacher. When the school opens, a coroutine activates inactive teachers one per second.
 * Start seeds every modifier at 1 unless a loaded game has saved ones, which Load restores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Scenario;

public class TeacherManager : MonoBehaviour, ISaver
{
    private const float hiringCostDelta = 0.5f;
    public static TeacherManager instance;
    [HideInInspector]
    public List<Teacher> teachers = new List<Teacher>();
    /// <summary>
    /// Starts empty; filled with 1 per subject in Start, or from the save in Load.
    /// </summary>
    Dictionary<SubjectType, float> _hiringCostModifiers = new Dictionary<SubjectType, float>();

    [Header("Charter teachers")]
    public GameObject alterPrefab;
    public GameObject watkinsPrefab;

    [Header("Union Teachers")]
    public GameObject alterUnionPrefab;
    public GameObject watkinsUnionPrefab;

    [HideInInspector]
    public int hiringCosts = 0;

    int id = 0;

    public IEnumerable<Teacher> nonUnionizedTeachers
    {
        get
        {
            return teachers.Where(t => !(t is UnionTeacher));
        }
    }

    public IEnumerable<UnionTeacher> unionizedTeachers
    {
        get
        {
            return teachers.Where(t => t is UnionTeacher).Select(t => (UnionTeacher)t);
        }
    }

    /// <summary>
    /// Searches all SchoolRoom objects for the hall on each read and returns its position at y = 0;
    /// First throws if there is no hall.
    /// </summary>
    public Vector3 teacherSpawn
    {
        get
        {
            SchoolRoom hall = FindObjectsOfType<SchoolRoom>().First(r => r.roomType.Equals(RoomType.Hall));
            return new Vector3(hall.transform.position.x, 0, hall.transform.position.z);
        }

    }

    public Dictionary<SubjectType, float> hiringCostModifiers
    {
        get
        {
            return _hiringCostModifiers;
        }
    }
    void Start()
    {
        instance = this;

        // Defaults are written only for a new game or a save lacking modifiers; otherwise the
        // dictionary stays empty for Load to fill.
        if (Loader.loadType != Loader.LoadType.loadedGame || !ES2.Exists(Util.saveFile + "?tag=HiringCostModifiers"))
        {
            foreach (SubjectType e in System.Enum.GetValues(typeof(SubjectType)))
            {
                _hiringCostModifiers.Add(e, 1f);
            }
        }
    }

    /// <summary>
    /// t is a template; the teacher who joins is a new instance built from its data. Returns false
    /// with no side effects when hiring isn't allowed now or the subject is at capacity.
    /// </summary>
    public bool hireTeacher(Teacher t)
    {
        if (!Scheduler.CanHireOrFire())
        {
            return false;
        }
        if (CannotHire(t))
        {
            return false;
        }

        Teacher newTeacher = SpawnTeacher(t, false);

        ClassWarfare.instance.HireTeacher(newTeacher);

        // immediate update
        if (PanelManager.instance.teacherManagerPanel.gameObject.activeSelf)
        {
            PanelManager.instance.teacherManagerPanel.Set();
        }

        // update notification
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedStudents>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationUnassignedTeachers>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationSubjects>();
        PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationNoTeachers>();

        Money.instance.IncrementFruitcoins(newTeacher.hiringCost * -1);
        hiringCosts -= newTeacher.hiringCost;
        // Each hire in a subject raises its modifier by 0.5, e.g. from 1 to 1.5 on the first hire
        // and to 2 on the second.
        _hiringCostModifiers[newTeacher.subjectType] += hiringCostDelta;

        if (t.subject.Equals(SubjectManager.instance.Cantaloupian))
        {
            if (TutorialManager.instance.OnHireCantaloupian != null)
            {
                TutorialManager.instance.OnHireCantaloupian();
            }
        }

        // SpawnTeacher copied the template's uniqueID, so a fresh one replaces it here.
        newTeacher.uniqueID = newTeacher.GetUniqueID();
        id += 1;

        AdjustBudget();

        if (SteamAchievements.instance != null &&
            SteamAchievements.instance.OnHireFaculty != null)
        {
            SteamAchievements.instance.OnHireFaculty();
        }
        
        PanelManager.instance.budgetLabel.SetDelta();

        return true;

    }

    public bool CannotHire(Teacher teacher)
    {
        // Counts existing teachers of the same subject type, since Subject equality compares only
        // types.
        int howManyAlready = instance.teachers.Count(t => t.subject.Equals(teacher.subject));
        return howManyAlready >= MaxCapacityInSubject(teacher.subjectType);
    }

    public bool DoneHiring()
    {
        return teachers.Count >= SubjectManager.instance.unrestrictedSubjects.Count;
    }

    /// <summary>
    /// Spare classrooms are those beyond one per unrestricted subject. A subject may get a second
    /// teacher while spares outnumber the subjects already staffed in exactly two classrooms. With
    /// 7 classrooms and 5 subjects there are 2 spares. One doubled subject gives 2 &gt; 1 and a cap
    /// of 2, while two doubled subjects give 2 &gt; 2, false, and a cap of 1.
    /// </summary>
    public int MaxCapacityInSubject(SubjectType subject)
    {
        int numClassrooms = SchoolRoomManager.instance.classrooms.Count;
        int numSubjectsWithAClass = SubjectManager.instance.unrestrictedSubjects.Count;
        int spareClassrooms = numClassrooms - numSubjectsWithAClass;
        int numSubjectsFilled = SubjectManager.instance.subjects.Count(s => SchoolRoomManager.instance.classrooms.Count(c => c.teacher != null && c.subject.subjectType == s.subjectType) == 2);
        if (spareClassrooms > numSubjectsFilled)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Builds a real teacher from template t, copying name, gender, subject, energy, salary,
    /// marital state, XP, spell and laser data, and uniqueID.
    /// </summary>
    Teacher SpawnTeacher(Teacher t, bool isUnion)
    {
        Teacher newTeacher = GenerateTeacher(t.gender, isUnion);
        newTeacher.Setup(t.myName, t.gender, t.subject.subjectType, t.energy, t.salary, t.marriageState);
        newTeacher.SetXP(t.XP, false);
        newTeacher.name = t.name;

        newTeacher.spellType = t.spellType;
        newTeacher.spellBook = t.spellBook;
        newTeacher.laserType = t.laserType;
        newTeacher.laserBook = t.laserBook;

        newTeacher.uniqueID = t.uniqueID;

        return newTeacher;
    }

    /// <summary>
    /// Uses the Alter prefab for males and the Watkins prefab for females, from the union or
    /// charter set. The template is moved to the hall first so the instance appears there, and the
    /// new teacher is registered in teachers.
    /// </summary>
    Teacher GenerateTeacher(Gender g, bool isUnion)
    {
        GameObject male = isUnion ? alterUnionPrefab : alterPrefab;
        GameObject female = isUnion ? watkinsUnionPrefab : watkinsPrefab;

        male.transform.position = teacherSpawn;
        female.transform.position = teacherSpawn;

        GameObject teacherObj;
        if (g.Equals(Gender.m))
        {
            teacherObj = Instantiate(male);
        }
        else
        {
            teacherObj = Instantiate(female);
        }
        Teacher teacher = teacherObj.GetComponent<Teacher>();

        teacher.transform.position = teacherSpawn;
        teachers.Add(teacher);
        teacher.gender = g;

        return teacher;
    }

    /// <summary>
    /// The shell only supplies a random name, gender and marital status; its GameObject is
    /// destroyed once the real teacher is spawned. A union prefab is used only when T is exactly
    /// UnionTeacher.
    /// </summary>
    public T AddTeacher<T>(SubjectType subject) where T : Teacher
    {
        Teacher shell = GetShellTeacher(subject);
        T teacher = (T)SpawnTeacher(shell, typeof(T).Equals(typeof(UnionTeacher)));
        Destroy(shell.gameObject);

        ClassWarfare.instance.HireTeacher(teacher);
        teacher.uniqueID = teacher.GetUniqueID();

        return teacher;
    }

    public void AddUnionTeacher(SubjectType subject)
    {
        // Union hires start with union XP, the maximum salary and energy set to 100.
        var teacher = AddTeacher<UnionTeacher>(subject);
        teacher.SetXP(UnionTeacher.unionXP, false);
        teacher.salary = Teacher.maxSalary;
        teacher.SetEnergy(100, false);
        teacher.uniqueID = teacher.GetUniqueID();
    }

    public void LoadTeacher(Gender gender, int id, bool isUnion)
    {
        // Spawns the matching prefab, then lets the teacher restore its saved state by ID.
        var teacher = GenerateTeacher(gender, isUnion);

        teacher.Load(id);
    }

    public void OnSunset()
    {
        // Clears the day's hiring total and applies each teacher's energy change.
        hiringCosts = 0;
        foreach (Teacher t in teachers)
        {
            t.SetEnergy(t.energy + t.deltaEnergy);
        }
    }

    public void OnSchoolOpen()
    {
        StartCoroutine(spawnTeachers());
    }

    /// <summary>
    /// Activates one inactive teacher at the hall each second until none remain. It then shows the
    /// recharge panel only when there are teachers, the scenario allows and shows recharging, and
    /// today is not the scenario's starting day.
    /// </summary>
    IEnumerator spawnTeachers()
    {
        while (teachers.Where(t => !t.gameObject.activeSelf).Count() > 0)
        {
            var teacher = teachers.First(t => !t.gameObject.activeSelf);
            teacher.transform.position = teacherSpawn;

            teacher.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.0f);
        }

        if (teachers.Count > 0 && ScenarioManager.currentScenario.AllowRecharge() && ScenarioManager.currentScenario.ShowRechargePanel())
        {
            if (TimeManager.instance.scaledRealTime.DayOfYear != ScenarioManager.currentScenario.GetStartingDay().DayOfYear)
            {
                PanelManager.instance.rechargePanel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Creates an inactive GameObject named GhostTeacher holding only a Teacher component. Gender
    /// is male when the roll exceeds 0.5, and only female shells get a random marital status.
    /// </summary>
    public Teacher GetShellTeacher(SubjectType subjectType)
    {
        string lastname = NameGenerator.GetRandomLastName();

        Gender gender;

        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
        {
            gender = Gender.m;
        }
        else
        {
            gender = Gender.f;
        }

        GameObject t = new GameObject();
        t.name = "GhostTeacher";
        t.SetActive(false);
        Teacher g = t.AddComponent<Teacher>();

        if (gender.Equals(Gender.f))
        {
            MarriageState marritalStatus = Util.GetRandomMaritalStatus();
            g.Setup(lastname, gender, subjectType, marritalStatus);
        }
        else
        {
            g.Setup(lastname, gender, subjectType);
        }

        return g;
    }

    public void Save()
    {
        // Writes the tag list first, then each teacher's own data, then the modifiers.
        ES2.Save(teachers.Select(t => GetTag(t)).ToList(), Util.saveFile + "?tag=teacherTags");

        teachers.ForEach(t => t.Save());

        ES2.Save(_hiringCostModifiers, Util.saveFile + "?tag=HiringCostModifiers");

    }

    public void Load()
    {
        string tag = Util.saveFile + "?tag=HiringCostModifiers";
        if (ES2.Exists(tag))
        {
            _hiringCostModifiers = ES2.LoadDictionary<SubjectType, float>(tag);
        }
    }

    /// <summary>
    /// The tag is alter or watkins by gender, plus union for union teachers, then an underscore and
    /// the ID; a female union teacher with ID 4 gives watkinsunion_4.
    /// </summary>
    public string GetTag(object o)
    {
        Teacher t = (Teacher)o;
        string tag = t.gender.Equals(Gender.m) ? "alter" : "watkins";

        if (t is UnionTeacher)
        {
            tag += "union";
        }

        return tag + "_" + t.uniqueID;
    }

    /// <summary>
    /// Refreshes the budget panel only while it is open; the budget label is always refreshed.
    /// </summary>
    void AdjustBudget()
    {
        if (PanelManager.instance.budgetPanel.gameObject.activeSelf)
        {
            PanelManager.instance.budgetPanel.Set();
        }
        PanelManager.instance.budgetLabel.Set();
    }
}
