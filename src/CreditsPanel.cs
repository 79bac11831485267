/*
 * Builds the scrolling credits list from Data/Credits.xml at start, adding one prefab child to the
 * table for each Entry element and repositioning the table once at the end. An entry with a style
 * attribute is routed by that style. An entry without one becomes a single-line donor entry if it
 * has a name child, and a person entry with first, last and job children otherwise. The scroll
 * view resets on each enable, and closing the panel plays the splash close sound when a splash
 * manager exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;

public class CreditsPanel : PanelWithGrid {

	public GameObject entryPrefab;
	public GameObject headerPrefab;
	public GameObject headerMinorPrefab;
	public GameObject artworkPrefab;

	public UITable table;
	public UIScrollView scroll;

	protected override void Start(){
		// The rows are built before base.Start runs.
		LoadXML ();
		base.Start ();
	}

	protected override void SpecialEnable ()
	{
		scroll.ResetPosition ();
	}

	private void OnDisable(){
		if (SplashManager.instance != null && SplashManager.instance.gameObject != null)
			SplashManager.instance.UIAudio.PlayOneShot (SplashManager.instance.close);
	}

	private void LoadXML () {
		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the file are not fetched.
		doc.XmlResolver = null;
		doc.Load(Application.dataPath + "/Data/Credits.xml");
		XmlNodeList nodes = doc.GetElementsByTagName("Entry");

		// A style other than header, headerMinor or artwork adds nothing.
		foreach(XmlNode node in nodes){
			if (node.Attributes ["style"] != null) {
				if (node.Attributes ["style"].InnerText == "header") {
					GameObject childObj = NGUITools.AddChild (table.gameObject, headerPrefab);
					CreditsHeader credit = childObj.GetComponent<CreditsHeader> ();
					credit.Setup (node.SelectSingleNode ("name").InnerText);
				} else if (node.Attributes ["style"].InnerText == "headerMinor") {
					GameObject childObj = NGUITools.AddChild (table.gameObject, headerMinorPrefab);
					CreditsHeader credit = childObj.GetComponent<CreditsHeader> ();
					credit.Setup (node.SelectSingleNode ("name").InnerText);
				} else if (node.Attributes ["style"].InnerText == "artwork") {
					ArtworkAttribution (node);
				}
			} else if (node.SelectSingleNode ("name") != null) {
				Donator (node);
			}
			else{
				PersonAttribution (node);
			}
		}
		table.Reposition ();
	}

	/// <summary>
	/// Bold markup is added only when a last name exists: first A with last B gives "[b]A B[-]",
	/// while a first name alone stays plain.
	/// </summary>
	void PersonAttribution(XmlNode node){
		string name = node.SelectSingleNode ("first").InnerText;

		string fullname;
		if (node.SelectSingleNode ("last") != null) {
			
			string last = node.SelectSingleNode ("last").InnerText;
			fullname = "[b]" + name + " " + last + "[-]";
		} else {
			fullname = name;
		}

		string job = node.SelectSingleNode ("job").InnerText;
		GameObject childObj = NGUITools.AddChild (table.gameObject, entryPrefab);
		CreditsEntry entry = childObj.GetComponent<CreditsEntry> ();
		entry.Setup (fullname, job);
	}

	void Donator(XmlNode node){
		// Donor rows reuse the artwork prefab and write the name straight into its label.
		GameObject childObj = NGUITools.AddChild (table.gameObject, artworkPrefab);
		CreditsArtworkEntry entry = childObj.GetComponent<CreditsArtworkEntry> ();

		entry.txt.text = node.SelectSingleNode ("name").InnerText;
	}

	void ArtworkAttribution(XmlNode node){
		string img = node.SelectSingleNode ("img").InnerText;
		string author = node.SelectSingleNode ("author").InnerText;
		string website = node.SelectSingleNode ("website").InnerText;
		string foundon = node.SelectSingleNode ("foundon").InnerText;
		// Only the value cc3 maps to license text; any other value shows "???".
		string license = "???";
		if (node.SelectSingleNode ("license").InnerText == "cc3") {
			license = "Licensed under Creative Commons BY 3.0";
		}
		string changes = node.SelectSingleNode ("changes").InnerText;

		GameObject childObj = NGUITools.AddChild (table.gameObject, artworkPrefab);
		CreditsArtworkEntry entry = childObj.GetComponent<CreditsArtworkEntry> ();

		entry.Set (img, author, website, foundon, license, changes);
	}
}
