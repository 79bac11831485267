/*
 * On Awake, finds the Animator if none is assigned and sets its "Alter" flag from isAlter; setup
 * guards this to a single run.
 */
using UnityEngine;

public class IronicBook : MonoBehaviour {

	private bool setup = false;

	public bool isAlter;
	public Animator bookAnimator;

	void Awake(){
		if (!setup) {
			if (bookAnimator == null) {
				bookAnimator = GetComponent<Animator> ();
			}
			if (bookAnimator != null) {
				bookAnimator.SetBool ("Alter", isAlter);
			}
			setup = true;
		}
	}
}
