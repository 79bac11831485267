/*
 * Tutorial step shown in the OK popup that ends when the player presses its OK button. Activation
 * pauses time and can be delayed through a coroutine on the manager. Ending hides the popup and
 * restores regular speed, while sleeping only hides it.
 */
using UnityEngine;
using System.Collections;

namespace TutorialStuff {
public  class TutorialWindow : TutorialThing {
  private bool delayed;
  private int delay;

  public TutorialWindow(string text, System.Func<bool> startTrigger)
    : base(text, startTrigger, () => clickedOK) {
  }

  public TutorialWindow(string text, System.Func<bool> startTrigger, int delay)
    : base(text, startTrigger, () => clickedOK) {
    delayed = true;
    this.delay = delay;
  }

  public TutorialWindow(string text)
    : base(text, () => true,  () => clickedOK) {
  }

  public TutorialWindow(string text, ref TutorialManager.tutorialDelegate startEvent)
    : base(text, () => clickedOK, ref startEvent, true) {
  }

  /// <summary>
  /// True only on the frame the left button goes down while the pointer is over UI and the OK
  /// button is pressed; it is static, so every window uses the same test.
  /// </summary>
  private static bool clickedOK {
    get {
      return Input.GetMouseButtonDown(0) &&
          UICamera.isOverUI &&
          UICamera.IsPressed(TutorialManager.instance.popupOK.btn);
    }
  }

  /// <summary>
  /// Uses the same two-pass delay as TutorialBox: Wait clears delayed before calling Activate
  /// again.
  /// </summary>
  protected override void Activate() {
    if (delayed) {
        TutorialManager.instance.StartCoroutine(Wait(delay));
      return;
    }
    base.Activate();
    UISoundManager.instance.Play(UISoundManager.instance.tutorialWindow);
    TutorialManager.instance.popupOK.txt.text = text;
    TutorialManager.instance.ShowPopupOK();
    TimeManager.instance.Pause(false);
  }

  protected override void End() {
    base.End();
    TutorialManager.instance.popupOK.gameObject.SetActive(false);
    TimeManager.instance.RegularSpeed(false);
  }

  protected override void Sleep() {
    base.Sleep();
    TutorialManager.instance.popupOK.gameObject.SetActive(false);
  }

  IEnumerator Wait(int delay) {
    delayed = true;
    yield return new WaitForSeconds(delay);
    if (delayed) {
      delayed = false;
      Activate();
    }
  }

}
}
