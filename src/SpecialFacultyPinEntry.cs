/*
 * Pin panel entry for special faculty. Init shows the agent's name and sprite and stores the
 * agent; selecting opens that faculty member, and removing also drops it from the pin panel.
 */
using UnityEngine;

public class SpecialFacultyPinEntry : PinPanelEntry
{
	public UISprite icon;
	
	public SpecialFacultyPinEntry()
	{
	}
	
	public SpecialFaculty specialFaculty
	{
		get
		{
			return (SpecialFaculty) _agent;
		}
	}
	
	public override void Init(SchoolAgent agent)
	{
		txtName.text = agent.getName();
		
		// The cast means Init needs a SpecialFaculty agent.
		icon.spriteName = ((SpecialFaculty) agent).GetSpriteName();
		
		_agent = agent;
	}
	
	protected override string GetSecondary()
	{
		return string.Empty;
	}
	
	protected override void Select()
	{
		SchoolAgentUI.SelectSpecialFaculty(specialFaculty);
	}

	public override void Remove()
	{
		base.Remove();
		PanelManager.instance.pinPanel.RemoveEntry(agent);
	}
}
