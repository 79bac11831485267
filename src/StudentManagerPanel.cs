using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Scenario;



public class StudentManagerPanel : PanelWithGrid
{
	public FilterState filterState;

	public GameObject entryPrefab;                          // Student button prefabs
	public StudentManagerPanelTable table;
	public UIScrollView scrollView;
	private List<StudentEntry> entries = new List<StudentEntry>();

	[Header("Columns")]
	public StudentManagerPanelSubjectColumn can;
	public StudentManagerPanelSubjectColumn eng;
	public StudentManagerPanelSubjectColumn his;
	public StudentManagerPanelSubjectColumn mat;
	public StudentManagerPanelSubjectColumn sci;

	[Header("Checkboxes")]
	public CheckBox chkShowAll;
	public CheckBox chkShowUnassigned;
	public CheckBox chkShowAthletes;
	private CheckBox[] checkBoxes;

	[Header("Search bar")]
	public UIInput inSearch;

	protected override void Awake()
	{
		base.Awake();

		// Let subject columns know their subject
		can.SetSubject(SubjectManager.instance.Cantaloupian);
		eng.SetSubject(SubjectManager.instance.English);
		his.SetSubject(SubjectManager.instance.History);
		mat.SetSubject(SubjectManager.instance.Math);
		sci.SetSubject(SubjectManager.instance.Science);

		// Either disable or enable the athlete filter button
		if (!ScenarioManager.currentScenario.AllowGymCoach())
			chkShowAthletes.gameObject.SetActive(false);
		else
			chkShowAthletes.SetAction(ShowAthletes);

		// Set actions for check boxes
		chkShowAll.SetAction(ShowAll);
		chkShowUnassigned.SetAction(ShowUnassigned);

		checkBoxes = new CheckBox[] { chkShowAll, chkShowAthletes, chkShowUnassigned };
	}

	protected override void SpecialEnable()
	{
		ShowAll();
		StartCoroutine(ResetSearch());
	}

	/// <summary>
	/// Puts all students into the UI
	/// </summary>
	private void ShowAll()
	{
		Set(StudentManager.instance.students);
		SetCheckBoxes(chkShowAll);
		filterState = FilterState.all;
	}

	/// <summary>
	/// Drops all the students with open slots into the panel
	/// </summary>
	private void ShowUnassigned()
	{
		Set(StudentManager.instance.students.Where(s => s.GetSchedule().Count < ScenarioManager.currentScenario.GetNumBlocks()));
		SetCheckBoxes(chkShowUnassigned);
		filterState = FilterState.unassigned;
	}

	/// <summary>
	/// Puts all gym-attending students into the panel
	/// </summary>
	private void ShowAthletes()
	{
		Set(StudentManager.instance.students.Where(s => s is Child && new Fruitbol.BollerStats((Child)s, Fruitbol.BollerStats.BollerJobType.keyGrip).isAthlete));
		SetCheckBoxes(chkShowAthletes);
		filterState = FilterState.athletes;
	}

	/// <summary>
	/// Unchecks all checkboxes except for one
	/// </summary>
	/// <param name="chk">the checkbox that will be left checked</param>
	private void SetCheckBoxes(CheckBox chk)
	{
		foreach (CheckBox c in checkBoxes)
			c.Toggle(c.Equals(chk));
	}

	/// <summary>
	/// Populates the grid with entries for all the students
	/// </summary>
	/// <param name="students">Set of students that will be in the grid in the end</param>
	private void Set(IEnumerable<Student> students)
	{
		ClearGrid(table, scrollView);

		entries.Clear();

		foreach (Student s in students)
		{
			StudentEntry e = NGUITools.AddChild(table.gameObject, entryPrefab).GetComponent<StudentEntry>();
			e.Set(s);
			entries.Add(e);
		}

		table.Reposition();
		scrollView.ResetPosition();
	}

	private System.Collections.IEnumerator ResetSearch()
	{
		inSearch.value = string.Empty;
		yield return new WaitForEndOfFrame();
		EventDelegate.Add(inSearch.onChange, Search);
	}

	private void OnDisable()
	{
		EventDelegate.Remove(inSearch.onChange, Search);
	}

	#region Sorting
	/// <summary>
	/// Sorts entries by their subject of origin
	/// </summary>
	public void SortBySubject(Subject subject)
	{
		table.SetBySubject(subject);
		table.Reposition();
		scrollView.ResetPosition();
		AudioSort();
	}

	/// <summary>
	/// Sorts entries by their name, from A to Z
	/// </summary>
	public void SortByName()
	{
		Sort(StudentTable.SortType.name);
	}

	/// <summary>
	/// Sorts entries by humanity points
	/// </summary>
	public void SortByHumanity()
	{
		Sort(StudentTable.SortType.humanity);
	}
	#endregion

	private void Sort(StudentTable.SortType sortType)
	{
		table.SetSort(sortType);
		table.Reposition();
		scrollView.ResetPosition();
		AudioSort();
	}

	private void AudioSort()
	{
		UISoundManager.instance.Play(UISoundManager.instance.sort);
	}

	public override void Hide()
	{
		entries.ForEach((StudentEntry e) => { e.Unsubscribe(); });
		base.Hide();
	}

	#region Searching
	/// <summary>
	/// Looks through the panel to find students whose names begin with the search
	/// </summary>
	private void Search()
	{
		if (inSearch.value == string.Empty)
		{
			for (int i = 0; i < entries.Count; i++)
				if (!entries[i].gameObject.activeSelf)
					entries[i].gameObject.SetActive(true);
		}
		else
		{
			string search = inSearch.value.ToLower();
			for (int i = 0; i < entries.Count; i++)
				entries[i].gameObject.SetActive(entries[i].student.getName().ToLower().StartsWith(search));
		}

		table.Reposition();
		scrollView.ResetPosition();
	}
	#endregion

	public enum FilterState
	{
		all,
		unassigned,
		athletes
	}
}
