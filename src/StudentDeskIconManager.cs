/*
 * Shows an icon over each desk of a classroom that has a student in ClassWarfare's current block,
 * and takes them down again. The icons are kept in one list, so a new ShowDeskIcons call first
 * destroys the icons from the previous call.
 */
using UnityEngine;
using System.Collections.Generic;

public class StudentDeskIconManager : MonoBehaviour
{
	public static StudentDeskIconManager instance;

	public GameObject deskIconPrefab;

	private List<StudentDeskIcon> icons = new List<StudentDeskIcon>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// One icon per desk that seats a student in the block being edited.
	/// </summary>
	public void ShowDeskIcons(Classroom room)
	{
		HideDeskIcons();
		foreach (Desk d in room.desks)
		{
			if (d.students[ClassWarfare.instance.block] == null)
				continue;
			StudentDeskIcon icon = NGUITools.AddChild(PanelManager.instance.classWarfarePanel.gameObject, deskIconPrefab).GetComponent<StudentDeskIcon>();
			icon.Init(d);
			icons.Add(icon);
		}
	}

	public void HideDeskIcons()
	{
		foreach (StudentDeskIcon icon in icons)
		{
			// Skips icons whose objects were already destroyed elsewhere, then empties the list in
			// either case.
			if (icon != null)
				Destroy(icon.gameObject);
		}
		icons.Clear();
	}
}
