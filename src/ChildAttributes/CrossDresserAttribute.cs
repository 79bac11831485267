/*
 * Defines the cross-dresser trait, the most heavily teased personal trait here with weight 9,
 * rolled with weight 0.05. It lowers only the straight sex-appeal value, by 0.15.
 */
namespace ChildAttributes
{
	public class CrossDresserAttribute : ChildPersonalAttribute
	{
		public CrossDresserAttribute(Child child) : base(child)
		{
		}

		public CrossDresserAttribute() : base()
		{
		}

		public override float getSelectionWeight()
		{
			return 0.05f;
		}

		public override int getTeaseeWeight()
		{
			return 9;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		public override string getName()
		{
			return Localizer.LookUp("cross_dresser_name");
		}

		protected override float GetSexAppealStraight()
		{
			return -0.15f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.CrossDresser;
		}
	}
}
