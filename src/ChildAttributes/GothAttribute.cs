/*
 * Defines the goth trait: no grade or teasing effect, a selection weight of 0.15, a +1 weight for
 * FormABand, and a friend weight of 0.6 toward other goth pupils. The constructor accepts any
 * Student.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class GothAttribute : ChildPersonalAttribute
	{
		public GothAttribute() : base()
		{
		}

		public GothAttribute(Student student) : base(student)
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("goth_name");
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
			return ChildAttributeType.Goth;
		}

		public override float getSelectionWeight()
		{
			return 0.15f;
		}

		/// <summary>
		/// 0.6 for the Goth key, well above the 0.25 that Cantaloupian gives its own type.
		/// </summary>
		public override Dictionary<ChildAttributeType, float> GetFriendWeightsByAttribute()
		{
			Dictionary<ChildAttributeType, float> dictionary = new Dictionary<ChildAttributeType, float>();
			dictionary.Add(ChildAttributeType.Goth, 0.6f);
			return dictionary;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(FormABand), 1);
			return dictionary;
		}
	}
}
