/*
 * Popup that shows the skip-tutorial button while active and hides it on close; TutorialBox sets
 * forcePause on it.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour {
  public UILabel txt;
  [HideInInspector] public bool forcePause;

  protected virtual void OnEnable() {
    TutorialManager.instance.btnSkipTutorial.gameObject.SetActive(true);
  }

  protected virtual void OnDisable() {
    TutorialManager.instance.btnSkipTutorial.gameObject.SetActive(false);
  }
}
