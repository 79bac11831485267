/*
 * OK popup that records whether the left mouse button was pressed since it was last enabled or
 * reset. The flag is cleared on enable, on disable, and on mouse-up over its collider.
 */
using UnityEngine;

public class TutorialPopupOK : TutorialPopup {
  public GameObject btn;

  private bool _actuallyClicked;
  public bool actuallyClicked {
    get {
      return _actuallyClicked;
    }
  }

  void Update() {
    if (Input.GetMouseButtonDown(0)) {
      _actuallyClicked = true;
    }
  }

  void OnMouseUp() {
    Reset();
  }

  protected override void OnEnable() {
    Reset();
    base.OnEnable();
  }

  protected override void OnDisable() {
    base.OnDisable();
    Reset();
  }

  public void Reset() {
    _actuallyClicked = false;
  }

}
