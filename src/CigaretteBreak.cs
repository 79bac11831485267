using System;
using ChildAttributes;
using UnityEngine;
public class CigaretteBreak : BathroomQuest
{
	public CigaretteBreak(Child child) : base(child) { }

	protected override bool TryToSucceed()
	{
		CigaretteSmoke smoke = UnityEngine.Object.Instantiate<CigaretteSmoke>(MiscPropsManager.instance.smokeEffect);
		smoke.Set(stall);
		child.AddToHistory(Localizer.LookUp("cigarette_break_history"));

		// don't send to a stall just to roll for smoker
		if (!child.hasAttributeType(ChildAttributeType.Smoker))
		{
			child.smokerWeight++;
			// Determine if child becomes a Smoker!
			int roll = UnityEngine.Random.Range(2, 10);
			if (roll < child.smokerWeight)
			{
				child.AddAttribute(new SmokerAttribute(child));
				child.AddToHistory(Localizer.LookUp("cigarette_break_history_smoker"));
			}
		}

		return base.TryToSucceed();
	}
}
