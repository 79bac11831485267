/*
 * Base for quests the child does where it stands: selection and arrival always pass, and success
 * applies a random humanity change from the subclass range, shows its speech bubble and logs its
 * history line.
 */
using System;
using UnityEngine;

public abstract class ConsumeMedia : MinorQuest
{
	protected abstract int HumanityMin();
	protected abstract int HumanityMax();

	protected abstract string SpeechBubbleText();

	protected abstract string GetHistoryString(int delta);

	public ConsumeMedia(Child child) : base(child) { }

	public sealed override bool IsValidSelection()
	{
		return true;
	}

	public sealed override bool CanEmbarkNow()
	{
		float coinflip;
		if (child.isInClass)
		{
			coinflip = UnityEngine.Random.Range(0f, 1f);
		}
		else
		{
			coinflip = UnityEngine.Random.Range(0f, 0.6f);
		}

		// Passes about 85% of the time in class and 75% elsewhere, since the roll outside class
		// tops out at 0.6.
		return coinflip > 0.15f;
	}

	public sealed override Vector3 GetDestination()
	{
		return child.transform.position;
	}

	protected sealed override bool TryToSucceed()
	{
		this.Consume();
		return true;
	}

	protected sealed override bool IsValidOnArrival()
	{
		return true;
	}
	public sealed override bool IsStillValid()
	{
		return this.child != null && this.child.minorQuest != null && this.child.minorQuest.Equals(this);
	}

	private void Consume()
	{
		// Integer Random.Range excludes the max, so a 2 to 12 range yields 2 to 11.
		int humanityDelta = UnityEngine.Random.Range(this.HumanityMin(), this.HumanityMax());
		this.child.humanPoints += humanityDelta;
		this.child.childUI.ShowSpeechBubble(SpeechBubbleText(), true);
		this.child.AddToHistory(GetHistoryString(humanityDelta));
	}
}
