/*
 * Row for one failed phone call that shows its name and penalty text; clicking it opens the home
 * event panel.
 */
using UnityEngine;

public class FailedPhoneCallEntry : MonoBehaviour
{
	public UILabel txtName;
	public UILabel txtPenalty;
	
	public void Set(SchoolQuestManager.FailedPhoneCall phoneCall)
	{
		txtName.text = phoneCall.name;
		txtPenalty.text = phoneCall.penalty;
	}

	void OnClick()
	{
		PanelManager.instance.homeEventPanel.gameObject.SetActive(true);
	}
}
