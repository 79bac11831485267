/*
 * Hires, fires, spawns, saves and loads the special faculty (coach, librarian, vice principal and
 * police officer). Only the types the scenario allows get a key in faculty (Init); a key's value
 * is null until that type is hired. Hiring spends influence; each hired member costs a daily
 * salary, which Money takes at sunset through GetTotalCost.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Scenario;

public class SpecialFacultyManager : MonoBehaviour, ISaver
{
    public static SpecialFacultyManager instance;

    /// <summary>
    /// Influence spent to hire one member of the special faculty.
    /// </summary>
    public const int hiringInfluence = 2;

    /// <summary>
    /// Daily salary of one member of the special faculty.
    /// </summary>
    public const int salary = 200;

    [Header("Special faculty prefabs")]
    public GameObject coachPrefab;
    public GameObject librarianPrefab;
    public GameObject vicePrincipalPrefab;
    public GameObject policeOfficerPrefab;

    public Dictionary<SpecialFaculty.SpecialFacultyType, SpecialFaculty> faculty = new Dictionary<SpecialFaculty.SpecialFacultyType, SpecialFaculty>();

    public bool allowLibrarian
    {
        get { return faculty.ContainsKey(SpecialFaculty.SpecialFacultyType.librarian); }
    }

    public Librarian librarian
    {
        get { return (Librarian) Get(SpecialFaculty.SpecialFacultyType.librarian); }
    }

    public VicePrincipal vicePrincipal
    {
        get { return (VicePrincipal) Get(SpecialFaculty.SpecialFacultyType.vicePrincipal); }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opens a slot for each type the current scenario allows. Members already loaded are kept.
    /// </summary>
    public void Init()
    {
        Scenario.Scenario scenario = ScenarioManager.currentScenario;
        var allowed = new Dictionary<SpecialFaculty.SpecialFacultyType, bool>
        {
            {SpecialFaculty.SpecialFacultyType.gymCoach, scenario.AllowGymCoach()},
            {SpecialFaculty.SpecialFacultyType.librarian, scenario.AllowLibrarian()},
            {SpecialFaculty.SpecialFacultyType.vicePrincipal, scenario.AllowVicePrincipal()},
            {SpecialFaculty.SpecialFacultyType.policeOfficer, scenario.AllowCop()}
        };
        foreach (var type in allowed.Keys.Where(t => allowed[t] && !faculty.ContainsKey(t)))
        {
            faculty.Add(type, null);
        }
    }

    public bool Has(SpecialFaculty.SpecialFacultyType type)
    {
        return Get(type) != null;
    }

    SpecialFaculty Get(SpecialFaculty.SpecialFacultyType type)
    {
        return faculty.ContainsKey(type) ? faculty[type] : null;
    }

    public bool CanHire(SpecialFaculty.SpecialFacultyType type)
    {
        return faculty.ContainsKey(type) && !Has(type) && Influence.instance.influence >= hiringInfluence;
    }

    public bool Hire(SpecialFaculty.SpecialFacultyType type)
    {
        if (!Scheduler.CanHireOrFire() || !CanHire(type))
            return false;

        Influence.instance.SetInfluence(-hiringInfluence);

        Gender gender = UnityEngine.Random.Range(0f, 1f) > 0.5f ? Gender.m : Gender.f;
        SpecialFaculty member = Spawn(type);
        member.Setup(NameGenerator.GetRandomLastName(), gender);
        member.gameObject.SetActive(true);
        member.Hire();

        AdjustBudget();
        return true;
    }

    public bool Fire(SpecialFaculty.SpecialFacultyType type)
    {
        if (!Scheduler.CanHireOrFire() || !Has(type))
            return false;

        SpecialFaculty member = faculty[type];
        if (SchoolAgentUI.SELECTED_AGENT != null && SchoolAgentUI.SELECTED_AGENT.agent == member)
            SchoolAgentUI.DeSelectAll();

        member.Fire();
        faculty[type] = null;
        Destroy(member.gameObject);

        AdjustBudget();
        return true;
    }

    /// <summary>
    /// Rebuilds a member saved under the tag Loader parsed; it appears at the next school open.
    /// </summary>
    public void Load(SpecialFaculty.SpecialFacultyType type, Gender gender)
    {
        SpecialFaculty member = Spawn(type);
        member.gender = gender;
        member.Load(0);
    }

    /// <summary>
    /// Each morning every hired member (re)appears at their post.
    /// </summary>
    public void SpawnSpecialFaculty()
    {
        foreach (SpecialFaculty member in faculty.Values.Where(f => f != null))
        {
            member.gameObject.SetActive(false);
            member.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Today's salaries of the special faculty, negative like Money.GetSalaryDelta.
    /// </summary>
    public int GetTotalCost()
    {
        return faculty.Values.Count(f => f != null) * -salary;
    }

    public GameObject GetPrefab(SpecialFaculty.SpecialFacultyType type)
    {
        switch (type)
        {
            case SpecialFaculty.SpecialFacultyType.gymCoach:
                return coachPrefab;
            case SpecialFaculty.SpecialFacultyType.librarian:
                return librarianPrefab;
            case SpecialFaculty.SpecialFacultyType.vicePrincipal:
                return vicePrincipalPrefab;
            default:
                return policeOfficerPrefab;
        }
    }

    SpecialFaculty Spawn(SpecialFaculty.SpecialFacultyType type)
    {
        SpecialFaculty member = Instantiate(GetPrefab(type)).GetComponent<SpecialFaculty>();
        member.name = type.ToString();
        faculty[type] = member;
        return member;
    }

    void AdjustBudget()
    {
        if (PanelManager.instance.budgetPanel.gameObject.activeSelf)
        {
            PanelManager.instance.budgetPanel.Set();
        }
        PanelManager.instance.budgetLabel.Set();
    }

    public void Save()
    {
        List<SpecialFaculty> hired = faculty.Values.Where(f => f != null).ToList();
        ES2.Save(hired.Select(f => GetTag(f)).ToList(), Util.saveFile + "?tag=specialFacultyTags");
        hired.ForEach(f => f.Save());
    }

    public string GetTag(object o)
    {
        return ((SpecialFaculty) o).GetTagPublic();
    }
}
