/*
 * Defines the tired mood as a temporary attribute. It costs five grade points, leaves teasing odds
 * untouched and discourages forming a band.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChildAttributes {
public class TiredAttribute : TemporaryAttribute {
	public TiredAttribute(Student me) : base(me) { }
	public TiredAttribute() : base() { }
	public override string getName() {
		return Localizer.LookUp ("tired_name");
	} 
	
	protected override int getBasicGradesModifier()
	{
		return -5;
	}

	public override int getTeaseeWeight() {
		return 0;
	}

	public override int getTeaserWeight() {
		return 0;
	}

	public override float getSelectionWeight() {
		// 0.25 is above the 0.1 base used by the depressed, angry, stinky, cheerful and confident
		// attributes.
		return 0.25f;
	}

	protected override ChildAttributeType GetAttributeType()
	{
		return ChildAttributeType.Tired;
	}

	override protected Dictionary<Type, int> GetSelectionWeights()
	{
		Dictionary<Type, int> selectionDict = new Dictionary<Type, int>();
		selectionDict.Add(typeof(FormABand), -1);
		return selectionDict;
	}
}
}
