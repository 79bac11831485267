/*
 * Central hub for the tutorial. It holds the popups and the click targets that steps point at,
 * delegates that game code invokes to signal tutorial events, and the saved on/off option. Each
 * frame it updates the scenario's tutorial steps while tutorials are enabled, and hides the pause
 * reminder once both popups are closed or two real seconds have passed. Turning the option off
 * puts every step to sleep; turning it on wakes them and shows the skip button if any step is
 * unfinished.
 */
using System.Linq;
using Scenario;
using TutorialStuff;
using UnityEngine;

public class TutorialManager : MonoBehaviour {
  /// <summary>
  /// Measured with realtimeSinceStartup, so it counts even while game time is paused.
  /// </summary>
  private const float reminderDuration = 2.0f;
  public delegate void tutorialDelegate();
  public static TutorialManager instance;

  /// <summary>
  /// These fields are passed by reference into TutorialBox and TutorialWindow constructors as start
  /// or end events.
  /// </summary>
  public tutorialDelegate OnXPGain;
  public tutorialDelegate OnSpellCast;
  public tutorialDelegate OnNotificationRemove;
  public tutorialDelegate OnHireCantaloupian;
  public tutorialDelegate OnIgnoreQuest;
  public tutorialDelegate OnBadSpell;
  public tutorialDelegate OnBuySpell;

  public tutorialDelegate OnLaser;
  public tutorialDelegate OnLaserBuildBeam;
  public tutorialDelegate OnUnenrolled;
  public tutorialDelegate OnHack;

  public tutorialDelegate OnRTSMove;
  public tutorialDelegate OnBathroom;
  public tutorialDelegate OnAutoHack;

  public tutorialDelegate OnRotation;
  public tutorialDelegate OnPan;
  public tutorialDelegate OnZoom;
  public tutorialDelegate OnPin;
  public tutorialDelegate OnTarget;
  public tutorialDelegate OnSelectSuppy;
  public tutorialDelegate OnCancelSupply;
  public tutorialDelegate OnFruitbolMaxTime;

  [Header("UI elements")]
  public TutorialPopup popup;
  public TutorialPopupOK popupOK;
  public UISprite target;
  public GameObject arrowPrefab;
  public GameObject pauseReminder;

  [Header("Click targets")]
  public GameObject btnHire;
  public GameObject btnCloseHire;
  public GameObject btnTeacherPanelSpell;
  public GameObject btnTeacherPanelLaser;
  public GameObject btnSpellPanelClose;
  public GameObject btnLaserPanelClose;
  public GameObject btnSchoolQuest;
  public GameObject btnStudentManagerPanel;
  public GameObject btnPin;
  public GameObject btnSchedulePanel;
  public GameObject btnChildTarget;
  public GameObject btnBudget;

  [Header("Skip tutorial")]
  public UIButton btnSkipTutorial;

  /// <summary>
  /// SetFromConfig sets this without saving or waking steps; the property setter saves the option
  /// and acts on the instance only when the value actually changes.
  /// </summary>
  private static bool _doTutorial = true;
  public static bool doTutorial {
    get {
      return _doTutorial;
    }
    set {
      if (_doTutorial != value) {
        _doTutorial = value;
        string v = _doTutorial ? "1" : "0";
        OptionsManager.Write(OptionsManager.OptionType.ShowTutorial, v);
        if (instance != null) {
          if (_doTutorial) {
            instance.ResumeTutorial();
          } else {
            instance.IgnoreTutorial();
          }
        }
      }
    }
  }

  public static void SetFromConfig(bool val) {
    _doTutorial = val;
  }

  /// <summary>
  /// Real time when the pause reminder was last shown; Update uses it to time the reminder out.
  /// </summary>
  private float previousTimeSinceStartup;

  void Awake() {
    instance = this;
    // Starts hidden; each tutorial popup shows it while that popup is enabled.
    btnSkipTutorial.gameObject.SetActive(false);
    EventDelegate.Add(btnSkipTutorial.onClick, SkipTutorial);
    previousTimeSinceStartup = Time.realtimeSinceStartup;
  }

  public void ShowPopup() {
    popupOK.gameObject.SetActive(false);
    popup.gameObject.SetActive(true);
  }

  public void ShowPopupOK() {
    popup.gameObject.SetActive(false);
    popupOK.gameObject.SetActive(true);
  }

  void Update() {
    if (ScenarioManager.currentScenario.tutorialsEnabled) {
      ScenarioManager.currentScenario.tutorialThings.ForEach(t => t.Update());
    }

    if (pauseReminder.gameObject.activeSelf) {
      if (!popupOK.gameObject.activeSelf && !popup.gameObject.activeSelf) {
        pauseReminder.gameObject.SetActive(false);
      }
      float timeElapsed = Time.realtimeSinceStartup - previousTimeSinceStartup;
      if (timeElapsed >= reminderDuration) {
        pauseReminder.gameObject.SetActive(false);
      }
    }
  }

  public void IgnoreTutorial() {
    ScenarioManager.currentScenario.tutorialThings.ForEach(t => t.GoToSleep());
    TimeManager.instance.RegularSpeed();
    btnSkipTutorial.gameObject.SetActive(false);
    UISoundManager.instance.Play(UISoundManager.instance.tutorialSkip);
  }

  /// <summary>
  /// After confirmation, this only clears the scenario's tutorialsEnabled flag, which stops Update
  /// from driving the steps; the saved doTutorial option is left unchanged.
  /// </summary>
  void SkipTutorial() {
    UISoundManager.instance.Play(UISoundManager.instance.openPanel);
    PanelManager.instance.confirmationPanel.Set("confirm_disable_tutorial", () => {
          DisableTutorial();
        });
  }

  void DisableTutorial() {
    ScenarioManager.currentScenario.tutorialsEnabled = false;
  }

  void ResumeTutorial() {
    ScenarioManager.currentScenario.tutorialThings.ForEach(t => t.WakeUp());
    // The skip button appears only if at least one step is not done.
    if (ScenarioManager.currentScenario.tutorialThings.Count(t => !t.isDone()) > 0) {
      btnSkipTutorial.gameObject.SetActive(true);
    }
  }

  public void ShowPauseReminder() {
    // A repeat call while the reminder is showing returns early, so its two-second window is not
    // restarted.
    if (pauseReminder.gameObject.activeSelf) {
      return;
    }
    pauseReminder.gameObject.SetActive(true);
    previousTimeSinceStartup = Time.realtimeSinceStartup;
  }
}
