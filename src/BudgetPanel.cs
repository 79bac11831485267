/*
 * Fills the budget panel with one day's income and costs, either live from the managers or from a
 * stored BudgetReport. Both public Set overloads lead into the private Set. It writes the date,
 * then colours and formats the school-grade income, then lists each nonzero cost with its
 * localized label. Finally it sums the costs and the grand total, colouring each by sign. On
 * enable, live figures are loaded except on weekends. The past-reports button toggles a child
 * list, which Hide also closes.
 */
using System;
using System.Collections.Generic;
using Scenario;
using UnityEngine;

public class BudgetPanel : Panel {

  public UILabel lblSchoolGrade;
  public UILabel txtSchoolGrade;
  public UILabel txtSchoolGradeExplanation;

  public UILabel lblOther;
  public UILabel txtOther;
  public UILabel txtOtherExplanations;
  public UILabel txtOtherModifiers;

  public UILabel txtTotal;

  [Header("Past Reports")]
  public UIButton btnPastReports;
  public GameObject pastReports;

  [Header("Day")]
  public UILabel txtDay;

  protected override void Start() {
    base.Start();
    EventDelegate.Add(btnPastReports.onClick, ShowPastReports);
  }

  /// <summary>
  /// On weekends the labels keep whatever was last set.
  /// </summary>
  protected override void SpecialEnable() {
    if (!TimeManager.instance.isWeekend) {
      Set();
    }
  }

  /// <summary>
  /// numUnenrolled is a student count that is converted to money with GetUnenrolledPenalty; every
  /// other cost argument is already a money amount and is added as is.
  /// </summary>
  private void Set(DateTime dateTime, int schoolGrade, int fromSchoolGrade,
                   int teacherSalaries, int otherSalaries,
                   int numUnenrolled, int dailySupplies, int hireTeachers,
                   int cheatingBolt, int failedPhoneCalls,
                   int students) {
    // Produces text such as "Monday, September 5", with the month name formatted by the current
    // culture.
    txtDay.text = dateTime.DayOfWeek + ", " + dateTime.ToString("MMMM") + " " + dateTime.Day;

    if (fromSchoolGrade > 0) {
      lblSchoolGrade.color = ColorManager.Green;
      txtSchoolGrade.color = ColorManager.Green;
    } else if (fromSchoolGrade < 0) {
      lblSchoolGrade.color = ColorManager.RedLight;
      txtSchoolGrade.color = ColorManager.RedLight;
    } else {
      lblSchoolGrade.color = Color.white;
      txtSchoolGrade.color = Color.white;
    }
    txtSchoolGrade.text = Util.GetMoneyString(fromSchoolGrade);
    // These fill the localized explanation in order: student count, letter grade, and the
    // fruitcoin modifier for that grade.
    List<string> args = new List<string> {students.ToString(), Util.GetLetterGrade(schoolGrade), Money.instance.GetFruitcoinModifier(schoolGrade).ToString()};
    txtSchoolGradeExplanation.text = Localizer.LookUp("budget_panel_grades_explanation", args);

    // Only nonzero items get a row.
    Dictionary<string, string> modifiers = new Dictionary<string, string>();
    if (teacherSalaries != 0) modifiers.Add(LookUp("teacher_salaries"), Util.GetMoneyString(teacherSalaries));
    if (hireTeachers != 0) modifiers.Add(LookUp("teacher_hiring_costs"), Util.GetMoneyString(hireTeachers));
    if (otherSalaries != 0) modifiers.Add(LookUp("spec_fac_salaries"), Util.GetMoneyString(otherSalaries));
    if (dailySupplies != 0) modifiers.Add(LookUp("supplies"), Util.GetMoneyString(dailySupplies));
    if (cheatingBolt != 0) modifiers.Add(LookUp("cheating_bolt"), Util.GetMoneyString(cheatingBolt));
    if (failedPhoneCalls != 0) modifiers.Add(LookUp("failed_phone_calls"), Util.GetMoneyString(failedPhoneCalls));
    if (numUnenrolled != 0) modifiers.Add(Localizer.LookUp("budget_panel_unenrolled", new List<string> {numUnenrolled.ToString()}), Util.GetMoneyString(Money.instance.GetUnenrolledPenalty(numUnenrolled)));

    txtOtherExplanations.text = string.Empty;
    txtOtherModifiers.text = string.Empty;

    // Labels and amounts are appended line by line, so row n of the explanations column matches
    // row n of the amounts column.
    foreach (string explanation in modifiers.Keys) {
      txtOtherExplanations.text += explanation + "\n";
      txtOtherModifiers.text += modifiers[explanation] + "\n";
    }

    // The unenrolled penalty is recomputed from the count, so it matches its row. For example,
    // salaries −300, supplies −50 and a penalty of −20 give −370, shown in light red.
    int total = teacherSalaries + otherSalaries + dailySupplies + hireTeachers + cheatingBolt + failedPhoneCalls + Money.instance.GetUnenrolledPenalty(numUnenrolled);

    if (total > 0) {
      lblOther.color = ColorManager.Green;
      txtOther.color = ColorManager.Green;
    } else if (total < 0) {
      lblOther.color = ColorManager.RedLight;
      txtOther.color = ColorManager.RedLight;
    } else {
      lblOther.color = Color.white;
      txtOther.color = Color.white;
    }
    txtOther.text = Util.GetMoneyString(total);

    // The grand total adds the grade income: 500 from the grade plus −370 in costs gives 130,
    // shown in green.
    int totalTotal = total + fromSchoolGrade;
    if (totalTotal > 0) {
      txtTotal.color = ColorManager.Green;
    } else if (totalTotal < 0) {
      txtTotal.color = ColorManager.RedLight;
    } else {
      txtTotal.color = Color.white;
    }
    txtTotal.text = Util.GetMoneyString(totalTotal);
  }

