/*
 * Hover card for a student that adds the student's humanity points, and the agent must be a
 * Student or the cast throws.
 */
using UnityEngine;

public class PineappleMouseover : MouseoverUI
{
    public UILabel txtHumanity;

    public override void Set(SchoolAgent agent)
    {
        base.Set(agent);
        txtHumanity.text = "˧ " + ((Student)agent).humanPoints.ToString();
    }
}
