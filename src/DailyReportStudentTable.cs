/*
 * Sort hooks for the daily-report student table. Rows are ordered ascending by their entry's
 * morph-record name or humanity, and the subject sort leaves the order unchanged.
 */
using UnityEngine; 
using System.Collections.Generic;
using System.Linq;

public class DailyReportStudentTable : StudentTable
{
	protected override List<Transform> SortByName(List<Transform> children)
	{
		return children.OrderBy(c => c.GetComponent<DailyReportStudentEntry>().morphData.name).ToList();
	}
	
	protected override List<Transform> SortByHumanity(List<Transform> children)
	{
		return children.OrderBy(c => c.GetComponent<DailyReportStudentEntry>().morphData.humanity).ToList();
	}

	protected override List<Transform> SortBySubject(List<Transform> children)
	{
		return children;
	}
}
