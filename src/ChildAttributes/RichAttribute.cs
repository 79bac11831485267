/*
 * Defines the rich personal trait: a flat +15 grade modifier, no chance of being teased, a teaser
 * weight of 2, and a +1 weight for the FormABand event. The chance of rolling the trait comes from
 * the active scenario.
 */
using System;
using System.Collections.Generic;
using Scenario;

namespace ChildAttributes
{
	public class RichAttribute : ChildPersonalAttribute
	{
		public RichAttribute(Child child) : base(child)
		{
		}

		public RichAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("rich_name");
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 2;
		}

		protected override int getBasicGradesModifier()
		{
			return 15;
		}

		public override float getSelectionWeight()
		{
			// Without a loaded scenario the trait falls back to a fixed weight of 0.1.
			if (ScenarioManager.currentScenario == null)
			{
				return 0.1f;
			}
			return ScenarioManager.currentScenario.GetRichWeight();
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Rich;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(FormABand), 1);
			return dictionary;
		}
	}
}
