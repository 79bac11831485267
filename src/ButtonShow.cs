/*
 * Activates the assigned panel on click, and does nothing when no panel is assigned.
 */
using UnityEngine;

public class ButtonShow : MonoBehaviour {

  public GameObject panel;

  void OnClick() {
    if (panel == null) {
      return;
    }
    panel.SetActive(true);
  }
}
