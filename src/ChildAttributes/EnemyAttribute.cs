/*
 * Defines the enemy trait and the one entry point that sets up enmity between two pupils. The
 * trait itself only adds a teaser weight of 5 tied to the other pupil. AddEnemyAttribute decides
 * whether to add enemies, turn a friendship into frenemies, or do nothing.
 */
namespace ChildAttributes
{
	public class EnemyAttribute : ChildSocialAttribute
	{
		public const int teaseWeight = 5;

		public EnemyAttribute(Student me, Student other) : base(me, other)
		{
		}

		public EnemyAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("enemy_name", this.argsOther);
		}

		protected override float GetSayYesWeightOther()
		{
			return 0f;
		}

		public override float GetFriendedWeightOther()
		{
			return 0f;
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Enemy;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("enemy_history", this.argsOther);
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
			return teaseWeight;
		}

		public static void AddEnemyAttribute(Student me, Student other)
		{
			// Already frenemies or enemies: return at once, so repeated calls add nothing.
			if (me.IsSocialWith<FrenemyAttribute>(other) || me.IsSocialWith<EnemyAttribute>(other))
			{
				return;
			}
			if (me.IsSocialWith<FriendAttribute>(other))
			{
				// A friendship turns into a frenemy pair on both pupils instead of plain enemies.
				me.RemoveSocialAttribute<FriendAttribute>(other);
				me.AddAttribute(new FrenemyAttribute(me, other));
				other.AddAttribute(new FrenemyAttribute(other, me));
				return;
			}
			me.AddAttribute(new EnemyAttribute(me, other));
			other.AddAttribute(new EnemyAttribute(other, me));
		}
	}
}
