/*
 * Shows a student's title, humanity and per-subject grades. Setup rebinds the panel to a student
 * and draws it through Modify. It also subscribes to the student's cast and humanity events, which
 * redraw the panel while it is active. OnDisable removes those subscriptions and clears the
 * student. Subclasses extend Modify and getTitle.
 */
using UnityEngine;

public class PineapplePanel : SchoolAgentPanel {
	public UILabel lblTitle;
	public UILabel txtHumanity;
	public UILabel txtSubjects;
	public UILabel txtGrades;
	public UIProgressBar barHumanPoints;
	private Student student;

	public void Setup(Student pineapple)
    {
		// Unsubscribes from the previous student so its events stop redrawing this panel.
		if (student != null)
		{
			student.OnCastUpon -= new System.Action(OnCast);
			student.OnHumanity -= new System.Action(OnHumanity);
		}
		student = pineapple;
		Modify();
		gameObject.SetActive(true);
        student.OnCastUpon += new System.Action(OnCast);
        student.OnHumanity += new System.Action(OnHumanity);
    }
	
	protected virtual void Modify()
    {
		// NAME
		lblTitle.text = getTitle();
		
		// HUMANITY
		txtHumanity.text = student.humanPoints.ToString() + " " + Localizer.LookUp("humanity");

		// SUBJECTS
		txtSubjects.text = string.Empty;
		txtGrades.text = string.Empty;
        // Subjects and grades go into two parallel labels with matching "\n\n" separators, so line
        // i of each label refers to the same subject. A subject with no grade entry shows "-".
        for (int i = 0; i < SubjectManager.instance.unrestrictedSubjects.Count; i++)
        {
            var s = SubjectManager.instance.subjectsDict[SubjectManager.instance.unrestrictedSubjects[i]];
			txtSubjects.text += s.getColoredName();
            string _grade;
            if (!student.grades.ContainsKey(s.subjectType))
            {
                _grade = "-";
            }
            else
            {
                // E.g. a grade of 87 whose letter grade is B renders as "[b]B[/b] (87)" in the
                // subject's color.
                _grade = "[b]" + student.GetLetterGradeInSubject(s) + "[/b] (" + student.GetGradeInSubject(s).ToString() + ")";
            }
            txtGrades.text += ColorManager.ColorSomeWords(_grade, s.getColor());
            if (i < SubjectManager.instance.unrestrictedSubjects.Count - 1)
            {
                txtGrades.text += "\n\n";
                txtSubjects.text += "\n\n";
            }
		}
		
		// Scales points by 0.01, so 45 human points fill 0.45 of the bar and 100 points fill all
		// of it.
		barHumanPoints.value = student.humanPoints * .01f; 
	}

	protected virtual string getTitle()
	{
		return student.getName();
	}

    void OnHumanity()
    {
        // Ignored while the panel is inactive.
        if(student != null && gameObject.activeSelf)
            Modify();
    }

    void OnCast()
    {
        if (student != null && gameObject.activeSelf)
            Modify();
    }

    protected override void OnDisable()
    {
        student.OnCastUpon -= new System.Action(OnCast);
        student.OnHumanity -= new System.Action(OnHumanity);
        student = null;
        base.OnDisable();
    }
}
