/*
 * Once given a subject, this column sorts the student panel by it on click unless the scenario
 * restricts it, and shows its colored name on hover.
 */
using UnityEngine;

using Scenario;



public class StudentManagerPanelSubjectColumn : MonoBehaviour
{
	private Subject subject;

	public void SetSubject(Subject subject)
	{
		this.subject = subject;
	}

	private void OnClick()
	{
		if (!ScenarioManager.currentScenario.GetRestrictedSubjects().Contains(subject.subjectType))
			PanelManager.instance.studentManagerPanel.SortBySubject(subject);
	}

	private void OnTooltip(bool show)
	{
		if (show) UITooltip.Show(subject.getColoredName());
		else UITooltip.Hide();
	}
}
