/*
 * Save hook that shows the localized save message in the label for three seconds and then clears
 * it; it returns an empty tag.
 */
using UnityEngine;
using System.Collections;

public class SaveMessage : MonoBehaviour, ISaver
{
	public UILabel lbl;
	const float duration = 3f;
	
	public void Save()
	{
		StartCoroutine(Exist());
	}

	public string GetTag(object o)
	{
		return string.Empty;
	}
	
	private IEnumerator Exist()
	{
		lbl.text = Localizer.LookUp("save_message");
		
		yield return new WaitForSeconds(duration);
		
		lbl.text = string.Empty;
	}
}
