/*
 * SMPEntryArrow points at the first row in the student manager panel's table whose StudentEntry
 * holds a student of type T. It is labeled with the localized "click_select" text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TutorialStuff
{
	public class SMPEntryArrow<T>: TutorialArrow<StudentEntry> where T: Student
	{
		public SMPEntryArrow(System.Func<bool> startTrigger, System.Func<bool> endTrigger,
			System.Func<bool> sleepTrigger, System.Func<bool> resumeTrigger)
			: base(Localizer.LookUp("click_select"), null, startTrigger, endTrigger, sleepTrigger, resumeTrigger)
		{
		}

		protected override Transform GetTarget()
		{
			List<Transform> entries = PanelManager.instance.studentManagerPanel.table.GetChildList();
			for (int i = 0; i < entries.Count; i++)
			{
				StudentEntry entry = entries[i].GetComponent<StudentEntry>();
				if (entry.student is T)
				{
					return entries[i];
				}
			}
			// If no row matches, the target is null.
			return null;
		}
	}
}
