/*
 * A credits heading whose title is prefixed with NGUI's [u] underline markup.
 */
using UnityEngine;

public class CreditsHeader : MonoBehaviour {

	public UILabel txtTitle;

	public void Setup (string title){

		txtTitle.text = "[u]" + title;
	}

}