  /// <summary>
  /// Replays a saved report; its hiringTeachers field feeds the hireTeachers parameter.
  /// </summary>
  public void Set(BudgetReport report) {
    Set(report.dateTime, report.schoolGrade, report.fromSchoolGrade,
        report.teacherSalaries, report.otherSalaries,
        report.numUnenrolled, report.dailySupplies, report.hiringTeachers,
        report.cheatingBolt, report.failedPhoneCalls,
        report.students);
  }

  /// <summary>
  /// Gathers today's live figures from Money, SpecialFacultyManager, TeacherManager, TimeManager
  /// and StudentManager.
  /// </summary>
  public void Set() {
    DateTime dateTime = TimeManager.instance.scaledRealTime;
    int teacherSalaries = Money.instance.GetSalaryDelta();
    int otherSalaries = SpecialFacultyManager.instance.GetTotalCost();
    int dailySupplies = Money.instance.todaySupplyCost;
    int hireTeachers = TeacherManager.instance.hiringCosts;
    int cheatingBolt = Money.instance.todayCheatingBoltCost;
    int failedPhoneCalls = Money.instance.todayPhoneCallCost;
    int fromSchoolGrade = Money.instance.GetGradeDelta();
    int schoolGrade = Money.instance.GetSchoolGrade();
    int numUnenrolled = Money.instance.numUnenrolled;
    int students = StudentManager.instance.students.Count;
    Set(dateTime, schoolGrade, fromSchoolGrade,
        teacherSalaries, otherSalaries,
        numUnenrolled, dailySupplies, hireTeachers,
        cheatingBolt, failedPhoneCalls,
        students);
  }

  void ShowPastReports() {
    pastReports.SetActive(!pastReports.activeSelf);
  }

  /// <summary>
  /// Closes the past-reports list, so it is not left open when the panel is shown again.
  /// </summary>
  public override void Hide() {
    base.Hide();
    pastReports.SetActive(false);
  }

  /// <summary>
  /// Prefixes the tag, so "supplies" looks up "budget_panel_supplies".
  /// </summary>
  private string LookUp(string tag) {
    return Localizer.LookUp("budget_panel_" + tag);
  }

}
