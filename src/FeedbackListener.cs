/*
 * Shows or hides the feedback panel each time F1 is pressed, using the panel GameObject's active
 * state as the only record of whether it is open.
 */
using UnityEngine;

public class FeedbackListener : MonoBehaviour {

  public FeedbackPanel feedbackPanel;
  const KeyCode toggle = KeyCode.F1;

  public bool feedbackOpen {
    get {
      return this.feedbackPanel.gameObject.activeSelf;
    }
  }

  void Update() {
    if (Input.GetKeyDown(toggle)) {
      this.feedbackPanel.gameObject.SetActive(!this.feedbackPanel.gameObject.activeSelf);
    }
  }

}
