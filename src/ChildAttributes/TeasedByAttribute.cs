/*
 * Records that one pupil is teased by another, as a social attribute that still reports itself as
 * temporary. When added, it may by small chance escalate into a bully relationship on both pupils,
 * and it always reports the teasing to the stats manager. While held, it lowers grades, nudges the
 * pupil toward fights and away from bands, and adds teasee weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ChildAttributes {
public class TeasedByAttribute : ChildSocialAttribute {
	private const int bullyThreshold = 4;
	public TeasedByAttribute(Student me, Student other) : base(me, other) { }
	public TeasedByAttribute() : base() { }

	public override string getName() {
		return Localizer.LookUp ("teased_name", argsOther);
	}
	
	public override void AddMisc (Student student)
	{
		// Random.Range over floats includes both ends, so this is about a 2% chance per call.
		bool isOtherBully = UnityEngine.Random.Range(0f, 1f) <= .02f;
		if (isOtherBully) {
			// Each side is checked for null on its own, so a missing child object skips only its
			// half of the escalation.
			if(meChild != null)	{
				meChild.AddAttribute(new BulliedByAttribute(_student, other));
			}
			if(otherChild != null) {
				otherChild.AddAttribute(new BullyAttribute(other, _student));
			}
		}
		StatsManager.instance.Teased(_student);
	}

	public override int getTeaseeWeight() {
		return 1;
	}

	public override int getTeaserWeight() {
		return -1;
	}

	public override int getOtherChildTeaseeWeight ()
	{
		// Returns 1 only when the teaser also holds a TeasedBy attribute aimed back at this pupil,
		// that is, when the teasing is mutual.
		if (otherChild != null && otherChild.IsSocialWith<TeasedByAttribute>(_student)) 
			return 1;
		return 0;
	}

	public override int getOtherChildTeaserWeight ()
	{
		return 0;
	}

	protected override int getBasicGradesModifier()
	{
		return -1;
	}

	protected override string GetMajorExplanation ()
	{
		// Puts a green, bold line in front of whatever the base class explains.
		string basic = ColorManager.GreenAndBold("-2 " + Localizer.unicode["|H|"]);
		return basic + "\n" + base.GetMajorExplanation();
	}

	protected override string getOtherExplanation() {
		return Localizer.LookUp ("teased_other");
	}

	protected override string GetInitHistory(Student student) {
		return Localizer.LookUp("teased_history", argsOther);
	}

	protected override ChildAttributeType GetAttributeType()
	{
		return ChildAttributeType.Teased;
	}

	public override bool IsTemporary() {
		return true;
	}

	public override float GetFriendedWeightOther () {
		return 0;
	}
	protected override float GetSayYesWeightOther () {
		return 0;
	}

	override protected Dictionary<Type, int> GetSelectionWeights()
	{
		Dictionary<Type, int> selectionDict = new Dictionary<Type, int>();
		selectionDict.Add(typeof(FightWithFriend), 1);
		selectionDict.Add(typeof(FormABand), -1);
		return selectionDict;
	}
}
}
