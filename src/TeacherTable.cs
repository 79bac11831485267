/*
 * Adds column sorting to an NGUI UITable. SetSort chooses the sort key, or flips the direction
 * when the same key is chosen again. GetChildList passes the table's children to the subclass's
 * sorter for that key and reverses the result for the other direction.
 */
using System.Collections.Generic;

using UnityEngine;



public abstract class TeacherTable : UITable
{
	/// <summary>
	/// Starts as name, the first enum value, until SetSort is called.
	/// </summary>
	protected SortType sortType;
	private bool ascending;

	/// <summary>
	/// Sets the table to sort by a given sorting type
	/// </summary>
	/// <param name="sortType">The sorting strategy to apply</param>
	public void SetSort(SortType sortType)
	{
		// Choosing the current key again toggles the direction. Choosing a new key resets
		// ascending to false, which shows the sorter's own order without reversing it.
		if (this.sortType.Equals(sortType))
			ascending = !ascending;
		else
			ascending = false;

		this.sortType = sortType;
	}

	public sealed override List<Transform> GetChildList()
	{
		List<Transform> children = base.GetChildList();

		if (sortType.Equals(SortType.name))
			children = SortByName(children);
		else if (sortType.Equals(SortType.grade))
			children = SortByGrade(children);
		else if (sortType.Equals(SortType.salary))
			children = SortBySalary(children);
		else if (sortType.Equals(SortType.energy))
			children = SortByEnergy(children);
		else if (sortType.Equals(SortType.spell))
			children = SortBySpell(children);
		else if (sortType.Equals(SortType.xp))
			children = SortByXP(children);

		// Reverses whatever order the sorter returned. So with SetSort(grade) called twice, the
		// grade order appears reversed.
		if (ascending)
			children.Reverse();
		return children;
	}

	protected abstract List<Transform> SortByName(List<Transform> children);

	protected abstract List<Transform> SortByGrade(List<Transform> children);

	protected abstract List<Transform> SortBySalary(List<Transform> children);

	protected abstract List<Transform> SortByEnergy(List<Transform> children);

	protected abstract List<Transform> SortBySpell(List<Transform> children);

	protected abstract List<Transform> SortByXP(List<Transform> children);

	public enum SortType
	{
		name,
		grade,
		salary,
		energy,
		spell,
		xp
	}
}
