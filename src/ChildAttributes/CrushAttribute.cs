/*
 * Defines a crush on another pupil: grades drop by 3 and the teaser weight tied to that pupil is
 * 3. The pupil gets +0.3 on saying yes to that pupil and +0.25 on befriending them.
 * DatingAttribute removes the crush once the two start dating.
 */
namespace ChildAttributes
{
	public class CrushAttribute : ChildSocialAttribute
	{
		public CrushAttribute(Student me, Student other) : base(me, other)
		{
		}

		public CrushAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("crush_name", this.argsOther);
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
			return 0;
		}

		public override int getOtherChildTeaserWeight()
		{
			return 3;
		}

		protected override int getBasicGradesModifier()
		{
			return -3;
		}

		protected override float GetSayYesWeightOther()
		{
			return 0.3f;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("crush_history", this.argsOther);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Crush;
		}

		public override float GetFriendedWeightOther()
		{
			return 0.25f;
		}
	}
}
