/*
 * Defines the gamer trait: a flat -5 grade modifier, no teasing effect, a selection weight of 0.1,
 * a localized extra description and a weight of 5 for the PlayGame event.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class GamerAttribute : ChildPersonalAttribute
	{
		public GamerAttribute(Child child) : base(child)
		{
		}

		public GamerAttribute() : base()
		{
		}

		protected override int getBasicGradesModifier()
		{
			// A negative basic modifier, unlike the per-subject bonuses other traits set in
			// SetGradeModifiers.
			return -5;
		}

		public override float getSelectionWeight()
		{
			return 0.1f;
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
			return Localizer.LookUp("gamer_name");
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("gamer_other");
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Gamer;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(PlayGame), 5);
			return dictionary;
		}
	}
}
