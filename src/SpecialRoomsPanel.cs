/*
 * Lists every subject with a check mark that shows whether the subject has a special room of the
 * type picked in the dropdown. Awake builds one entry per subject and stores it in entries, keyed
 * by subject. Set then refreshes each entry from the room lookup, so every subject Set loops over
 * must already have an entry from Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenario;

public class SpecialRoomsEntry : MonoBehaviour{
public UILabel txtSubject;
	public GameObject chk;
	public void Set (Subject subject, bool check) {
		txtSubject.text = subject.getColoredName ();
		chk.SetActive (check);
	}
}
public class SpecialRoomsPanel : MonoBehaviour {
	public UITable table;
	public GameObject entryPrefab;
	public Dictionary<Subject, SpecialRoomsEntry> entries = new Dictionary<Subject, SpecialRoomsEntry>();
	public UIPopupList drp;
	bool firsttimeonly = true;

	void Awake(){
		for (int i = 0; i < SubjectManager.instance.subjects.Count; i++) {
			Subject subject = SubjectManager.instance.subjects [i];
			SpecialRoomsEntry entry = NGUITools.AddChild (table.gameObject, entryPrefab).GetComponent<SpecialRoomsEntry> ();
			entry.name = subject.getName ();
			table.Reposition ();
			entries.Add (subject, entry);
		}
	}

	void OnEnable(){
		Set ();
	}

	void OnDisable(){
		firsttimeonly = true;
	}

	/// <summary>
	/// Returns early on the first call after the panel is created or disabled, because
	/// firsttimeonly starts true and OnDisable sets it back. Any dropdown value other than the
	/// localized honors label selects SpecialEd.
	/// </summary>
	public void Set(){
		if (firsttimeonly) {
			firsttimeonly=false;
			return;
		}
		ClassroomType type;
		if (drp.value == Localizer.LookUp ("class_warfare_honors")) {
			type = ClassroomType.Honors;
		} else {
			type = ClassroomType.SpecialEd;
		}
		foreach (Subject subject in SubjectManager.instance.subjects) {
			bool check = Classroom.subjectHasSpecialRoom (subject, type);
			entries [subject].Set (subject, check);
		}
	}
}
