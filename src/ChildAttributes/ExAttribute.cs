/*
 * Defines the ex trait that DatingAttribute adds when dating ends. Grades drop by 2, and teasing
 * tied to the former partner has weight 1 each way. Toward that partner, the yes weight falls by
 * 0.1 and the friend weight by 0.05.
 */
namespace ChildAttributes
{
	public class ExAttribute : ChildSocialAttribute
	{
		public ExAttribute(Student me, Student other) : base(me, other)
		{
		}

		public ExAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("ex_name", this.argsOther);
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		public override int getOtherChildTeaseeWeight()
		{
			return 1;
		}

		public override int getOtherChildTeaserWeight()
		{
			return 1;
		}

		protected override int getBasicGradesModifier()
		{
			return -2;
		}

		protected override float GetSayYesWeightOther()
		{
			return -0.1f;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("ex_history", this.argsOther);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Ex;
		}

		public override float GetFriendedWeightOther()
		{
			return -0.05f;
		}
	}
}
