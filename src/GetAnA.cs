/*
 * Tracks a goal to earn a grade of 90 or more in one randomly chosen unrestricted subject. It
 * never embarks, never succeeds by travel and is never valid on arrival. The outcome comes from
 * tryToSucceed, which receives a grade from outside this class. Winning gives the child a pride
 * attribute and costs humanity, losing adds humanity, and both immediately set a new quest. Only
 * subjectType is saved, and subject is looked up from it on each access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ChildAttributes;
using System.Linq;
public class GetAnA : ChildQuest
{
	const int loseHumanity = 5;
	const int winHumanity = -15;


	SubjectType subjectType;

	public Subject subject
	{
		get { return SubjectManager.instance.subjectsDict[subjectType]; }
	}

	public GetAnA(Child child) : base(child) { }
	public GetAnA() : base() {}

	protected override string GetLookupTag()
	{
		return "get_a";
	}

	public override void Start()
	{
		subjectType = SubjectManager.instance.unrestrictedSubjects[UnityEngine.Random.Range(0, SubjectManager.instance.unrestrictedSubjects.Count)];
		_name = LookUp("name", new List<string>(){
				subject.getColoredName()
			});
	}
	public override bool IsValidSelection()
	{
		return true;
	}

	protected override int GetDefaultWeight()
	{
		// Integer division: 25 humanity gives weight 3, and 60 gives -1.
		return 5 - child.humanPoints/10;
	}

	public void tryToSucceed(int grade)
	{
		// A child that already has a grade in the current subject is not graded again.
		if (child.HasGradeInCurrentSubject())
		{
			return;
		}

		Block block;
		TimeManager.instance.getCurrentBlock(out block);
		Subject teacherSubject = child.GetSchedule()[block].teacher.subject;
		child.childUI.ShowSpeechBubble(subject.symbol, true);
		child.AddToHistory(LookUp("history", new List<string>(){
			subject.getColoredName()
		}));

		// A grade in any other subject only produces the bubble and history entry.
		if (teacherSubject.subjectType == this.subjectType)
		{
			if (grade >= 90)
			{
				Win();
			}
			else
			{
				Lose();
			}
		}
	}

	protected override bool TryToSucceed()
	{
		return false;
	}

	public override void OnArrival()
	{

	}

	protected override bool IsValidOnArrival()
	{
		return false;
	}

	public override bool CanEmbarkNow()
	{
		return false;
	}

	public override void Win()
	{
		child.AddAttribute(new ProudOfGradesAttribute(subject.subjectType, child));
		child.AddToHistory(LookUp("win_history", new List<string>(){
			Util.GetStringFromInt(winHumanity),
			subject.getColoredName()
		}));
		child.childUI.ShowSpeechBubble("A+ !", true);
		// winHumanity is -15, so a win lowers humanity by 15, while Lose raises it by 5.
		child.SetNewQuest();
		child.humanPoints += winHumanity;
	}

	public override void Lose()
	{
		child.SetNewQuest();
		child.humanPoints += loseHumanity;
	}

	public override string GetWinMessage()
	{
		return LookUp("win", new List<string>(){subject.symbol + " " + subject.getName()});
	}

	public override string GetLoseMessage()
	{
		return Util.GetStringFromInt(loseHumanity) + " " + Localizer.unicode["|H|"];
	}

	public override bool IsStillValid()
	{
		return true;
	}

	public override Vector3 GetDestination()
	{
		return child.transform.position;
	}

	public override void Write(ES2Writer writer)
	{
		base.Write(writer);
		// Read must take values in this same order: base state first, then subjectType.
		writer.Write(this.subjectType);
	}

	public override void Read(ES2Reader reader)
	{
		base.Read(reader);
		this.subjectType = reader.Read<SubjectType>();
	}

	public override string GetImmediateMessage()
	{
		// Built from subjectType directly, giving the symbol followed by the subject name.
		string subjectName = SubjectManager.instance.subjectsDict[this.subjectType].symbol + " " + SubjectManager.instance.subjectsDict[this.subjectType].getName();
		return LookUp("immediate", new List<string>(){subjectName});
	}

	public override Dictionary<string, List<string>> GetSuccessEntries()
	{
		string subjectName = SubjectManager.instance.subjectsDict[this.subjectType].symbol + " " + SubjectManager.instance.subjectsDict[this.subjectType].getName();
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>(){
			{LookUp("success_proud"), new List<string>() { LookUp("success_proud_ex", new List<string>() {subjectName})}},
			{Util.GetStringFromInt(winHumanity) + " " + Localizer.unicode["|H|"], new List<string>()}
		};
		return entries;
	}

	public override Dictionary<string, List<string>> GetFailureEntries()
	{
		Dictionary<string, List<string>> entries = new Dictionary<string, List<string>>(){
			{Util.GetStringFromInt(loseHumanity) + " " + Localizer.unicode["|H|"], new List<string>()}
		};
		return entries;
	}
}
