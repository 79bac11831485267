using UnityEngine;
using System.Collections;

/// <summary>
/// A banner in the level's UI that shows one message at a time for a few seconds.
/// </summary>
public class WarningMessage : MonoBehaviour
{
	public static WarningMessage instance;

	public UILabel txt;
	public float duration = 3f;

	void Awake()
	{
		instance = this;
		txt.gameObject.SetActive(false);
	}

	public static void InitWarningMessage(string text)
	{
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.Exist(text));
	}

	IEnumerator Exist(string text)
	{
		txt.text = text;
		txt.gameObject.SetActive(true);

		yield return new WaitForSeconds(duration);

		txt.gameObject.SetActive(false);
	}
}
