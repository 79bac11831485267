using System.Collections.Generic;
using System.Linq;

using UnityEngine;



public class SupplyPanel : SubPanel
{
    [Header("Basic panel stuff")]
	public GameObject supplyPrefab;                     // Prefab for supply option buttons
	public UITable table;                               // UITable to hold supply option buttons
	public UIScrollView scrollView;                     // ScrollView to hold the panel, in case it gets too long

	[HideInInspector]
	public SupplySpellSlot slot;

	private List<SupplyPanelEntry> entries = new List<SupplyPanelEntry>();
	
	private Teacher teacher { get { return slot.teacher; } }
	private int selectedIndex { get { return slot.index; } }

	/// <summary>
	/// Sets this panels list of supplies based on the available supplies
	/// </summary>
    public void Set(SupplySpellSlot slot)
    {
		Clear();
		this.slot = slot;
		var spellType = slot.spell;

		// Make an option for each existing supply
		foreach (var s in SuppliesManager.instance.supplies.Values
			.Where(s => slot.supply != null && slot.supply.Equals(s) || s.IsValid(teacher, spellType)))
		{
			SupplyPanelEntry sEntry = NGUITools.AddChild(table.gameObject, supplyPrefab).GetComponent<SupplyPanelEntry>();
			sEntry.SetBasicInfo(s.GetSupplyType());
			entries.Add(sEntry);

			// Refresh grid after each addition, so BIP at bottom and no scrolling
			table.Reposition();
		}

		// Refresh ScrollView
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// Changes the spell's supply to this supply
	/// </summary>
	/// <param name="entry">The option selected</param>
	public void AddToSpell(SupplyPanelEntry entry)
	{
		slot.SetSupply(entry.supply.GetSupplyType());

		if (PanelManager.instance.spellPanel.gameObject.activeSelf)
			PanelManager.instance.spellPanel.entries[slot.spell].Set(teacher, slot.spell);

		PanelManager.instance.teacherPanel.SetSpell();
		gameObject.SetActive(false);
	}

	private void Clear()
	{
		slot = null;
		ClearGrid(table, scrollView);
		entries.Clear();
	}

	protected override GameObject getParentPanel()
	{
		if (PanelManager.instance.spellPanel.gameObject.activeSelf)
			return PanelManager.instance.spellPanel.gameObject;
		else
			return PanelManager.instance.teacherPanel.gameObject;
	}

	protected override float getParentX()
	{
		return getParentPanel().transform.localPosition.x;
	}

	protected override float getParentY()
	{
		return getParentPanel().transform.localPosition.y;
	}

	protected override float getParentWidth()
	{
		if (getParentPanel().Equals(PanelManager.instance.spellPanel.gameObject))
            return PanelManager.instance.spellPanel.bg.GetComponent<UIWidget>().width;
		else
			return PanelManager.instance.teacherPanel.bg.GetComponent<UIWidget>().width;
	}

	protected override void SpecialEnable()
	{
		base.SpecialEnable();

		PanelManager.instance.laserPanel.gameObject.SetActive(false);
	}
}
