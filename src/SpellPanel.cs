/*
 * Lists the spells a teacher can see, shows a side panel with the effects of the hovered spell,
 * and positions itself from the teacher panel's position and width. Set rebuilds the table from
 * scratch. It creates a SpellEntry for each qualifying spell and keeps them in entries by spell
 * type, so supply slots can refresh a single row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Scenario;
public class SpellPanel : SubPanel {
	[Header("Panel stuff")]
	public GameObject spellEntryPrefab;
	public UITable table;
	[HideInInspector]
	public Teacher teacher;
	[Header("Side panel")]
	public GameObject sidePanel;
	public UILabel txtSuccessHumanity;
	public UILabel txtSuccessGrades;
	public UILabel txtFailureHumanity;
	public UILabel txtFailureGrades;
	public UILabel txtSuccessOdds;

	private Dictionary<SpellType,SpellEntry> _entries = new Dictionary<SpellType,SpellEntry>();
	public Dictionary<SpellType,SpellEntry> entries{
		get{
			return _entries;
		}
	}

	public void Set(Teacher teacher){
		this.teacher = teacher;
		ClearGrid(table);
		_entries.Clear();

		// A spell qualifies if it is in the spell book or its subject equals the teacher's
		// subject, so owned spells from other subjects still appear.
		foreach (LessonPlanSpell loopSpell in LessonPlanSpellManager.instance.spells.Values.Where(s=>teacher.spellBook.Contains(s.spellType)||teacher.subject.Equals(s.subject))) {
				SpellEntry entry = NGUITools.AddChild (table.gameObject, spellEntryPrefab).GetComponent<SpellEntry> ();
				entry.Set (teacher, loopSpell.spellType);
				_entries.Add(loopSpell.spellType, entry);
				table.Reposition ();
		}

		if (PanelManager.instance.supplyPanel.gameObject.activeSelf) {
			PanelManager.instance.supplyPanel.gameObject.SetActive (false);
		}
	}

	protected override GameObject getParentPanel(){
		return PanelManager.instance.teacherPanel.gameObject;
	}
	protected override float getParentX(){
		return PanelManager.instance.teacherPanel.transform.localPosition.x;
	}
	protected override float getParentWidth(){
		return PanelManager.instance.teacherPanel.bg.GetComponent<UIWidget>().width;
	}
	protected override float getParentY(){
		return PanelManager.instance.teacherPanel.transform.localPosition.y;
	}
	protected override void SpecialEnable(){
		base.SpecialEnable();
		PanelManager.instance.laserPanel.gameObject.SetActive (false);
		PanelManager.instance.supplyPanel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hiding leaves the labels holding the last spell's values; they are rewritten only while the
	/// panel is active. The success odds use the teacher stored by the last Set, so Set must run
	/// before any hover.
	/// </summary>
	public void SetSidePanel(bool show, LessonPlanSpell spell){
		sidePanel.gameObject.SetActive (show);
		if (sidePanel.activeSelf) {
			int successeHumanity = spell.success.hp;
			int successGrades = spell.success.gr;
			int failureHumanity = spell.failure.hp;
			int failureGrades = spell.failure.gr;
			txtSuccessHumanity.text = successeHumanity.ToString();
			txtSuccessGrades.text = successGrades.ToString();
			txtFailureHumanity.text = failureHumanity.ToString();
			txtFailureGrades.text = failureGrades.ToString();
			txtSuccessOdds.text = Localizer.LookUp("spell_panel_success", new List<string>(){teacher.SpellSuccess(spell.spellType).ToString()});
		}
	}
}
