/*
 * One candidate row in the hiring list. Set fills the name, energy bars, salary and hiring cost,
 * and Refresh updates only the cost. A click tries to hire the teacher and reports the outcome to
 * the hiring panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class HiringEntry : ButtonHireFire{

	public UILabel txtName;
	public TeacherBar energyBar;
	public UILabel txtSalary;
	public UILabel txtCostToHire;

	Teacher teacher;
	/// <summary>
	/// Reads through the stored teacher, so Set must be called first.
	/// </summary>
	public Subject subject{
		get{ return teacher.subject; }
	}

	public void Set(Teacher teacher){
		this.teacher = teacher;
		txtName.text = teacher.getName ();
		energyBar.SetBars (teacher, false);
		txtSalary.text = Localizer.LookUp ("hiring_entry_salary", 
			new List<string>(){
				teacher.salary.ToString()
		});
		SetCostToHire ();

	}

	public void Refresh(){
		SetCostToHire ();
	}

	void SetCostToHire(){
		txtCostToHire.text = Localizer.LookUp ("hiring_entry_cost", 
			new List<string>(){
				teacher.hiringCost.ToString()
		});
	}

	/// <summary>
	/// On success the panel receives this row; on failure it receives only the subject.
	/// </summary>
	protected override void SpecialClick ()
	{
		bool wasHired = TeacherManager.instance.hireTeacher (teacher);
		if (wasHired) {
			PanelManager.instance.hiringPanel.HireTeacher (this);
		} else {
			PanelManager.instance.hiringPanel.DoNotHireTeacher (teacher.subject);
		}
	}
}
