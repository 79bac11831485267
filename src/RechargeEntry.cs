/*
 * Row for one teacher in the recharge report, showing the energy gained and the salary paid;
 * clicking it selects the teacher. DailyReportTeacherTable sorts rows by the stored teacher.
 */
using UnityEngine;

public class RechargeEntry : MonoBehaviour
{
	public UILabel txtName;
	public UILabel txtEnergy;
	public UILabel txtSalary;
	public Teacher teacher;
	
	public void Set(Teacher t)
	{
		name = t.getName();
		txtName.text = t.getName();
		txtEnergy.text = "+" + t.deltaEnergy.ToString();
		txtSalary.text = "-$" + t.salary.ToString();
		this.teacher = t;
	}
	
	void OnClick()
	{
		SchoolAgentUI.SelectTeacher(teacher);
	}
}
