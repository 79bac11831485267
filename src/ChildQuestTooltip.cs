/*
 * Fills a quest tooltip from a ChildQuest with its title, immediate message, success and failure
 * groups and optional bonus lines. Turning the object on or off tells the child panel to show or
 * hide the tooltip, and a null quest only hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildQuestTooltip : MonoBehaviour {

	public UILabel txtTitle;
	public UILabel txtImmediate;

	[Header("Success and Failure")]
	public UILabel success;
	public UILabel failure;

	[Header("Bonus")]
	public GameObject bonus;
	public UILabel txtBonus;
	
	public void Set(ChildQuest quest){
		if(quest == null){
			gameObject.SetActive (false);
			return;
		}

		AddEntries (success, quest.GetSuccessEntries ());
		AddEntries (failure, quest.GetFailureEntries ());
		txtTitle.text = quest.getName ();
		txtImmediate.text = quest.GetImmediateMessage ();

		List<string> bonusEntries = quest.GetBonusEntries ();
		// The bonus block appears only when there is at least one entry, and the entries are
		// joined by newlines with none at the end.
		bonus.SetActive (bonusEntries.Count > 0);
		if (bonus.activeSelf) {
			txtBonus.text = string.Empty;
			for (int i = 0; i < bonusEntries.Count; i++) {
				txtBonus.text += bonusEntries [i];
				if (i < bonusEntries.Count - 1)
					txtBonus.text += "\n";
			}
		}
	}

	/// <summary>
	/// Each key becomes a heading, and its items follow on their own lines, grayed and wrapped in
	/// [i] markup, with a blank line closing the group. For example, {"A": ["x","y"]} gives "A",
	/// then "[i]\nx\ny [/i]" after graying, then two newlines.
	/// </summary>
	void AddEntries(UILabel txt, Dictionary<string, List<string>> entries){
		txt.text = string.Empty;
		foreach (string key in entries.Keys) {
			txt.text += key;

			if (entries [key].Count > 0) {
				string spaces = "\n";
				for (int i = 0; i < entries[key].Count; i++) {
					spaces += entries [key] [i];
					if (i < entries [key].Count - 1) {
						spaces += "\n";
					}
				}

					spaces = ColorManager.ColorSomeWords (spaces, Color.gray);
					spaces = "[i]" + spaces + " [/i]";
					txt.text += spaces;
			}

			txt.text +="\n\n";
		}
	
	}

	void OnDisable(){
		PanelManager.instance.childPanel.HideQuestTooltip ();
	}

	void OnEnable(){
		PanelManager.instance.childPanel.ShowQuestTooltip ();
	}

}
