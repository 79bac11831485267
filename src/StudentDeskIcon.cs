/*
 * Colors a desk's icon and letter grade by its current-block student's grade in that block's
 * teacher's subject, then keeps the icon over the desk on screen every frame.
 */
using UnityEngine;



public class StudentDeskIcon : MonoBehaviour
{
	public UILabel txtGrade;
	public UISprite icon;

	private Desk d;

	public void Init(Desk d)
	{
		Student s = d.students[ClassWarfare.instance.block];
		int percent = s.GetGradeInSubject(s.GetSchedule()[ClassWarfare.instance.block].teacher.subject);

		Color color;
		// A grade of 75 falls through to cyan, and anything under 70 is red.
		if (percent >= 80) color = Color.green;
		else if (percent >= 70) color = Color.cyan;
		else color = Color.red;

		if (s is Pineapple)
			icon.spriteName = "pineapple";
		else
			icon.spriteName = "humanity";

		icon.color = color;
		txtGrade.color = color;
		txtGrade.text = Util.GetLetterGrade(percent);
		this.d = d;
	}

	private void Update()
	{
		transform.position = Util.instance.transformFromWorldSpace(d.transform.position);
	}
}
