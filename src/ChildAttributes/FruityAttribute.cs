/*
 * Defines the fruity trait: a tease target with weight 5, never a teaser, rolled with weight 0.05,
 * and described by an extra localized text line instead of a grade change.
 */
namespace ChildAttributes
{
	public class FruityAttribute : ChildPersonalAttribute
	{
		public FruityAttribute(Child child) : base(child)
		{
		}

		public FruityAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("fruity_name");
		}

		public override int getTeaseeWeight()
		{
			return 5;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("fruity_other");
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Fruity;
		}
	}
}
