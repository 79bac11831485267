/*
 * Shows a fart bubble where the child stands and makes some nearby children laugh; every other
 * check passes, so it can be picked and embarked on at any time.
 */
using System;
using UnityEngine;

public class Fart : MinorQuest
{
	public Fart(Child me) : base(me) { }

	public override bool CanEmbarkNow()
	{
		return true;
	}

	protected override bool TryToSucceed()
	{
		child.childUI.ShowSpeechBubble(Localizer.LookUp("fart"), true);

		// Linecast only hits colliders on the Walls layer, so other bodies between two children do
		// not block the laugh.
		int layerMask = 1 << LayerMask.NameToLayer("Walls");

		foreach (Child c in StudentManager.instance.children)
		{
			bool cIsActive = c.gameObject.activeSelf;
			bool notMe = !c.Equals(this.child);

			bool closeish = UnityEngine.Vector3.Distance(child.transform.position, c.transform.position) <= 2;
			bool coinFlip = UnityEngine.Random.Range(0f,1f) > 0.5f;
			bool notSplitByWall = !UnityEngine.Physics.Linecast(child.transform.position, c.transform.position, layerMask);

			// A child laughs only if it is another active child within 2 units, not behind a wall,
			// and wins its own coin flip.
			if (notMe && cIsActive && coinFlip && closeish && notSplitByWall)
			{
				c.childUI.ShowSpeechBubble(Localizer.LookUp("lol"), true);
			}
		}

		return true;
	}

	public override bool IsStillValid()
	{
		return true;
	}


	public override Vector3 GetDestination()
	{
	   return child.transform.position;
	}

	public override bool IsValidSelection()
	{
	   return true;
	}

	protected override bool IsValidOnArrival()
	{
		return true;
	}

	protected override int GetDefaultWeight()
	{
		return 1;
	}
}
