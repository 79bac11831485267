using UnityEngine;



public class TeacherEntry : MonoBehaviour
{
	// Teacher's information
	public UILabel txtName;									// Teacher's name, in color of preferred subject
	public UILabel txtEnergy;								// Teacher's energy level
	public UILabel txtGrade;								// Teacher's approximate effectiveness rating/grade, in same color as percent
	public UILabel txtSubject;							    // Teacher's subject of instruction
	public UISprite spellIcon;								// Teacher's preferred spell
	public UILabel txtXP;									// Teacher's number of XP points
	public UILabel txtPercent;								// Teacher's percent chance of a successful spell
	public UIButton btnFire;
	public GameObject unassigned;
	public UILabel txtSalary;
	public UISprite unionIcon;
	
	private Teacher _teacher;									// Reference to the teacher this client represents
	public Teacher teacher { get { return _teacher; } }

	// Clean up on disable
	private void OnDisable()
	{
		_teacher.XPAction -= SetXP;
		_teacher.SalaryAction -= SetSalary;
		_teacher.EnergyAction -= SetEnergy;
	}

	/// <summary>
	/// Initializes values on this entry
	/// </summary>
	public void Set(Teacher teacher)
	{
		_teacher = teacher;

		// Teacher's Subject
		txtSubject.text = ColorManager.ColorSomeWords(teacher.subject.symbol, teacher.subject.getColor());

		// Teacher's Name
		txtName.text = teacher.getName();

		// Teacher's average grade, if they've taught
		if (teacher.hasTaught)
			txtGrade.text = Util.GetLetterGrade(teacher.grade);
		else
			txtGrade.text = "-";

		// Shows the unassigned marker when the teacher has no classroom
		unassigned.SetActive(teacher.GetClassroom() == null);

		// Teacher's spell
		SetSpell();
		
		// Teacher's Energy
		SetEnergy(teacher.energy);

		// Teacher's XP
		SetXP(teacher.XP);

		// Teacher's salary
		SetSalary(teacher.salary);

		// Set prefab name for debugging reasons
		name = teacher.getName();

		// In case energy/salary/XP are updated in the check panel
		_teacher.XPAction += SetXP;
		_teacher.SalaryAction += SetSalary;
		_teacher.EnergyAction += SetEnergy;

		unionIcon.gameObject.SetActive(_teacher is UnionTeacher);
		btnFire.gameObject.SetActive(Scenario.ScenarioManager.currentScenario.AllowFire() && !(_teacher is UnionTeacher));
	}

    /// <summary>
    /// Upon changing something about a teacher's spell, sets the controls for that change 
    /// </summary>
    public void SetSpell()
	{
		spellIcon.spriteName = _teacher.spell.getSpriteName();

		// When the teacher changes spells, this BIP must also change its percent color
		SetSpellIcon();
	}

	#region Events
	// The below methods are set to activate when the associated events are invoked, preventing several lines of code pollution

	/// <summary>
	/// Sets XP text
	/// </summary>
	private void SetXP(int xp)
	{
		txtXP.text = xp.ToString();
	}

	/// <summary>
	/// Sets salary text
	/// </summary>
	private void SetSalary(int salary)
	{
		txtSalary.text = "$" + salary;
	}

	/// <summary>
	/// Sets Energy text
	/// </summary>
	/// <param name="energy"></param>
	private void SetEnergy(int energy)
	{
		txtEnergy.text = energy.ToString();
		SetSpellIcon();
	}

	#endregion

	/// <summary>
	/// Invoked when ANYTHING changes about the teacher's chance at performing a spell
	/// Beginning with the energy level of the teacher
	/// </summary>
	private void SetSpellIcon()
	{
		spellIcon.color = GetColor();
		txtPercent.text = ColorManager.ColorSomeWords(_teacher.SpellSuccess().ToString() + "%", spellIcon.color);
	}

	/// <summary>
	/// Informs the agent that this teacher is the selected teacher
	/// </summary>
	public void Select()
	{
		SchoolAgentUI.SelectTeacher(_teacher);
	}

	/// <summary>
	/// Get the color of this given the teacher's percent chance at performing a spell
	/// </summary>
	private Color GetColor()
	{
		return teacher.teacherUI.GetSuccessColor();
	}
}
