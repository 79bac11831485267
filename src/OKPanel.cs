/*
 * A one-button message box: Set shows the localized text for a key, and the button hides the
 * panel.
 */
using UnityEngine;

public class OKPanel : MonoBehaviour {

    public UILabel txt;
    public UIButton btn;

    void Start() {
        EventDelegate.Add(btn.onClick, Hide);
    }

    public void Set(string lookUpKey) {
        txt.text = Localizer.LookUp(lookUpKey);
    }

    private void Hide() {
        gameObject.SetActive(false);
    }
}
