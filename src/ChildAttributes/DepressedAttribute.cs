/*
 * Defines the depressed mood as a temporary attribute. It lowers grades, raises both teasing
 * weights and lowers the default friend weight. It also discourages forming a band or making a new
 * friend. Its own selection weight grows with the other social troubles the pupil already has.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChildAttributes {
public class DepressedAttribute : TemporaryAttribute {
	public DepressedAttribute(Student me) : base(me) { }
	public DepressedAttribute() : base() { }
	public override string getName() {
		return Localizer.LookUp("depressed_name");
	}

	protected override int getBasicGradesModifier()
	{
		return -5;
	}

	public override int getTeaseeWeight() {
		return 2;
	}

	public override int getTeaserWeight() {
		return 2;
	}

	public override float getSelectionWeight() {
		// The weight starts at 0.1 and grows for each troubling attribute present. For example,
		// NoFriends plus Bullied gives 0.3, and all four give 0.45.
		float weight = .1f;
		if (child.hasAttributeType (ChildAttributeType.NoFriends)) {
			weight += .1f; 
		}
		if (child.hasAttributeType (ChildAttributeType.Rejected)) {
			weight += .05f;
		} 

		if (child.hasAttributeType (ChildAttributeType.Bullied)) {
			weight += .1f;
		}
		if (child.hasAttributeType (ChildAttributeType.Goth)) {
			weight += .1f;
		} 
		return weight;
	}

	protected override ChildAttributeType GetAttributeType()
	{
		return ChildAttributeType.Depressed;
	}

	public override float GetDefaultFriendWeight ()
	{
		return -.1f;
	}

	override protected Dictionary<Type, int> GetSelectionWeights()
	{
		Dictionary<Type, int> selectionDict = new Dictionary<Type, int>();
		selectionDict.Add(typeof(FormABand), -1);
		selectionDict.Add(typeof(NewFriend), -1);
		return selectionDict;
	}
}
}
