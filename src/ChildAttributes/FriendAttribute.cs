/*
 * Defines friendship with a health of 5. When health runs out, endLow shows angry bubbles on both
 * pupils, removes the friendship from this pupil and logs the break in both histories. Adding a
 * friendship clears NoFriendsAttribute, and removing one restores it once no friend trait remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ChildAttributes
{
	public class FriendAttribute : ChildSocialAttributeWithHealth
	{
		public FriendAttribute(Student me, Student friend) : base(me, friend)
		{
			this._ap = 5;
		}

		public FriendAttribute() : base()
		{
		}

		public override string getName()
		{
			return Localizer.LookUp("friend_name", this.argsOther);
		}

		protected override void endLow()
		{
			base.meChild.childUI.ShowSpeechBubble(">:-O", true);
			base.meChild.RemoveSocialAttribute<FriendAttribute>(this.other);
			base.meChild.AddToHistory(Localizer.LookUp("friend_end_sad", this.argsOther));
			base.otherChild.childUI.ShowSpeechBubble(">:-O", false);
			List<string> list = new List<string>();
			// The other pupil's history names this pupil, so the argument list is built from
			// _student rather than argsOther.
			list.Add(this._student.getName());
			base.otherChild.AddToHistory(Localizer.LookUp("friend_end_sad", list));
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
			// A friendship costs 3 grade points, the same as a crush.
			return -3;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("friend_history", this.argsOther);
		}

		public override void AddMisc(Student student)
		{
			student.RemoveAttribute<NoFriendsAttribute>();
		}

		public override void RemoveMisc()
		{
			// The type test also matches FrenemyAttribute, a subclass, so a remaining frenemy
			// keeps NoFriends away.
			if (this._student.attributes.FirstOrDefault(a => a is FriendAttribute) == null)
			{
				this._student.AddAttribute(new NoFriendsAttribute(this._student));
			}
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Friend;
		}

		protected override float GetSayYesWeightOther()
		{
			return 0f;
		}

		public override float GetFriendedWeightOther()
		{
			return 0f;
		}
	}
}
