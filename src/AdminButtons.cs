/*
 * Decides at start-up which ledger buttons under this object are visible, based on what the
 * current scenario allows, and makes the main-menu button open the pause panel. Awake registers
 * the static instance and the click handler. Start builds the static buttonData table from the
 * scenario and PanelManager's panels, hides each LedgerButton child whose entry says not to show,
 * and resizes the grid to a single row.
 */
using System.Collections.Generic;
using System.Linq;
using Scenario;
using UnityEngine;

public class AdminButtons : MonoBehaviour {

  public struct ButtonData {
    public bool show;
    public GameObject panel;
    public ButtonData(bool show, GameObject panel) {
      this.show = show;
      this.panel = panel;
    }
    public ButtonData(GameObject panel) {
      this.show = true;
      this.panel = panel;
    }
  }

  /// <summary>
  /// Read on every access, so SetButtonData sees whatever scenario is current when Start runs.
  /// </summary>
  private static Scenario.Scenario s { get { return ScenarioManager.currentScenario; }}

  /// <summary>
  /// Keyed by button type and rebuilt on each Start; every LedgerButton child needs its type
  /// present here, or the indexer lookup in Start throws.
  /// </summary>
  public static Dictionary<LedgerButtonType, ButtonData> buttonData;

  public static AdminButtons instance;
  public UIGrid grid;
  private UIWidget widget;
  public UIButton btnMainMenu;

  /// <summary>
  /// The pin and students entries use the one-argument constructor, so those two are always shown.
  /// </summary>
  private static void SetButtonData() {
    buttonData = new Dictionary<LedgerButtonType, ButtonData> {
      {LedgerButtonType.budget, new ButtonData(s.AllowBudget(), PanelManager.instance.budgetPanel.gameObject)},
      {LedgerButtonType.hireTeachers, new ButtonData(s.AllowHiring(), PanelManager.instance.hiringPanel.gameObject)},
      {LedgerButtonType.pin, new ButtonData(PanelManager.instance.pinPanel.gameObject)},
      {LedgerButtonType.schoolQuests, new ButtonData(s.AllowParentPhoneCalls(), PanelManager.instance.homeEventPanel.gameObject)},
      {LedgerButtonType.specialFaculty, new ButtonData(s.AllowSpecialFaculty(), PanelManager.instance.specialFacultyPanel.gameObject)},
      {LedgerButtonType.dailyReport, new ButtonData(s.AllowRecharge(), PanelManager.instance.rechargePanel.gameObject)},
      {LedgerButtonType.students, new ButtonData(PanelManager.instance.studentManagerPanel.gameObject)},
      {LedgerButtonType.teachers, new ButtonData(s.AllowBudget(), PanelManager.instance.teacherManagerPanel.gameObject)},
    };
  }

  void Awake() {
    instance = this;
    EventDelegate.Add(btnMainMenu.onClick, () => {
          PanelManager.instance.pausePanel.gameObject.SetActive(true);
        });
  }

  // Use this for initialization
  void Start () {
    SetButtonData();
    List<LedgerButton> buttons = GetComponentsInChildren<LedgerButton> ().ToList ();
    buttons.ForEach(b => b.gameObject.SetActive(buttonData[b.buttonType].show));
    // Uses the count of buttons found, including ones just hidden, so the grid lays them out in
    // one row.
    grid.maxPerLine = buttons.Count;
    grid.Reposition();
  }
}
