/*
 * Defines the ADD trait: a flat -10 grade modifier, weights of 3 both for being teased and for
 * teasing, and a selection weight of 0.05. Its constructor takes any Student.
 */
namespace ChildAttributes
{
	public class ADDAttribute : ChildPersonalAttribute
	{
		public ADDAttribute(Student student) : base(student)
		{
		}

		public ADDAttribute() : base()
		{
		}

		protected override int getBasicGradesModifier()
		{
			return -10;
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		public override int getTeaseeWeight()
		{
			return 3;
		}

		public override int getTeaserWeight()
		{
			return 3;
		}

		public override string getName()
		{
			return Localizer.LookUp("add_name");
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.ADD;
		}
	}
}
