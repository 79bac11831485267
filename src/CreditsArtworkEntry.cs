/*
 * Formats one artwork credit as four lines: the image, the author with website and source, the
 * license, and the changes.
 */
using UnityEngine;

public class CreditsArtworkEntry : MonoBehaviour {

	public UILabel txt;

	public void Set(string img, string author, string website, string foundon, string license, string changes){
		txt.text = img + "\n" +
		           author + " (" + website + ") from " + foundon + "\n" +
				   license + "\n" +
				   changes;
	}
}
