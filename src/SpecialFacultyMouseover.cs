/*
 * Hover card for special faculty that uses the faculty member's sprite as its icon, and the agent
 * must be a SpecialFaculty.
 */
using UnityEngine;

public class SpecialFacultyMouseover : MouseoverUI
{
    public UISprite icon;
    
    public override void Set(SchoolAgent agent)
    {
        base.Set(agent);
        SpecialFaculty sf = (SpecialFaculty)agent;
        icon.spriteName = sf.GetSpriteName();
    }
}
