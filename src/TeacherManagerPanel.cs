using UnityEngine;
using System.Collections.Generic;



public class TeacherManagerPanel : PanelWithGrid
{

	// Content containing teacher information/button to switch to other panels
	public TeacherManagerTable table;                               // UITable containing teacher entries
	public UIScrollView scrollView;                                 // UIScrollView containing UITable (for adding multiple entries)

	public GameObject teacherEntryPrefab;                           // Teacher entry prefab

	[Header("Spell Buttons")]
	public UIButton btnTeleviser;                                   // Button to set all teachers to Televise class
	public UIButton btnMemorizer;									// Button to set all teachers to Memorize class

	[Header("Salary Slider")]
	public UISlider salarySlider;
	public UILabel txtSalary;
	public UIButton btnSetAllSalaries;

	public Dictionary<Teacher, TeacherEntry> entries = new Dictionary<Teacher, TeacherEntry>();

	/// <summary>
	/// Populates the panel with all the teachers that this dude has hired upon opening the panel
	/// </summary>
	protected override void SpecialEnable()
	{
		Set();

		EventDelegate.Add(btnTeleviser.onClick, SwitchToTeleviser);
		EventDelegate.Add(btnMemorizer.onClick, SwitchToMemorizer);
		EventDelegate.Add(salarySlider.onChange, OnSalaryChange);
		EventDelegate.Add(btnSetAllSalaries.onClick, SetAllSalaries);
		salarySlider.gameObject.SetActive(Scenario.ScenarioManager.currentScenario.AllowAdjustSalary());
		btnSetAllSalaries.gameObject.SetActive(Scenario.ScenarioManager.currentScenario.AllowAdjustSalary());
		txtSalary.gameObject.SetActive(Scenario.ScenarioManager.currentScenario.AllowAdjustSalary());
	}

	private void OnDisable()
	{
		EventDelegate.Remove(btnTeleviser.onClick, SwitchToTeleviser);
		EventDelegate.Remove(btnMemorizer.onClick, SwitchToMemorizer);
		EventDelegate.Remove(salarySlider.onChange, OnSalaryChange);
		EventDelegate.Remove(btnSetAllSalaries.onClick, SetAllSalaries);
	}

	protected override void Start()
	{
		base.Start();
		salarySlider.numberOfSteps = 33;
	}

	/// <summary>
	/// Populates the grid with entries of teachers owned by the player
	/// </summary>
	public void Set()
	{
		ClearGrid(table, scrollView);

		entries.Clear();

		foreach (Teacher t in TeacherManager.instance.teachers)
		{
			TeacherEntry tEntry = NGUITools.AddChild(table.gameObject, teacherEntryPrefab).GetComponent<TeacherEntry>();
			tEntry.Set(t);
			entries.Add(t, tEntry);
		}

		table.Reposition();
	}

	/// <summary>
	/// Harsh, little flop, don't you want to sort by energy?
	/// </summary>
	public void SortByEnergy()
	{
		TeacherSort(TeacherTable.SortType.energy);
	}

	/// <summary>
	/// We know, we know, your flop-like nature overcomes you, but what sort of savage do you have to be to sort by grade
	/// </summary>
	public void SortByGrade()
	{
		TeacherSort(TeacherTable.SortType.grade);
	}

	/// <summary>
	/// Please, flop around naively and gently sort by name
	/// </summary>
	public void SortByName()
	{
		TeacherSort(TeacherTable.SortType.name);
	}
	
	public void SortBySalary()
	{
		TeacherSort(TeacherTable.SortType.salary);
	}

	/// <summary>
	/// I don't make the call of what is and isn't spell sortable, but apparently, flop, you think you can sort by spell
	/// </summary>
	public void SortBySpell()
	{
		TeacherSort(TeacherTable.SortType.spell);
	}

	/// <summary>
	/// Maybe you'll be more of a man and sort by XP
	/// </summary>
	public void SortByXP()
	{
		TeacherSort(TeacherTable.SortType.xp);
	}

	/// <summary>
	/// Consolidating code from all 6 above methods
	/// </summary>
	/// <param name="sortType">Which sorting type we're doing today</param>
	private void TeacherSort(TeacherTable.SortType sortType)
	{
		table.SetSort(sortType);
		table.Reposition();
		scrollView.ResetPosition();
		UISoundManager.instance.Play(UISoundManager.instance.sort);
	}

	#region Spell Buttons
	/// <summary>
	/// Sets all teachers to teleview and updates the spell panel if its active
	/// </summary>
	private void SwitchToTeleviser()
	{
		SwitchAllToSpell(SpellType.Televiser);
	}

	/// <summary>
	/// Sets all teachers to memorize and updates the spell panel if its active
	/// </summary>
	private void SwitchToMemorizer()
	{
		SwitchAllToSpell(SpellType.Memorizer);
	}

	/// <summary>
	/// Actual implementation of switching all teachers to be doing the same thing
	/// </summary>
	/// <param name="spellType">Spell to date that'll be cast</param>
	private void SwitchAllToSpell(SpellType spellType)
	{
		foreach (Teacher t in TeacherManager.instance.teachers)
			t.setSpell(spellType);

		if (PanelManager.instance.spellPanel.gameObject.activeSelf)
			PanelManager.instance.spellPanel.Set(SchoolAgentUI.SELECTED_TEACHER);
		UISoundManager.instance.Play(UISoundManager.instance.sort);
	}
	#endregion

	#region Slider
	private void OnSalaryChange()
	{
		UISoundManager.instance.Play(UISoundManager.instance.coolClick);
		txtSalary.text = "$" + GetSalary();
	}

	private int GetSalary()
	{
		int steps = 330;
		int salary = (int)(salarySlider.value * steps + Teacher.minSalary);
		salary = (10 - (salary % 10)) % 10 + salary;		// Round up to next multiple of 10

		if (salary > Teacher.maxSalary)
			return Teacher.maxSalary;
		else if (salary < Teacher.minSalary)
			return Teacher.minSalary;
		else
			return salary;
	}
	private void SetAllSalaries()
	{
		UISoundManager.instance.Play(UISoundManager.instance.sort);
		foreach (Teacher t in TeacherManager.instance.nonUnionizedTeachers)
			t.salary = GetSalary();
	}
	#endregion
}
