/*
 * Defines the stinky state as a temporary attribute. It makes the pupil a likelier target for
 * teasing but adds nothing to their own teasing, slightly lowers general sex appeal, and strongly
 * favours the Fart activity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ChildAttributes {
public class StinkyAttribute : TemporaryAttribute {
	public StinkyAttribute(Student me) : base(me) { }
	public StinkyAttribute() : base() { }

	public override string getName() {
		return Localizer.LookUp ("stinky_name");
	} 

	public override int getTeaseeWeight() {
		return 3;
	}

	public override int getTeaserWeight() {
		return 0;
	}

	public override float getSelectionWeight() {
		return .1f;
	}

	protected override float GetSexAppealGeneral() {
		return -.05f;
	}

	protected override ChildAttributeType GetAttributeType()
	{
		return ChildAttributeType.Stinky;
	}

	override protected Dictionary<Type, int> GetSelectionWeights()
	{
		Dictionary<Type, int> selectionDict = new Dictionary<Type, int>();
		// Dictionary.Add throws if the same type is added twice, so each activity may appear only
		// once.
		selectionDict.Add(typeof(Fart), 4);
		return selectionDict;
	}
}
}
