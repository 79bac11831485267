/*
 * A spell animation whose start hook starts the assigned LimitEffect; forcing it to end does
 * nothing.
 */
using UnityEngine;

public class ChandrasekharLimit : SpellAnimation
{

	public LimitEffect effect;

    public void ChandrasekharLimit_StartEffect()
    {
		effect.StartEffect();
    }

	protected override void ForceEnd(SchoolEvent e){

	}
}
