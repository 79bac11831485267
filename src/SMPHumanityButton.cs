/*
 * Shows a localized tooltip on hover and, on click, sorts the student manager panel by humanity.
 */
using UnityEngine;

public class SMPHumanityButton : MonoBehaviour {
	void OnTooltip(bool show){
		if (show) {
			UITooltip.Show (Localizer.unicode ["|H|"]);
		} else {
			UITooltip.Hide ();
		}
	}
	void OnClick(){
		PanelManager.instance.studentManagerPanel.SortByHumanity ();
	}
}
