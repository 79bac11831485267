/*
 * Defines a friendship that has turned hostile, reusing FriendAttribute's health of 5, history and
 * NoFriends handling. It raises the tied teaser weight to 5 and weights FightWithFriend at 5. When
 * health runs out it runs the friend ending and also removes the frenemy trait. When removed, it
 * adds mutual enemy traits through AddEnemyAttribute.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class FrenemyAttribute : FriendAttribute
	{
		public FrenemyAttribute(Student me, Student friend) : base(me, friend)
		{
		}

		public FrenemyAttribute() : base()
		{
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Frenemy;
		}

		public override int getOtherChildTeaserWeight()
		{
			return 5;
		}

		protected override void endLow()
		{
			base.endLow();
			base.meChild.RemoveSocialAttribute<FrenemyAttribute>(this.other);
		}

		public override void RemoveMisc()
		{
			base.RemoveMisc();
			if (this.student is Child)
			{
				EnemyAttribute.AddEnemyAttribute(this.student, this.other);
			}
		}

		public override string getName()
		{
			return Localizer.LookUp("frenemy_name", this.argsOther);
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("frenemy_history", this.argsOther);
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(FightWithFriend), 5);
			return dictionary;
		}
	}
}
