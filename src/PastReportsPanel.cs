/*
 * Rebuilds the past-reports list each time the panel is enabled. It clears the table, adds an
 * entry for each report in Money's list in order, appends a final entry for today, and repositions
 * the table.
 */
using UnityEngine;

public class PastReportsPanel : PanelWithGrid {
  public GameObject reportButtonPrefab;
  public UITable table;
  public UIScrollView scrollView;

  protected override void SpecialEnable() {
    Set();
  }

  public void Set() {
    ClearGrid(table, scrollView);
    foreach (BudgetReport report in Money.instance.budgetReports) {
      GameObject go = NGUITools.AddChild(table.gameObject, reportButtonPrefab);
      go.GetComponent<PastReportsEntry>().Set(report);
    }
    GameObject presentButton = NGUITools.AddChild(table.gameObject, reportButtonPrefab);
    presentButton.GetComponent<PastReportsEntry>().Set();
    table.Reposition();
  }
}
