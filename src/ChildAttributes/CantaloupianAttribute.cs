/*
 * Defines the Cantaloupian trait, which adds 5 to the Cantaloupian subject and has no teasing
 * effect. It adds a friend weight of 0.25 toward the Cantaloupian type. Its name and grade text
 * are fixed strings, not localized keys.
 */
using System.Collections.Generic;

namespace ChildAttributes
{
	public class CantaloupianAttribute : ChildPersonalAttribute
	{
		public CantaloupianAttribute(Child child) : base(child)
		{
		}

		public CantaloupianAttribute() : base()
		{
		}

		protected override void SetGradeModifiers()
		{
			base.SetGradeModifiers();
			this._gradesPerSubject[SubjectType.Cantaloupian] = 5;
		}

		protected override string GetGradesExplanation()
		{
			// The grade explanation is built by hand instead of from the modifiers: a bonus line
			// in green bold, then a second line coloured with the Cantaloupian subject's own
			// colour.
			string bonusLine = "+5 ˥ Noutis";
			bonusLine = ColorManager.GreenAndBold(bonusLine);
			string subjectLine = ColorManager.ColorSomeWords("▢ Kantaloepa", SubjectManager.instance.Cantaloupian.getColor());
			return bonusLine + "\n" + subjectLine;
		}

		public override string getName()
		{
			return "A Kantaloepa";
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

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Cantaloupian;
		}

		public override Dictionary<ChildAttributeType, float> GetFriendWeightsByAttribute()
		{
			Dictionary<ChildAttributeType, float> dictionary = new Dictionary<ChildAttributeType, float>();
			dictionary.Add(ChildAttributeType.Cantaloupian, 0.25f);
			return dictionary;
		}
	}
}
