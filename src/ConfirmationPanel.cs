/*
 * A yes/no prompt. Set shows a localized question with a callback, Yes runs the callback and
 * closes, and No just closes; both buttons play a click.
 */
using UnityEngine;
using System;

public class ConfirmationPanel : MonoBehaviour {

	Action action = null;
	public UILabel txt;
	[Header("Buttons")]
	public UIButton btnYes;
	public UIButton btnNo;

	void Start(){
		EventDelegate.Add (btnNo.onClick, Click);
		EventDelegate.Add (btnYes.onClick, ClickYes);
	}

	public void Set(string lookUpKey, Action action){
		// don't clobber the previous entry
		if (gameObject.activeSelf)
			return;

		txt.text = Localizer.LookUp (lookUpKey);
		this.action = action;
		gameObject.SetActive (true);
	}

	void OnDisable(){
		// Because the action is cleared on disable, each prompt needs a fresh Set before Yes can
		// do anything.
		action = null;
	}

	void ClickYes(){
		action();
		Click ();
	}

	void Click(){
		UISoundManager.instance.Play (UISoundManager.instance.coolClick);
		gameObject.SetActive (false);
	}
	
}
