/*
 * Defines the funny trait, which has no grade or teasing effect. It has a selection weight of 0.1,
 * a localized extra description and a weight of 5 for the TellAJoke event.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class FunnyAttribute : ChildPersonalAttribute
	{
		public FunnyAttribute(Child child) : base(child)
		{
		}

		public FunnyAttribute() : base()
		{
		}

		/// <summary>
		/// Chance weight when traits are rolled; 0.1 is twice the 0.05 that most traits here use.
		/// </summary>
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
			return Localizer.LookUp("funny_name");
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("funny_other");
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Funny;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(TellAJoke), 5);
			return dictionary;
		}
	}
}
