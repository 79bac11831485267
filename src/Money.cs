/*
 * Tracks the fruitcoin balance and the school's daily finances. The school grade is the average of
 * per-subject student averages, and it maps to a per-student modifier. At sunset, BudgetReport
 * first stores a snapshot of the day; then grade income, salaries, special-faculty cost and an
 * unenrolled penalty are added to the balance. Cheating-bolt and phone-call costs change the
 * balance immediately and are also tallied for the day's report. The balance and report list are
 * saved and loaded through ES2 under a fixed tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Scenario;

/// <summary>
/// One day's figures as built by Money.GetReport.
/// </summary>
public struct BudgetReport
{
    public DateTime dateTime;
    public int schoolGrade;
    public int fromSchoolGrade;
    public int teacherSalaries;
    public int otherSalaries;
    public int dailySupplies;
    public int hiringTeachers;
    public int cheatingBolt;
    public int failedPhoneCalls;
    public int students;
    public int numUnenrolled;

    /// <summary>
    /// Parameter order differs from field order: otherSalaries and numUnenrolled come before
    /// dailySupplies, so positional calls must follow this list, as GetReport does.
    /// </summary>
    public BudgetReport(DateTime dateTime, int schoolGrade, int fromSchoolGrade, int teacherSalaries, int otherSalaries, int numUnenrolled, int dailySupplies, int hiringTeachers, int cheatingBolt, int failedPhoneCalls, int students)
    {
        this.dateTime = dateTime;
        this.schoolGrade = schoolGrade;
        this.fromSchoolGrade = fromSchoolGrade;
        this.teacherSalaries = teacherSalaries;
        this.dailySupplies = dailySupplies;
        this.hiringTeachers = hiringTeachers;
        this.cheatingBolt = cheatingBolt;
        this.failedPhoneCalls = failedPhoneCalls;
        this.students = students;
        this.otherSalaries = otherSalaries;
        this.numUnenrolled = numUnenrolled;
    }

    int day
    {
        get
        {
            return dateTime.DayOfYear;
        }
    }

    int year
    {
        get
        {
            return dateTime.Year;
        }
    }

    public int total
    {
        get
        {
            // numUnenrolled is stored as a count and turned into money here through the live Money
            // instance; 3 unenrolled at -100 each adds -300.
            return fromSchoolGrade + teacherSalaries + dailySupplies + hiringTeachers + cheatingBolt + failedPhoneCalls + otherSalaries + Money.instance.GetUnenrolledPenalty(numUnenrolled);
        }
    }

    public bool IsEqualTo(DateTime dateTime)
    {
        return day == dateTime.DayOfYear && year == dateTime.Year;
    }

    public string GetAbbrvTime()
    {
        // Rebuilds the date from year and day of year, then formats it as abbreviated weekday,
        // abbreviated month and day number without a leading zero.
        DateTime firstDay = new DateTime(year, 1, 1);
        DateTime today = firstDay.AddDays(day - 1);

        return today.ToString("ddd, MMM d");
    }
}

public class Money : MonoBehaviour, ISaver
{

    /// <summary>
    /// The initial value is replaced by the scenario's starting money in Start.
    /// </summary>
    int _fruitcoins = 40000;

    const int A_plus = 500;
    const int A = 200;
    const int A_minus = 150;

    const int B_plus = 125;
    const int B = 100;
    const int B_minus = 75;

    const int C_plus = 30;
    const int C = 15;
    const int C_minus = 10;

    const int D_plus = 0;
    const int D = -10;
    const int D_minus = -30;

    const int F = -100;

    int _numUnenrolled;
    public int fruitcoins
    {
        get { return _fruitcoins; }
    }

    public int numUnenrolled
    {
        get
        {
            // The count is refreshed only during the day before any class has happened; afterward
            // the last count is returned unchanged, which holds the day's penalty steady.
            if (!Scheduler.ClassesHappened() && TimeManager.instance.isDay)
                _numUnenrolled = StudentManager.instance.students.Count(s => !s.IsEnrolledInAllSubjects());
            return _numUnenrolled;
        }
    }

    const int unenrolledModifer = -100;
    [HideInInspector]
    public int todaySupplyCost;
    public int todayCheatingBoltCost;
    public int todayPhoneCallCost;

    public static Money instance;

    public List<BudgetReport> budgetReports = new List<BudgetReport>();
    public event Action OnGradeCalculation;

    int schoolGrade;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Shows a grade of 0 before any grade has been computed.
        SetSchoolGrade(0);
        _fruitcoins = ScenarioManager.currentScenario.GetStartingMoney();
        PanelManager.instance.budgetLabel.InitBudget();
    }

    public void IncrementFruitcoins(int delta)
    {
        _fruitcoins += delta;
    }

    public void ApplyCheatingBoltCost()
    {
        // Records the negated laser penalty in the day's tally and deducts the same amount from
        // the balance.
        todayCheatingBoltCost += -Lasers.CheatingLaser.penalty;
        IncrementFruitcoins(-Lasers.CheatingLaser.penalty);
    }

    public void ApplyFailedPhoneCall(int delta)
    {
        todayPhoneCallCost += delta;
        IncrementFruitcoins(delta);
    }

    public void OnClassEnd(SchoolEvent e)
    {
        SetSchoolGrade();
    }

    void SetSchoolGrade()
    {
        SetSchoolGrade(GetSchoolGrade());
    }

    void SetSchoolGrade(int grade)
    {
        schoolGrade = grade;
        PanelManager.instance.budgetLabel.SetGrade(schoolGrade);
    }

    public int GetSchoolGrade()
    {
        List<int> averageGrades = new List<int>();
        foreach (SubjectType subject in SubjectManager.instance.unrestrictedSubjects)
        {
            var studentsWithActivities = StudentManager.instance.students.Where(s => s.grades.ContainsKey(subject));
            if (studentsWithActivities.Count() > 0)
            {
                // Only students graded in this subject are averaged, and the result is truncated
                // to int. A subject with nobody graded adds 0, which lowers the overall average.
                // For example, subject averages of 87.5 and no students give 87 and 0, so the
                // school grade is 43.
                int averageGrade = (int)studentsWithActivities.Average(s => s.grades[subject].grade);
                averageGrades.Add(averageGrade);
            }
            else
            {
                averageGrades.Add(0);
            }
        }

        // Fires on every call, including calls made only to build reports or totals.
        if (OnGradeCalculation != null)
        {
            OnGradeCalculation();
        }

        // DefaultIfEmpty yields 0 when there are no unrestricted subjects, where Average alone
        // would throw.
        return (int)averageGrades.DefaultIfEmpty(0).Average();
    }

    public int GetSalaryDelta()
    {
        return TeacherManager.instance.teachers.Sum(t => t.salary) * -1;
    }

    public int GetUnenrolledPenalty()
    {
        return GetUnenrolledPenalty(numUnenrolled);
    }

    public int GetUnenrolledPenalty(int numUnenrolled)
    {
        return numUnenrolled * unenrolledModifer;
    }

    public int GetGradeDelta()
    {
        int numPupils = StudentManager.instance.students.Count();
        // For example, 20 students at a school grade of 85 (B, 100 each) gives 2000.
        return GetFruitcoinModifier() * numPupils;
    }

    public int GetFruitcoinModifier(float grade)
    {
        // Thresholds are checked from the top and the first bound reached wins: 92 returns A_minus
        // (150), and 59 falls through to F (-100).
        if (grade >= 98)
        {
            // A+
            return A_plus;
        }
        if (grade >= 93)
        {
            // A
            return A;
        }
        if (grade >= 90)
        {
            // A-
            return A_minus;
        }
        if (grade >= 87)
        {
            // B+
            return B_plus;
        }
        if (grade >= 83)
        {
            // B
            return B;
        }
        if (grade >= 80)
        {
            // B-
            return B_minus;
        }
        if (grade >= 77)
        {
            // C+
            return C_plus;
        }
        if (grade >= 73)
        {
            // C
            return C;
        }
        if (grade >= 70)
        {
            // C-
            return C_minus;
        }
        if (grade >= 67)
        {
            // D+
            return D_plus;
        }
        if (grade >= 63)
        {
            // D
            return D;
        }
        if (grade >= 60)
        {
            // D-
            return D_minus;
        }
        // F
        return F;
    }

    public int GetFruitcoinModifier()
    {
        return GetFruitcoinModifier(GetSchoolGrade());
    }

    public void OnSunset()
    {
        // The report is taken before the balance changes and before the day's tallies are reset,
        // so it captures today's costs; the grade is then refreshed for display.
        GenerateReport();
        _fruitcoins += GetSunsetCost();
        SetSchoolGrade();
        ResetTodayCosts();
    }

    public int GetSunsetCost()
    {
        // Only grade income, salaries, special faculty and the unenrolled penalty are settled
        // here; bolt and phone-call costs were already deducted when applied.
        return GetGradeDelta() + GetSalaryDelta() + SpecialFacultyManager.instance.GetTotalCost() + GetUnenrolledPenalty();
    }

    void GenerateReport()
    {
        budgetReports.Add(GetReport());
        // The past-reports view is refreshed only while it is open.
        if (PanelManager.instance.budgetPanel.pastReports.activeSelf)
        {
            PanelManager.instance.budgetPanel.GetComponentInChildren<PastReportsPanel>().Set();

        }
    }

    private BudgetReport GetReport()
    {
        int grades = GetGradeDelta();
        int salaries = GetSalaryDelta();
        int supplies = instance.todaySupplyCost;
        int hirings = TeacherManager.instance.hiringCosts;
        int specialFaculty = SpecialFacultyManager.instance.GetTotalCost();
        int unenrollments = instance.numUnenrolled;
        int cheatingBolts = instance.todayCheatingBoltCost;
        int phoneCalls = instance.todayPhoneCallCost;
        // hiringTeachers reads TeacherManager's hiringCosts, which ResetTodayCosts does not clear.
        return new BudgetReport(TimeManager.instance.scaledRealTime, GetSchoolGrade(), grades, salaries, specialFaculty, unenrollments, supplies, hirings, cheatingBolts, phoneCalls, StudentManager.instance.students.Count);
    }

    public int GetTotal()
    {
        // Builds a whole report just for its total, which also triggers OnGradeCalculation.
        return GetReport().total;
    }

    public void OnSchoolClose(SchoolEvent e)
    {
        SetSchoolGrade();
    }

    void ResetTodayCosts()
    {
        todaySupplyCost = 0;
        todayCheatingBoltCost = 0;
        todayPhoneCallCost = 0;
    }

    public void Save()
    {
        // Stored under the tags "money" and "moneyreports" in the shared save file.
        ES2.Save(fruitcoins, Util.saveFile + "?tag=" + GetTag(this));
        ES2.Save(budgetReports, Util.saveFile + "?tag=" + GetTag(this) + "reports");
    }

    public void Load()
    {
        _fruitcoins = ES2.Load<int>(Util.saveFile + "?tag=" + GetTag(this));
        budgetReports = ES2.LoadList<BudgetReport>(Util.saveFile + "?tag=" + GetTag(this) + "reports");
    }

    public string GetTag(object o)
    {
        return "money";
    }
}
