/*
 * Defines the rejected trait toward one pupil. Grades drop by 2, the pupil is teased a little more
 * (1) and teases less (-2), and the friend weight toward that pupil is -0.3. Its event weights
 * favour FightWithFriend and weigh against AskOut.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class RejectedAttribute : ChildSocialAttribute
	{
		public RejectedAttribute(Student me, Student other) : base(me, other)
		{
		}

		public RejectedAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("rejected_name", this.argsOther);
		}

		public override int getTeaseeWeight()
		{
			return 1;
		}

		public override int getTeaserWeight()
		{
			return -2;
		}

		public override int getOtherChildTeaseeWeight()
		{
			return 0;
		}

		public override int getOtherChildTeaserWeight()
		{
			return 0;
		}

		protected override int getBasicGradesModifier()
		{
			return -2;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("rejected_history", this.argsOther);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Rejected;
		}

		public override float GetFriendedWeightOther()
		{
			// The strongest negative friend weight among the social traits shown, against -0.15
			// for BulliedBy and -0.05 for Ex.
			return -0.3f;
		}

		protected override float GetSayYesWeightOther()
		{
			return 0f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(AskOut), -1);
			dictionary.Add(typeof(FightWithFriend), 1);
			return dictionary;
		}
	}
}
