/*
 * A check box that flips a stored flag on click, shows or hides the fill object, plays a click
 * sound and runs an optional callback. Enabling or disabling it recolors the whole group and then
 * calls a hook that subclasses can override.
 */
using UnityEngine;
using System;

public class CheckBox : MonoBehaviour {

	public GameObject fill;
	bool _toggle;
	Action myAction = null;
	private bool _isEnabled = true;

	public bool isEnabled {
		get {
			return _isEnabled;
		}
		// Tints every UISprite and UILabel under the parent, so the box's siblings change color
		// too: white when enabled and gray when disabled.
		set {
			_isEnabled = value;

			Color c = _isEnabled ? Color.white : Color.gray;
			UISprite[] spriteCaches = transform.parent.GetComponentsInChildren<UISprite> ();
			foreach (UISprite s in spriteCaches)
				s.color = c;

			UILabel[] labelCaches = transform.parent.GetComponentsInChildren<UILabel> ();
			foreach (UILabel l in labelCaches)
				l.color = c;
				

			DoEnableThing (value);
		}
	}


	public bool toggle{
		get { return _toggle; }
	}

	public void SetAction(Action myAction){
		this.myAction = myAction;
	}

	/// <summary>
	/// Sets the state quietly, with no sound and no callback, unlike a click.
	/// </summary>
	public void Toggle(bool toggle){
		_toggle = toggle;
		fill.SetActive (toggle);
	}

	protected virtual void DoEnableThing(bool val){
		
	}

	/// <summary>
	/// Ignored while disabled. The sound comes from the first manager that exists, with
	/// ScenarioPanel as the last fallback, and the callback runs after the new state is shown.
	/// </summary>
	void OnClick(){
		if (!_isEnabled)
			return;
			
		_toggle = ! _toggle;
		fill.SetActive (_toggle);
        if (UISoundManager.instance != null)
            UISoundManager.instance.Play(UISoundManager.instance.checkBox);
        else if (SplashManager.instance != null)
            SplashManager.instance.UIAudio.PlayOneShot(SplashManager.instance.checkBox);
        else
            ScenarioPanel.instance.audioSource.PlayOneShot(ScenarioPanel.instance.checkBox);

		if(myAction != null)
			myAction();
	}
}
