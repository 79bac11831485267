/*
 * Supplies the teacher-entry orderings for the base teacher table; each reads the TeacherEntry on
 * a child transform and sorts ascending by one teacher field.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;



public class TeacherManagerTable : TeacherTable
{
	protected override List<Transform> SortByEnergy(List<Transform> children)
	{
		return children.OrderBy(t => t.GetComponent<TeacherEntry>().teacher.energy).ToList();
	}

	protected override List<Transform> SortByGrade(List<Transform> children)
	{
		// OrderBy is stable, so teachers with equal grades keep their current child order.
		return children.OrderBy(t => t.GetComponent<TeacherEntry>().teacher.grade).ToList();
	}

	protected override List<Transform> SortByName(List<Transform> children)
	{
		return children.OrderBy(t => t.GetComponent<TeacherEntry>().teacher.myName).ToList();
	}
	
	protected override List<Transform> SortBySalary(List<Transform> children)
	{
		return children.OrderBy(t => t.GetComponent<TeacherEntry>().teacher.salary).ToList();
	}

	protected override List<Transform> SortBySpell(List<Transform> children)
	{
		// Spells sort by their name strings, so this order is alphabetical rather than by spell
		// type.
		return children.OrderBy(t => t.GetComponent<TeacherEntry>().teacher.spell.getName()).ToList();
	}

	protected override List<Transform> SortByXP(List<Transform> children)
	{
		return children.OrderBy(t => t.GetComponent<TeacherEntry>().teacher.XP).ToList();
	}
}
