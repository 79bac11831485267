/*
 * Shows one child attribute as a row. Set writes the attribute name, adds a gray localized marker
 * for temporary attributes, and stores a tooltip that hovering shows through the shared widget
 * tooltip. The fruitbol icon's active state doubles as the isFruitbol flag.
 */
using UnityEngine;

public class ChildAttributeEntry : MonoBehaviour
{
    #region Data
    public UILabel txtName;
    public UISprite fruitbolIcon;
    private string tooltip;

    public bool isFruitbol
    {
        get
        {
            return fruitbolIcon.gameObject.activeSelf;
        }
    }
    #endregion
    
    public virtual void Set(ChildAttributes.ChildAttribute attribute)
    {
        // Renames the GameObject itself to the attribute name.
        name = attribute.getName();
        string text = name;
        if (attribute.IsTemporary())
        {
            text += " " + ColorManager.ColorSomeWords(Localizer.LookUp("child_attribute_entry_temporary"), Color.gray);
        }
        txtName.text = text;
        
        tooltip = attribute.GetTooltip();
        
        // An empty tooltip is replaced by a localized "none" text, so hovering shows that text
        // instead of a blank box.
        if (tooltip == string.Empty)
            tooltip = Localizer.LookUp("child_attribute_entry_none");
        
        if(fruitbolIcon != null)
        {
            fruitbolIcon.gameObject.SetActive( Scenario.ScenarioManager.currentScenario.AllowGymCoach() && attribute is ChildAttributes.ChildFruitbolAttribute );
        }
    }

	private void OnHover(bool isOver)
	{
		if (isOver)
			PanelManager.instance.widgetTooltip.Set(GetComponent<UIWidget>(), tooltip);
		else
			PanelManager.instance.widgetTooltip.Hide();
	}

    /// <summary>
    /// Closes a tooltip that OnHover left open if the row is disabled while hovered.
    /// </summary>
    void OnDisable()
    {
        PanelManager.instance.widgetTooltip.Hide();
    }
}
