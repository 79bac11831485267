using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeechBubbleManager : MonoBehaviour
{
	public static SpeechBubbleManager instance;

	public GameObject speechBubblePrefab;

	/// <summary>
	/// A reply waits this long, so it shows up after the bubble it answers.
	/// </summary>
	public float replyDelay = 0.5f;

	/// <summary>
	/// Bubbles add themselves in Start and remove themselves when they expire.
	/// </summary>
	[HideInInspector]
	public List<SpeechBubble> bubbles = new List<SpeechBubble>();

	GameObject root;

	void Awake()
	{
		instance = this;
		root = NGUITools.GetRoot(PanelManager.instance.budgetLabel.gameObject);
	}

	public void Init(Child c, string words, bool isInitialSpeaker)
	{
		if (isInitialSpeaker)
			Spawn(c, words);
		else
			StartCoroutine(Reply(c, words));
	}

	IEnumerator Reply(Child c, string words)
	{
		yield return new WaitForSeconds(replyDelay);
		if (c != null && c.gameObject.activeSelf)
			Spawn(c, words);
	}

	void Spawn(Child c, string words)
	{
		SpeechBubble bubble = NGUITools.AddChild(root, speechBubblePrefab).GetComponent<SpeechBubble>();
		bubble.Set(c, words);
	}
}
