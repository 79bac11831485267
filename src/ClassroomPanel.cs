/*
 * Drives the per-classroom overlay, which has two parts. One is a hover card with the teacher's
 * subject, spell, laser and energy. The other is a grade report with the result, letter grade,
 * grade change, humanity change and an overcrowding note. SetClassroom must run before
 * SetGradeReport or the first Update, because both read the stored classroom. Update keeps the
 * panel on the room's anchor every frame, and monthly review and MosesJr events close the grade
 * report.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassroomPanel : MonoBehaviour {

	[Header("Mouseover")]
	public GameObject bg;
	public UISprite spellIcon;
	public UILabel txtSpell;
	public UISprite laserIcon;
	public UILabel txtLaser;
	public UILabel txtSubject;
	public UILabel txtTeacherName;
	public TeacherBar energyBar;

	[Header("Grade Report")]
	public GameObject gradeReport;
	public UISprite gradeReportSpellIcon;
	public UILabel txtSuccess;
	public UILabel txtGrade;
	public UILabel txtGradeDelta;
	public UILabel txtHumanity;

	[Header("Overcrowded")]
	public GameObject overcrowded;
	public UILabel txtOvercrowded;

	Classroom classroom;

    private void Start()
    {
        // Both event types route to the same handler, which ignores the event it is given and just
        // hides the report.
        SchoolEvent.EventActionMap[SchoolEventType.MonthlyReview] += HideGradeReport;
        SchoolEvent.EventActionMap[SchoolEventType.MosesJr] += HideGradeReport;
    }

    void HideGradeReport(SchoolEvent e)
    {
        gradeReport.SetActive(false);
    }

	public void SetClassroom(Classroom classroom){
		this.classroom = classroom;
	}

	/// <summary>
	/// averageGrade is shown as a letter grade. When shown, the delta is formatted by
	/// Util.GetStringFromInt and wrapped as "(...%)", with zero written as "(0%)". numStudents is
	/// used only in the overcrowding text.
	/// </summary>
	public void SetGradeReport(bool isSuccess, int averageGrade, int deltaGrade, int averageHumanity, bool showDelta, int numStudents){
		if (isSuccess) {
			gradeReportSpellIcon.color = ColorManager.Green;
			txtSuccess.text = Localizer.LookUp ("classroom_panel_success");
			txtSuccess.color = ColorManager.Green;
		} else {
			gradeReportSpellIcon.color = ColorManager.RedLight;
			txtSuccess.text = Localizer.LookUp ("classroom_panel_failure");
			txtSuccess.color = ColorManager.RedLight;
		}

		txtGrade.text = Util.GetLetterGrade (averageGrade);
		if (showDelta) {
			string deltaText = string.Empty;
			if(deltaGrade != 0){
				deltaText = "(" + Util.GetStringFromInt (deltaGrade) + "%)";
			} else {
					deltaText = "(0%)";
			}
			txtGradeDelta.text = deltaText;
		} else {
			txtGradeDelta.text = string.Empty;
		}

		// Positive humanity gets an explicit plus sign: 5 gives "+5", -3 gives "-3" and 0 gives
		// "0".
		string humaText = string.Empty;
		if (averageHumanity != 0) {
			if (averageHumanity > 0) {
				humaText = "+" + averageHumanity;
			} else {
				humaText = averageHumanity.ToString ();
			}
		} else {
			humaText = "0";
		}
		txtHumanity.text = humaText;

		gradeReportSpellIcon.spriteName = classroom.teacher.spell.getSpriteName ();

		if (classroom != null && classroom.teacher != null && classroom.teacher.isOvercrowded) {
			// The localized string fills its slots in this order: student count, threshold,
			// humanity effect, then grade effect.
			List<string> variables = new List<string>{numStudents.ToString(), Teacher.overcrowdedThreshold.ToString(), 
				Util.GetStringFromInt(Teacher.overcrowdedHumanity), 
				Util.GetStringFromInt(Teacher.overcrowdedGrades),
			};
			txtOvercrowded.text = Localizer.LookUp ("classroom_panel_overcrowded", variables);
			overcrowded.SetActive (true);
		} else {
			overcrowded.SetActive (false);
		}

		gradeReport.SetActive (true);
	}

	public void Rollover(Classroom classroom){
		// The hover card is skipped entirely while ClassWarfare.instance.isBlock is set.
		if(ClassWarfare.instance.isBlock)
			return;

		bg.SetActive (true);

		Teacher teacher = classroom.teacher;
		setSubject (teacher);
		spellIcon.spriteName = teacher.spell.getSpriteName ();
		txtSpell.text = teacher.spell.getName ();
		laserIcon.spriteName = teacher.laser.getSpriteName ();
		txtLaser.text = teacher.laser.getName ();
		txtTeacherName.text = teacher.getName ();
		energyBar.SetBars (teacher, false);
	}

	public void Hide(){
		bg.SetActive (false);
	}

	public void setSubject(Teacher teacher){
		Subject s = teacher.subject;
		txtSubject.text = s.symbol + " " + s.getName () + " (" + Util.GetLetterGrade (teacher.grade) + ")";
		txtSubject.color = ColorManager.colorBySubject (s);
	}

	void Update(){
		// Converts the room's world-space anchor to UI space each frame so the panel stays over
		// the room.
		transform.position = Util.instance.transformFromWorldSpace(classroom.panelPosition.transform.position);
	}

}
