/*
 * Base for family traits, each giving a family weight; sealing GetInitHistory to an empty string
 * means none contributes initial history text.
 */
namespace ChildAttributes
{
	public abstract class FamilyAttribute : ChildAttribute
	{
		public FamilyAttribute(Child child) : base(child)
		{
		}

		public FamilyAttribute() : base()
		{
		}

		public abstract int GetFamilyWeight();

		protected sealed override string GetInitHistory(Student student)
		{
			return string.Empty;
		}
	}
}
