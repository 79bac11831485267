/*
 * A credits row that sets a name label and a job label.
 */
using UnityEngine;

public class CreditsEntry : MonoBehaviour {

	public UILabel txtName;
	public UILabel txtJob;

	public void Setup(string myName, string myJob){
		txtName.text = myName;
		txtJob.text = myJob;
	}
}
