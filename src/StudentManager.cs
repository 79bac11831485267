/*
 * Creates, tracks and saves every student at the school, both pineapples and children, through a
 * single static instance set in Awake. Enrollment moves the prefab templates to the outside plane
 * and spawns the scenario's student count with random gender, build, hair and decal. Each spawned
 * object is left inactive. Only then are attributes, aptitudes, friendships and quests rolled and
 * enrollEvent raised. Save writes pineapple and child tag lists, per-student data, quests and
 * attributes under tags built by GetTag, then checks each schedule for repeated classrooms.
 * MorphData records which student turned into which, and on what day of the year.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Scenario;

public class StudentManager : MonoBehaviour, ISaver
{
    /// <summary>
    /// Records one morph, keyed by the day of the year it happened; the name, pineapple and
    /// humanity properties all read from morphedInto.
    /// </summary>
    public struct MorphData
    {
        public Student original;
        public Student morphedInto;
        public int dayOfYear;

        public MorphData(Student original, Student morphedInto, int dayOfYear)
        {
            this.original = original;
            this.morphedInto = morphedInto;
            this.dayOfYear = dayOfYear;
        }

        public string name
        {
            get
            {
                return morphedInto.getName();
            }
        }

        public bool isYesterday
        {
            get
            {
                // On January 1 the subtraction gives 0, so it wraps to the last day of the
                // previous year: 366 for a leap year, else 365.
                int dayOfYearYesterday = TimeManager.instance.scaledRealTime.DayOfYear - 1;
                if (dayOfYearYesterday == 0) dayOfYearYesterday = DateTime.IsLeapYear(TimeManager.instance.scaledRealTime.Year - 1) ? 366 : 365;
                return dayOfYear == dayOfYearYesterday;
            }
        }

        public bool morphedIntoPineapple
        {
            get
            {
                return morphedInto is Pineapple;
            }
        }

        public int humanity
        {
            get
            {
                return morphedInto.humanPoints;
            }
        }
    }

    public static StudentManager instance;
    public List<Student> students = new List<Student>();
    /// <summary>
    /// Holds MorphData values; being structs with default equality, two entries with equal fields
    /// count once.
    /// </summary>
    public HashSet<MorphData> morphData = new HashSet<MorphData>();

    /// <summary>
    /// Filled in Awake from Resources; GetDecal returns indexes into these arrays, or -1 for none.
    /// </summary>
    [Header("Child mesh")]
    [HideInInspector]
    public Texture[] sethDecals;

    [HideInInspector]
    public Texture[] amandaDecals;

    /// <summary>
    /// Hair meshes per body type; GetHairIndex returns an index into the array matching the child's
    /// gender and build.
    /// </summary>
    public MeshRenderer[] sethSkinnyHair;
    public MeshRenderer[] sethFatHair;
    public MeshRenderer[] amandaSkinnyHair;
    public MeshRenderer[] amandaFatHair;

    [Header("Student prefabs")]
    public GameObject pineapplePrefab;
    public GameObject amandaPrefab;
    public GameObject sethPrefab;
    public GameObject sethFatPrefab;
    public GameObject amandaFatPrefab;

    [Header("Morph")]
    public GameObject morphEffect;

    public event Action enrollEvent;

    /// <summary>
    /// Rebuilt from students on every read, so each caller gets a new list.
    /// </summary>
    public List<Pineapple> pineapples
    {
        get
        {
            return students.Where(s => s is Pineapple).Select(p => (Pineapple)p).ToList();
        }
    }

    public List<Child> children
    {
        get
        {
            List<Child> children = new List<Child>();
            List<Student> childStudents = students.Where(s => s is Child).ToList();
            foreach (Student c in childStudents)
            {
                children.Add((Child)c);
            }
            return children;
        }
    }

    /// <summary>
    /// Deferred filter over a freshly built children list; it is evaluated only when enumerated.
    /// </summary>
    public IEnumerable<Child> canPlayFruitbol
    {
        get
        {
            return children.Where(c => c.canPlayFruitbol);
        }
    }

    void Awake()
    {
        instance = this;

        // GetDecal reads these arrays, so Awake has to run before any child is enrolled.
        sethDecals = Resources.LoadAll<Texture>("Decals/Seth");
        amandaDecals = Resources.LoadAll<Texture>("Decals/Amanda");
    }

    public void enrollMany()
    {
        // Templates move first so every instance created by enroll starts at the outside plane.
        SetPrefabPositions();

        Extensions.Times(ScenarioManager.currentScenario.GetNumStudents(), num =>
        {
            enroll(num);
        });

        // Runs only once every student has been spawned, so the attribute passes see the full
        // roster.
        RandomAttributes();

        if (enrollEvent != null)
        {
            enrollEvent();
        }

    }

    /// <summary>
    /// The first numPineapples entries in students become pineapples and the rest children,
    /// counting any students already listed. With 20 students at 0.3, the first 6 calls spawn
    /// pineapples and the next 14 children. A student is male when the roll exceeds 0.5. A child is
    /// fat when its roll exceeds 0.75, about one in four.
    /// </summary>
    void enroll(int num)
    {
        int numStudents = ScenarioManager.currentScenario.GetNumStudents();
        int numPineapples = (int)(numStudents * ScenarioManager.currentScenario.PercentPineapples());

        Student s;
        Gender studentGender = UnityEngine.Random.Range(0f, 1f) > 0.5f ? Gender.m : Gender.f;
        if (students.Count < numPineapples)
        {
            s = SpawnPineapple(studentGender, false);
        }
        else
        {
            bool isFat = UnityEngine.Random.Range(0f, 1f) > 0.75f;
            // Presentation is set to the rolled gender here, so the prefab SpawnChild picks
            // matches it.
            s = SpawnChild(studentGender, new ChildMeshData(isFat, GetDecal(studentGender), GetHairIndex(studentGender, isFat), studentGender), false);
        }

        // Spawned students stay inactive after enrollment.
        s.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns -1 for a bald child, with odds of 25% for boys and 10% for girls. Otherwise it
    /// returns a random index in [0, length) of the matching hair array.
    /// </summary>
    public int GetHairIndex(Gender gender, bool isFat)
    {
        float baldProb = gender == Gender.m ? 0.25f : 0.1f;
        if (UnityEngine.Random.Range(0f, 1f) <= baldProb) return -1;

        if (gender == Gender.m)
        {
            if (isFat)
            {
                return UnityEngine.Random.Range(0, sethFatHair.Length);
            }
            else
            {
                return UnityEngine.Random.Range(0, sethSkinnyHair.Length);
            }
        }
        else
        {
            if (isFat)
            {
                return UnityEngine.Random.Range(0, amandaFatHair.Length);
            }
            else
            {
                return UnityEngine.Random.Range(0, amandaSkinnyHair.Length);
            }
        }
    }

    /// <summary>
    /// Static, but reads the instance's decal arrays; a roll of 0.33 or higher leaves rdmTex at -1,
    /// meaning no decal.
    /// </summary>
    public static int GetDecal(Gender gender)
    {
        int rdmTex = -1;

        // 33% of having a decal
        if (UnityEngine.Random.Range(0f, 1f) < 0.33f)
        {
            if (gender == Gender.m)
            {
                rdmTex = UnityEngine.Random.Range(0, instance.sethDecals.Length);
            }
            else
            {
                rdmTex = UnityEngine.Random.Range(0, instance.amandaDecals.Length);
            }
        }

        return rdmTex;
    }

    /// <summary>
    /// Instantiate copies the template's transform, so moving the templates decides where the next
    /// spawned objects appear.
    /// </summary>
    private void SetPrefabPositions(Vector3 pos)
    {
        sethPrefab.transform.position = pos;
        amandaPrefab.transform.position = pos;
        pineapplePrefab.transform.position = pos;
        sethFatPrefab.transform.position = pos;
        amandaFatPrefab.transform.position = pos;
    }

    public void SetPrefabPositions()
    {
        Vector3 pos = GameObject.FindGameObjectWithTag("outside plane").transform.position;
        SetPrefabPositions(pos);
    }

    public Pineapple SpawnPineapple(Gender gender, bool isLoad, Vector3 pos)
    {
        SetPrefabPositions(pos);
        return SpawnPineapple(gender, isLoad);
    }

    /// <summary>
    /// Adds the new pineapple to students; a uniqueID is generated only for fresh spawns, and when
    /// isLoad is true the ID is left untouched here.
    /// </summary>
    public Pineapple SpawnPineapple(Gender gender, bool isLoad)
    {
        GameObject pineappleObj = Instantiate(pineapplePrefab) as GameObject;
        Pineapple pineapple = pineappleObj.GetComponent<Pineapple>();

        if (!isLoad)
        {
            pineapple.uniqueID = pineapple.GetUniqueID();
        }

        pineapple.gender = gender;
        students.Add(pineapple);

        return pineapple;
    }

    public Child SpawnChild(Gender g, ChildMeshData meshData, bool isLoad, Vector3 pos)
    {
        SetPrefabPositions(pos);
        return SpawnChild(g, meshData, isLoad);
    }

    /// <summary>
    /// The prefab follows meshData.presentation and isFat, while g only sets the gender field, so
    /// appearance and gender can differ. SetColors is called only after meshData is assigned.
    /// </summary>
    public Child SpawnChild(Gender g, ChildMeshData meshData, bool isLoad)
    {
        GameObject childObj;

        if (meshData.presentation == Gender.m)
        {
            childObj = meshData.isFat ? Instantiate(sethFatPrefab) : Instantiate(sethPrefab);
        }
        else
        {
            childObj = meshData.isFat ? Instantiate(amandaFatPrefab) : Instantiate(amandaPrefab);
        }

        Child child = childObj.GetComponent<Child>();

        if (!isLoad)
        {
            child.uniqueID = child.GetUniqueID();
        }
        child.gender = g;
        child.meshData = meshData;
        child.SetColors();
        students.Add(child);

        return child;
    }

    /// <summary>
    /// Runs three passes over the roster. Every student first gets attributes and aptitudes, then
    /// every child is given SetNoFriends, and only then does each child get quests. Each pass
    /// finishes for all children before the next begins.
    /// </summary>
    void RandomAttributes()
    {
        foreach (Student student in students)
        {
            student.SetRandomAttributes();
            student.SetRandomAptitudes();
        }

        foreach (Child c in children)
        {
            c.SetNoFriends();
        }

        foreach (Child c in children)
        {
            c.SetMinorQuest();
            c.SetNewQuest();
        }
    }

    /// <summary>
    /// Students not sitting are unenrolled, each told whether it already has a grade in the current
    /// subject. The loop walks a copied array, so any change OnUnenrolled makes to students does
    /// not affect it. Afterwards every child's hacked flag is cleared.
    /// </summary>
    public void OnBlock()
    {
        Student[] students = new Student[this.students.Count];
        for (int i = 0; i < this.students.Count; i++)
        {
            students[i] = this.students[i];
        }

        for (int i = 0; i < students.Length; i++)
        {
            if (!students[i].IsSitting())
            {
                bool graded = students[i].HasGradeInCurrentSubject();
                students[i].OnUnenrolled(graded);
            }
        }

        // children is rebuilt on each access, so every index reads from a fresh list of the
        // current children.
        for (int i = 0; i < children.Count; i++)
        {
            children[i].hacked = false;
        }
    }

    public void MorphEffect(Transform t)
    {
        // Spawns the effect prefab and points it at t.
        MorphEffect me = Instantiate(morphEffect).GetComponent<MorphEffect>();

        me.target = t;
    }

    public Student StudentByID(int id)
    {
        // First throws InvalidOperationException when no student has the ID.
        return students.First(s => s.uniqueID == id);
    }

    public void Save()
    {
        // Writes pineapples, then children, quests and attributes; SaveCheck only logs and writes
        // nothing.
        SavePineapples();
        SaveChildren();
        SaveQuests();
        SaveAttributes();
        SaveCheck();
    }

    private void SavePineapples()
    {
        ES2.Save(pineapples.Select(p => GetTag(p)).ToList(), Util.saveFile + "?tag=pineappleTags");

        pineapples.ForEach(p => p.Save());
    }

    private void SaveChildren()
    {
        // Maps each child's tag to its mesh data; Add throws if two children produce the same tag.
        Dictionary<string, ChildMeshData> resources = new Dictionary<string, ChildMeshData>();

        foreach (Child c in children)
        {
            resources.Add(GetTag(c), c.meshData);
        }

        ES2.Save(resources, Util.saveFile + "?tag=childTags");

        children.ForEach(c => c.Save());
    }

    private void SaveQuests()
    {
        // Tags for all children are written, but quests are saved only for children whose quest is
        // not null, under quest plus the child's ID, e.g. quest12.
        ES2.Save(children.Select(c => GetTag(c)).ToList(), Util.saveFile + "?tag=childQuestTags");

        children.Select(c => c.quest).Where(q => q != null).ToList().ForEach(q =>
        {
            ES2.Save(q, Util.saveFile + "?tag=" + GetQuestTag(q));
        });
    }

    private void SaveAttributes()
    {
        // The tag list names only children, while the attributes saved below come from every
        // student, each under attribute plus its own ID.
        ES2.Save(children.Select(c => GetTag(c)).ToList(), Util.saveFile + "?tag=childAttributeTags");

        List<ChildAttributes.ChildAttribute> attributes = StudentManager.instance.students.SelectMany(s => s.attributes).ToList();

        attributes.ForEach(a =>
        {
            ES2.Save(a, Util.saveFile + "?tag=" + GetAttributeTag(a));
        });
    }

    /// <summary>
    /// Logs an error for each classroom found more than once in a student's schedule; nothing is
    /// changed.
    /// </summary>
    private void SaveCheck()
    {
        foreach (Student s in students)
        {
            HashSet<Classroom> removeDuplicatesCheck = new HashSet<Classroom>();
            foreach (Classroom c in s.GetSchedule().Values)
            {
                bool addedClassroom = removeDuplicatesCheck.Add(c);
                if (!addedClassroom)
                {
                    Debug.LogError(s.getName() + " loaded " + c.subject.getName() + " more than once.");
                }
            }
        }
    }

    private string GetQuestTag(ChildQuest q)
    {
        return "quest" + q.child.uniqueID;
    }

    private string GetAttributeTag(ChildAttributes.ChildAttribute a)
    {
        return "attribute" + a.uniqueID;
    }

    /// <summary>
    /// Pineapples give pineapple_ID. Any other object is cast to Child and named by gender: a male
    /// child with ID 12 gives seth_12, a female one amanda_12. An argument that is neither
    /// Pineapple nor Child throws InvalidCastException.
    /// </summary>
    public string GetTag(object o)
    {
        if (o is Pineapple)
        {
            return "pineapple_" + ((Student)o).uniqueID;
        }
        else
        {
            Child c = (Child)o;
            string tag = c.gender.Equals(Gender.m) ? "seth" : "amanda";
            return tag + "_" + c.uniqueID;
        }
    }
}
