/*
 * Deactivates every GameObject in myPanels when clicked.
 */
using UnityEngine;

public class ButtonQuit : MonoBehaviour {
  public GameObject[] myPanels;
  void OnClick() {
    foreach (GameObject panel in myPanels) {
      panel.SetActive(false);
    }
  }
}
