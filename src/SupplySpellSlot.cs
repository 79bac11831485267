/*
 * Shows one supply slot of a teacher's spell, identified by teacher, spell and slot index. Set
 * reads the supply type from the teacher's map and builds the icon and tooltip. A left-click opens
 * the supply panel on this slot. A right-click empties the slot and refreshes the related panel.
 */
using UnityEngine;

public class SupplySpellSlot : MonoBehaviour {
	public UISprite icon;
	Supplies.SupplyType _supplyType;
	public Supplies.SupplyType supplyType{
		get{
			return _supplyType;
		}
	}
	public Supplies.Supply supply{
		get{
			// Returns null when the supply manager has no entry for the type, which Set and
			// OnTooltip treat as an empty slot.
			if(!SuppliesManager.instance.supplies.ContainsKey(_supplyType)){
				return null;
			}
			return SuppliesManager.instance.supplies[_supplyType];
		}
	}
	Teacher _teacher;
	public Teacher teacher{
		get{
			return _teacher;
		}
	}
	int _index;
	public int index{
		get{
			return _index;
		}
	}
	SpellType _spell;
	public SpellType spell{
		get{
			return _spell;
		}
	}
	string tooltip;
	public void Set(Teacher teacher, SpellType spell, int index){
		this._teacher = teacher;
		_index = index;
		_spell = spell;
		_supplyType = teacher.supplyTypeMap[spell][index];
		if(supply == null){
			icon.spriteName = "supply";
			tooltip = string.Empty;
		}else{
			icon.spriteName = supply.getSpriteName();
			string miscDescription = Util.CombineStrings(supply.getDescription(), supply.getMiscDescription());
			tooltip = "[b]"+supply.getName()+"[/b]";
			// The description line is added only when the combined text isn't empty, so the
			// tooltip can be just the bold name.
			if(miscDescription != string.Empty){
				tooltip += "\n"+miscDescription;
			}
		}
	}
	public void SetSupply(Supplies.SupplyType supply){
		teacher.SetSupply (supply, spell, index);
	}
	void OnClick(){
		if(teacher != null){
			// In NGUI, a touch ID of -2 is the right mouse button.
			if(UICamera.currentTouchID == -2){
				teacher.SetSupply(Supplies.SupplyType.EMPTY, spell, index);
				Set (teacher, spell, index);
				PanelManager.instance.supplyPanel.gameObject.SetActive(false);
				// A slot inside the teacher panel updates this spell's row in the spell panel when
				// that panel is open. A slot anywhere else updates the teacher panel's spell
				// display.
				if(GetComponentInParent<TeacherPanel>() != null){
					if(PanelManager.instance.spellPanel.gameObject.activeSelf){
						PanelManager.instance.spellPanel.entries[spell].Set(teacher, spell);
					}
				}else{
					PanelManager.instance.teacherPanel.SetSpell();
				}
				UISoundManager.instance.Play(UISoundManager.instance.cancelSupply);
			}else{
				PanelManager.instance.supplyPanel.gameObject.SetActive(true);
				PanelManager.instance.supplyPanel.Set (this);
			}
		}
	}
	void OnTooltip(bool show){
		if(supply == null){
			UITooltip.Hide();
		}else if(show){
			UITooltip.Show(tooltip);
		}else{
			UITooltip.Hide();
		}
	}
}
