using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CheatOnTest : MinorQuest
{

	public const int gradeWin = 20;
	public const int humanityWin = 20;
	public const int gradeLose = -5;

	public CheatOnTest(Child child) : base(child)
	{ 

	}

	public override bool IsStillValid()
	{
		return true;
	}

	public override bool CanEmbarkNow()
	{
		return false;
	}

	public override Vector3 GetDestination()
	{
		return child.transform.position;
	}

	protected override int GetDefaultWeight()
	{
		return 1;
	}

	public override bool IsValidSelection()
	{
		return true;
	}

	public void Cheat(ref int grade, ref int humanity, Teacher teacher)
	{
		child.childUI.ShowSpeechBubble("psst", true);

		// The base requirement to succeed is a random roll
		float successThreshold = UnityEngine.Random.Range(0f, .5f);

		// The effects each of these have on each other is stored in this value
		float friendshipBias = 0f;

		// Goes through every student in the scene, to determine if they are in the room and what effect they should have on the outcome.
		foreach (Child c in StudentManager.instance.children)
		{
			if (c.room.Equals(child.room))
			{
				if (child.IsSocialWith<ChildAttributes.FriendAttribute>(c))
				{
					friendshipBias += 0.05f;
				}
				if (child.IsSocialWith<ChildAttributes.TeasedByAttribute>(c) || child.IsSocialWith<ChildAttributes.BulliedByAttribute>(c))
				{
					friendshipBias -= 0.05f;
				}

				if (c.IsSocialWith<ChildAttributes.TeasedByAttribute>(this.child) || c.IsSocialWith<ChildAttributes.BulliedByAttribute>(this.child))
				{
					friendshipBias += 0.05f;
				}
			}
		}

		successThreshold += friendshipBias;
		if (teacher.supplyTypeMap[teacher.spellType].Contains(Supplies.SupplyType.panopticon))
		{
			successThreshold -= 0.15f;
		}

		if (successThreshold > .8f)
		{
			grade += gradeWin;
			humanity += humanityWin;
			child.AddToHistory(Localizer.LookUp("cheat_quest_history_win", new List<string>(){
				child.currentTeacher.subject.getColoredName(),
				Util.GetStringFromInt(gradeWin), 
				Util.GetStringFromInt(humanityWin)
			}));
		}
		else if (successThreshold > .65f)
		{
			child.AddToHistory(Localizer.LookUp("cheat_quest_history_neutral"));
		}
		else if (successThreshold > .4f)
		{
			grade += gradeLose;
			child.AddToHistory(Localizer.LookUp("cheat_quest_history_lose", new List<string>(){
				Util.GetStringFromInt(gradeLose)
			}));
		}
	}

    protected override bool TryToSucceed()
    {
        return true;
    }

    protected override bool IsValidOnArrival()
    {
        return true;
    }
}
