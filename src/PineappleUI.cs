/*
 * Pineapple hover and selection behaviour: entering shows the shared name mouseover for this
 * agent, leaving hides it, and selection plays the pineapple clip. Set is skipped while the
 * mouseover is already showing, so an open mouseover keeps its current agent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///	 SchoolAgent (UI) spinoff for pineapples.
/// </summary>
public class PineappleUI : SchoolAgentUI
{
	public PineappleUI(){}
	/// <summary>
	/// Mouse event override.
	/// </summary>
	protected override void MouseEnter(){
		//Show pineapple name mouseover.
		if( !PanelManager.instance.pineappleMouseover.gameObject.activeSelf )
			PanelManager.instance.pineappleMouseover.Set( agent );
	}

	/// <summary>
	/// Mouse event override.
	/// </summary>
	protected override void MouseExit(){
		//Hide pineapple name mouseover.
		PanelManager.instance.pineappleMouseover.gameObject.SetActive(false);
	}


	/// <summary>
	/// used for selection. gives a unique sound for the pineapple.
	/// </summary>
	protected override AudioClip GetSelectionClip(){
		return UISoundManager.instance.pineappleSelect;
	}
}
