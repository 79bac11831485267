/*
 * Base for hire and fire buttons that enable or grey out depending on whether hiring or firing is
 * allowed right now. While enabled, the button re-checks on each late time event and at sunset,
 * and unsubscribes when disabled. Subclasses override CanHireOrFire, SpecialClick and
 * SpecialTooltip, and a disabled button shows a fixed "cannot hire/fire" tooltip.
 */
using UnityEngine;

public class ButtonHireFire : MonoBehaviour {
  private UIButton button;

  private bool active {
    get {
      return button.state != UIButtonColor.State.Disabled;
    }
  }

  void OnEnable() {
    // The UIButton lookup is cached on the first enable.
    if (button == null) {
      button = GetComponent<UIButton>();
    }
    if (button == null) {
      Debug.LogError(name + " can not find a button!");
    }
    Toggle();
    TimeManager.instance.newEventLate += Toggle;
    TimeManager.instance.Sunset += Toggle;
    SpecialEnable();
  }

  void OnDisable() {
    TimeManager.instance.newEventLate -= Toggle;
    TimeManager.instance.Sunset -= Toggle;
    SpecialDisable();
  }

  /// <summary>
  /// Only the UIButton component is disabled, not the GameObject, so OnClick and OnHover still
  /// fire; that is why both check button.enabled.
  /// </summary>
  protected virtual void Toggle() {
    bool canHireOrFire = CanHireOrFire();
    if (canHireOrFire) {
      button.defaultColor = Color.black;
      button.UpdateColor(true);
      button.enabled = true;
    }
    else {
      button.defaultColor = button.disabledColor;
      button.UpdateColor(true);
      button.enabled = false;
    }
  }

  protected virtual void SpecialEnable() {
  }

  protected virtual void SpecialDisable() {
  }

  protected virtual bool CanHireOrFire() {
    return Scheduler.CanHireOrFire();
  }

  void OnClick() {
    if (button.enabled) {
      SpecialClick();
    }
  }

  void OnHover(bool show) {
    OnTooltip(show);
  }

  void OnTooltip(bool show) {
    if (button.enabled) {
      SpecialTooltip(show);
    } else {
      if (show) {
        UITooltip.Show(Localizer.LookUp("cannot_hire_fire"));
      } else {
        UITooltip.Hide();
      }
    }
  }

  /// <summary>
  /// By default this only hides the tooltip.
  /// </summary>
  protected virtual void SpecialTooltip(bool show) {
    UITooltip.Hide();
  }

  protected virtual void SpecialClick() {
  }
}
