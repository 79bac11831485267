/*
 * Shows the player's money, school grade, daily change and influence in a HUD label, and opens the
 * budget panel when clicked. Start caches the fruitcoin balance and fills the labels. It
 * subscribes to influence changes only when the scenario uses phone calls or special faculty, and
 * starts a coroutine that pulls the widget's right edge in so it does not overlap the timeline
 * panel. Update polls the balance every frame, while Set and Load refresh the other labels on
 * demand.
 */
using System.Collections;
using UnityEngine;

public class BudgetLabel : MonoBehaviour {
  public UILabel txtBudget;
  public UILabel txtGrade;
  public UILabel txtDelta;
  public UILabel txtInfluence;

  /// <summary>
  /// Last balance written to txtBudget; Update compares against it so the text is rewritten only
  /// when the balance changes.
  /// </summary>
  int budget;

  void Start() {
    budget = Money.instance.fruitcoins;
    Set();
    if (Scenario.ScenarioManager.currentScenario.AllowParentPhoneCalls() || Scenario.ScenarioManager.currentScenario.AllowSpecialFaculty()) {
      Influence.instance.influenceAction += SetInfluence;
    } else {
      txtInfluence.gameObject.SetActive(false);
    }
    StartCoroutine(ScaleToTimeline());
  }

  void Update() {
    if (budget != Money.instance.fruitcoins) {
      budget = Money.instance.fruitcoins;
      txtBudget.text = "$" + budget;
    }
  }

  public void Set() {
    SetGrade(Money.instance.GetSchoolGrade());
    SetDelta();
    SetInfluence();
  }

  public void SetGrade(int grade) {
    txtGrade.text = Util.GetLetterGrade(grade);
    // Grade and delta stay hidden until Scheduler reports that classes have happened.
    txtGrade.gameObject.SetActive(Scheduler.ClassesHappened());
  }

  public void InitBudget() {
    budget = Money.instance.fruitcoins;
    txtBudget.text = "$" + budget;
  }

  public void SetDelta() {
    int delta = Money.instance.GetSunsetCost();
    // The sign picks the colour: positive is green, negative is light red, and zero is white.
    if (delta > 0) {
      txtDelta.color = ColorManager.Green;
    } else if (delta < 0) {
      txtDelta.color = ColorManager.RedLight;
    } else {
      txtDelta.color = Color.white;
    }
    txtDelta.text = Util.GetMoneyString(delta);
    txtDelta.gameObject.SetActive(Scheduler.ClassesHappened());
  }

  public void SetInfluence() {
    txtInfluence.text = Influence.instance.influence.ToString();
  }

  void OnClick() {
    if (!PanelManager.instance.budgetPanel.gameObject.activeSelf &&
        Scenario.ScenarioManager.currentScenario.AllowBudget()) {
      UISoundManager.instance.Play(UISoundManager.instance.openPanel);
      PanelManager.instance.budgetPanel.gameObject.SetActive(true);
    }
  }

  public void Load() {
    SetInfluence();
    SetGrade(Money.instance.GetSchoolGrade());
    budget = Money.instance.fruitcoins;
    txtBudget.text = "$" + Money.instance.fruitcoins;
  }

  IEnumerator ScaleToTimeline() {
    // Waits until the end of the first frame before reading widget sizes and positions.
    yield return new WaitForEndOfFrame();

    UIWidget widget = GetComponent<UIWidget>();
    TimelinePanel t = FindObjectOfType<TimelinePanel>();

    // Treats the screen centre as the origin. For example, width 1920 gives minX −960; a 400-wide
    // widget ends at −560, and if the timeline's left edge is −600, the right anchor becomes
    // (int)(−1 × (−960 + 600)) = 360.
    int minX = Screen.width / -2;
    float timelineLeftX = t.transform.localPosition.x - t.GetComponent<UIWidget>().width / 2f;
    int rightX = minX + widget.width;
    if (rightX > timelineLeftX) {
      widget.rightAnchor.absolute = (int)(-1 * (minX - timelineLeftX));
    }
  }
}
