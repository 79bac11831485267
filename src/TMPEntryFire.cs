/*
 * Fire button inside a teacher entry that takes the parent entry's teacher at Start and fires that
 * teacher when clicked.
 */
using UnityEngine;



public class TMPEntryFire : ButtonHireFire
{
	private Teacher teacher;

	private void Start()
	{
		teacher = GetComponentInParent<TeacherEntry>().teacher;
	}

	protected override void SpecialTooltip(bool show)
	{
		if (show)
			UITooltip.Show(Localizer.LookUp("teacher_panel_fire"));
		else
			UITooltip.Hide();
	}

	protected override void SpecialClick()
	{
		teacher.Fire();
	}
}
