using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	/// <summary>
	/// Defines the bully side of a bullying pair, with a health of 5. Its tease weights are those
	/// of BulliedByAttribute with teasee and teaser swapped. It leaves grades unchanged, adds a
	/// friend weight of 0.15 toward the other pupil, and favours FightWithFriend (2) and AskOut
	/// (1).
	/// </summary>
	public class BullyAttribute : ChildSocialAttributeWithHealth
	{
		public BullyAttribute(Student me, Student other) : base(me, other)
		{
			this._ap = 5;
		}

		public BullyAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("bully_name", this.argsOther);
		}

		public override int getTeaseeWeight()
		{
			return -3;
		}

		public override int getTeaserWeight()
		{
			return 3;
		}

		public override int getOtherChildTeaseeWeight()
		{
			// Shown in the tease text as -50%, on the ten-percent-per-point scale.
			return -5;
		}

		public override int getOtherChildTeaserWeight()
		{
			return 2;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("bully_history", this.argsOther);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Bully;
		}

		public override float GetFriendedWeightOther()
		{
			return 0.15f;
		}

		protected override float GetSayYesWeightOther()
		{
			return 0f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(AskOut), 1);
			dictionary.Add(typeof(FightWithFriend), 2);
			return dictionary;
		}
	}
}
