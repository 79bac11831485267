/*
 * Sort hooks for the daily-report teacher table. Only name and salary reorder rows, ascending,
 * using the teacher held by each row's RechargeEntry. The energy, grade, spell and XP sorts return
 * the list as given.
 */
using UnityEngine; 
using System.Collections.Generic;
using System.Linq;

public class DailyReportTeacherTable : TeacherTable
{
	protected override List<Transform> SortByEnergy(List<Transform> children)
	{
		return children;
	}

	protected override List<Transform> SortByGrade(List<Transform> children)
	{
		return children;
	}

	protected override List<Transform> SortByName(List<Transform> children)
	{
		// Each row needs a RechargeEntry, which the rows RechargePanel creates have.
		return children.OrderBy(c => c.GetComponent<RechargeEntry>().teacher.myName).ToList();
	}
	
	protected override List<Transform> SortBySalary(List<Transform> children)
	{
		return children.OrderBy(c => c.GetComponent<RechargeEntry>().teacher.salary).ToList();
	}

	protected override List<Transform> SortBySpell(List<Transform> children)
	{
		return children;
	}

	protected override List<Transform> SortByXP(List<Transform> children)
	{
		return children;
	}
}
