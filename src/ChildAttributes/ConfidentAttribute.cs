/*
 * Defines the confident mood as a temporary attribute. It adds five grade points, raises general
 * sex appeal and makes the pupil a less likely tease target without changing their own teasing. It
 * also favours forming a band.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChildAttributes {
public class ConfidentAttribute : TemporaryAttribute {
	public ConfidentAttribute(Student me) : base(me) { }
	public ConfidentAttribute() : base() { }

	public override string getName() {
		return Localizer.LookUp ("confident_name");
	} 

	public override int getTeaseeWeight() {
		return -2;
	}

	public override int getTeaserWeight() {
		return 0;
	}

	public override float getSelectionWeight() {
		return 0.1f;
	}

	protected override ChildAttributeType GetAttributeType()
	{
		return ChildAttributeType.Confident;
	}

	protected override int getBasicGradesModifier ()
	{
		return 5;
	}

	override protected float GetSexAppealGeneral () {
		return .15f;
	}

	override protected Dictionary<Type, int> GetSelectionWeights()
	{
		Dictionary<Type, int> selectionDict = new Dictionary<Type, int>();
		// FormABand gets +1 here, the opposite of the -1 that the depressed and tired moods give
		// it.
		selectionDict.Add(typeof(FormABand), 1);
		return selectionDict;
	}
}
}
