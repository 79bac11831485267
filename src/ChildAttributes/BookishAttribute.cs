/*
 * Defines the bookish trait: +5 in English and History, a tease-target weight of 1, a teaser
 * weight of -2, a localized extra description, and a weight of 5 for the ReadBook event.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class BookishAttribute : ChildPersonalAttribute
	{
		public BookishAttribute(Child child) : base(child)
		{
		}

		public BookishAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("bookish_name");
		}

		public override int getTeaseeWeight()
		{
			return 1;
		}

		public override int getTeaserWeight()
		{
			return -2;
		}

		protected override void SetGradeModifiers()
		{
			// Base is called first so the two assignments below are the last values stored for
			// these subjects.
			base.SetGradeModifiers();
			this._gradesPerSubject[SubjectType.English] = 5;
			this._gradesPerSubject[SubjectType.History] = 5;
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Bookish;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(ReadBook), 5);
			return dictionary;
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("bookish_other");
		}
	}
}
