/*
 * Orders student entries for the base table by reading each child's StudentEntry and sorting
 * ascending by name, humanity points, or grade in the last subject set.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;



public class StudentManagerPanelTable : StudentTable
{
	private Subject subject;

	/// <summary>
	/// Just needed to remember the subject for sorting. Sets to sort by subject too
	/// </summary>
	public void SetBySubject(Subject subject)
	{
		// Any subject click made while already sorting by subject flips direction, even for a
		// different subject, because SetSort compares only the sort type.
		SetSort(SortType.subject);
		this.subject = subject;
	}

	protected override List<Transform> SortByName(List<Transform> children)
	{
		return children.OrderBy(c => c.GetComponent<StudentEntry>().student.getName()).ToList();
	}

	protected override List<Transform> SortByHumanity(List<Transform> children)
	{
		return children.OrderBy(c => c.GetComponent<StudentEntry>().student.humanPoints).ToList();
	}

	protected override List<Transform> SortBySubject(List<Transform> children)
	{
		return children.OrderBy(c => c.GetComponent<StudentEntry>().student.GetGradeInSubject(subject)).ToList();
	}
}
