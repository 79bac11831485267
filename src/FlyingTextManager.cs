/*
 * Spawns floating text over school agents under the NGUI root of the budget label.
 */
using UnityEngine;

public class FlyingTextManager : MonoBehaviour {

	public GameObject flyingTextPrefab;
	public GameObject flyingTextEnergyPrefab;
	public static FlyingTextManager instance;

	GameObject root;

	void Awake(){
		instance = this;
		// PanelManager.instance must already be assigned when this Awake runs.
		root = NGUITools.GetRoot(PanelManager.instance.budgetLabel.gameObject);
	}

    public void GenericText(SchoolAgent target, string text, Color color)
    {
        // Inactive targets get no text; EnergyText skips this check.
        if (!target.gameObject.activeSelf) return;
        InitGeneric(target, text, color, flyingTextPrefab);
    }

    public void XPText(SchoolAgent target, int xp)
    {
        string text = Util.GetStringFromInt(xp) + " " + Localizer.LookUp("xp");
        // Zero counts as a loss and shows red, like negative values.
        Color color = xp > 0 ? Color.green : Color.red;
		GenericText(target, text, color);
	}
	
	public void EnergyText(SchoolAgent target, int energy){ 
        InitWithIcon(target, energy, flyingTextEnergyPrefab);
    }
	
    private void InitGeneric(SchoolAgent target, string text, Color color, GameObject prefab){
        FlyingText flyingText = NGUITools.AddChild(root, prefab).GetComponent<FlyingText>();
        flyingText.Init(color, text, target);
	}

    /// <summary>
    /// The prefab's text comes from the number alone and its color from the sign, as in XPText.
    /// </summary>
    private void InitWithIcon(SchoolAgent target, int num, GameObject prefab)
    {
        Color color = num > 0 ? Color.green : Color.red;
        string text = num.ToString();
        FlyingText flyingText = NGUITools.AddChild(root, prefab).GetComponent<FlyingTextWithIcon>();
        flyingText.Init(color, text, target);
    }
}
