/*
 * Defines the dyslexic trait: a flat -10 grade modifier, no teasing effect, a selection weight of
 * 0.05 and a localized extra description. Unlike ADD, its constructor requires a Child.
 */
namespace ChildAttributes
{
	public class DyslexicAttribute : ChildPersonalAttribute
	{
		public DyslexicAttribute(Child child) : base(child)
		{
		}

		public DyslexicAttribute() : base()
		{
		}

		protected override int getBasicGradesModifier()
		{
			return -10;
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		public override string getName()
		{
			return Localizer.LookUp("dyslexic_name");
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("dyslexic_other");
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Dyslexic;
		}
	}
}
