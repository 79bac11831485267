/*
 * Reorders its children by the chosen sort type before layout; subclasses supply each ordering,
 * and the list is reversed whenever the ascending flag is set.
 */
using System.Collections.Generic;

using UnityEngine;



public abstract class StudentTable : UITable
{
	protected SortType sortType;
	private bool ascending;

	/// <summary>
	/// Sets the table to sort by a given sorting type
	/// </summary>
	/// <param name="sortType">The sorting strategy to apply</param>
	public void SetSort(SortType sortType)
	{
		// Choosing the same type again toggles direction, and a new type resets it, so name, name,
		// humanity gives false, true, false.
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
		else if (sortType.Equals(SortType.humanity))
			children = SortByHumanity(children);
		else if (sortType.Equals(SortType.subject))
			children = SortBySubject(children);

		if (ascending)
			children.Reverse();
		return children;
	}

	protected abstract List<Transform> SortByName(List<Transform> children);

	protected abstract List<Transform> SortByHumanity(List<Transform> children);

	protected abstract List<Transform> SortBySubject(List<Transform> children);

	public enum SortType
	{
		name,
		subject,
		humanity
	}
}
