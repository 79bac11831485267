/*
 * One entry in the past-reports list, either bound to a stored BudgetReport or standing for today,
 * which has no report yet. Clicking plays a sound and shows that report, or today's live figures,
 * in the budget panel.
 */
using UnityEngine;

public class PastReportsEntry : MonoBehaviour {

  private bool hasReport;
  public BudgetReport report;

  public void Set(BudgetReport report) {
    this.report = report;
    string abbrvTime = report.GetAbbrvTime();
    GetComponentInChildren<UILabel>().text = abbrvTime;
    hasReport = true;
    // Named by day of the year, for example "245 Report"; today's entry is named "0 Report".
    gameObject.name = report.dateTime.DayOfYear + " Report";
  }

  public void Set() {
    // hasn't happened yet
    string abbrvTime = Localizer.LookUp("past_report_entry_today");
    GetComponentInChildren<UILabel>().text = abbrvTime;
    hasReport = false;
    gameObject.name = "0 Report";
  }

  void OnClick() {
    UISoundManager.instance.Play(UISoundManager.instance.selectSpell);
    if (hasReport) {
      PanelManager.instance.budgetPanel.Set(report);
    } else {
      PanelManager.instance.budgetPanel.Set();
    }
  }
}
