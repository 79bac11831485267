/*
 * Has a dating child kiss its partner when both share a room that is not a classroom. TryToSucceed
 * loses a point if any teacher is within 100 units of the partner, and otherwise calls Win. Win
 * and Lose both give the pair humanity and adjust the ap of their dating attributes. The partner's
 * change is skipped if the partner is gone or no longer dating. partner is read again from the
 * child on every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Kiss : ChildQuest
{
	const int happenHumanity = 10;
	const int goodAP = 2;
	const int badAP = -2;
	const char heart = '❤';

	public Kiss(Child me)
    : base(me) { }
	public Kiss() : base() {}

	/// <summary>
	/// Evaluated again on each use; IsStillValid is just this being non-null.
	/// </summary>
	Child partner { get { return child.getPartner(); } }

	protected override string GetLookupTag()
	{
		return "kiss";
	}
	public override void Start()
	{
		_name = LookUp("name", new List<string>(){
				partner.getName()
			});
	}

	public override bool IsValidSelection()
	{
		return child.hasAttributeType(ChildAttributes.ChildAttributeType.Dating) && child.getPartner() != null;
	}

	protected override int GetDefaultWeight()
	{
		return 5;
	}

	public override bool CanEmbarkNow()
	{
		SchoolRoom sharedRoom = GetSharedRoom(this.partner);
		return sharedRoom != null && !(sharedRoom is Classroom);
	}

	protected override bool TryToSucceed()
	{
		Vector3 pos = this.partner.transform.position;
		// Distances are measured from the partner, not from the child.
		int teacherinarea = TeacherManager.instance.teachers.Count(t => Vector3.Distance(pos, t.transform.position) < 100);
		if (teacherinarea > 0)
		{
			child.AddToHistory(LookUp("teacher", new List<string>(){partner.getName()}));
			return setPoints(-1);
		}
		else
		{
			this.Win();
			return true;
		}
	}

	public override void Win()
	{
		child.humanPoints += happenHumanity;
		partner.humanPoints += happenHumanity;
		ChildAttributes.DatingAttribute childato = child.GetSocialAttribute<ChildAttributes.DatingAttribute>(this.partner);
		ChildAttributes.DatingAttribute partnerato = this.partner.GetSocialAttribute<ChildAttributes.DatingAttribute>(child);

		bool goodKiss = UnityEngine.Random.Range(0f, 1f) > 0.5f;

		// History is built before hasKissedSomeone is set, so a first kiss still gets the first
		// suffix appended.
		child.AddToHistory(getHistory(child, partner, goodKiss));
		partner.AddToHistory(getHistory(partner, child, goodKiss));
		child.hasKissedSomeone = true;
		partner.hasKissedSomeone = true;

		// A good kiss raises both attributes by 2; a bad one lowers the child's by 2, and the
		// partner's only if the partner still exists and is still dating.
		if (goodKiss)
		{
			childato.ap += goodAP;
			partnerato.ap += goodAP;
		}
		else
		{
			childato.ap += badAP;

			if (IsStillValid() && partner.hasAttributeType(ChildAttributes.ChildAttributeType.Dating))
			{
				partnerato.ap += badAP;
			}
		}
	}

	public override void Lose()
	{
		child.humanPoints += happenHumanity;
		partner.humanPoints += happenHumanity;
		ChildAttributes.DatingAttribute childato = child.GetSocialAttribute<ChildAttributes.DatingAttribute>(this.partner);
		ChildAttributes.DatingAttribute partnerato = this.partner.GetSocialAttribute<ChildAttributes.DatingAttribute>(child);

		child.AddToHistory(LookUp("lose_history", new List<string>(){partner.getName()}));

		// Lose follows the bad-kiss ap rule but writes its own history line, for the child only.
		childato.ap += badAP;
		
		if (IsStillValid() && partner.hasAttributeType(ChildAttributes.ChildAttributeType.Dating))
		{
			partnerato.ap += badAP;
		}
		
	}

	private string getHistory(Child me, Child other, bool goodKiss)
	{
		// A bad first kiss yields the win line, then yuck, then first, joined by spaces.
		string ret = LookUp("win_history", new List<string>(){other.getName()});
		if (!goodKiss)
		{
			ret += " " + LookUp("yuck");
		}
		if (!me.hasKissedSomeone)
		{
			ret += " " + LookUp("first");
		}

		return ret;
	}

	public override bool IsStillValid()
	{
		return partner != null;
	}

	protected override bool IsValidOnArrival()
	{
		return CanTalkTo(partner);
	}

	public override string GetLoseMessage()
	{
		return LookUp("lose", new List<string>(){Util.GetStringFromInt(-2), Util.GetStringFromInt(happenHumanity)});
	}

	public override string GetWinMessage()
	{
		return LookUp("win", new List<string>(){Util.GetStringFromInt(-2), Util.GetStringFromInt(happenHumanity)});
	}

	public override Vector3 GetDestination()
	{
		// Freezes the partner on each call before reading its position.
		this.FreezeTarget(this.partner);
        return partner.transform.position;
	}

	public override string GetImmediateMessage()
	{
		List<string> words = new List<string>() { partner.getName(), questPoints.ToString() };
		return LookUp("immediate", words);
	}

	public override Dictionary<string, List<string>> GetSuccessEntries()
	{
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>(){
			{Localizer.LookUp("humanity_for_both", new List<string>(){Util.GetStringFromInt(happenHumanity)}), new List<string>()},
			{LookUp("success_good", new List<string>(){Util.GetStringFromInt(goodAP)}), new List<string>()},
			{LookUp("success_bad", new List<string>(){Util.GetStringFromInt(badAP)}), new List<string>() { LookUp("success_bad_ex")}}
		};
		return entries;
}

	public override Dictionary<string, List<string>> GetFailureEntries()
	{
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>(){
			{Localizer.LookUp("humanity_for_both", new List<string>(){Util.GetStringFromInt(happenHumanity)}), new List<string>()},
			{LookUp("failure_health", new List<string>(){Util.GetStringFromInt(badAP)}), new List<string>() { LookUp("success_bad_ex")}}
		};
		return entries;
	}
}
