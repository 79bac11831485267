using UnityEngine;

using Supplies;



public class SupplyPanelEntry : MonoBehaviour
{
    public UISprite icon;									// Supply sprite
	public UILabel txtName;									// Supply name
	public UISprite bg;
	private SupplyType supplyType;

	public UILabel txtFlavor;					// Flavor text for supply
	public UILabel txtCost;						// Cost of supply
	public UILabel txtDescription;				// Description of supply

	/// <summary>
	/// The represented supply of this
	/// </summary>
	public Supply supply
	{
		get
		{
			if (SuppliesManager.instance.SupplyExists(supplyType))
				return SuppliesManager.instance.supplies[supplyType];
			else
				return null;
		}
	}
	
	/// <summary>
	/// Sets the basic info for this panel
	/// </summary>
	public void SetBasicInfo(SupplyType supplyType)
	{
		this.supplyType = supplyType;
		SetBasicInfo();
	}

	public void SetBasicInfo()
	{
		name = supply.getName();
		icon.spriteName = supply.getSpriteName();
		txtName.text = supply.getName();

		txtFlavor.text = "[i]" + supply.getFlavor();
		
		string description = supply.getDescription();
		string miscDescription = supply.getMiscDescription();
		string combined = Util.CombineStrings(description, miscDescription);

		txtDescription.text = combined;

		txtCost.text = "$" + supply.getCost();
	}
	
	/// <summary>
	/// Notifies the supply panel that this is now the selected supply
	/// </summary>
	private void OnClick()
	{
		UISoundManager.instance.Play(UISoundManager.instance.selectSpell);
		PanelManager.instance.supplyPanel.AddToSpell(this);
	}
}
