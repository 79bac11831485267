/*
 * Defines a dating relationship with a health of only 2, against 5 for friendship and bullying.
 * Starting to date clears any crush on the partner, and ending it adds ExAttribute toward the
 * partner. When health runs out, endLow shows angry bubbles and removes the trait from this pupil.
 */
using System;
using System.Collections.Generic;

namespace ChildAttributes
{
	public class DatingAttribute : ChildSocialAttributeWithHealth
	{
		public DatingAttribute(Student me, Student other) : base(me, other)
		{
			this._ap = 2;
		}

		public DatingAttribute() : base()
		{
		}

		public override string getName()
		{
			string suffix;
			if (this._student.gender == Gender.m)
			{
				suffix = "m";
			}
			else if (this._student.gender == Gender.f)
			{
				suffix = "f";
			}
			else
			{
				suffix = "q";
			}
			// The key suffix follows this pupil's gender: m, f, or q for any other value, so three
			// localized names must exist.
			return Localizer.LookUp("dating_name_" + suffix, this.argsOther);
		}

		protected override void endLow()
		{
			base.meChild.childUI.ShowSpeechBubble(">:-O", true);
			base.meChild.RemoveSocialAttribute<DatingAttribute>(this.other);
			base.otherChild.childUI.ShowSpeechBubble(">:-O", false);
		}

		public override void AddMisc(Student student)
		{
			student.RemoveSocialAttribute<CrushAttribute>(this.other);
		}

		public override void RemoveMisc()
		{
			if (this._student is Child)
			{
				((Child)this._student).AddAttribute(new ExAttribute(this._student, this.other));
			}
		}

		public override int getTeaseeWeight()
		{
			return 0;
		}

		public override int getTeaserWeight()
		{
			return 0;
		}

		public override int getOtherChildTeaserWeight()
		{
			return 3;
		}

		public override int getOtherChildTeaseeWeight()
		{
			return 0;
		}

		protected override int getBasicGradesModifier()
		{
			return -5;
		}

		protected override string getOtherExplanation()
		{
			return Localizer.LookUp("dating_other");
		}

		protected override float GetSayYesWeightDefault()
		{
			// A large negative default, far beyond small bonuses such as a crush's +0.3, so the
			// yes weight of a dating pupil sits deep below zero.
			return -999f;
		}

		protected override float GetSayYesWeightOther()
		{
			return 0f;
		}

		protected override string GetInitHistory(Student student)
		{
			return Localizer.LookUp("dating_history", this.argsOther);
		}

		protected override ChildAttributeType GetAttributeType()
		{
			return ChildAttributeType.Dating;
		}

		public override float GetFriendedWeightOther()
		{
			return 0.6f;
		}

		protected override Dictionary<Type, int> GetSelectionWeights()
		{
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			dictionary.Add(typeof(AskOut), -1);
			return dictionary;
		}
	}
}
