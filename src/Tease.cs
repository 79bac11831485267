/*
 * Picks a victim among the other children, weighted by teaser and teasee attribute sums. On
 * success the victim loses two humanity, a teased or bullied relation is recorded or stacked, and
 * the two sometimes become enemies. Selection validity requires at least one positive weight,
 * while Start draws the victim from the weighted list and falls back to any other child if that
 * list is empty by then. The child never moves; CanEmbarkNow and arrival both only check CanTalkTo
 * on the victim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Classic quest, where the child teases another child.
/// </summary>
public class Tease : MinorQuest
{
	/// <summary>
	/// The amount of humanity this quest takes away if you succeed.
	/// </summary>
	public const int teaseHumanity = -2;
	/// <summary>
	/// The victim of this quest.
	/// </summary>
	public Child victim;

	public Tease( Child me ) : base( me )
	{}



	public override void Start()
	{
		victim = SelectVictim();
	}

	/// <summary>
	/// Virtual function for selecting the target, encouraging overrides from things that extend this quest.
	/// (I hope)
	/// </summary>
	protected virtual Child SelectVictim()
	{
		List<Child> list = getVictims ();
		if (list.Count == 0) {
			//No child is a weighted target, so pick from every other child.
			list = (from c in StudentManager.instance.children where !c.Equals(child) select c).ToList();
		}
		// Each child appears once per weight point, so with weights 3 and 1 the first is drawn
		// three times in four; integer Range excludes its upper bound, so the index stays inside
		// the list.
		return list[ UnityEngine.Random.Range( 0, list.Count() ) ];
	}

	/// <summary>
	/// Returns a list of potential target candidates, 
	/// </summary>
	/// <returns>The victims.</returns>
	private List<Child> getVictims()
	{
		List<Child> victims = new List<Child>();
		foreach (Child c in StudentManager.instance.children.Where(c => !c.Equals(child)))
		{
			int weight = GetVictimWeight( child, c );
			// Zero or negative weights leave a child out entirely.
			if( weight > 0 )
			{
				//For all weights, add that child to the weight amount of times, increasing their chances of getting picked.
				for( int i = 0; i < weight; i++)
					victims.Add( c );
			}
		}
		return victims;
	}

	public override bool IsValidSelection()
	{
		//This quest is only valid if there's a target.
		//Makes sense right?

		return getVictims().Count() > 0;
	}

	public override bool CanEmbarkNow()
	{
		return CanTalkTo( victim );
	}


	protected override bool TryToSucceed()
	{
		child.childUI.ShowSpeechBubble( "u suk", true );
		victim.childUI.ShowSpeechBubble( ":-(", false );
		victim.humanPoints += teaseHumanity;


		// There are three cases: with neither relation a new TeasedBy attribute is added, an
		// existing BulliedBy raises its stack, and TeasedBy alone with no BulliedBy changes
		// nothing here.
		ChildAttributes.TeasedByAttribute teased = victim.GetSocialAttribute<ChildAttributes.TeasedByAttribute>( child );
		ChildAttributes.BulliedByAttribute bullied = victim.GetSocialAttribute<ChildAttributes.BulliedByAttribute>( child );

		//We use bully as something that stacks. However, you become a bully two different ways. Via other bullying, and you're really unhappy.
		if( teased == null && bullied == null )
			victim.AddAttribute( new ChildAttributes.TeasedByAttribute( victim, child ) );
		//if teased was null, that means bullied wasn't. So increase bully stack.
		else if( bullied != null )
			bullied.bullyStack++;

		// Five percent chance per successful tease.
		if( UnityEngine.Random.Range( 0f, 1f ) < 0.05f )
		{
			//Pretty low chance to become enemies on teasing.
			ChildAttributes.EnemyAttribute.AddEnemyAttribute( child, victim );
		}
		// Always reports success once it runs; the victim's reaction does not decide the outcome.
		return true;
	}

	protected override int GetDefaultWeight()
	{
		return 2;
	}

	/// <summary>
	/// Technically this is more complicated than I'd like, since I know Unity can be upset at how many pointers this thing is making.
	/// On a huge playthrough, memory may get a bit sad.
	/// </summary>
	/// <returns>The value as to how likely a child should be targeted for teasing over another.</returns>
	/// <param name="me">This child, the one who is currently thinking about the quest right now.</param>
	/// <param name="c">The child who may or may not be a good teasing target.</param>
	private static int GetVictimWeight( Child me, Child c )
	{
		//First, sum attributes that make one more likely to tease, or more likely to be teased.
		//Adding, for now, is all that we do, but I'm leaving it open for somemore complex behaviors.
		int myWeight = me.attributes.Sum( a => a.getTeaserWeight() );
		int otherWeight = c.attributes.Sum( a => a.getTeaseeWeight() );

		//Now resolve the social attributes. You only want to do this once since that might result in some nastiness.
		myWeight += me.attributes.Where( a => a is ChildAttributes.ChildSocialAttribute ).Sum ( a => ((ChildAttributes.ChildSocialAttribute)a).getOtherChildTeaserWeight() );
		otherWeight += c.attributes.Where( a => a is ChildAttributes.ChildSocialAttribute ).Sum( a => ((ChildAttributes.ChildSocialAttribute)a).getOtherChildTeaseeWeight() );

		// The total adds me's teaser weights, c's teasee weights and both social sums, the teaser
		// social terms read from me's attributes and the teasee ones from c's; for example
		// 2 + 1 + 0 + 0 returns 3, giving c three entries in the victim list.
		return myWeight + otherWeight;
	}

	public override bool IsStillValid()
	{
		//And, obviously, we have to force this quest to become invalid if the child that was being teased no longer exists for ANY reason.
		return StudentManager.instance.children.Contains( victim );
	}

	protected override bool IsValidOnArrival()
	{
		//Only valid if we can still talk to our victim.
		return CanTalkTo( victim );
	}


	public override Vector3 GetDestination()
	{
		//The child stays where it is.
		return child.transform.position;
	}
}
