/*
 * Runs a multi-step quest in which the child recruits human friends into a band. CanEmbarkNow
 * picks the first friend not yet recruited as target, GetDestination freezes that target, and each
 * TryToSucceed is a coin flip that either adds the target or costs a point. Recruits are tracked
 * both as Child references and as IDs. Only the IDs are saved, and SecondPass rebuilds the
 * references after loading. Win turns everyone recruited plus the child into one named band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using ChildAttributes;

public class FormABand : ChildQuest
{
	Child target;

	/// <summary>
	/// Live references for the current session; bandIDs holds the same recruits by uniqueID for
	/// saving.
	/// </summary>
	List<Child> bandMembers;

	List<int> bandIDs;

	public FormABand(Child child) : base(child)
	{
		bandMembers = new List<Child>();
		bandIDs = new List<int>();
	}

	public FormABand() : base()
	{
		bandMembers = new List<Child>();
		bandIDs = new List<int>();
	}

	protected override string GetLookupTag()
	{
		return "form_band";
	}

	public override void Start()
	{
		_name = LookUp("name");
		// Takes the first human friend; IsValidSelection requires at least one, so the index
		// exists when selection was checked first.
		target = child.getMyHumanFriends()[0];

		child.AddToHistory(LookUp("name"));
	}

	public override bool IsValidSelection()
	{
		return !child.hasAttributeType(ChildAttributeType.InABand) && child.getMyHumanFriends().Count > 0;
	}

	protected override int GetDefaultWeight()
	{
		return 0;
	}

	public override void Win()
	{
		string spitty = Util.getRandomLine(Localizer.GetChildData("bandadj.txt"));
		string nounny = Util.getRandomLine(Localizer.GetChildData("bandnoun.txt"));
		string name = spitty + " " + nounny;
		bandMembers.Add(child);
		// Each member, the child included, gets its own random instrument but the shared band name
		// and 5 humanity.
		foreach (Child c in bandMembers)
		{
			string instrum = (Util.getRandomLine(Localizer.GetChildData("bandInstruments.txt")));
			c.AddAttribute(new InABandAttribute(c, instrum, name));
			c.childUI.ShowSpeechBubble(Localizer.LookUp("lala"), false);
			c.humanPoints += 5;
		}
		child.AddToHistory(LookUp("win_history", new List<string>() { name }));
	}

	public override void Lose()
	{
		child.humanPoints -= 20;
		child.AddToHistory(LookUp("lose_history"));
	}

	public override bool CanEmbarkNow()
	{
		List<Child> myCurrentFriends = child.getMyHumanFriends().Where(f => !bandMembers.Contains(f)).ToList();
		if (myCurrentFriends.Count > 0)
		{
			this.target = myCurrentFriends[0];
			return CanTalkTo(target);
		}
		return false;
	}

	protected override bool TryToSucceed()
	{
		if (targetFriendIsValid(child, target))
		{
			float coinFlip = UnityEngine.Random.Range(0f, 1f);
			if (coinFlip > 0.5f)
			{
				target.childUI.ShowSpeechBubble(Localizer.LookUp("lala"), true);
				bandMembers.Add(target);
				bandIDs.Add(target.uniqueID);
				child.AddToHistory(LookUp("joined", new List<string>() { target.getName() }));
				// The roll is 0 to 5, so with 2 members a roll of 3 only earns a point, while a
				// roll of 0, 1 or 2 wins at once.
				int winThreshold = UnityEngine.Random.Range(0, 6);
				if (bandMembers.Count >= winThreshold)
				{
					Win();
					return true;
				}
				return setPoints(1);
			}
			return setPoints(-1);
		}
		return false;
	}


	public override bool IsStillValid()
	{
		// Fails as soon as any recruit is null or no longer among the StudentManager children.
		return IsValidSelection() && bandMembers.FirstOrDefault((Child b) => b == null || !StudentManager.instance.children.Contains(b)) == null;
	}

	protected override bool IsValidOnArrival()
	{
		return CanTalkTo(target);
	}

	public override Vector3 GetDestination()
	{
		// Freezes the target on each call before reading its position.
		FreezeTarget(target);
        return target.transform.position;
	}

	public override void Write(ES2Writer writer)
	{
		base.Write(writer);
		writer.Write(this.bandIDs);
	}

	public override void Read(ES2Reader reader)
	{
		base.Read(reader);
		this.bandIDs = reader.ReadList<int>();
	}

	public override void SecondPass()
	{
		base.SecondPass();
		// Runs after loading and resolves each saved ID back to a Child through StudentByID.
		this.bandMembers = this.bandIDs.Select((int c) => (Child) StudentManager.instance.StudentByID(c)).ToList();
	}

	public override string GetImmediateMessage()
	{
		List<string> words = new List<string>() { target.getName(), questPoints.ToString() };
		return LookUp("immediate", words);
	}
	
	public override Dictionary<string, List<string>> GetSuccessEntries()
	{
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>(){
			{LookUp("success_band"), new List<string>() { LookUp("success_band_ex")}},
			{LookUp("success_grades"), new List<string>() }
		};
		return entries;
	}

	public override Dictionary<string, List<string>> GetFailureEntries()
	{
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>(){
			{LookUp("failure_humanity", new List<string>() { child.getName()}), new List<string>() }
		};
		return entries;
	}

	public override List<string> GetBonusEntries()
	{
		List<string> entries = new List<string>();
		string h = LookUp("bonus");
		entries.Add(h);
		bandMembers.ForEach((b) => {
			entries.Add(b.getName());
		});
		return entries;
	}
}
