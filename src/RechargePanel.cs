/*
 * Daily-report panel rebuilt on every enable. It lists every teacher with their energy gain and
 * salary. When the scenario allows parent calls, it lists the phone calls that failed on the
 * previous scaled day; otherwise it grays that section out. The sort buttons reorder the teacher
 * table and rewind its scroll view.
 */
using UnityEngine;

public class RechargePanel : PanelWithGrid
{
	#region Teacher Data
	[Header("Teachers")]
	public GameObject teacherEntryPrefab;
	public DailyReportTeacherTable teacherTable;
	public UIScrollView teacherScrollView;
	#endregion

	#region Phone Call Data
	[Header("Failed Phone Calls")]
	public UILabel lblPhoneCalls;
	public UISprite phoneIcon;
	public GameObject phonePrefab;
	public UITable tblPhoneCalls;
	public UIScrollView scrlPhoneCalls;
	#endregion

	protected override void SpecialEnable()
	{
		Set();
	}
	
	private void Set()
	{
		// TEACHERS
		ClearGrid(teacherTable, teacherScrollView);
		// Both grids are cleared first, so the phone list is also empty when calls are disabled.
		ClearGrid(tblPhoneCalls, scrlPhoneCalls);
		
		foreach (Teacher t in TeacherManager.instance.teachers)
		{
			RechargeEntry entry = NGUITools.AddChild(teacherTable.gameObject, teacherEntryPrefab).GetComponent<RechargeEntry>();
			entry.Set(t);
		}
		
		teacherTable.Reposition();


		// Failed Phone Calls
		if (!Scenario.ScenarioManager.currentScenario.AllowParentPhoneCalls())
		{
			phoneIcon.color = Color.gray;
			lblPhoneCalls.color = Color.gray;
		}
		else
		{
			phoneIcon.color = Color.white;
			lblPhoneCalls.color = Color.white;

			foreach (var phoneCall in SchoolQuestManager.instance.failedQuests)
			{
				// Keeps only calls whose day of year equals yesterday's; e.g. on day 100 only
				// calls from day 99 are listed.
				if (phoneCall.dayOfYear == TimeManager.instance.scaledRealTime.AddDays(-1).DayOfYear)
				{
					var entry = NGUITools.AddChild(tblPhoneCalls.gameObject, phonePrefab).GetComponent<FailedPhoneCallEntry>();
					entry.Set(phoneCall);
				}
			}
			tblPhoneCalls.Reposition();
		}
	}
	
	public void SortByEnergy() { TeacherSort(TeacherTable.SortType.energy); }
	public void SortByTeacherName() { TeacherSort(TeacherTable.SortType.name); }
	public void SortBySalary() { TeacherSort(TeacherTable.SortType.salary); }

	void TeacherSort(TeacherTable.SortType sortType)
	{
		teacherTable.SetSort(sortType);
		teacherTable.Reposition();
		// Rewinds the scroll view so the top of the re-sorted list is visible.
		teacherScrollView.ResetPosition();
		Audio();
	}

	void Audio()
	{
		UISoundManager.instance.Play(UISoundManager.instance.sort);
	}
}
