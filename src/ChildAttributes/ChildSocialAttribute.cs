/*
 * Base for traits that bind a pupil to one other pupil, such as friends, enemies or partners. It
 * keeps the other pupil both as a reference and as a unique ID. Saving writes the ID, loading
 * reads it back, and SecondPass turns it into a reference again, so other stays unset between Read
 * and SecondPass. It adds the other pupil's tease weights to the tease text and adds an extra yes
 * weight when that pupil is the one asking. It also seals the generic yes and friend weights at
 * zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChildAttributes
{
	public abstract class ChildSocialAttribute : ChildAttribute
	{
		public Student other;

		/// <summary>
		/// Filled by the two-pupil constructor and by Read; SecondPass uses it to look the pupil up
		/// again.
		/// </summary>
		private int otherID;

		public ChildSocialAttribute(Student me, Student other) : base(me)
		{
			this.other = other;
			this.otherID = other.uniqueID;
		}

		public ChildSocialAttribute() : base()
		{
		}

		public Child meChild
		{
			get
			{
				return (Child)this._student;
			}
		}

		public Child otherChild
		{
			get
			{
				return (Child)this.other;
			}
		}

		protected List<string> argsOther
		{
			get
			{
				List<string> list = new List<string>();
				list.Add(this.other.getName());
				return list;
			}
		}

		protected List<string> argsFirst
		{
			get
			{
				// A Pineapple is named by its full name; everyone else only by first name.
				string first;
				if (this.other is Pineapple)
				{
					first = this.other.getName();
				}
				else
				{
					first = this.other.myName.first;
				}
				List<string> list = new List<string>();
				list.Add(first);
				return list;
			}
		}

		public abstract int getOtherChildTeaserWeight();

		public abstract int getOtherChildTeaseeWeight();

		protected abstract float GetSayYesWeightOther();

		public abstract float GetFriendedWeightOther();

		protected sealed override string getTeaseExplanation()
		{
			string teaseExplanation = base.getTeaseExplanation();
			// A weight is shown as a percentage at ten per point, so weight 3 becomes 30%; a zero
			// weight gives an empty part.
			string teasee = (this.getOtherChildTeaseeWeight() != 0) ? (Localizer.LookUp("child_attribute_social_be_teased", this.argsFirst) + ": " + Util.GetStringFromInt(this.getOtherChildTeaseeWeight() * 10) + "%") : string.Empty;
			string teaser = (this.getOtherChildTeaserWeight() != 0) ? (Localizer.LookUp("child_attribute_social_tease_someone", this.argsFirst) + ": " + Util.GetStringFromInt(this.getOtherChildTeaserWeight() * 10) + "%") : string.Empty;
			string socialExplanation = Util.CombineStrings(teasee, teaser);
			string combined = Util.CombineStrings(teaseExplanation, socialExplanation);
			if (combined != string.Empty && teaseExplanation == string.Empty)
			{
				combined = Localizer.LookUp("child_attributes_teasing") + "\n" + combined;
			}
			return combined;
		}

		public sealed override bool Equals(ChildAttribute at1, ChildAttribute at2)
		{
			// Two social traits match only when the base check passes and both point at the same
			// pupil, so friendships with two different pupils stay separate.
			return base.Equals(at1, at2) && ((ChildSocialAttribute)at1).other.uniqueID.Equals(((ChildSocialAttribute)at2).other.uniqueID);
		}

		public override void Write(ES2Writer writer)
		{
			base.Write(writer);
			writer.Write(this.other.uniqueID);
		}

		public override void Read(ES2Reader reader)
		{
			base.Read(reader);
			this.otherID = reader.Read<int>();
		}

		public override void SecondPass()
		{
			base.SecondPass();
			this.other = StudentManager.instance.StudentByID(this.otherID);
		}

		protected sealed override float GetSayYesWeightGay()
		{
			return 0f;
		}

		protected sealed override float GetSayYesWeightStraight()
		{
			return 0f;
		}

		public sealed override float GetDefaultFriendWeight()
		{
			return 0f;
		}

		protected sealed override string GetAcceptHeader()
		{
			List<string> list = new List<string>();
			list.Add(this.other.getName());
			return Localizer.LookUp("friend_accept_their_social", list);
		}

		public sealed override float GetSayYesWeight(Student otherStudent)
		{
			float sayYes = base.GetSayYesWeight(otherStudent);
			if (otherStudent.uniqueID == this.other.uniqueID)
			{
				sayYes += this.GetSayYesWeightOther();
			}
			return sayYes;
		}
	}
}
