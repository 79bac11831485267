/*
 * Defines the studious trait: a flat +10 grade modifier, a tease-target weight of 1, a teaser
 * weight of -1, and a localized extra description.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class StudiousAttribute : ChildPersonalAttribute
	{
		public StudiousAttribute(Child child) : base(child)
		{
		}

		public StudiousAttribute() : base()
		{
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Studious;
		}

		protected override int getBasicGradesModifier()
		{
			return 10;
		}

		public override string getName()
		{
			return Localizer.LookUp("studious_name");
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("studious_other");
		}

		public override int getTeaseeWeight()
		{
			return 1;
		}

		public override int getTeaserWeight()
		{
			return -1;
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			// All three event weights are negative, so this trait weighs against FormABand and
			// NewFriend, and twice as strongly against CheatOnTest.
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(FormABand), -1);
			dictionary.Add(typeof(NewFriend), -1);
			dictionary.Add(typeof(CheatOnTest), -2);
			return dictionary;
		}
	}
}
