/*
 * Defines the nerd trait. It adds 5 to Math and Science grades, makes the pupil a tease target (3)
 * and less of a teaser (-1), gives a default friend weight of 0.1 and weights the GetAnA event at
 * 3.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class NerdAttribute : ChildPersonalAttribute
	{
		public NerdAttribute(Child child) : base(child)
		{
		}

		public NerdAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("nerd_name");
		}

		public override int getTeaseeWeight()
		{
			return 3;
		}

		public override int getTeaserWeight()
		{
			return -1;
		}

		protected override void SetGradeModifiers()
		{
			// Base is called first, then these two subjects are overwritten with +5.
			base.SetGradeModifiers();
			this._gradesPerSubject[SubjectType.Math] = 5;
			this._gradesPerSubject[SubjectType.Science] = 5;
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("nerd_other");
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Nerd;
		}

		public override float GetDefaultFriendWeight()
		{
			return 0.1f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(GetAnA), 3);
			return dictionary;
		}
	}
}
