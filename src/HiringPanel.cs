/*
 * Runs the hiring screen, which has a table of candidate entries for each subject the scenario
 * allows, a header for each subject and a hired-over-capacity tally for each subject. On each
 * enable it refreshes the tallies, builds the subject-to-table map once, then refreshes the
 * existing entries and tops every table up to two candidates. Hiring removes the chosen entry,
 * refills the tables and updates the tallies, and a refused hire flashes that subject's tally red
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class HiringPanel : PanelWithGrid
{
    [Header("Entries")]
    public GameObject entryPrefab;

    [Header("Subject tables")]
    public UITable cantaloupianTable;
    public UITable englishTable;
    public UITable historyTable;
    public UITable mathTable;
    public UITable scienceTable;

    [Header("Subject headers")]
    public UILabel txtCantaloupian;
    public UILabel txtEnglish;
    public UILabel txtHistory;
    public UILabel txtMath;
    public UILabel txtScience;

    [Header("Subject footers")]
    public UILabel txtTotalEnglish;
    public UILabel txtTotalMath;
    public UILabel txtTotalScience;
    public UILabel txtTotalHistory;
    public UILabel txtTotalCantaloupian;

    /// <summary>
    /// The number of candidate entries that each subject table is filled up to.
    /// </summary>
    const int maxTeachers = 2;

    /// <summary>
    /// Only subjects the current scenario does not restrict get a key here, so restricted subjects
    /// never receive candidates.
    /// </summary>
    Dictionary<Subject, UITable> tables = new Dictionary<Subject, UITable>();

    protected override void SpecialEnable()
    {
        UpdateTallies();

        // The map is only built while it is empty, which stops initTables from adding the same
        // subject twice, since Dictionary.Add throws on a repeated key.
        if (tables.Count == 0)
            initTables();

        UpdateEntries();
    }

    void initTables()
    {
        MaybeAddTable(SubjectManager.instance.Cantaloupian, cantaloupianTable);
        MaybeAddTable(SubjectManager.instance.English, englishTable);
        MaybeAddTable(SubjectManager.instance.History, historyTable);
        MaybeAddTable(SubjectManager.instance.Math, mathTable);
        MaybeAddTable(SubjectManager.instance.Science, scienceTable);

        SetHeader(SubjectManager.instance.Cantaloupian, txtCantaloupian);
        SetHeader(SubjectManager.instance.English, txtEnglish);
        SetHeader(SubjectManager.instance.History, txtHistory);
        SetHeader(SubjectManager.instance.Math, txtMath);
        SetHeader(SubjectManager.instance.Science, txtScience);
    }

    void MaybeAddTable(Subject subject, UITable table)
    {
        // Restriction is checked against the current scenario's list of restricted subject types.
        if (!Scenario.ScenarioManager.currentScenario.GetRestrictedSubjects().Contains(subject.subjectType))
            tables.Add(subject, table);
    }

    void SetHeader(Subject subject, UILabel label)
    {
        // A restricted subject shows a grey localized 'not available' label in place of its
        // colored name.
        if (!Scenario.ScenarioManager.currentScenario.GetRestrictedSubjects().Contains(subject.subjectType))
        {
            label.color = Color.white;
            label.text = subject.getColoredName();
        }
        else
        {
            label.text = Localizer.LookUp("hiring_panel_not_available");
            label.color = Color.gray;
        }
    }

    void UpdateEntries()
    {
        // Entries already in the scene refresh themselves before any new ones are added.
        foreach (HiringEntry entry in FindObjectsOfType<HiringEntry>())
            entry.Refresh();

        foreach (KeyValuePair<Subject, UITable> tableObj in tables)
        {
            // The loop starts at the table's current child count, so only the shortfall is filled:
            // with one entry present, i runs once and adds one shell teacher.
            for (int i = tableObj.Value.GetChildList().Count(); i < HiringPanel.maxTeachers; i++)
            {
                Teacher teacher = TeacherManager.instance.GetShellTeacher(tableObj.Key.subjectType);
                HiringEntry entry = NGUITools.AddChild(tableObj.Value.gameObject, entryPrefab).GetComponent<HiringEntry>();
                tableObj.Value.Reposition();
                entry.Set(teacher);
            }
        }
    }

    public void DoNotHireTeacher(Subject subject)
    {
        // The label map is rebuilt on every call, and a subject outside these five throws
        // KeyNotFoundException.
        Dictionary<Subject, UILabel> subjectToTallyLabel = new Dictionary<Subject, UILabel>
        {
            { SubjectManager.instance.Cantaloupian, txtTotalCantaloupian },
            { SubjectManager.instance.English, txtTotalEnglish },
            { SubjectManager.instance.History, txtTotalHistory },
            { SubjectManager.instance.Math, txtTotalMath },
            { SubjectManager.instance.Science, txtTotalScience }
        };

        subjectToTallyLabel[subject].color = Color.red;
        // The label turns red and then tweens back to white over one second.
        TweenColor.Begin(subjectToTallyLabel[subject].gameObject, 1f, Color.white);
        UISoundManager.instance.Play(UISoundManager.instance.cannotHire);
    }

    public void HireTeacher(HiringEntry entry)
    {
        // The entry's subject must be a key of tables, which holds only unrestricted subjects.
        StartCoroutine(removeFromGrid(entry.gameObject, tables[entry.subject]));

        // Refilling and retallying come after the removal starts, so the table is topped up again
        // and the counts are refreshed.
        UpdateEntries();
        UpdateTallies();

        UISoundManager.instance.Play(UISoundManager.instance.hire);
    }

    public void UpdateTallies()
    {
        txtTotalEnglish.text = GetTally(SubjectManager.instance.English);
        txtTotalMath.text = GetTally(SubjectManager.instance.Math);
        txtTotalScience.text = GetTally(SubjectManager.instance.Science);
        txtTotalHistory.text = GetTally(SubjectManager.instance.History);
        txtTotalCantaloupian.text = GetTally(SubjectManager.instance.Cantaloupian);
    }

    string GetTally(Subject subject)
    {
        // Subjects missing from SubjectManager's unrestricted list show an empty tally.
        if (SubjectManager.instance.unrestrictedSubjects.Contains(subject.subjectType))
        {
            int count = TeacherManager.instance.teachers.Count(t => t.subject.Equals(subject));
            int maxCapacity = TeacherManager.instance.MaxCapacityInSubject(subject.subjectType);
            // The shown maximum is never below the current count: 3 teachers against a capacity of
            // 2 reads '3 / 3', while 1 against 2 reads '1 / 2'.
            int trueMaxCapacity = count > maxCapacity ? count : maxCapacity;
            return count + " / " + trueMaxCapacity;
        }
        else
            return string.Empty;
    }
}
