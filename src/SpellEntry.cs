/*
 * Shows one row of the spell panel for a single teacher and spell. Set fills the labels and builds
 * supply slots when the scenario allows supplies and the spell is owned or current. It then picks
 * one of four looks: current, selectable, learnable, or locked with reasons. A click learns the
 * spell when it can be learned, then selects it if the spell book holds it at that point.
 * SetSuccess stays subscribed to the teacher's energy event until Hide or OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenario;

public class SpellEntry : PanelWithGrid {
	[Header("BG")]
	public UIButton btn;
	UISprite bgSprite;
	[Header("Misc.")]
	public UISprite spellIcon;
	public UILabel txtSpellName;
	public UILabel txtEnergyCost;
	public UILabel txtSuccess;
	[Header("Supplies")]
	public UITable table;
	public GameObject slotPrefab;
	public UILabel lblSupplies;
	[Header("Special")]
	public UILabel txtClickToLearn;
	public UILabel txtRequired;

	Teacher teacher;
	SpellType _spell;
	public SpellType spell{
		get{
			return _spell;
		}
	}
	Supplies.Supply[] supplies{
		get{
			return teacher.supplyMap[_spell];
		}
	}
	LessonPlanSpell sp{
		get{
			return LessonPlanSpellManager.instance.spells [_spell];
		}
	}
	bool canSelect{
		get{
			return teacher.spellBook.Contains (_spell);
		}
	}
	bool needsLibrarian{
		get{
			return sp.prereq != null;
		}
	}
	/// <summary>
	/// A spell without a prerequisite always passes. Otherwise tier-2 spells must be allowed and
	/// the teacher must own the prerequisite.
	/// </summary>
	bool knowsPrereq{
		get{
			if (sp.prereq == null) {
				return true;
			}
			return LessonPlanSpellManager.instance.allowTier2&&teacher.spellBook.Contains(sp.prereq.spellType);
		}
	}
	bool isSubject{
		get{
			return sp.subject == null || sp.subject.subjectType == teacher.subjectType;
		}
	}
	bool hasXP{
		get{
			return sp.xpCost <= teacher.XP;
		}
	}
	public bool canLearn{
		get{
			return !canSelect&&knowsPrereq&&hasXP&&knowsPrereq;
		}
	}
	bool isCurrentSpell{
		get{
			return teacher.spellType == _spell;
		}
	}
	protected override void Start(){
		base.Start();
		bgSprite = bg.GetComponent<UISprite>();
	}

	public void Set(Teacher teacher, SpellType spell){
		// Fetched again here because Set can run before Start on an entry that was just added.
		bgSprite = bg.GetComponent<UISprite>();
		this.teacher = teacher;
		_spell = spell;
		LessonPlanSpell sp = LessonPlanSpellManager.instance.spells[spell];
		spellIcon.spriteName = sp.getSpriteName();
		txtSpellName.text = sp.getName();
		txtEnergyCost.text = sp.cost.ToString();
		name = sp.getName();

		ClearGrid(table);
		bool showSupplies = ScenarioManager.currentScenario.AllowSupplies()&&(canSelect||isCurrentSpell);
		if(showSupplies){
			for(int i =0;i<supplies.Length;i++){
				SupplySpellSlot slot = NGUITools.AddChild(table.gameObject,slotPrefab).GetComponent<SupplySpellSlot>();
				slot.Set(teacher,spell,i);
			}
			table.Reposition();
		}
		lblSupplies.gameObject.SetActive(showSupplies);

		// Prefixes the name so that name-ordered children list Punish first, then Memorizer, then
		// spells without a prerequisite, then the rest. For example, Memorizer's entry becomes "1"
		// followed by its name.
		if(spell == SpellType.Punish){
			name = "0"+name;
		}else if(spell == SpellType.Memorizer){
			name = "1"+name;
		}else if(sp.prereq == null){
			name = "2"+name;
		}else{
			name = "3"+name;
		}

		SetSuccess(teacher.energy);
		if(isCurrentSpell){
			bgSprite.color = ColorManager.Green;
			btn.defaultColor = ColorManager.Green;
			txtClickToLearn.gameObject.SetActive(false);
			txtRequired.gameObject.SetActive(false);
		}else if(canSelect){
			bgSprite.color = Color.black;
			btn.defaultColor = Color.black;
			txtClickToLearn.gameObject.SetActive(false);
			txtRequired.gameObject.SetActive(false);
		}else{
			// The success label is hidden for unowned spells, and unlock or requirement text takes
			// its place.
			txtSuccess.gameObject.SetActive(false);
			if(canLearn){
				bgSprite.color = Color.black;
				btn.defaultColor = Color.black;
				txtClickToLearn.gameObject.SetActive(true);
				txtClickToLearn.color = ColorManager.Green;
				txtRequired.gameObject.SetActive(false);
				txtClickToLearn.text = Localizer.LookUp("laser_entry_unlock", new List<string>(){sp.xpCost.ToString()});
			}else if(needsLibrarian&&!ScenarioManager.currentScenario.AllowLibrarian()){
				bgSprite.color = ColorManager.RedDark;
				btn.defaultColor = ColorManager.RedDark;
				txtClickToLearn.gameObject.SetActive(true);
				txtClickToLearn.color = Color.white;
				txtRequired.gameObject.SetActive(false);
				txtClickToLearn.text = Localizer.LookUp("spell_entry_unavailable");
			}else{
                bgSprite.color = ColorManager.RedDark;
				btn.defaultColor = ColorManager.RedDark;
				txtClickToLearn.gameObject.SetActive(false);
				txtRequired.gameObject.SetActive(true);
				string reqText = Localizer.LookUp("spell_entry_required");
				// Lists only the unmet requirements, one per line: the XP cost when XP is short,
				// the prerequisite's name when it isn't known, and the librarian title whenever a
				// prerequisite exists.
				if(teacher.XP < sp.xpCost){
					reqText += "\n"+sp.xpCost.ToString()+" "+Localizer.unicode["|XP|"];
				}
				if(!knowsPrereq){
					reqText += "\n"+sp.prereq.getName();
				}
				if(needsLibrarian){
					reqText += "\n"+Localizer.LookUp("librarian_title");
				}
				txtRequired.text = reqText;
			}
		}
		// Removing the handler before adding it keeps a single subscription when Set runs again
		// for the same teacher, as it does from Learn.
		teacher.EnergyAction -= SetSuccess;
		teacher.EnergyAction += SetSuccess;
	}

	void SetSuccess(int energy){
		txtSuccess.text = Localizer.LookUp("spell_panel_success", new List<string>(){teacher.SpellSuccess(spell).ToString()});
		if(isCurrentSpell){
			txtSuccess.color = Color.white;
		}else{
			txtSuccess.color = teacher.teacherUI.GetSuccessColor(spell);
		}
	}

	/// <summary>
	/// Rebuilding the whole spell panel moves the green highlight to the newly current spell. The
	/// teacher panel is updated only if it is open on this same teacher.
	/// </summary>
	void Select(){
		teacher.setSpell(_spell);
		PanelManager.instance.spellPanel.Set(teacher);
		if(PanelManager.instance.teacherPanel.gameObject.activeSelf && PanelManager.instance.teacherPanel.teacher.Equals(teacher)){
			PanelManager.instance.teacherPanel.SetSpell();
		}
	}
	void Learn(){
		teacher.LearnSpell(_spell);
		Set (teacher, _spell);
		if(PanelManager.instance.teacherPanel.gameObject.activeSelf && PanelManager.instance.teacherPanel.teacher.Equals(teacher)){
			PanelManager.instance.teacherPanel.SetSpell();
		}
	}

	void OnHover(bool isOver){
		PanelManager.instance.spellPanel.SetSidePanel (isOver, sp);
		if(isOver){
			UISoundManager.instance.Play(UISoundManager.instance.coolClick);
		}
	}
	/// <summary>
	/// The sound is chosen before anything changes. canSelect is checked again after Learn, so a
	/// spell that learning has added to the book is selected in the same click.
	/// </summary>
	void OnClick(){
		if(!canLearn&&!canSelect){
			UISoundManager.instance.Play(UISoundManager.instance.cannotLearn);
			return;
		}
		if(canSelect){
			UISoundManager.instance.Play(UISoundManager.instance.selectSpell);
		}else if(canLearn){
			UISoundManager.instance.Play(UISoundManager.instance.learnSpell);
		}
		if(canLearn){
			Learn();	
		}
		if(canSelect){
			Select();
		}
	}
	public override void Hide(){
		teacher.EnergyAction -= SetSuccess;
	}
	void OnDestroy(){
		Hide();
	}
}
