using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	/// <summary>
	/// Defines the bullied side of the pair, with the same health of 5 as the bully side. It costs
	/// 5 grade points, gives teasee 3 and teaser -3, and sets a friend weight of -0.15 toward the
	/// bully. It lowers AskOut and FormABand while raising FightWithFriend. GetAttributeType
	/// returns Bullied.
	/// </summary>
	public class BulliedByAttribute : ChildSocialAttributeWithHealth
	{
		public int bullyStack;
		public BulliedByAttribute(Student me, Student other) : base(me, other)
		{
			this._ap = 5;
		}

		public BulliedByAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("bullied_name", this.argsOther);
		}

		public override int getTeaseeWeight()
		{
			return 3;
		}

		public override int getTeaserWeight()
		{
			return -3;
		}

		public override int getOtherChildTeaseeWeight()
		{
			return 2;
		}

		public override int getOtherChildTeaserWeight()
		{
			// Appears in the tease text as -50%, the mirror of the -5 teasee weight that the bully
			// side ties to this pupil.
			return -5;
		}

		protected override int getBasicGradesModifier()
		{
			return -5;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("bullied_history", this.argsOther);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Bullied;
		}

		public override float GetFriendedWeightOther()
		{
			return -0.15f;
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
			dictionary.Add(typeof(FormABand), -1);
			return dictionary;
		}
	}
}
