/*
 * A floating label kept over a SchoolAgent. Init colors it and places it at once, Update keeps it
 * on the agent's start point, and it destroys itself three seconds later.
 */
using UnityEngine;
using System.Collections;

public class FlyingText : MonoBehaviour {

	public UILabel label;
	SchoolAgent target;

	public virtual void Init(Color color, string words, SchoolAgent target){
		label.color = color;
		label.text = words;
		this.target = target;
		Position ();
		gameObject.SetActive (true);


		StartCoroutine (Exist ());
	}

	void Position(){
		transform.position = Util.instance.transformFromWorldSpace(target.flyingTextStartPos.transform.position);
	}

	void Update(){
		Position ();
	}

	IEnumerator Exist(){
		// WaitForSeconds counts scaled time, so the countdown stops while Time.timeScale is 0.
		yield return new WaitForSeconds (3.0f);
		Destroy (gameObject);
	}
	
}
