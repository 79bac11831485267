/*
 * Daily-report row for one morph record. Set shows the name and humanity and keeps the record; a
 * click selects the student it morphed into, either as a pineapple or as a child.
 */
using UnityEngine;

public class DailyReportStudentEntry : MonoBehaviour
{	
	public UILabel txtName;
	public UILabel txtHumanity;
	public StudentManager.MorphData morphData;
	
	public void Set(StudentManager.MorphData morphData)
	{
		this.morphData = morphData;
		
		txtName.text = morphData.name;
		txtHumanity.text = morphData.humanity.ToString();
	}
	
	void OnClick()
	{
		if (morphData.morphedInto is Pineapple)
			SchoolAgentUI.SelectPineapple((Pineapple) morphData.morphedInto);
		else
			SchoolAgentUI.SelectChild((Child) morphData.morphedInto);
	}
}
