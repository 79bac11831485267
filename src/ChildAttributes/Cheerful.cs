/*
 * Defines the cheerful mood as a temporary attribute. It adds humanity, lowers both teasing
 * weights and raises the default friend weight.
 */
using UnityEngine;
namespace ChildAttributes {
public class Cheerful : TemporaryAttribute {
	private const int cheerfulModifier = 2;
	
	public Cheerful(Student me) : base(me) { }
	public Cheerful() : base() { }
	public override string getName() {
		return Localizer.LookUp ("cheerful_name");
	} 

	public override int getHumanityModifier ()
	{
		return cheerfulModifier;
	}

	protected override string getOtherExplanation() {
		// The text is built from the same constant that getHumanityModifier returns, so changing
		// cheerfulModifier keeps the shown text in step with the effect.
		return Util.GetStringFromInt(cheerfulModifier) + " " + Localizer.unicode["|H|"];
	}
	
	public override int getTeaseeWeight() {
		return -3;
	}

	public override int getTeaserWeight() {
		return -3;
	}

	public override float getSelectionWeight() {
		return 0.1f;
	}

	protected override ChildAttributeType GetAttributeType()
	{
		return ChildAttributeType.Cheerful;
	}

	public override float GetDefaultFriendWeight() {
		return .1f;
	}
}
}
