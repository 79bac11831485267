/*
 * Defines the angry mood as a temporary attribute. It makes the pupil a likelier teaser without
 * making them a target, and pushes them toward fighting with a friend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ChildAttributes {
public class AngryAttribute : TemporaryAttribute {
	public AngryAttribute(Student me) : base(me) { }
	public AngryAttribute() : base() { }
	public override string getName() {
		return Localizer.LookUp ("angry_name");
	} 
	
	public override int getTeaseeWeight() {
		return 0;
	}

	public override int getTeaserWeight() {
		return 3;
	}

	public override float getSelectionWeight() {
		return 0.1f;
	}

	protected override ChildAttributeType GetAttributeType() {
		return ChildAttributeType.Angry;
	}

	override protected Dictionary<Type, int> GetSelectionWeights() {
		Dictionary<Type, int> selectionDict = new Dictionary<Type, int> ();
		// Only FightWithFriend gets a weight here; other activities get no entry.
		selectionDict.Add (typeof(FightWithFriend), 2);
		return selectionDict;
	}
}
}
