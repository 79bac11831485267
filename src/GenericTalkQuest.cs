/*
 * Base for quests where the child walks to another student and talks to them. Start picks a random
 * other student that passes CanTalkTo as the friend. The child is then sent to that friend, who is
 * frozen in place, and success gives both one humanity point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Base class for any quest that involves talking to another child.
/// Such quests require at least two children, so I'm concerned that in smaller maps the player won't see these quests
/// as often as other quests.
/// </summary>
public abstract class GenericTalkQuest : MinorQuest
{
	/// <summary>
	/// A constant field for adding to history and grade.
	/// </summary>
	public const int delta = 1;
	/// <summary>
	/// The target of this quest.
	/// </summary>
	protected Student friend;

	public GenericTalkQuest(Child child) : base(child)
	{}


	public override void Start()
	{
		friend = GetFriend();
	}

	/// <summary>
	/// Draws its own random candidate only to check that one exists; the friend actually used is
	/// chosen again in Start.
	/// </summary>
	public override bool CanEmbarkNow()
	{
		return GetFriend() != null;
	}

	private Student GetFriend()
	{
		List<Student> shuffledList = StudentManager.instance.students.Shuffle();
		return shuffledList.FirstOrDefault( c => c.uniqueID != child.uniqueID && CanTalkTo( c ) );
	}


	public override bool IsValidSelection()
	{
		// Needs at least two students, so one alone rules the quest out.
		return StudentManager.instance.students.Count > 1;
	}


	public override bool IsStillValid()
	{
		return StudentManager.instance.students.Contains ( friend );
	}

	protected override bool IsValidOnArrival()
	{
		return CanTalkTo( friend );
	}


	public override Vector3 GetDestination()
	{
		FreezeTarget( friend );
		return friend.transform.position;
	}
	protected override int GetDefaultWeight()
	{
		return 10;
	}

	protected override bool TryToSucceed()
	{
		if( CanTalkTo( friend ) ){
			child.humanPoints += delta; friend.humanPoints += delta;
			return true;
		}
		return false;
	}




	/// <summary>
	/// Returns a new line followed, in light red, by delta's text and the "|H|" glyph in brackets;
	/// subclasses append it to history entries.
	/// </summary>
	protected string HumanityPenalty(){
		return "\n" + ColorManager.ColorSomeWords( "(" + delta.GetStringFromInt() + " " + Localizer.unicode["|H|"] + ")", ColorManager.RedLight);
	}
}
