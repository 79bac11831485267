/*
 * Pin panel entry for a teacher. The secondary text shows the subject symbol in the subject's
 * color, with the letter grade added during the day once the teacher has taught. Selecting the
 * entry opens the teacher, removing it also unpins the teacher, and OnSunset refreshes the
 * secondary text.
 */
using UnityEngine;

public class TeacherPinPanelEntry : PinPanelEntry
{
	private Teacher _teacher
	{
		get
		{
			return (Teacher) agent;
		}
	}
	
	public Teacher teacher
	{
		get
		{
			return _teacher;
		}
	}
	
	protected override string GetSecondary()
	{
		string subject;
		if (_teacher.hasTaught && TimeManager.instance.isDay)
			subject = _teacher.subject.symbol + " " + Util.GetLetterGrade(teacher.grade);
		else
			subject = _teacher.subject.symbol;
		return ColorManager.ColorSomeWords(subject, _teacher.subject.getColor());
	}
	
	public override void Remove()
	{
		base.Remove();
		PanelManager.instance.pinPanel.RemoveEntry(teacher);
	}
	
	protected override void Select()
	{
		SchoolAgentUI.SelectTeacher(_teacher);
	}

	public void OnSunset()
	{
		if (agent != null)
			SetSecondary();
	}
}
