/*
 * Defines the smoker trait. It has no grade or teasing effect, and its main effect is a weight of
 * 5 for the CigaretteBreak event. Unlike most traits here, its constructor takes any Student, not
 * only a Child.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class SmokerAttribute : ChildPersonalAttribute
	{
		public SmokerAttribute() : base()
		{
		}

		public SmokerAttribute(Student student) : base(student)
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("smoker_name");
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Smoker;
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(CigaretteBreak), 5);
			return dictionary;
		}
	}
}
