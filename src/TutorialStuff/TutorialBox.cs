/*
 * Tutorial step shown in the plain popup, started and ended by trigger functions or tutorial
 * delegates. Activation can be delayed by whole seconds through a coroutine on the
 * TutorialManager, may pause time, and sets the popup's forcePause flag. Ending or sleeping hides
 * the popup and restores regular speed.
 */
using System.Collections;
using UnityEngine;

namespace TutorialStuff {
public class TutorialBox : TutorialThing {
  private int delay;
  private bool delayed;
  /// <summary>
  /// Both default to true; only the constructors that take isPause and forcePause change them.
  /// </summary>
  private bool isPause = true;
  private bool forcePause = true;

  public TutorialBox(string text, System.Func<bool> startTrigger, System.Func<bool> endTrigger)
    : base(text, startTrigger, endTrigger) {
  }

  public TutorialBox(string text, System.Func<bool> startTrigger, System.Func<bool> endTrigger,
                     bool isPause, bool forcePause)
    : base(text, startTrigger, endTrigger) {
    this.isPause = isPause;
    this.forcePause = forcePause;
  }

  public TutorialBox(string text, System.Func<bool> startTrigger, System.Func<bool> endTrigger, int delay)
    : base(text, startTrigger, endTrigger) {
    this.delay = delay;
    this.delayed = true;
  }

  public TutorialBox(string text, System.Func<bool> startTrigger, ref TutorialManager.tutorialDelegate endEvent,
                     bool isPause, bool forcePause)
    : base(text, startTrigger, ref endEvent) {
    this.isPause = isPause;
    this.forcePause = forcePause;
  }

  public TutorialBox(string text, ref TutorialManager.tutorialDelegate startEvent, ref TutorialManager.tutorialDelegate endEvent)
    : base(text, ref startEvent, ref endEvent) {
  }

  public TutorialBox(string text, ref TutorialManager.tutorialDelegate startEvent, System.Func<bool> endTrigger)
    : base(text, ref startEvent, endTrigger) {
  }

  /// <summary>
  /// With a delay set, the first call only starts the coroutine; the coroutine clears delayed
  /// before calling back, so the second call runs the real activation.
  /// </summary>
  protected override void Activate() {
    if (delayed) {
        // The coroutine is hosted by the TutorialManager instance.
        TutorialManager.instance.StartCoroutine(DelayActivation());
      return;
    }
    base.Activate();
    UISoundManager.instance.Play(UISoundManager.instance.tutorialWindow);
    ShowUI();
    if (isPause) {
      TimeManager.instance.Pause(false);
    }
  }

  protected virtual void ShowUI() {
    TutorialManager.instance.popup.txt.text = text;
    TutorialManager.instance.ShowPopup();
    TutorialManager.instance.popup.forcePause = forcePause;
  }

  protected virtual void HideUI() {
    TutorialManager.instance.popup.gameObject.SetActive(false);
  }

  IEnumerator DelayActivation() {
    delayed = true;
    // WaitForSeconds counts scaled game time, so a delay of 3 means three game seconds.
    yield return new WaitForSeconds(delay);
    if (delayed) {
      delayed = false;
      Activate();
    }
  }

  protected override void End() {
    base.End();
    HideUI();
    TimeManager.instance.RegularSpeed(false);
  }

  protected override void Sleep() {
    base.Sleep();
    HideUI();
    TimeManager.instance.RegularSpeed(false);
  }

}
}
