/*
 * Defines the expressive trait. It has no teasing effect and adds 5 to English and Cantaloupian
 * grades only. It raises the general sex appeal by 0.15 and weights AskOut at 2 and FormABand at
 * 1. Its name is a fixed English string, not a localized key.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class ExpressiveAttribute : ChildPersonalAttribute
	{
		public ExpressiveAttribute(Child child) : base(child)
		{
		}

		public ExpressiveAttribute() : base()
		{
		}

		public override string getName()
		{
			return "Expressive";
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		protected override void SetGradeModifiers()
		{
			// Base runs first; the two lines after it replace whatever it stored for these two
			// subjects.
			base.SetGradeModifiers();
			this._gradesPerSubject[SubjectType.English] = 5;
			this._gradesPerSubject[SubjectType.Cantaloupian] = 5;
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Expressive;
		}

		protected override float GetSexAppealGeneral()
		{
			return 0.15f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(AskOut), 2);
			dictionary.Add(typeof(FormABand), 1);
			return dictionary;
		}
	}
}
