/*
 * Shows one row of the student list: species mark, name, a grade per subject and humanity points.
 * Set stores the student, fills the labels and subscribes to its humanity and cast-upon events,
 * and both events redraw the row. Disabling or destroying the row unsubscribes. Clicking selects
 * the student through the pineapple path or the child path.
 */
using UnityEngine;
using Scenario;
using System.Linq;
public class StudentEntry : MonoBehaviour {
	public UILabel txtSpecies;
	public UILabel txtName;
	public UILabel txtCantaloupian;
	public UILabel txtEnglish;
	public UILabel txtHistory;
	public UILabel txtMath;
	public UILabel txtScience;
	public UILabel txtHumanity;
	Student _student;
	public Student student{
		get{
			return _student;
		}
	}

	/// <summary>
	/// A null student leaves the row unchanged and unsubscribed.
	/// </summary>
	public void Set(Student student){
		if (student == null) {
			return;
		}
		name = student.getName();
		_student = student;
		Modify ();
		_student.OnHumanity += OnHumanity;
		_student.OnCastUpon += OnCastUpon;
	}

	void Modify(){
		if (student is Pineapple) {
			txtSpecies.text = "˩";
		} else {
			txtSpecies.text = "˨";
		}
		txtName.text = student.getName();
		txtCantaloupian.text = GetGradeInSubject (SubjectManager.instance.Cantaloupian);
		txtEnglish.text = GetGradeInSubject (SubjectManager.instance.English);
		txtHistory.text = GetGradeInSubject (SubjectManager.instance.History);
		txtMath.text = GetGradeInSubject (SubjectManager.instance.Math);
		txtScience.text = GetGradeInSubject (SubjectManager.instance.Science);
		txtHumanity.text = student.humanPoints.ToString();
	}

	void OnHumanity(){
		Modify ();
	}
	void OnCastUpon(){
		Modify ();
	}

	public void Unsubscribe(){
		if (_student == null) {
			return;
		}
		_student.OnHumanity -= OnHumanity;
		_student.OnCastUpon -= OnCastUpon;
	}
	void OnDisable(){
		Unsubscribe();
	}
	void OnDestroy(){
		Unsubscribe();
	}
	void OnClick(){
		if (student is Pineapple) {
			SchoolAgentUI.SelectPineapple ((Pineapple)student);
		} else {
			SchoolAgentUI.SelectChild ((Child)student);
		}
	}
	/// <summary>
	/// Returns a blank for subjects the scenario restricts, a red localized word when the student
	/// isn't enrolled, a dash when enrolled but not yet graded, and the letter grade otherwise.
	/// </summary>
	string GetGradeInSubject(Subject subject){
		if (ScenarioManager.currentScenario.GetRestrictedSubjects ().Contains (subject.subjectType)) {
			return " ";
		}
		if (student.IsEnrolledIn (subject.subjectType)) {
			if (student.grades.ContainsKey (subject.subjectType)) {
				return student.GetLetterGradeInSubject (subject);
			}
			return "-";
		} else {
			return ColorManager.ColorSomeWords(Localizer.LookUp("student_entry_no"), Color.red);
		}
	}
}
