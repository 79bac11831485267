/*
 * Drives the feedback form. The name and message fields are cleared whenever the panel is enabled,
 * hidden or submitted. Submit hands both values to Mailer.PostFeedback, and Tab switches focus
 * between the two inputs.
 */
using UnityEngine;

public class FeedbackPanel : MonoBehaviour {

  public UIInput inName;
  public UIInput inFeedback;
  public UIButton btnQuit;
  public UIButton btnSubmit;

  void Start() {
    EventDelegate.Add(btnQuit.onClick, Hide);
    EventDelegate.Add(btnSubmit.onClick, Submit);
  }

  void OnEnable() {
    Reset();
  }

  /// <summary>
  /// Clears both inputs and puts focus on the name field, so every fresh or submitted form starts
  /// from the name.
  /// </summary>
  void Reset() {
    this.inName.value = string.Empty;
    this.inFeedback.value = string.Empty;
    UIInput.selection = this.inName;
    this.inName.isSelected = true;
  }

  void Hide() {
    UISoundManager.instance.Play(UISoundManager.instance.openPanel);
    Reset();
    this.gameObject.SetActive(false);
  }

  void Submit() {
    UISoundManager.instance.Play(UISoundManager.instance.apply);
    string name = this.inName.value;
    string message = this.inFeedback.value;
    Mailer.PostFeedback(name, message);
    // The panel stays open after submitting, with the fields emptied for another message.
    Reset();
  }

  void Update() {
    if (Input.GetKeyDown(KeyCode.Tab)) {
      // Any state other than the name field being selected, including neither field selected,
      // sends focus to the name field.
      if (this.inName.isSelected) {
        this.inFeedback.isSelected = true;
      } else {
        this.inName.isSelected = true;
      }
    }
  }

  void OnDisable() {
    // Drops the global input selection so keystrokes stop going to a hidden field.
    UIInput.selection = null;
  }

}
