/*
 * Floats a text bubble over a child for 1.5 seconds and then destroys it. Each bubble adds itself
 * to the bubble manager's shared list. Update snaps the bubble to the child's anchor every frame
 * and then moves it up if it overlaps another listed bubble.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class SpeechBubble : MonoBehaviour {
	public UILabel txt;
	public UIWidget widget;
	private Child child;
	void Start(){
		SpeechBubbleManager.instance.bubbles.Add (this);
	}
	public void Set(Child child, string text){
		this.child = child;
		txt.text = text;
		transform.position = Util.instance.transformFromWorldSpace (child.childUI.speechBubblePos.position);
		StartCoroutine (Exist ());
	}
	void Update(){
		if (child != null&&gameObject != null) {
			transform.position = Util.instance.transformFromWorldSpace (child.childUI.speechBubblePos.position);

			SpeechBubble other = SpeechBubbleManager.instance.bubbles.FirstOrDefault(b=>!b.Equals(this)&&(b.widget.CalculateBounds().Intersects(widget.CalculateBounds())));
			if(other != null){
				// Lifts the bubble by both half-heights. For example, extents of 20 and 15 put it
				// 35 units above the followed position.
				float top = transform.localPosition.y+other.widget.CalculateBounds().extents.y+widget.CalculateBounds().extents.y;
				transform.localPosition = new Vector3(transform.localPosition.x,top,0);
			}
		}
	}
	IEnumerator Exist(){
		txt.gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		SpeechBubbleManager.instance.bubbles.Remove (this);
		Destroy (gameObject);
	}
}
