/*
 * Sends the child to a student who is not yet its friend and rolls for friendship. A pineapple
 * target always fails but still gains humanity, while a child target weighs the roll by its
 * attributes. A win adds FriendAttribute both ways and five humanity to each, and Lose takes ten
 * from the asker. The target is first set in Start, then replaced in CanEmbarkNow by a fresh
 * shuffled pick, and the message and score-entry methods read that same target.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Quest class involving a child wanting to find a new friend.
/// Awarded with several accomplishment points if they find someone.
/// </summary>
public class NewFriend : ChildQuest
{
	/// <summary>
	/// Humanity gains and loss, shared by the outcome methods and the text shown for them.
	/// </summary>
	const int winHumanity = 5;
	const int pineappleHumanity = 5;
	const int loseHumanity = -10;
	Student target;

	public NewFriend( Child me ) : base( me ){}
	public NewFriend():base(){}

	protected override string GetLookupTag()
	{
		return "new_friend";
	}

	public override void Start()
	{
		_name = LookUp ("name");

		// Takes the first other student, in list order, without a FriendAttribute toward them;
		// CanEmbarkNow may later pick a different one.
		target = StudentManager.instance.students.First(s => s.uniqueID != child.uniqueID && !child.IsSocialWith<ChildAttributes.FriendAttribute>(s));
	}


	public override bool IsValidSelection()
	{
		//Logic-wise: if this child is cursed to have no-friends at all times, then you can always do this quest.
		if( child.hasAttributeType( ChildAttributes.ChildAttributeType.NoFriends ) )
			return true;

		// Otherwise any other student without a FriendAttribute from this child makes the quest
		// selectable.
		for(int i = 0; i < StudentManager.instance.students.Count; i++)
			if( StudentManager.instance.students[i].uniqueID != child.uniqueID && !child.IsSocialWith<ChildAttributes.FriendAttribute>( StudentManager.instance.students[i] ) )
				return true;
		return false;
	}


	protected override int GetDefaultWeight()
	{
		int weight = 3;

		//Every human friend we get we want less motivation the wish a new friend.
		//Start with the current human friends we have, then, when we try to choose this quest,
		//reduce the weight for completion. We reduce it 2x the amount of friends we have over 5. If we have 5 or fewer, then
		//we aren't really socially awkward, are we?
		int adjustedWeight = child.getMyHumanFriends().Count() - 5;
		// For example, 6 human friends is 1 over the limit and gives a weight of 3 - 2 = 1, while
		// 5 or fewer keep 3.
		if( adjustedWeight > 0 )
			weight -= adjustedWeight * 2;
		return weight;
	}

	public override bool CanEmbarkNow()
	{
		//Check if there is a pineapple, return true if so, in addition to if one of the students are valid targets.
		List<Student> shuffledStudents = StudentManager.instance.students.Shuffle();
		// The first student in shuffled order that qualifies wins: a Pineapple is taken without
		// further checks, anyone else only if targetNonFriendIsValid accepts them.
		foreach (Student s in shuffledStudents)
		{
			if( s is Pineapple )
			{
				target = s;
				return true;
			}
			else if(targetNonFriendIsValid( child, s ) )
			{
				target = s;
				return true;
			}
		}
		return false;
	}


	protected override bool TryToSucceed()
	{
		child.childUI.ShowSpeechBubble( "˨ ?", true );

		if( target is Pineapple )
		{
			//The pineapple still gets some humanity from being asked.
			target.humanPoints += pineappleHumanity;
			//Because, you know. Pineapples be strange.
			return setPoints( -1 );
		}

		//We test a much wider range of things when trying to see if a target is trying to be friends with us.
		//Start with the basics - treat every target the same.
		float randomNeeded = 0.75f;
		// With no modifiers the roll must exceed 0.75, about a one in four chance; modifiers
		// summing to 0.2 lower that to a raw roll above 0.55.
		float roll = UnityEngine.Random.Range( 0.0f, 1.0f );
		//If the target is a child however, sum up the weights, for potential or actual attributes, that either
		//increase or decrease the likelihood that a child considers us to be a friend.
		if( target is Child )
		{
			foreach( ChildAttributes.ChildAttribute a in target.attributes )
			{
				//Apply general weights and stuff.
				roll += a.GetDefaultFriendWeight();
				roll += GetAttributeWeight( a, (Child)target );

				//If we have a social attribute with this child, then we will add that instead too. ^^
				if( a is ChildAttributes.ChildSocialAttribute && child.uniqueID == ((ChildAttributes.ChildSocialAttribute)a).other.uniqueID )
					roll += ((ChildAttributes.ChildSocialAttribute)a).GetFriendedWeightOther();
			}
		}
		//If the roll is high enough, we win.
		if( roll > randomNeeded )
		{
			Win();
			return true;
		}
		//Win failed.
		return setPoints( -1 );
	}

	/// <summary>
	/// Sums the entries of a's type-to-weight table whose type child c has; for example, entries of
	/// 0.1 and -0.3 on a child carrying only the first type give 0.1.
	/// </summary>
	private float GetAttributeWeight( ChildAttributes.ChildAttribute a, Child c )
	{
		float addition = 0.0f;
		//For every key in the dictionary, check to see if it's all chill with the child attribute type (relative to this target child).
		foreach( ChildAttributes.ChildAttributeType attType in a.GetFriendWeightsByAttribute().Keys )
			if( c.hasAttributeType( attType ) )
				addition += a.GetFriendWeightsByAttribute()[attType];
		return addition;
	}


	/// <summary>
	/// Reached from TryToSucceed only after the pineapple case has already returned.
	/// </summary>
	public override void Win()
	{
		//Give friend attributes...
		//Also give humanity + friends metric for both characters because friendships are awesome!
		child.AddAttribute( new ChildAttributes.FriendAttribute( child, target ) );
		target.AddAttribute( new ChildAttributes.FriendAttribute( target, child ) );

		//Show the speech bubbles...
		child.childUI.ShowSpeechBubble( "˨ !", true );
		((Child)target).childUI.ShowSpeechBubble( "˨ !", false );

		//Give humanity points...
		child.humanPoints += winHumanity;
		target.humanPoints += winHumanity;
	}


	public override void Lose()
	{
		// Writes the loss to history, with loseHumanity's text filled into the lookup, before
		// applying it.
		child.AddToHistory( LookUp("lose_history",new List<string>() { loseHumanity.GetStringFromInt() } ) );
		child.childUI.ShowSpeechBubble( ":( !", true );
		child.humanPoints += loseHumanity;
	}

	public override string GetWinMessage()
	{
		return LookUp("win",new List<string>(){winHumanity.GetStringFromInt()} );
	}

	public override string GetLoseMessage()
	{
		// Plain loss amount followed by the "|H|" glyph, not looked up by tag.
		return loseHumanity.GetStringFromInt() + Localizer.unicode["|H|"];
	}


	#region bonus.
	public override bool IsStillValid()
	{
		return StudentManager.instance.students.Contains( target );
	}

	protected override bool IsValidOnArrival()
	{
		//Only valid if we can still talk to our target.
		return CanTalkTo(target);
	}

	public override Vector3 GetDestination()
	{
		//Point at the target, and hold them in place.
		FreezeTarget(target);
		return target.transform.position;
	}

	public override string GetImmediateMessage()
	{
		// A null target gets the generic "immediate_someone" text instead of a name.
		if( target == null )
			return LookUp("immediate_someone");
		return LookUp( "immediate", new List<string>() { target.getName() } );
	}
	#endregion
	#region quest score stuff
	public override Dictionary<string, List<string>> GetSuccessEntries()
	{
		// Two entries: the friendship line with its explanation beneath, and the shared humanity
		// line with no details.
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>();
		string friendDescription = LookUp( "success_friend" );
		string friendDescription_explain = LookUp( "success_friend_ex" );

		entries.Add(friendDescription,new List<string>() { friendDescription_explain} );
		entries.Add(Localizer.LookUp("humanity_for_both",new List<string>() { winHumanity.GetStringFromInt() }),new List<string>() );
		return entries;
	}

	public override Dictionary<string, List<string>> GetFailureEntries()
	{
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>();
		//push back on the first failure, to be more player friendly.
		if( questPoints > 1 )
			entries.Add (
				LookUp("failure_qp", new List<string>() { questPoints.ToString() } ),new List<string>());

		//Pineapple factoring!
		if (target is Pineapple)
		{
			// Pineapple targets add a line naming them with winHumanity, and the loss line is
			// always added last.
			entries.Add(LookUp("failure_pineapple", new List<string>() {target.getName(), winHumanity.GetStringFromInt()} ),new List<string>());
		}

		entries.Add((loseHumanity) + " " + Localizer.unicode["|H|"], new List<string>() );
		return entries;
	}

	public override List<string> GetBonusEntries ()
	{
		if( target is Pineapple )
			return base.GetBonusEntries ();
		//There isn't really a fail-safe way to do this other than manually.
		List<string> bonuses = new List<string>();
		// The bonus line gives the base odds as "25%", matching the 0.75 threshold in
		// TryToSucceed; each attribute's non-empty friendship explanation follows it.
		string m = LookUp( "bonus", new List<string>() { target.getName(), "25%" } );
		bonuses.Add( m );
		if( target is Child )
		{
			Child c = (Child)target;
			foreach (ChildAttributes.ChildAttribute a in c.attributes)
			{
				string tmp = a.GetFriendedExplanation();
				if( tmp != string.Empty )
					bonuses.Add( tmp );
			}
		}
		return bonuses;
	}
	#endregion
}
